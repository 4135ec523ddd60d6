/*
 * On any drop target, asks Room1_10 to use the football, and is destroyed if accepted.
 */
using UnityEngine;

public class Football : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_10.ins.UseFootBall())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
