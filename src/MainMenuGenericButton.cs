/*
 * On click, messages target: with no param, ButtonPressed gets this object's name; otherwise the
 * method named after this object gets param.
 */
using UnityEngine;

public class MainMenuGenericButton : MonoBehaviour 
{
	public GameObject target;
	public string param;

	void OnClick()
	{
		if (param == null || param == string.Empty)
		{
			target.SendMessage("ButtonPressed", this.gameObject.name);
		}
		else
		{
			target.SendMessage(this.gameObject.name, param);
		}
	}
}
