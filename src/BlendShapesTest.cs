/*
 * Each frame copies the weights array onto the renderer's blend shapes by index; when mutation
 * links are set, weights[0] also slides the three linked objects' parents between their start and
 * end points and feeds each linked component's own weights[0].
 */
using UnityEngine;

public class BlendShapesTest : MonoBehaviour
{
	SkinnedMeshRenderer smr;
	public float[] weights;

	public BlendShapesTest topMutation;
	public Transform topMutationStart;
	public Transform topMutationEnd;
	public BlendShapesTest rightMutation;
	public Transform rightMutationStart;
	public Transform rightMutationEnd;
	public BlendShapesTest leftMutation;
	public Transform leftMutationStart;
	public Transform leftMutationEnd;

	void Awake() {
		smr = GetComponent<SkinnedMeshRenderer>();
	}

	void Update() {
		for (int i = 0; i < weights.Length; ++i) {
			smr.SetBlendShapeWeight(i, weights[i]);
		}

		if (!topMutation) {
			return;
		}

		// Needs at least four entries; the copy happens after the loop, so shape 3 shows it on the
		// next frame.
		weights [3] = weights [0];

		// A weight of 50 gives t 0.5, halfway between start and end; Lerp clamps t to 0..1.
		float t = weights[0] * 0.01f;
		topMutation.transform.parent.position = Vector3.Lerp(topMutationStart.position, topMutationEnd.position, t);
		rightMutation.transform.parent.position = Vector3.Lerp(rightMutationStart.position, rightMutationEnd.position, t);
		leftMutation.transform.parent.position = Vector3.Lerp(leftMutationStart.position, leftMutationEnd.position, t);

		// A weight of 95 is passed on as 80.
		topMutation.weights[0] = Mathf.Clamp(weights[0], 0f, 80f);
		rightMutation.weights[0] = Mathf.Clamp(weights[0], 0f, 80f);
		leftMutation.weights[0] = Mathf.Clamp(weights[0], 0f, 80f);
	}
}
