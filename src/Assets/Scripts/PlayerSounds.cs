/*
 * Plays footstep and landing clips through one AudioSource, taking the one on this object when
 * none is assigned. PlayOneShot lets the sounds overlap.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour {

    public AudioSource footAudio;
    public AudioClip landSound;

    void Start()
    {
        if (footAudio == null)
        {
            footAudio = GetComponent<AudioSource>();
        }
    }

    public void FootStep(int value) 
    {
        footAudio.PlayOneShot(footAudio.clip);
    }

    public void JumpLand() 
    {
        footAudio.PlayOneShot(landSound);
    }

}
