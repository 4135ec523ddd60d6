using UnityEngine;

public static class UIManager
{
    /// <summary>
    /// Opens a panel object named after T; with single, a T already open is returned instead.
    /// </summary>
    public static T CreatePanel<T>(bool single) where T : MonoBehaviour
    {
        if (single)
        {
            var open = Object.FindObjectOfType<T>();
            if (open != null)
            {
                return open;
            }
        }
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
