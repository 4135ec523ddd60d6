/*
 * Awake makes this the shared ins; AddItem copies an item's object under the bar and shows the
 * copy, even when the template is hidden.
 */
using UnityEngine;

/// <summary>
/// The inventory bar.
/// </summary>
public class DragItemRoot : MonoBehaviour
{
    public static DragItemRoot ins;

    void Awake()
    {
        ins = this;
    }

    public GameObject AddItem(DragItem item)
    {
        var copy = Instantiate(item.gameObject, transform);
        copy.SetActive(true);
        return copy;
    }
}
