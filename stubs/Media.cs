// Stand-in for the Unity engine: animation, sound and art with no device behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps the parameters it is given; no state machine runs them.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    // Each Play and PlayOneShot writes "sound CLIPNAME" to the log on standard error.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.Error.WriteLine("sound " + clip?.name);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;

        // As the event system clicks it: nothing happens while it is not interactable.
        public void Click()
        {
            if (interactable)
            {
                onClick?.Invoke();
            }
        }
    }
}
