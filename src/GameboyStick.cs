/*
 * Accepts a drop on any target and asks Room1_8 to use the stick, destroying itself only when
 * accepted.
 */
using UnityEngine;

public class GameboyStick : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseGameboyStick())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
