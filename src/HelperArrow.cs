/*
 * Places a pointer that marks a target object, either as a 2D UI widget anchored to the target or
 * as a 3D object moved above it. Setup picks its branch from the arrowType set on the component.
 * The 2D branch tints the texture, anchors the UIWidget to the target and turns rotationRoot to
 * face the chosen side. The 3D branch tints the renderer's material and raises the arrow over the
 * target. The object is activated last, so it can stay hidden until configured.
 */
using UnityEngine;

public class HelperArrow : MonoBehaviour {

	public enum ArrowType {
		none, twoD, threeD
	}

	public enum ArrowAnchorPoint {
		top, bottom, left, right
	}

	public ArrowType arrowType;
	//rotation root
	public Transform rotationRoot;

	// 2d
	public UITexture texture;

	/// <summary>
	/// Setup specified target and anchor.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="anchor">Anchor.</param>
	public void Setup(GameObject target,ArrowAnchorPoint anchor, float topOffset, float bottomOffset, float leftOffset , float rightOffset , Color color) {
		// With arrowType none, nothing is tinted or positioned; the object is only activated.
		switch(arrowType) {
		case ArrowType.twoD:

			texture.color = color;

			UIWidget widget = GetComponent<UIWidget>();
			
			widget.SetAnchor(target);
			
			// Both edges on one axis share the same fraction of the target (1 top, 0 bottom, 0.5
			// centre), so the arrow sits on that side, sized and shifted by the offsets.
			switch(anchor) {
			case ArrowAnchorPoint.top:
				// Only the z angle changes: 90 top, -90 bottom, 180 left, 0 right.
				Vector3 angles = rotationRoot.eulerAngles;
				angles.z = 90;
				rotationRoot.eulerAngles  = angles;

				widget.topAnchor.Set(1, topOffset);
				widget.bottomAnchor.Set(1, bottomOffset);
				widget.leftAnchor.Set(0.5f, leftOffset);
				widget.rightAnchor.Set(0.5f, rightOffset);
				break;
			case ArrowAnchorPoint.bottom:
				angles = rotationRoot.eulerAngles;
				angles.z = -90f;
				rotationRoot.eulerAngles = angles;
				
				widget.topAnchor.Set(0, topOffset);
				widget.bottomAnchor.Set(0, bottomOffset);
				widget.leftAnchor.Set(0.5f, leftOffset);
				widget.rightAnchor.Set(0.5f, rightOffset);
				break;
			case ArrowAnchorPoint.left:
				angles = rotationRoot.eulerAngles;
				angles.z = 180;
				rotationRoot.eulerAngles = angles;
				
				widget.topAnchor.Set(0.5f, topOffset);
				widget.bottomAnchor.Set(0.5f, bottomOffset);
				widget.leftAnchor.Set(0, leftOffset);
				widget.rightAnchor.Set(0, rightOffset);
				break;
			case ArrowAnchorPoint.right:
				angles = rotationRoot.eulerAngles;
				angles.z = 0;
				rotationRoot.eulerAngles = angles;
				
				widget.topAnchor.Set(0.5f, topOffset);
				widget.bottomAnchor.Set(0.5f, bottomOffset);
				widget.leftAnchor.Set(1, leftOffset);
				widget.rightAnchor.Set(1, rightOffset);
				break;
			}
			break;
		// Only topOffset is used here, as a height above the target; the other offsets are
		// ignored.
		case ArrowType.threeD:
			// Reading material gives this renderer its own material instance, which OnDestroy
			// frees.
			GetComponent<Renderer>().material.color = color;
			Vector3 position = target.transform.position;
			position.y = position.y + topOffset;
			transform.position = position;
			break;
		}

		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}

	void OnDestroy() {
		//destroy material if it's 3d
		if(arrowType == ArrowType.threeD) {
			DestroyImmediate(GetComponent<Renderer>().material);
		}
	}

}
