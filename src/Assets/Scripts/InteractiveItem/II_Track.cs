/*
 * Moves a model back and forth between pos0 and pos1. The timer flips direction every duration
 * seconds and is preset to startOffset so tracks can be out of step. Position follows curve, and
 * the looping sound's pitch follows curveSound at the same phase. When disabled, the model stays
 * put and the audio stops. UseItem starts, stops or toggles movement by int code.
 */
using UnityEngine;

public class II_Track : InteractiveItem
{
    public bool inUse = true;
    public GameObject m_spikes;
    public AnimationCurve curve;
    public AnimationCurve curveSound;
    public Transform pos0;
    public Transform pos1;
    public float startOffset;
    public float duration = 3;

    public bool goingFromZero;

    float lastUse = 0;
    float useTime;
	// Use this for initialization
	void Start ()
    {
        useTime = startOffset;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!inUse)
        {
            if(audio != null)
            {
                audio.Stop();
            }

            return;
        }
            
        useTime += Time.deltaTime;
        // Every duration seconds the ends swap, so the curve always runs from 0 to 1 starting at
        // the current start point.
        if(useTime >= duration)
        {
            useTime = 0;
            goingFromZero = goingFromZero ? false : true;
        }
        // The pos0 and pos1 positions are read every frame, so moving those markers moves the
        // path.
        m_spikes.transform.position = Vector3.Lerp(goingFromZero ? pos0.position : pos1.position, goingFromZero ? pos1.position : pos0.position, curve.Evaluate(useTime / duration));

        PlaySound(curveSound.Evaluate(useTime / duration));
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        // The int codes are: 0 stops, -1 toggles, any other int starts. Data that is not an int
        // toggles.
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
    }

    void PlaySound(float pitch)
    {
        if (audio == null || audio.clip == null)
            return;

        if (!audio.isPlaying)
        {
            audio.Play();
        }
        audio.pitch = pitch;
    }
}
