/*
 * Moves a lever one position per use along a row of states, sweeping back and forth between the
 * first and last state. After each step it fires the UseInfo entry whose index matches the new
 * state. UseItem changes only the state number, and Update eases the lever model toward the
 * matching angle each frame.
 */
using System.Collections.Generic;
using UnityEngine;

//Attach script to the base box.
public class II_Lever : InteractiveItem
{
	public int state = 0;
    public List<UseInfo> stateUseList;

    public GameObject m_lever; // Lever model
    public GameObject m_base; //Base box

	[Header("Ustawienia szczegółowe (nie ruszać):")]
    public float leverRot0;
    public float leverRot1;

    public int subStates = 2;

    /// <summary>
    /// Sets the direction of the next step. It flips at either end, so with subStates 3 the uses
    /// give 1, 2, 1, 0, 1.
    /// </summary>
    bool stateGoingFromZero = true;

    void Update()
    {
        //Animation factor for moving the lever switch.

        float rot = Mathf.Lerp(leverRot0, leverRot1, state / (float)(subStates - 1));
        // A factor of 0.3 closes 30% of the remaining angle each frame, so the lever eases toward
        // its target.
        m_lever.transform.localRotation = Quaternion.Slerp(m_lever.transform.localRotation, Quaternion.Euler(rot, -90, 0), 0.3f);
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        int oldState = state;

        if (stateGoingFromZero)
        {
            state++;
        }
        else
        {
            state--;
        }

        // Clamps the state to the valid range and reverses direction at each end.
        if (state <= 0)
        {
            state = 0;
            stateGoingFromZero = true;
        }
        else if (state >= subStates - 1)
        {
            state = subStates - 1;
            stateGoingFromZero = false;
        }

        if(stateUseList != null && state >= 0 && state < stateUseList.Count)
        {
            stateUseList[state].source = this;
            if(stateUseList[state].item != null)
            {
                stateUseList[state].item.UseItem(stateUseList[state].data);
            }
        }

        if(oldState != state)
        {
            PlaySound();
        }
    }

    void PlaySound()
    {
        if (audio != null)
        {
            audio.Play();
        }
    }
}
