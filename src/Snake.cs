/*
 * Accepts a drop on any target, asks Room1_6 to use the snake, and destroys itself if accepted.
 */
using UnityEngine;

public class Snake : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseSnake())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
