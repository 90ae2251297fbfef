/*
 * Swings a model about its local Z axis between rot0 and rot1. A timer counts from zero to
 * duration, then flips the direction and plays a bounce clip. The looping sound's pitch follows
 * curveSound at the same phase. Swinging starts at the end of the first frame, with the timer
 * preset to startOffset so several pendulums can be out of step. UseItem starts, stops or toggles
 * the swing by int code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class II_Pendulum : InteractiveItem
{
    bool inUse;
    public GameObject m_pendulum;
    public float startOffset;
    public AnimationCurve curve;
    public AnimationCurve curveSound;
    public AudioClip s_bounce;
    public float rot0;
    public float rot1;
    public float duration = 3;

    public bool goingFromZero = true;
    float useTime;


    void Start()
    {
        m_pendulum.transform.localRotation = Quaternion.Euler(0, 0, rot0);

        StartCoroutine(DelayedStart());
    }

    /// <summary>
    /// Waits until the end of the first frame, then turns the swing on with the preset phase.
    /// </summary>
    IEnumerator DelayedStart()
    {
        yield return new WaitForEndOfFrame();

        inUse = true;
        useTime = startOffset;
    }

    // Update is called once per frame
    void Update()
    {
        if (!inUse)
        {
            if (audio != null)
            {
                audio.Stop();
            }

            return;
        }

        useTime += Time.deltaTime;
        // Every duration seconds the start and end angles swap. This way the curve always runs
        // from 0 to 1 starting at the current start angle.
        if (useTime >= duration)
        {
            useTime = 0;
            goingFromZero = goingFromZero ? false : true;
            PlayBounceSound();
        }
        float rot = Mathf.Lerp(goingFromZero ? rot0 : rot1, goingFromZero ? rot1 : rot0, curve.Evaluate(useTime / duration));
        m_pendulum.transform.localRotation = Quaternion.Euler(0, 0, rot);

        // The pitch is the curveSound value at the current phase. For example, at 1.5 of 3 seconds
        // it is the value at 0.5.
        PlaySound(curveSound.Evaluate(useTime / duration));
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        if (data != null && data.GetType() == typeof(int))
        {
            // The int codes are: 0 stops, -1 toggles, any other int starts. Data that is not an
            // int toggles. When stopped, the next Update silences the audio.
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

    void PlayBounceSound()
    {
        if (audio == null || s_bounce == null)
            return;

        audio.PlayOneShot(s_bounce);
    }
}
