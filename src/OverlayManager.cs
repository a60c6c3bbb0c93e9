using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps every spawned overlay in one list and drives their per-frame update. Each Spawn method
/// takes a pooled object, binds it to a world target or point, and places it at once.
/// </summary>
public class OverlayManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awoken instance, so the spawn calls depend on Awake having
    /// run.
    /// </summary>
    public static OverlayManager m;
    public List<OverlayElement> overlayElements;

    #region Unity Default Methods
    private void Awake()
    {
        m = this;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so overlays are placed from world positions that have
    /// already moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        // ReturnToPool must not add to or remove from overlayElements during this loop, or the
        // foreach throws InvalidOperationException.
        foreach (OverlayElement o in overlayElements)
        {
            if (o.isActive)
            {
                o.Tick();
            }
            else
            {
                //pool that enemy health overlay if it dies
                o.GetComponent<PooledObject>().ReturnToPool();
            }
        }
        // Entries back in the pool leave the list, so one spawned again is listed once.
        overlayElements.RemoveAll(o => !o.GetComponent<PooledObject>().inPlay);
    }
    #endregion

    #region Overlay Element Methods
    /// <summary>
    /// A health bar that follows a world transform. The caller keeps the returned overlay to drive
    /// it.
    /// </summary>
    public CreepHealthOverlay SpawnCreepHealthOverlay(Transform overlayParent)
    {
        CreepHealthOverlay overlay = PoolManager.p.SpawnPooledObject("creepHealthOverlay").
            GetComponent<CreepHealthOverlay>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = overlayParent;
        overlay.isActive = true;
        overlay.gameObject.SetLayerRecursively(9); //GUILayer
        overlay.transform.parent = transform;
        overlay.transform.localScale = new Vector3(1f, 1f, 1f);
        overlayElements.Add(overlay);

        // Count already includes the new entry. The 1st element gets 9.8, the 5th 9.0 and the
        // 51st -0.2.
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    public EnemyHealthOverlay SpawnEnemyHealthOverlay(Transform overlayParent)
    {
        EnemyHealthOverlay overlay = PoolManager.p.SpawnPooledObject("enemyHealthOverlay").
            GetComponent<EnemyHealthOverlay>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = overlayParent;
        overlay.isActive = true;
        overlay.gameObject.SetLayerRecursively(9); //GUILayer
        overlay.transform.parent = transform;
        overlay.transform.localScale = new Vector3(1f, 1f, 1f);
        overlayElements.Add(overlay);

        // Same depth rule: each later entry sits 0.2 lower than the one before.
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    public ShutdownClockOverlay SpawnShutdownClockOverlay(Transform overlayParent)
    {
        ShutdownClockOverlay overlay = PoolManager.p.SpawnPooledObject("shutdownClock").
            GetComponent<ShutdownClockOverlay>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = overlayParent;
        overlay.isActive = true;
        overlay.gameObject.SetLayerRecursively(9); //GUILayer
        overlay.transform.parent = transform;
        overlay.transform.localScale = new Vector3(1f, 1f, 1f);
        overlayElements.Add(overlay);

        // Same depth rule: each later entry sits 0.2 lower than the one before.
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }


    /// <summary>
    /// Floating text at a fixed world point rather than a followed transform. worldParent is left
    /// untouched, and InitializePosition gets the point directly.
    /// </summary>
    public void SpawnMurderbuxPopup(string text, Vector3 worldPos)
    {
        OverlayElement popup = PoolManager.p.SpawnPooledObject("murderbuxPopup").
            GetComponent<OverlayElement>();
        UILabel label = popup.GetComponent<UILabel>();
        label.text = text;

        popup.movementType = OverlayElement.OverlayMovement.BloomOnWorld;
        popup.isActive = true;
        // realtimeSinceStartup ignores Time.timeScale, so this stamp still advances while the game
        // is paused or slowed.
        popup.spawnTime = Time.realtimeSinceStartup;
        popup.worldPosition = worldPos;

        popup.transform.parent = transform;
        popup.transform.localScale = Vector3.one;

        // The position is set before the element joins the list, so its first Tick starts from
        // worldPos.
        popup.InitializePosition(worldPos);

        overlayElements.Add(popup);
        popup.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        popup.Tick();
    }
    
    /// <summary>
    /// Same as the overload above, except that the label is tinted before its text is set.
    /// </summary>
    public void SpawnMurderbuxPopup(string text, Vector3 worldPos, Color labelColor)
    {
        OverlayElement popup = PoolManager.p.SpawnPooledObject("murderbuxPopup").
            GetComponent<OverlayElement>();
        UILabel label = popup.GetComponent<UILabel>();
        label.color = labelColor;
        label.text = text;

        popup.movementType = OverlayElement.OverlayMovement.BloomOnWorld;
        popup.isActive = true;
        popup.spawnTime = Time.realtimeSinceStartup;
        popup.worldPosition = worldPos;

        popup.transform.parent = transform;
        popup.transform.localScale = Vector3.one;

        popup.InitializePosition(worldPos);

        overlayElements.Add(popup);
        popup.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        popup.Tick();
    }

    /// <summary>
    /// zDepth is assigned before the first Tick, so the first placement already uses it.
    /// </summary>
    public StartBuildingOverlay SpawnStartBuildingOverlay(Transform worldParent)
    {
        StartBuildingOverlay overlay = PoolManager.p.SpawnPooledObject("startBuildingOverlay").
            GetComponent<StartBuildingOverlay>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = worldParent;

        overlay.transform.parent = transform;
        overlay.gameObject.SetLayerRecursively(9); //GUILayer
        overlay.transform.localScale = Vector3.one;
        overlayElements.Add(overlay);
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        overlay.isActive = true;

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    public SlaughterhouseOverlay SpawnSlaughterhouseOverlay(Transform worldParent)
    {
        SlaughterhouseOverlay overlay = PoolManager.p.SpawnPooledObject("slaughterHouseOverlay").
            GetComponent<SlaughterhouseOverlay>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = worldParent;

        overlay.transform.parent = transform;
        overlay.gameObject.SetLayerRecursively(9); //GUILayer
        overlay.transform.localScale = Vector3.one;
        overlayElements.Add(overlay);
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        overlay.isActive = true;

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    /// <summary>
    /// The radial menus keep the layer of their pooled prefab, because no layer is set here.
    /// </summary>
    public TowerRadialMenu SpawnTowerRadialMenu(Transform worldParent)
    {
        TowerRadialMenu overlay = PoolManager.p.SpawnPooledObject("towerRadialMenu").
            GetComponent<TowerRadialMenu>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = worldParent;

        overlay.transform.parent = transform;
        overlay.transform.localScale = Vector3.one;
        overlayElements.Add(overlay);
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        overlay.isActive = true;

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    public TowerPlacementRadialMenu SpawnTowerPlacementRadialMenu(Transform worldParent)
    {
        TowerPlacementRadialMenu overlay = PoolManager.p.SpawnPooledObject("towerPlacementRadialMenu").
            GetComponent<TowerPlacementRadialMenu>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = worldParent;

        overlay.transform.parent = transform;
        overlay.transform.localScale = Vector3.one;
        overlayElements.Add(overlay);
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        overlay.isActive = true;

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();

        return overlay;
    }

    public SlaughterhouseRadialMenu SpawnSlaughterhouseRadialMenu(Transform worldParent)
    {
        SlaughterhouseRadialMenu overlay = PoolManager.p.SpawnPooledObject("slaughterhouseRadialMenu").
            GetComponent<SlaughterhouseRadialMenu>();
        overlay.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        overlay.worldParent = worldParent;

        overlay.transform.parent = transform;
        overlay.transform.localScale = Vector3.one;
        overlayElements.Add(overlay);
        overlay.zDepth = 10f - (overlayElements.Count * 0.2f);

        overlay.isActive = true;

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        overlay.Tick();
        return overlay;
    }

    /// <summary>
    /// The cross stays at worldPos. It is stamped with spawnTime like the popups even though its
    /// movement is StayOnWorld.
    /// </summary>
    public OverlayElement SpawnXMark(Vector3 worldPos)
    {
        OverlayElement popup = PoolManager.p.SpawnPooledObject("xMark").
            GetComponent<OverlayElement>();

        popup.movementType = OverlayElement.OverlayMovement.StayOnWorld;
        popup.isActive = true;
        popup.spawnTime = Time.realtimeSinceStartup;
        popup.worldPosition = worldPos;

        popup.transform.parent = transform;
        popup.transform.localScale = Vector3.one;

        popup.InitializePosition(worldPos);

        overlayElements.Add(popup);
        popup.zDepth = 10f - (overlayElements.Count * 0.2f);

        //very important to Tick immediately after instantiation
        //in order to avoid position overlaps
        popup.Tick();
        return popup;
    }
    #endregion
}
