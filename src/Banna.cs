/*
 * On any drop target, asks Room1_6 to use it, and is destroyed if accepted.
 */
using UnityEngine;

public class Banna : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseBanna())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
