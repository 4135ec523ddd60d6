/*
 * Accepts a drop on any target and asks Room1_8 to use the knife, destroying itself if accepted.
 */
using UnityEngine;

public class Knife : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseKnife())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
