/*
 * Tints a row by setting its background sprite's color.
 */
using UnityEngine;

public class Row:MonoBehaviour {

    public UISprite background;

    public void SetBackground(Color color) {

        background.color = color;
    
    }

}
