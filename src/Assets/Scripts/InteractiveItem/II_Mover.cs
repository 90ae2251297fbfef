/*
 * Moves a platform through checkpoints taken from the children of a container. At each checkpoint
 * it waits for that checkpoint's pause time, then travels to the next one over the next
 * checkpoint's travel duration, shaped by the curve. A single timer, reset on each arrival, covers
 * both the pause and the travel. On arrival the indices step in the current direction, and at the
 * ends they either wrap around or bounce back. UseItem either chooses the next target or switches
 * movement on or off using an int code.
 */
using System.Collections.Generic;
using UnityEngine;

public class II_Mover : InteractiveItem
{
    [Header("Ustawienia:")]
    public bool inUse = true;

    public AnimationCurve curve;
    public bool useRotation = true;
    /// <summary>
    /// When true, indices go up on each arrival. When false, they go down.
    /// </summary>
    public bool goingFromZero = false;
    public bool bounceAtTheEnd;
    /// <summary>
    /// When set, the platform stops after every arrival until UseItem enables it again.
    /// </summary>
    public bool disableAtTheEndOfTravel;
    List<II_MoverCheckpoint> checkpoints;

    /// <summary>
    /// actualCP is the checkpoint the platform waits at or leaves from. nextCP is the checkpoint it
    /// is heading to.
    /// </summary>
    public int actualCP;
    public int nextCP;

    [Header("Referencje:")]
    public Transform platform;
    public Transform checkpointsContener;

    /// <summary>
    /// Seconds since arriving at actualCP. The pause and then the travel are both measured from
    /// this value.
    /// </summary>
    float travelTime = 0;

	// Use this for initialization
	void Start ()
    {
        UpdateCheckpoints();   
	}

    // Update is called once per frame
    void Update()
    {
        // Jeżeli platforma jest zablokowana - nie wykonywać funkcji.
        if (!inUse)
        {
            return;
        }

        travelTime += Time.deltaTime;
        // While the timer is still inside the pause, the platform is pinned to the current
        // checkpoint.
        if (travelTime < checkpoints[actualCP].pauseTime)
        {
            // Jeżeli platforma ma stać w spokoju.
            platform.position = checkpoints[actualCP].transform.position;
            if (useRotation)
            {
                platform.localRotation = checkpoints[actualCP].transform.localRotation;
            }

        }
        else if (travelTime - checkpoints[actualCP].pauseTime < checkpoints[nextCP].travelToDuration)
        {
            // Jeżeli rozpoczął podróż do następnego checkpointa.
            float p = curve.Evaluate((travelTime - checkpoints[actualCP].pauseTime) / checkpoints[nextCP].travelToDuration);
            // The lerp runs between the two checkpoints, not from the platform's current position,
            // so the position depends only on the curve value.
            platform.position = Vector3.Lerp(checkpoints[actualCP].transform.position, checkpoints[nextCP].transform.position, p);
            if (useRotation)
            {
                platform.localRotation = Quaternion.Slerp(checkpoints[actualCP].transform.localRotation, checkpoints[nextCP].transform.localRotation, p);
            }

        }
        else
        {
            // Jeżeli doszedł do następnego checkpointa.
            if (checkpoints == null || checkpoints.Count < 2)
            {
                travelTime = 0;
                return;
            }

            if (disableAtTheEndOfTravel)
            {
                inUse = false;
            }

            // Setting the timer back to zero starts the pause at the checkpoint just reached.
            travelTime = 0;

            int direction = goingFromZero ? 1 : -1;

            actualCP = nextCP;
            nextCP += direction;
            // With four checkpoints and going down past 0, the next target becomes 1 (and
            // direction turns upward) when bouncing, or 3 when wrapping.
            if(nextCP < 0)
            {
                if (bounceAtTheEnd)
                {
                    nextCP = 1;
                    goingFromZero = true;
                }
                else
                {
                    nextCP = checkpoints.Count - 1;
                }
            }
            else if(nextCP == checkpoints.Count)
            {
                if (bounceAtTheEnd)
                {
                    nextCP = checkpoints.Count - 2;
                    goingFromZero = false;
                }
                else
                {
                    nextCP = 0;
                }
            }
        }

    }

    void SetNextCP(int x)
    {
        nextCP = x;
    }

    void UpdateCheckpoints()
    {
        checkpoints = new List<II_MoverCheckpoint>();
        for (int x = 0; x < checkpointsContener.childCount; x++)
        {
            II_MoverCheckpoint checkpoint = checkpointsContener.GetChild(x).GetComponent<II_MoverCheckpoint>();
            if (checkpoint != null)
            {
                checkpoints.Add(checkpoint);
            }
        }

        // Indices set in the inspector are kept if they are valid for the rebuilt list. Otherwise
        // they fall back to 0.
        actualCP = (actualCP >= 0 && actualCP < checkpoints.Count) ? actualCP : 0;
        nextCP = (nextCP >= 0 && nextCP < checkpoints.Count) ? nextCP : 0;
    }

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        // A non-negative int becomes the new target, capped at the last index. If the platform is
        // mid-travel, the lerp continues toward the new target from the same fraction.
        if(data != null && data.GetType() == typeof(int))
        {
            int x = (int)data;
            if (x >= 0)
            {
                if (x >= checkpoints.Count)
                {
                    x = checkpoints.Count - 1;
                }
                SetNextCP(x);
            }
            else
            {
                // The negative codes are: -1 toggles movement, -2 enables it, and any other
                // negative disables it. Data that is not an int toggles movement.
                switch (x)
                {
                    case -1:
                        inUse = inUse ? false : true;
                        break;
                    case -2:
                        inUse = true;
                        break;
                    default:
                        inUse = false;
                        break;
                }
            }
        }
        else
        {
            inUse = inUse ? false : true;
        }
    }
}
