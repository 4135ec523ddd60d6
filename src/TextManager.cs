/*
 * Awake makes this the shared ins; SetText writes a line to its Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public static TextManager ins;
    public Text text;

    void Awake()
    {
        ins = this;
    }

    public void SetText(string line)
    {
        text.text = line;
    }
}
