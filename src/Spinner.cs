/*
 * Shows or hides a sprite on request while the object keeps rotating every frame.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public UISprite sprite;

    private bool spin;

    public void Awake()
    {
        sprite.enabled = false;
    }

    public void Spin(bool spin)
    {
        sprite.enabled = spin;
        this.spin = spin;
    }

    public void Update()
    {
        // Turns 1000 degrees per second about the z axis, scaled by frame time.
        transform.Rotate(Vector3.forward * Time.deltaTime * 1000);
    }
}
