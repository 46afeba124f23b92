/*
 * Mirrors a toggle's state into a label each frame, Y when on and N when off.
 */
using UnityEngine;

public class ToggleToString : MonoBehaviour
{
    public UIToggle toggle;
    public UILabel label;

	// Update is called once per frame
	public void Update ()
    {     
        if (toggle.value)
        {
            label.text = "Y";
        }
        else
        {
            label.text = "N";
        }
	}
}
