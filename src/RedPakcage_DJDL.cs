/*
 * Reacts only to a drop on Child, asking Room1_7 to use this package and destroying itself if
 * Room1_7 accepts.
 */
using UnityEngine;

public class RedPakcage_DJDL : DragItem
{
    public Transform Child;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(Child))
        {
            if (Room1_7.ins.UseRedPakcage_DJDL())
            {
                Destroy(gameObject);
                return true;
            }
        }
        return false;
    }
}
