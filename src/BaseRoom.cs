using UnityEngine;

/// <summary>
/// One level: Open shows it, and a win or a fail opens its panel.
/// </summary>
public class BaseRoom : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows objs[index] and hides the rest; -1 hides them all.
    /// </summary>
    public void SetIndex(GameObject[] objs, int index)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(i == index);
        }
    }

    public void ShowWin()
    {
        UIManager.CreatePanel<SuccessPanel>(true);
    }

    public void ShowFail()
    {
        UIManager.CreatePanel<FailPanel>(true);
    }
}
