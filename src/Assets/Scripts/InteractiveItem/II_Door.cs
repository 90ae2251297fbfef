using UnityEngine;

public class II_Door : InteractiveItem
{
    public bool open;
    public float openDuration = 1f;
    public GameObject m_door; //Door model.
    public Transform openPos; //Open position of the door transform.
    public Transform closedPos;//Closed position of the door transform

    float lastUseTime;//Last use time of the door.

    void Start ()
    {
        //Door model position if its open or not.
        m_door.transform.position = open ? openPos.position : closedPos.position;
    }

    void Update()
    {
        //Move the door towards its target position during the duration time
        if (lastUseTime + openDuration > Time.time)
        {
            // Lerps from the current position rather than the start, so the door eases in. The
            // factor reaches 1 when openDuration runs out: with openDuration 1, it is 0.5 at 0.5 s
            // after use.
            m_door.transform.position = Vector3.Lerp(m_door.transform.position, open ? openPos.position : closedPos.position, (Time.time - lastUseTime) / openDuration);
        }
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        bool wasOpen = open;

        // Null, or data that is neither bool nor int, toggles the door.
        if (data == null || (data.GetType() != typeof(bool) && data.GetType() != typeof(int)))
        {
            if (open)
            {
                open = false;
            }
            else
            {
                open = true;
            }
            lastUseTime = Time.time;
        }
        else if (data.GetType() == typeof(bool))
        {
            // A bool sets the state directly, and the timer restarts only if the state changes.
            if (open != (bool)data)
            {
                open = (bool)data;
                lastUseTime = Time.time;
            }
        }
        else if (data.GetType() == typeof(int))
        {
            // For an int, -1 toggles, 0 closes and any other value opens.
            int action = (int)data;
            if (action == -1)
            {
                open = open ? false : true;
            }
            else if (action == 0)
            {
                open = false;
            }
            else
            {
                open = true;
            }
            lastUseTime = Time.time;
        }

        // The sound plays only when the state actually changed.
        if (wasOpen != open)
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
