/*
 * Keeps a UI label showing the digit of a UIKeyBinding's key. In Awake, either reference left
 * empty is looked up on the same GameObject, with a warning if it is still missing. Start sets the
 * label once, and SetNewHotkeyForButtonAndUpdateLabel rebinds the key and relabels.
 */
using UnityEngine;

public class SetButtonHotkeyAndLabel : MonoBehaviour
{
	public UIKeyBinding KeyBindingToWatch;

	public UILabel LabelToUpdate;

	private void Awake()
	{
		if (this.LabelToUpdate == null)
		{
			this.LabelToUpdate = GetComponent<UILabel>();
		}
		if (this.LabelToUpdate == null)
		{
			Debug.LogWarning("Failed to find LabelToUpdate for:" + GetType().Name + " on gameobject:" + gameObject.name);
		}
		if (this.KeyBindingToWatch == null)
		{
			this.KeyBindingToWatch = GetComponent<UIKeyBinding>();
		}
		if (this.KeyBindingToWatch == null)
		{
			Debug.LogWarning("Failed to find KeyBindingToWatch for:" + GetType().Name + " on gameobject:" + gameObject.name);
		}
	}

	private void Start()
	{
		this.ReupdateLabelForKeybind();
	}

	/// <summary>
	/// If either reference is missing, the binding is left unchanged.
	/// </summary>
	public void SetNewHotkeyForButtonAndUpdateLabel(KeyCode key)
	{
		if (this.KeyBindingToWatch == null || this.LabelToUpdate == null)
		{
			Debug.LogWarning("KeyBindingToWatch or LabelToUpdate is null, we can't change the keybind");
			return;
		}
		this.KeyBindingToWatch.keyCode = key;
		this.ReupdateLabelForKeybind();
	}

	/// <summary>
	/// Only Alpha1 to Alpha6 map to the texts "1" to "6"; any other key, such as Alpha7, logs a
	/// warning and leaves the label text as it was.
	/// </summary>
	public void ReupdateLabelForKeybind()
	{
		if (this.KeyBindingToWatch == null || this.LabelToUpdate == null)
		{
			return;
		}
		KeyCode keyCode = this.KeyBindingToWatch.keyCode;
		if (keyCode != KeyCode.Alpha1)
		{
			if (keyCode != KeyCode.Alpha2)
			{
				if (keyCode != KeyCode.Alpha3)
				{
					if (keyCode != KeyCode.Alpha4)
					{
						if (keyCode != KeyCode.Alpha5)
						{
							if (keyCode != KeyCode.Alpha6)
							{
								Debug.LogWarning("Unsupported keycode for:" + keyCode);
							}
							else
							{
								this.LabelToUpdate.text = "6";
							}
						}
						else
						{
							this.LabelToUpdate.text = "5";
						}
					}
					else
					{
						this.LabelToUpdate.text = "4";
					}
				}
				else
				{
					this.LabelToUpdate.text = "3";
				}
			}
			else
			{
				this.LabelToUpdate.text = "2";
			}
		}
		else
		{
			this.LabelToUpdate.text = "1";
		}
	}
}
