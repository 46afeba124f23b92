/*
 * A text field whose value is the input's text; Init wires the error display, the reset and the
 * validation.
 */
using UnityEngine;

public class TextInput : Field<string>
{
    public UIInput field;
    public UISprite errorImage;

	public override string Value{
		get{return field.text;}
		set{field.text = value;}
	}
	
	public override void Init()
	{
		ShowInError = () =>{  
            Debug.Log(name);
            errorImage.enabled = true;
		};

        Reset = () =>
        {
            errorImage.enabled = false;
        };
		
		IsValid = () => 
		{
			// The first failing validator stops the check; with no validators the text counts as
			// valid.
			for (int i = 0; i < validators.Count; i++)
			{
				if (!validators[i](Value))
				{
					return false;
				}
			}
			return true;
		};
	}
}
