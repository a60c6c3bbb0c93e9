using UnityEngine;

/// <summary>
/// Base for clickable pieces; every hook is empty so subclasses override only the ones they need.
/// </summary>
public class MouseoverPiece : MonoBehaviour 
{
	
	protected bool highlighted = false;
	protected int frameLastOver = -666;
		
	public virtual void OnMouseOver()
	{
	
	}
	
	public virtual void OnMouseClick()
	{
		
	}
	
	public virtual void OnMouseDown()
	{
		
	}
	
	public virtual void Deselect()
	{
		
	}
	
	/// <summary>
	/// Callers must coordinate this with other pieces' mouse-offs before a glow is removed.
	/// </summary>
	public virtual void OnMouseOff()
	{
		//called outside of this className, as we need to co-ordinate with other mouseOffs before we remove our glow.
	}
}
