using UnityEngine;

public class TowerPlacementArea : MouseoverPiece {

	public static TowerPlacementArea selectedTowerPlacement;
	
	public Renderer funMesh;
	public ParticleSystem cartoonPuff;
	public ParticleSystem towerShutdownEffect;
	public ParticleSystem towerSlamEffect;
	
	public Material unselectedMaterial;
	public Material highlightedMaterial;
	public Material selectedMaterial;
	public Material usedMaterial;

	// state
	public Tower myTower;
	public TowerState towerState;
	[System.NonSerialized]
	public float startBuildTime;

	// paul blart hangout zone
	public Transform prodderHangoutZone;
	public Transform blartPatrolLeft;
	public Transform blartPatrolRight;
	public Transform blartPatrolBack;
	
	// radial menu
	public static bool showsRadialMenu = false;
	public TowerPlacementRadialMenu radialMenu;
	
	// level Stuff
	public GameObject[] level1Stuff;
	public GameObject[] level2Stuff;
	public GameObject[] level3Stuff;
	
	// building Sound
	public PlaySoundResult buildSound;
	
	/// <summary>
	/// The puff is started once while inactive. Tick afterwards only toggles it on during building
	/// and removal.
	/// </summary>
	void Awake() {
		cartoonPuff.gameObject.SetActive(false);
		cartoonPuff.Play();
		
		// Launch speed for the relocation arc, derived from the height and gravity. With the
		// defaults (height 5, gravity 20) this gives 2*5 + 20/2 = 20. Editing relocationHeight or
		// relocationGravity in the inspector only takes effect here, at Awake.
		relocationVelocity = 2f * relocationHeight + relocationGravity / 2f;
	}
	
	void Start () {
		
	}

	// mouseover checks
	public override void OnMouseOver() {
		if(GameUIManager.isPaused) return;
		if(isSelected) return;//already selected, why bother?
		if(LevelTutorials.isPopupUp()) return;
		if(LevelTutorials.canSelectTower(LevelTutorials.TowerType.any) ||
		LevelTutorials.canSelectTowerPlacement() ||
		LevelTutorials.canSelectTowerWithoutProdder() ||
		LevelTutorials.canSelectTowerWithoutSecurity()) {
			highlighted = true;
			frameLastOver = Time.frameCount;
			funMesh.material = highlightedMaterial;
		}
	}
	
	public override void OnMouseOff() {
		if(isSelected) return;//already selected, why bother?
		if(highlighted) {
			highlighted = false;
			funMesh.material = unselectedMaterial;
		}
	}
	
	public override void OnMouseDown() {
		if(GameUIManager.isPaused) return;
		if(isSelected) return;//already selected, why bother?
		if(LevelTutorials.isPopupUp()) return;
        if (LevelTutorials.canSelectTower(LevelTutorials.TowerType.any) ||
            LevelTutorials.canSelectTowerPlacement() ||
            LevelTutorials.canSelectTowerWithoutProdder() ||
            LevelTutorials.canSelectTowerWithoutSecurity())
        {
            highlighted = true;
            frameLastOver = Time.frameCount;
            funMesh.material = highlightedMaterial;
		}
	}
	
	// touching a TP that has a tower in it - either selects tower or relocates it
	public override void OnMouseClick() {
		if(GameUIManager.isPaused) return;
		TowerSelectionPanel tsp = GameManager.instance.uiManager.towerSelectionPanel;
		
		// occupied tower placement conditions
		if(towerState != TowerState.Empty && myTower != null && towerState != TowerState.MovingTo) {
			// if there is a tower here, deselect any tower that was being moved
			if(tsp.selectingPlacementForMove) {
				tsp.selectingPlacementForMove = false; // set back its status
				hideRelocationHelperText(); // sets helper text back to default
			}
			myTower.OnMouseClick();
		}
		
		// can select main tp conditions
		bool canSelectPlacement = LevelTutorials.canSelectTowerPlacement();
		bool canRelocate = LevelTutorials.canTapToRelocate();
		if(canSelectPlacement || canRelocate) {

			// either tower placement or tower conditions
			if(towerState == TowerState.Empty) {

				// DID WE JUST TAP A TOWER WE WANT TO MOVE? ON THE SAME FRAME? DONT DESELECT IT
				if(!canSelectPlacement && canRelocate && tsp.towerSelectedForMove == myTower) {
					// DO NOTHING
					return;
				}
				
				// tower location conditions

				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapTowerPlacement,LevelTutorials.TowerType.antibiotics);

				highlighted = true;
				frameLastOver = Time.frameCount;

				// Relocation only lands on a pad with no tower. Otherwise the pad is selected and
				// the selection panel opens.
				if(tsp.selectingPlacementForMove && myTower == null) {
					// set state and visuals of previously selected tower
					tsp.towerSelectedForMove.myBase.becomeUnselected();

					// deselect everything, go back to regular state
					if(tsp.towerSelectedForMove == myTower) {
						tsp.selectingPlacementForMove = false; // set back its status
						hideRelocationHelperText(); // sets helper text back to default
						
						JalvazoAudio.PlayAndForget("HUDTowerPadDeselection");
					}
					else {
						// currently selected tower should be located at the tower placement
						relocateHere();
						LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapTowerPlacementToRelocate,LevelTutorials.TowerType.antibiotics); // done moving tower
					}
				} else {
					becomeSelected();
					TowerSelectionPanel.slideOut(this);
					GameCamera.isBeingUsed = true;
					
					JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
				}	
			}
		}
	}

	public override void Deselect() {
		// A selected pad keeps its selected material until becomeUnselected.
		if(isSelected) return;//already selected, why bother?
		funMesh.material = unselectedMaterial;
	}
	
	public void UpgradeTower() {
		if(myTower.UpgradeSettings.buildCost <= GameManager.instance.murderbux) {
			myTower.currentLevel += 1;

			// track stats
			if(myTower is CornTower) StatTracker.upgradeCornTower();
			else if(myTower is WaterTower) StatTracker.upgradeWaterTower();
			else if(myTower is HormonesTower) StatTracker.upgradeHormoneTower();
			else if(myTower is AntibioticsTower) StatTracker.upgradeAntibioticsTower();
			else if(myTower is FlakTower) StatTracker.upgradeFlakTower();
			else StatTracker.upgradeGenetoTower();
			
			myTower.monetaryValue = myTower.CurrSettings.buildCost;
			myTower.SetVisualMode(myTower.currentLevel);
			// Only upgrades up to level 3 are counted in the game statistic.
			if(myTower.currentLevel <= 3) GameManager.instance.towersUpgraded += 1;
			
			GameManager.instance.MurderbuxTransaction(transform.position, -myTower.CurrSettings.buildCost, true);
			startBuildTime = Time.time;
			towerState = TowerState.Building;
			
			// Any build sound still playing is stopped first, so two build loops never overlap on
			// one pad.
			if(buildSound != null && buildSound.ActingVariation != null) {
				buildSound.ActingVariation.Stop(false);
			}
			buildSound = JalvazoAudio.PlayFollow("BuildTower", transform);
			
			if(myTower.currentLevel >= 1) {
				showLevel1Stuff();
			}
			if(myTower.currentLevel >= 2) {
				showLevel2Stuff();
			}
			if(myTower.currentLevel >= 3) {
				showLevel3Stuff();
			}
		}
		else {
			OverlayManager.m.SpawnMurderbuxPopup("[FF0000]"+ Language.Get("notEnough","General Strings") + "[FFFFFF]", myTower.transform.position);
		}
	}
	
	// steps for selling a tower
	public void SellCurrentTower() {
		// Sounds, effects and pooled children are handed back before Destroy, while the tower's
		// references are still reachable.
		if(buildSound != null && buildSound.ActingVariation != null) {
			buildSound.ActingVariation.Stop(false);
			buildSound = null;
		}
		
		cartoonPuff.gameObject.SetActive(false);
		myTower.clearShutdown();
		for(int i = 0; i < myTower.activeProjectiles.Count; i++)
		{
			if(myTower.activeProjectiles[i] != null && myTower.activeProjectiles[i].projectile != null)
			{
				myTower.activeProjectiles[i].projectile.ReturnToPool();
			}
		}
		myTower.activeProjectiles.Clear();

		if(myTower.chevronLv2) myTower.chevronLv2.ReturnToPool();
		if(myTower.chevronLv3) myTower.chevronLv3.ReturnToPool();
		if(myTower.myPaulBlart != null) myTower.myPaulBlart.TowerSold();
		if(myTower.prodder != null) myTower.prodder.TowerSold();

		Destroy(myTower.gameObject);
		
		// Clearing myTower together with the Empty state lets later checks treat the pad as free.
		myTower = null;
		
		towerState = TowerState.Empty;
		GameManager.instance.towersSold += 1;
		
		hideLevel1Stuff();
		hideLevel2Stuff();
		hideLevel3Stuff();
	}
	
	public void MoveCurrentTower() {
		showRelocationHelperText();

		// let the tower selection panel know it's moving the tower
		GameManager.instance.uiManager.towerSelectionPanel.selectingPlacementForMove = true;
		GameManager.instance.uiManager.towerSelectionPanel.towerSelectedForMove = myTower;
		
		if(PowerupsPanel.powerupsPanel.isExtended) {
			PowerupsPanel.powerupsPanel.cancelSelectedPowerUp();
			PowerupsPanel.powerupsPanel.isExtended = false;
		}
	}

	public void BuyTower() {
		TowerSelectionPanel tsp = GameManager.instance.uiManager.towerSelectionPanel;
		int towerType = tsp.selectedTowerType;
		// Affordability is checked against the prefab before anything is instantiated, so a failed
		// purchase leaves nothing behind.
		if(myTower == null && GameManager.instance.murderbux >= GameManager.instance.towerPrefabs[towerType].CurrSettings.BuildCost) {
			myTower = Instantiate(GameManager.instance.towerPrefabs[towerType], Vector3.zero, Quaternion.identity) as Tower;
			myTower.monetaryValue = GameManager.instance.towerPrefabs[towerType].CurrSettings.BuildCost;
			// Parenting to the pad makes every later localPosition in the build and move
			// animations relative to the pad.
			myTower.transform.parent = transform;
			myTower.transform.localPosition = new Vector3(0f, -1f, 0f);
			myTower.transform.localEulerAngles = Vector3.zero;
			myTower.transform.localScale = new Vector3(1f, 1f, 1f);
			myTower.SetVisualMode(1);
			myTower.settings.Init();
			myTower.settingsLv2.Init();
			myTower.settingsLv3.Init();
			
			// track stats
			if(myTower is CornTower) StatTracker.buildCornTower();
			else if(myTower is WaterTower) StatTracker.buildWaterTower();
			else if(myTower is HormonesTower) StatTracker.buildHormoneTower();
			else if(myTower is AntibioticsTower) StatTracker.buildAntibioticsTower();
			else if(myTower is FlakTower) StatTracker.buildFlakTower();
			else StatTracker.buildGenetoTower();
			
			GameManager.instance.towersBuilt += 1;
			
			GameManager.instance.MurderbuxTransaction(transform.position, -myTower.CurrSettings.buildCost, true);
			startBuildTime = Time.time;
			towerState = TowerState.Building;
			
			showLevel1Stuff();
			
			buildSound = JalvazoAudio.PlayFollow("BuildTower", transform);
		}
	}
	
	public void Tick() 
	{
		// unhighlight if needed
		if(highlighted) {
			// OnMouseOver refreshes frameLastOver every frame the cursor is over the pad. A
			// highlight therefore drops on the first frame without a mouseover, or whenever the
			// camera is in use.
			if(frameLastOver != Time.frameCount || GameCamera.isBeingUsed) {
				Deselect();
			}
		}
				
		handleSpringAnim();
		
		// if we're moving a tower, handle the lerp
		if(towerState == TowerState.MovingTo) {
			
			// The tower waits in place for the countdown set in relocateHere. The bounce sound
			// fires once, on the tick the countdown crosses zero. The return keeps the tower from
			// moving during the wait.
			if(timeWaitingToMove > 0) {
				timeWaitingToMove -= FunkyTimer.funkyTime;
				if(timeWaitingToMove <= 0) {
					JalvazoAudio.PlayAndForget("TowerBounced", myTower.transform.position);
				}
				return;
			}
			
			// ok first get the percent we're through the lerp - thats the same as the distance percent!
			float xzDist = FunkyEx.XZDist(myTower.transform.position,transform.position);
			float DistPercent = (relocationDist - xzDist) / relocationDist;
			
			// then lerp where we're trying to be
			Vector3 tryPos = Vector3.MoveTowards(myTower.transform.position, transform.position, myTower.moveSpeed * Time.deltaTime);
			
			// if we're not done, apply gravity
			if(DistPercent < 1) {
				// Parabola in the lerp fraction: y = -g*p^2 + v*p + pad height. At p = 0 the tower
				// sits at pad height, at p = 0.5 (halfway over) relocationHeight above it, and at
				// p = 1 back on it when gravity is four times the height, as with the defaults.
				tryPos.y = (-1f * relocationGravity * DistPercent * DistPercent) + (relocationVelocity * DistPercent) + transform.position.y;
			}
			
			myTower.transform.position = tryPos;
			
			crate.transform.position = myTower.transform.position;
			// Arrival is judged in XZ only, within 0.1 units. The tower then snaps to the pad
			// origin, and the crate is opened and released.
			if(FunkyEx.XZDist(myTower.transform.position,transform.position) < 0.1f) {
				myTower.transform.localPosition = Vector3.zero;
				towerSlamEffect.Play();
				towerState = TowerState.TowerPlaced;
				crate.open();
				crate = null;
				
				if(myTower.currentLevel >= 1) {
					showLevel1Stuff();
				}
				if(myTower.currentLevel >= 2) {
					showLevel2Stuff();
				}
				if(myTower.currentLevel >= 3) {
					showLevel3Stuff();
				}
			}
			
		} else if(towerState == TowerState.Building) {
			cartoonPuff.gameObject.SetActive(true);
			// The tower rises from local y -3 to 0 over buildTime. For example, halfway through (t
			// = buildTime/2) it sits at -1.5. The final snap to zero below covers any overshoot.
			Vector3 pos = new Vector3(0,-3f + ((Time.time-startBuildTime) / myTower.CurrSettings.buildTime) * 3, 0);
			myTower.transform.localPosition = pos;
			if(Time.time - startBuildTime >= myTower.CurrSettings.buildTime) {

				if(buildSound != null && buildSound.ActingVariation != null) {
					buildSound.ActingVariation.Stop(false);
					buildSound = null;
				}
				
				JalvazoAudio.PlayAndForget("TowerSweetener_END",transform.position);
				
				cartoonPuff.gameObject.SetActive(false);
				myTower.transform.localPosition = Vector3.zero;
				towerState = TowerState.TowerPlaced;
				myTower.gameObject.SetActive(true);
				
				// tell tower it is built!
				myTower.myBase = this;
				
				// pool based chevrons
				if(myTower.currentLevel == 2) {
					// Chevrons are spawned inactive. Level 3 sits 0.5 units above the level 2
					// slot.
					PooledObject c = PoolManager.p.SpawnPooledObject("chevron", Vector3.zero, Quaternion.identity);
					c.transform.parent = myTower.chevronOrigin;
					c.transform.localEulerAngles = new Vector3(270f, 0, 0);
					c.transform.localPosition = Vector3.zero;
					myTower.chevronLv2 = c;
					c.gameObject.SetActive(false);
				} else if(myTower.currentLevel == 3) {
					PooledObject c = PoolManager.p.SpawnPooledObject("chevron", Vector3.zero, Quaternion.identity);
					c.transform.parent = myTower.chevronOrigin;
					c.transform.localEulerAngles = new Vector3(270f, 0, 0);
					c.transform.localPosition = new Vector3(0, 0.5f, 0);
					myTower.chevronLv3 = c;
					c.gameObject.SetActive(false);
				}
				
			}
		} else if(towerState == TowerState.Removing) {
			
			cartoonPuff.gameObject.SetActive(true);
			myTower.gameObject.SetActive(true);
			// This mirrors the build: the tower sinks from 0 to -3 over removeTime. The sale
			// itself happens only once that time has elapsed.
			myTower.transform.localPosition = new Vector3(0, -1f*((Time.time-startBuildTime) / myTower.CurrSettings.removeTime * 3), 0);
			if(Time.time - startBuildTime >= myTower.CurrSettings.removeTime) {
				// wrap things up
				SellCurrentTower();
			}
		} else {
			// tick the tower
			if(myTower && towerState == TowerState.TowerPlaced) myTower.Tick();
		}
	}
	
	// this gets called by either tower selection panel or by upgrade till you die
	public void startRemoving() {
		towerState = TowerState.Removing;
		startBuildTime = Time.time;
		JalvazoAudio.PlayAndForget("TowerSold",transform.position);
		
		// The refund value is read before the tower starts sinking. It is credited immediately,
		// not when the removal finishes.
		int refund = myTower.CashMoneyValU;
		JalvazoAudio.PlayAndForget("HUDPurchase");
		
		buildSound = JalvazoAudio.PlayFollow("SellTower",transform);
		
		GameManager.instance.MurderbuxTransaction(transform.position, refund, false);
	}
	
	public void relocateHere() {
		TowerSelectionPanel tsp = GameManager.instance.uiManager.towerSelectionPanel;
		// Order matters here. The distance and spring direction are taken from the old pad while
		// tsp still points at the tower. The old pad is emptied and unlinked before myBase is
		// repointed to this pad.
		myTower = tsp.towerSelectedForMove;
		
		timeWaitingToMove = 1.75f;
		
		relocationDist = FunkyEx.XZDist(transform.position, tsp.towerSelectedForMove.myBase.transform.position);
		
		// The old pad rocks away from this pad and starts only after the same wait as the tower's
		// launch.
		tsp.towerSelectedForMove.myBase.setUpPlacementAnim(tsp.towerSelectedForMove.myBase.transform.position - transform.position, timeWaitingToMove);
		
		tsp.towerSelectedForMove.myBase.towerState = TowerState.Empty;
		tsp.selectingPlacementForMove = false;
		tsp.towerSelectedForMove.myBase.becomeUnselected();
		
		tsp.towerSelectedForMove.myBase.hideLevel1Stuff();
		tsp.towerSelectedForMove.myBase.hideLevel2Stuff();
		tsp.towerSelectedForMove.myBase.hideLevel3Stuff();
		
		tsp.towerSelectedForMove.myBase.myTower = null;
		tsp.towerSelectedForMove = null;
		// clearShutdown runs only if the tower still had a base.
		if(myTower.myBase != null) 
			myTower.clearShutdown();
		myTower.myBase = this;
		hideRelocationHelperText();
		if(myTower.prodder != null)
			myTower.prodder.moveToNewTowerLocation();
		
		myTower.transform.parent = transform;
		
		towerState = TowerState.MovingTo;
		
		// create a relocation crate!
		crate = (Instantiate(Resources.Load("RelocationCrate"),myTower.transform.position,Quaternion.identity) as GameObject).GetComponent<RelocationCrate>();
		crate.transform.eulerAngles = new Vector3(270,0,0);
		crate.close();
		
		// track stats
		GameManager.instance.towersRelocated += 1;
		
		// The relocation fee is charged as a negative transaction, like a purchase.
		GameManager.instance.MurderbuxTransaction(transform.position, -PersistentData.data.RelocationCost, true);
	}
	
	public void setUpPlacementAnim(Vector3 dir, float time) {
		directionOfRelocation = dir.normalized;
		timeToStartAnimating = time;
		springTimer = 0;
	}
	
	public Vector3 directionOfRelocation;
	
	float timeWaitingToMove = 1.5f;
	
	public float[] springFrameTimes = new float[]{0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f};
	public float[] springFrameScales = new float[]{0f, 100f, 50f, 75f, 25f, 50f, 0f};

	// relocation physics
	public float relocationGravity = 20f;
	public float relocationHeight = 5f;
	public float relocationVelocity = 1f;
	
	private RelocationCrate crate;
	private float relocationDist; // this will equal time traveled since speed doesnt change

	private float timeToStartAnimating;
	private bool isAnimatingPlatform;
	private float springTimer;
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position + new Vector3(0,0.5f,0), transform.forward * 2f);
	}
	
	/// <summary>
	/// Height is flattened to the pad's own y, so only XZ overlap with the collider matters.
	/// </summary>
	public bool collidesWithPos(Vector3 pos) {
		
		// flattened out pos
		pos = new Vector3(pos.x, transform.position.y, pos.z);
		// check
		return collider.bounds.Contains(pos);
	}
	
	public void InitializeRadialMenu() {
		// spawn a radial menu
		radialMenu = OverlayManager.m.SpawnTowerPlacementRadialMenu(transform);
		radialMenu.Initialize(this);
	}

	// show/hide stuff
	
	public void showLevel1Stuff() {
		for(int i = 0; i < level1Stuff.Length; i++) {
			level1Stuff[i].SetActive(true);
		}
	}
	
	public void hideLevel1Stuff() {
		for(int i = 0; i < level1Stuff.Length; i++) {
			level1Stuff[i].SetActive(false);
		}
	}
	
	public void showLevel2Stuff() {
		for(int i = 0; i < level2Stuff.Length; i++) {
			level2Stuff[i].SetActive(true);
		}
	}
	
	public void hideLevel2Stuff() {
		for(int i = 0; i < level2Stuff.Length; i++) {
			level2Stuff[i].SetActive(false);
		}
	}
	
	public void showLevel3Stuff() {
		for(int i = 0; i < level3Stuff.Length; i++) {
			level3Stuff[i].SetActive(true);
		}
	}
	
	public void hideLevel3Stuff() {
		for(int i = 0; i < level3Stuff.Length; i++) {
			level3Stuff[i].SetActive(false);
		}
	}
	
	// sweet rockin spring anims
	public SkinnedMeshRenderer platformRenderer;
	
	void handleSpringAnim() {
		// if we have time remaining, start this lerp
		if(timeToStartAnimating > 0) {
			timeToStartAnimating -= FunkyTimer.funkyTime;
			if(timeToStartAnimating <= 0) {
				isAnimatingPlatform = true;
			}
		}
		
		// in the process of animating the platform
		if(isAnimatingPlatform) {
			float frontBackVal = 0, rightLeftVal = 0, leftVal = 0, rightVal = 0;
			
			springTimer += FunkyTimer.funkyTime;
			
			// find the keyframes
			for(int i = 1; i < springFrameTimes.Length; i++) {
				
				// The two keyframe arrays must be the same length. For example, at springTimer
				// 0.75 the value lies between 0.5 (100) and 1.0 (50), giving 75. Once the timer
				// passes the last time (3), the animation stops and the weights stay at whatever
				// was last applied.
				if(springTimer < springFrameTimes[i]) {
					// found it!
					float keyLength = springFrameTimes[i] - springFrameTimes[i-1];
					float timeIn = springTimer - springFrameTimes[i-1];
					float tIn = timeIn / keyLength;
					float val = Mathf.Lerp(springFrameScales[i-1],springFrameScales[i],tIn);
					
					// The direction is split per sign into separate blend weights. Each weight is
					// scaled by its axis component, so only non-negative values are written.
					if(directionOfRelocation.x > 0)
						rightVal = directionOfRelocation.x * val;
					else if(directionOfRelocation.x < 0)
						leftVal = -1f * directionOfRelocation.x * val;
					
					if(directionOfRelocation.z > 0)
						rightLeftVal = directionOfRelocation.z * val;
					else if(directionOfRelocation.z < 0)
						frontBackVal = -1f * directionOfRelocation.z * val;
					
					break;
				} else {
					if(i == springFrameTimes.Length - 1) {
						isAnimatingPlatform = false;
						break;
					}
				}
			
			}
			
			// whack that driver and rock our world
			
			// NOTE: The way this is set up, y is the positive x axis. etc
			
			if(transform.eulerAngles.y > 315) {
				// dont even wanna rotate
			}
			else if(transform.eulerAngles.y > 225) {
				float tmp = frontBackVal;
				frontBackVal = rightVal;
				rightVal = rightLeftVal;
				rightLeftVal = leftVal;
				leftVal = tmp;
			}
			else if(transform.eulerAngles.y > 135) {
				float tmp = frontBackVal;
				frontBackVal = rightLeftVal;
				rightLeftVal = tmp;
				
				float tmp2 = rightVal;
				rightVal = leftVal;
				leftVal = tmp2;
			}
			else if(transform.eulerAngles.y > 45) {
				float tmp = frontBackVal;
				frontBackVal = leftVal;
				leftVal = rightLeftVal;
				rightLeftVal = rightVal;
				rightVal = tmp;
			}
			else {
				// dont even wanna rotate
			}
			
			// apply in the end
			platformRenderer.SetBlendShapeWeight(1,frontBackVal);
			platformRenderer.SetBlendShapeWeight(2,rightLeftVal);
			platformRenderer.SetBlendShapeWeight(3,rightVal);
			platformRenderer.SetBlendShapeWeight(4,leftVal);
		}
	}
	
	public bool isSelected;
	
	// gets called by player when user is d-cocking around with this tower
	public void becomeSelected() {
		// Only one pad is tracked as selected at a time through this static field.
		selectedTowerPlacement = this;
		isSelected = true;
		funMesh.material = selectedMaterial;

		if(myTower != null) myTower.showInfo(true);
	}
	
	// gets called by player when powerups panel, tower selection panel, etc exits
	public void becomeUnselected() {
		// The static field is cleared only if it still points at this pad, so deselecting a stale
		// pad does not clear another's selection.
		if(selectedTowerPlacement == this) {
			selectedTowerPlacement = null;
		}
		
		if(isSelected) {
			isSelected = false;
			funMesh.material = unselectedMaterial;
		}

		if(myTower != null) myTower.hideInfo();
	}
	
	// tool tip stuff for relocation
	public void showRelocationHelperText() {
		GameManager.instance.uiManager.setHelperLabel(Language.Get("relocationHelp","General Strings"));
	}
	public void hideRelocationHelperText() {
		GameManager.instance.uiManager.clearHelperLabel();
	}
	
	void OnDestroy() {
		// This stops sounds attached to this transform, such as a build or sell sound started with
		// PlayFollow.
		MasterAudio.StopAllSoundsOfTransform(transform);
		
	}
}
