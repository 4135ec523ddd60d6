/*
 * Accepts a drop on any target and asks Room1_8 to use the fork, destroying itself if accepted.
 */
using UnityEngine;

public class Fork : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseFork())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
