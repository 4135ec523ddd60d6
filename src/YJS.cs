/*
 * On any drop target, asks Room1_10 to use it, and is destroyed if accepted.
 */
using UnityEngine;

public class YJS : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_10.ins.UseYJS())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
