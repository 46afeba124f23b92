/*
 * Gives a sprite button press feedback and a click action. Its own renderer hides on mouse down
 * and returns on mouse up, which then runs the action, and both are ignored while the button is
 * disabled.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(OTSprite))]
public class ButtonSprite : MonoBehaviour
{
    public OTSprite active;
    public OTSprite disabled;
    public Action action;

    private bool enabled;

    /// <summary>
    /// Shows the active sprite and this one when enabled, otherwise the disabled sprite if one is
    /// set.
    /// </summary>
    public void Enabled(bool e)
    {
        enabled = e;

        active.GetComponent<Renderer>().enabled = e;
        GetComponent<Renderer>().enabled = active.GetComponent<Renderer>().enabled;

        // disabled state
        if (disabled != null)
        {
            disabled.GetComponent<Renderer>().enabled = !active.GetComponent<Renderer>().enabled;
        }
    }

    public void Visible(bool visible)
    {
        active.GetComponent<Renderer>().enabled = visible;
        GetComponent<Renderer>().enabled = visible;
    }

    public void MouseUp()
    {
        if (enabled)
        {
            renderer.enabled = true;

            // null means there's no action for this sprite
            if (action != null)
            {
                action.Invoke();
            }
        }
    }

    public void MouseDown()
    {
        if (enabled)
        {
            renderer.enabled = false;
        }
    }
}
