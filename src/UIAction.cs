/*
 * Runs an assigned callback on press down; release is ignored, and a missing callback only logs a
 * warning.
 */
using UnityEngine;

public class UIAction : MonoBehaviour
{
    public System.Action action;

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (action != null)
            {
                action();
            }
            else
            {
                Debug.LogWarning("Action " + name + " has become null");
            }
        }
    }
}
