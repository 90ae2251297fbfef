/*
 * Turns off a group of colliders while an object tagged Player is inside this object's trigger,
 * and turns them back on when it leaves. It remembers the last requested state, so a repeated
 * request does nothing.
 */
using UnityEngine;

public class II_MoverPlatformCollider : MonoBehaviour
{
    [Header("Platform collider:")]
    public bool usePlatformCollider = true;
    public Transform colliders;

    bool collisionIgnored;

    public II_Mover mover;

    void Start()
    {
        if (mover == null)
        {
            mover = GetComponent<II_Mover>();
        }
    }

    public void IgnorePlayerCollision(bool state)
    {
        // The early return stops repeated enter or exit events from toggling the colliders again.
        if(collisionIgnored == state)
        {
            return;
        }

        // The flag is recorded before the null check, so it still changes when no colliders are
        // assigned.
        collisionIgnored = state;

        if (colliders == null)
            return;

        colliders.gameObject.SetActive(state ? false : true);
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollisionStay(Collision collision)
    {
    }

    void OnCollisionExit(Collision collision)
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (usePlatformCollider && other.tag == "Player")
        {
            IgnorePlayerCollision(true);
        }
    }

    void OnTriggerStay(Collider other)
    {

    }

    void OnTriggerExit(Collider other)
    {
        if (usePlatformCollider && other.tag == "Player")
        {
            IgnorePlayerCollision(false);
        }
    }
}
