/*
 * Rejects every drop, so this single piece is never consumed directly.
 */
using UnityEngine;

public class TengOne : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        return false;
    }
}
