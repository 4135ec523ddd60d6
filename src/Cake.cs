/*
 * Handles a dropped cake for Room1_8, with different outcomes for childTarget and cakeTarget.
 */
using UnityEngine;

public class Cake : DragItem
{
    public Transform cakeTarget;
    public Transform childTarget;
    /// <summary>
    /// If the childTarget drop is rejected, the cakeTarget check still runs. The cake is destroyed
    /// only when Room1_8 accepts the drop.
    /// </summary>
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(childTarget))
        {
            if (Room1_8.ins.UseCakeWrong())
            {
                Destroy(gameObject);
                return true;
            }
        }
        if (targetTrans.Equals(cakeTarget))
        {
            if (Room1_8.ins.UseCakeCorrect())
            {
                Destroy(gameObject);
                return true;
            }
        }
        return false;
    }
}
