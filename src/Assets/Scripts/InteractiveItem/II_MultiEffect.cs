/*
 * On each use, sends each entry's stored int to that entry's item and marks this object as the
 * source. Entries without an item are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class II_MultiEffect : InteractiveItem
{
    public List<UseInfo> list;

    public override void UseItem(object data, bool usedByPlayer = false)
    {
        base.UseItem(data, usedByPlayer);

        foreach (UseInfo a in list)
        {
            if (a.item != null)
            {
                a.source = this;
                a.item.UseItem(a.data);
            }
        }
    }
}
