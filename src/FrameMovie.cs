using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays its frames once on its Image each time its object is shown, then runs action.
/// </summary>
public class FrameMovie : MonoBehaviour
{
    public Image image;
    public Sprite[] frames;
    public float frameTime = 0.1f;
    public Action action;

    void OnEnable()
    {
        StartCoroutine("Play");
    }

    IEnumerator Play()
    {
        foreach (var frame in frames)
        {
            image.sprite = frame;
            yield return new WaitForSeconds(frameTime);
        }
        if (action != null)
        {
            action();
        }
    }
}
