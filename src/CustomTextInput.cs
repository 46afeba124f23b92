/*
 * A text field backed by a UILabel: Value reads and writes the label text, and Init sets
 * errorImage as the error mark and an IsValid that fails at the first validator rejecting the
 * text.
 */
using UnityEngine;

public class CustomTextInput : Field<string> {
   
    public UILabel field;
    public UISprite errorImage;
    public override string Value {
        get {
            return field.text;
        }
        set {
            field.text = value;
        }
    }

    public override void Init() {



        this.ShowInError = () => {
            this.errorImage.enabled = true;
        };

        this.Reset = () => {
            this.errorImage.enabled = false;
        };

        this.IsValid = () => {

            for (var i = 0; i < validators.Count; i++) {
                if (!validators[i](Value)) {
                    return false;
                }
            }
            return true;
        };

    }

}
