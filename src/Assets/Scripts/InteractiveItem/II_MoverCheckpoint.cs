/*
 * Holds timing for one checkpoint: seconds to travel into it and seconds to wait there.
 */
using UnityEngine;

public class II_MoverCheckpoint : MonoBehaviour
{
    public float travelToDuration = 2f;
    public float pauseTime = 2f;
}
