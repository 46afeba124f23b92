using System.Collections;
using UnityEngine;

/// <summary>
/// Loading indicator: cycles its frames on its GUITexture while showing.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Throbber : MonoBehaviour
{
    public Texture[] frames = new Texture[0];
    public float frameTime = 0.1f;
    public bool showing;

    public IEnumerator PlayAnim()
    {
        int frame = 0;
        while (showing)
        {
            if (frames.Length > 0)
            {
                guiTexture.texture = frames[frame % frames.Length];
                frame++;
            }
            yield return new WaitForSeconds(frameTime);
        }
    }
}
