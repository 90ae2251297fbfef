/*
 * Spins a transform at speed degrees per second on each axis while enabled. Each time it is
 * switched on, startCurve ramps the speed up over startDuration. Start applies a one-off rotation
 * of speed times startOffset to shift its phase. The looping sound follows the enabled state,
 * checked after the first frame and after each use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class II_Rotor : InteractiveItem
{
    public bool inUse = true;
    public Transform m_content;

    public Vector3 speed;
    public float startOffset;

    public AnimationCurve startCurve;
    public float startDuration = 1f;
    /// <summary>
    /// Seconds since the rotor was last switched on. This only scales the speed while it is below
    /// startDuration.
    /// </summary>
    float startTime;

    public bool goingFromZero = true;

	// Use this for initialization
	void Start ()
    {
        m_content.transform.Rotate(speed * startOffset);

        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForEndOfFrame();

        PlaySound(inUse);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!inUse)
            return;

        Vector3 s = speed;

        startTime += Time.deltaTime;
        // For example, with startDuration 1, at 0.5 seconds the speed is scaled by the curve value
        // at 0.5. After that the rotor turns at full speed.
        if(startTime < startDuration)
            s *= startCurve.Evaluate(startTime / startDuration);

        // Negating the speed reverses the spin. Changing direction does not restart the ramp.
        if (!goingFromZero)
            s *= -1;
        m_content.transform.Rotate(s * Time.deltaTime);
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        bool wasInUse = inUse;

        if (data != null && data.GetType() == typeof(int))
        {
            int action = (int)data;
            if (action == 0)
            {
                inUse = false;
            }
            else if (action == -1)
            {
                inUse = inUse ? false : true;
            }
            else
            {
                inUse = true;
            }
        }
        else
        {
            inUse = inUse ? false : true;
        }

        // The ramp restarts only when the rotor goes from off to on, so an "enable" use while it
        // is already running has no effect on it.
        if(!wasInUse && inUse)
        {
            startTime = 0;
        }

        PlaySound(inUse);
    }

    /// <summary>
    /// Play is called only if the clip is not already playing, so repeated "on" calls do not
    /// restart it.
    /// </summary>
    void PlaySound(bool state)
    {
        if (audio == null)
            return;

        if (state)
        {
            if (audio.clip != null && !audio.isPlaying)
            {
                audio.Play();
            }
        }
        else
        {
            audio.Stop();
        }


    }
}
