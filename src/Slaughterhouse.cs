/*
 * On Start it registers with the buttons panel, spawns its overlay and parks the meat mobile at
 * its spot, hiding it unless the level starts with that crew. It spawns hired hands at
 * hiredHandSpawnPoint and adds them to GameManager.instance.hiredHands. Creep events pass to
 * dragginCrew only after that crew is initialized, and a click opens the buttons panel when the
 * level allows either crew.
 */
using UnityEngine;

public class Slaughterhouse : MouseoverPiece
{ 
	public Transform hiredHandSpawnPoint;
	public Transform murdermobileGoto;
	
	public DragginCrew dragginCrew;
	
	[System.NonSerialized]
	public SlaughterhouseRadialMenu radialMenu;
	
	[System.NonSerialized]
	public SlaughterhouseOverlay overlay;
	
	public Meatmobile meatMobile;
	
	void Start()
	{
		SlaughterHouseButtonsPanel.instance.slaughterhouse = this;
		
		overlay = OverlayManager.m.SpawnSlaughterhouseOverlay(this.transform);
		overlay.hideText();
		
		if(meatMobile != null)
		{
			meatMobile.transform.position = murdermobileGoto.position;
			if(!GameManager.instance.levelManager.startWithMeatletCrew)
			{
				meatMobile.gameObject.SetActive(false);
			}
		}
	}
	
	void Update()
	{
	}
	
	
	public PaulBlart SpawnPaulBlart(Tower mall)
	{
		JalvazoAudio.PlayAndForget("SecuritySpawn", hiredHandSpawnPoint.position);
		
		// hiredHandPrefabs index 1 is cast to PaulBlart and index 0 to CattleProdder; another type
		// at either index makes the cast yield null.
		PaulBlart pb = Instantiate(GameManager.instance.hiredHandPrefabs[1], hiredHandSpawnPoint.position, hiredHandSpawnPoint.rotation) as PaulBlart;
		pb.Init(mall);
		GameManager.instance.hiredHands.Add(pb);
		return pb;
	}
	
	public CattleProdder SpawnProdder(Tower tower)
	{
		CattleProdder cp = Instantiate(GameManager.instance.hiredHandPrefabs[0], hiredHandSpawnPoint.position, hiredHandSpawnPoint.rotation) as CattleProdder;
		cp.Initialize(tower);
		GameManager.instance.hiredHands.Add(cp);
		
		return cp;
	}
	
	
	// *******************************************
	//  V2 
	// *******************************************

	public void InitializeDragginCrew()
	{
		dragginCrew.Init();
	}
	
	public void CreepDied(Creep c)
	{
		if(dragginCrew.initialized)
		{
			dragginCrew.CreepDied(c);
		}
	}
	
	public void DeadCreepRemoved(Creep c)
	{
		if(dragginCrew.initialized)
		{
			dragginCrew.DeadCreepRemoved(c);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// A MeatBlob entering the trigger is handled as if it had been clicked.
		MeatBlob mb = col.GetComponent<MeatBlob>();
		if(mb)
		{
			mb.OnMouseClick();
		}
	}

	public override void OnMouseClick()
	{
		if(GameManager.instance.levelManager.allowMeatletCrew || GameManager.instance.levelManager.allowDragger)
		{
			GameCamera.isBeingUsed = true;
			SlaughterHouseButtonsPanel.slideOut();
		}
	}
	
	public void InitializeRadialMenu()
	{
		radialMenu = OverlayManager.m.SpawnSlaughterhouseRadialMenu(this.transform);
	}
	
	public void hideInfo()
	{
		overlay.hideText();
		dragginCrew.hideInfo();
	}
	
	public void showInfo(string text)
	{
		overlay.showText();
		overlay.SetText(text);
		// Crew info appears only once the crew is initialized, while hideInfo hides it every time.
		if(dragginCrew.initialized)
		{
			dragginCrew.showInfo();
		}
	}
}
