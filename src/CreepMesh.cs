/*
 * Animates a creep's body mesh. Tick turns size steps 1 to 5 into blend weights 5, 25, 50, 75 and
 * 100, and each change runs a one-second iTween whose updates feed SetBlendWeights until EndTween
 * clears the tweening flag. SetBlendWeights drives blend shapes 0 and 1 and passes the weight on
 * to up to three child mutation meshes. Clicks forward the creep to the powerups panel, and Update
 * eases any non-unit scale back to one.
 */
using UnityEngine;

/// <summary>
/// Creep mesh.
/// </summary>
public class CreepMesh : MouseoverPiece {
	public bool isDupe;
	[System.NonSerialized] public SkinnedMeshRenderer smr;
	public CreepMesh topMutation;
	public Transform topMutationStart;
	public Transform topMutationEnd;
	public CreepMesh rightMutation;
	public Transform rightMutationStart;
	public Transform rightMutationEnd;
	public CreepMesh leftMutation;
	public Transform leftMutationStart;
	public Transform leftMutationEnd;
	
	private bool isTweening;
	private float currTweenValue = 0f;
	[System.NonSerialized] public Creep myCreep;
	
	public bool isPotential;
	
	public float mutationWeightMultiplier = 1;

	/// <summary>
	/// Starts at a value no step uses, so the first real step always counts as a change.
	/// </summary>
	int lastStepAmount = -666;

	#region Init
	void Awake() {
		smr = GetComponent<SkinnedMeshRenderer>();
		SetBlendWeights(0);
	}
	#endregion
	
	#region MyParent
	/// <summary>
	/// Picks the owning creep's duplicate or main parent transform according to isDupe; myCreep
	/// must already be set.
	/// </summary>
	public Transform MyParent {
		get {
			if (isDupe) {
				return myCreep.dupedMeshParent;
			}
			else {
				return myCreep.mainMeshParent;
			}
		}
	}
	#endregion

	#region Update
	void Update () {
		if (!smr.enabled) {
			return;
		}
		
		// MoveTowards moves at most 1 unit per second along the vector, so a scale of 0.5 on each
		// axis (distance about 0.87) returns to one in about 0.87 seconds.
		if (transform.localScale != Vector3.one) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, Time.deltaTime * 1f);
		}
	}
	#endregion
	
	#region OnInput
	public override void OnMouseClick() {
		GameManager.instance.uiManager.powerupsPanel.CreepClicked(myCreep);
	}
	#endregion
	
	public void Tick(int stepAmount) {
		float targetValue = 0f;		
		float mySize = myCreep.currentSize;
		// A potential mesh previews the maximum size rather than the current one.
		if (isPotential) {
			mySize = myCreep.currentMaxSize;
		}

		// Step 5 is tested before the tweening branch and regardless of size. If the step changes
		// mid-tween, lastStepAmount stays as it was, so the new step is taken up after EndTween.
		if (stepAmount == 5 && lastStepAmount != 5 && !isTweening) {
			StartSizeTween(100);
			lastStepAmount = 5;
			targetValue = currTweenValue;
		}
		if (isTweening) {
			SetBlendWeights(currTweenValue);
		}
		else {
			// Reached only while no tween runs; with a 0.25-second rise and a 0.25-second fall,
			// one pulse lasts half a second.
			if (mySize > 4) {
				// Above size 4 the target pulses between 60 and 85 with Time.time.
				targetValue = 60 + Mathf.PingPong(Time.time * 4, 1) * 25;
				SetBlendWeights(targetValue);
			}
			else if(stepAmount == 4 && lastStepAmount != 4 && !isTweening) {
				StartSizeTween(75);
				lastStepAmount = 4;
				targetValue = currTweenValue;
			}
			else if(stepAmount == 3 && lastStepAmount != 3 && !isTweening) {
				StartSizeTween(50);
				lastStepAmount = 3;
				targetValue = currTweenValue;
			}
			else if(stepAmount == 2 && lastStepAmount != 2 && !isTweening) {
				StartSizeTween(25);
				lastStepAmount = 2;
				targetValue = currTweenValue;
			}
			else if(stepAmount == 1 && lastStepAmount != 1 && !isTweening) {
				StartSizeTween(5);
				lastStepAmount = 1;
				targetValue = currTweenValue;
			}
		}
	}
	
	void StartSizeTween(float goal) {
		isTweening = true;
		
		//MEAT grow/shrink sound ONLY IF growth phase is already complete
		if (myCreep.pointOnSpline > .05f) {
			// A goal above the current weight counts as growth. Goals 75 and 100 pick the size-4
			// sounds, 50 picks size 3, and 25 and 5 pick size 2.
			if (goal > currTweenValue) {
			//grow
				if (goal > 70) {
				//4
					JalvazoAudio.PlayAndForget("GrowGeneralSize4", this.transform);
					
					if (myCreep is CreepChicken) {
						JalvazoAudio.PlayAndForget("GrowChickenSize4", this.transform);
					}
					else if (myCreep is CreepCow) {
						JalvazoAudio.PlayAndForget("CowGrowLevel4", this.transform);
					}
					else if (myCreep is CreepPig) {
						JalvazoAudio.PlayAndForget("GrowPigSize4", this.transform);
					}
				}
				else if (goal > 45) {
				//3
					JalvazoAudio.PlayAndForget("GrowGeneralSize3", this.transform);
					
					if (myCreep is CreepChicken) {
						JalvazoAudio.PlayAndForget("GrowChickenSize3", this.transform);
					}
					else if (myCreep is CreepCow) {
						JalvazoAudio.PlayAndForget("CowGrowLevel3", this.transform);
					}
					else if (myCreep is CreepPig) {
						JalvazoAudio.PlayAndForget("GrowPigSize3", this.transform);
					}
				}
				else {
				//2
					JalvazoAudio.PlayAndForget("GrowGeneralSize2", this.transform);
					
					if (myCreep is CreepChicken) {
						JalvazoAudio.PlayAndForget("GrowChickenSize2", this.transform);
					}
					else if (myCreep is CreepCow) {
						JalvazoAudio.PlayAndForget("CowGrowLevel2", this.transform);
					}
					else if (myCreep is CreepPig) {
						JalvazoAudio.PlayAndForget("GrowPigSize2", this.transform);
					}
				}
			}
			else {
				if (myCreep is CreepChicken) {
					JalvazoAudio.PlayAndForget("ShrinkChicken", this.transform);	
				}
				else if (myCreep is CreepCow) {
					JalvazoAudio.PlayAndForget("CowDecrease", this.transform);
				}
				else if (myCreep is CreepPig) {
					JalvazoAudio.PlayAndForget("ShrinkPig", this.transform);
				}
				
				JalvazoAudio.PlayAndForget("DecreaseSize", this.transform);
			}
		}

		
		// Runs linearly from the current weight to the goal over one second, calling
		// UpdateSizeTween on each update and EndTween at the end; for example, a tween from 25 to
		// 50 reaches 37.5 at half a second.
		iTween.ValueTo(gameObject, iTween.Hash(
			"name", "FullSizeTween",
			"from", currTweenValue,
			"to", goal,
			"time", 1,
			"onupdate", "UpdateSizeTween",
			"onupdatetarget", this.gameObject,
			"oncomplete", "EndTween",
			"oncompletetarget", this.gameObject,
			"easetype", iTween.EaseType.linear
		));
	}
	void UpdateSizeTween(float f) {
		currTweenValue = f;
		SetBlendWeights(currTweenValue);
	}
	void EndTween() {
		isTweening = false;
	}

	#region Weights
	public void SetBlendWeights(float weight) {
		// Fetches the renderer lazily, since a parent mesh can call this before this object's
		// Awake has run.
		if (!smr) {
			smr = GetComponent<SkinnedMeshRenderer>();
		}

		smr.SetBlendShapeWeight(0, weight);
		
		smr.SetBlendShapeWeight(1, weight);
		
		if (topMutation) {
			// Mutations are CreepMesh too, so the call recurses through their own mutations.
			// Multiplying the weight by 0.01 maps 0 to 100 onto the start-to-end lerp, so a weight
			// of 50 places the mutation halfway.
			topMutation.SetBlendWeights(weight * mutationWeightMultiplier);
			topMutation.transform.localPosition = Vector3.Lerp(topMutationStart.transform.localPosition, topMutationEnd.transform.localPosition, weight * .01f);
		}
		if (rightMutation) {
			rightMutation.SetBlendWeights(weight * mutationWeightMultiplier);
			rightMutation.transform.localPosition = Vector3.Lerp(rightMutationStart.transform.localPosition, rightMutationEnd.transform.localPosition, weight * .01f);
		}
		if (leftMutation) {
			leftMutation.SetBlendWeights(weight * mutationWeightMultiplier);
			leftMutation.transform.localPosition = Vector3.Lerp(leftMutationStart.transform.localPosition, leftMutationEnd.transform.localPosition, weight * .01f);
		}
	}
	#endregion
	
	//Mutated
	public void SetActiveMutations(int mutCount) {
		//Mutation Setup
		if (mutCount == 0) {
		//Nothing to do
			return;
		}
		// Counts enable cumulatively: 1 shows the top mutation, 2 adds the right one, and 3 or
		// more adds the left one.
		if (mutCount > 0) {
		//1+ mutations
			topMutation.renderer.enabled = true;
		}
		if (mutCount > 1) {
		//2+ mutations
			rightMutation.renderer.enabled = true;
		}
		if (mutCount > 2) {
		//3+ mutations
			leftMutation.renderer.enabled = true;
		}
		// Reapplies the current weight so newly shown mutations match the body at once.
		SetBlendWeights(currTweenValue);
	}
}
