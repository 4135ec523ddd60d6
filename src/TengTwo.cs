/*
 * Accepts a drop on any target, triggers Room1_6's winning jump, and destroys itself if accepted.
 */
using UnityEngine;

public class TengTwo : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseTeng())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
