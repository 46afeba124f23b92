// Stand-in for the NGUI widget plug-in: widgets with depth and colour, labels, sprites, inputs, toggles,
// buttons, and a UICamera that turns a click on a collider into OnPress(true), OnPress(false) and OnClick
// messages. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget { }

public class UIInput : MonoBehaviour
{
    public string text = "";
}

public class UIButton : MonoBehaviour { }

/// <summary>A click flips the value; in a group (group > 0) a click turns it on and the others of the group off.</summary>
public class UIToggle : MonoBehaviour
{
    public bool value;
    public int group;

    void OnClick()
    {
        if (group == 0) { value = !value; return; }
        foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)) as UIToggle[])
            if (t.group == group) t.value = t == this;
    }
}

/// <summary>Sits on the camera; casts the mouse into the scene and sends the press and click messages.</summary>
public class UICamera : MonoBehaviour
{
    GameObject pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = Hovered();
            if (pressed != null) pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject target = pressed;
            pressed = null;
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (Hovered() == target) target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    GameObject Hovered()
    {
        Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        return Physics.Raycast(ray.origin, ray.direction, out hit) ? hit.collider.gameObject : null;
    }
}
