/*
 * Passes a click on this piece to its slaughterhouse's handler.
 */
using UnityEngine;

public class SlaughterhouseCollider : MouseoverPiece {
	public Slaughterhouse slaughterhouse;
	
	public override void OnMouseClick()
	{
		slaughterhouse.OnMouseClick();
	}
}
