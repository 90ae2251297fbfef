/*
 * Base for usable objects. Awake takes an AudioSource from the same object when none is assigned.
 * UseItem is the entry point other items and the player call with arbitrary data.
 */
using UnityEngine;

public class InteractiveItem : MonoBehaviour
{
	public AudioSource audio; // wykorzystywane przez wszystkie przełączniki

    public bool canBeUsedByPlayer = true;

    private void Awake()
    {
        if (audio == null)
        {
            audio = GetComponent<AudioSource>();
        }
    }

    public virtual void UseItem(object data, bool usedByPlayer = false)
    {
        if(!canBeUsedByPlayer && usedByPlayer)
        {
            return;
        }
    }


    /// <summary>
    /// Links a target item with the int passed to its UseItem. source is not serialized and is set
    /// by the sender at run time.
    /// </summary>
    [System.Serializable]
    public class UseInfo
    {
        public int data;
        public InteractiveItem item;
        [System.NonSerialized]
        public InteractiveItem source;
    }
}
