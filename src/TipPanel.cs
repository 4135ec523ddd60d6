using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a picked-up item; its close button hides it and runs the pick-up's action once.
/// </summary>
public class TipPanel : MonoBehaviour
{
    public static TipPanel ins;
    public Image image;
    Action action;

    void Awake()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    public void Show(Sprite sprite, Action action)
    {
        image.sprite = sprite;
        this.action = action;
        gameObject.SetActive(true);
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
        var closed = action;
        action = null;
        if (closed != null)
        {
            closed();
        }
    }
}
