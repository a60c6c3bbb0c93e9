using UnityEngine;

/// <summary>
/// Preview of a livestock pen dragged between startTile and endTile, with price text.
/// </summary>
public class VisualLivestockPen : MonoBehaviour {
	//////////////////////////////////////////////////////////
	//////	Declarations

	public Vector3	bottomLeft;
	public Vector3 	upperRight;
	public Transform tileBottomLeft;		//	EXCLUSIVE
	public Transform tileUpperRight;		//	EXCLUSIVE
	public Vector3 	exitPoint = Vector3.zero;
	public Transform	cornerPrefab;
	public Transform	sidePrefab;
	public Transform	startTile;
	public Transform	endTile;
	public int			penWidth;
	public int			penHeight;
	
	public Bounds	b;
	public CreepPath myPath;
	

	//////////////////////////////////////////////////////////
	//////	Behaviors
	
	// Returns false if end goal isn't set up yet, or we're in the same tile
	// Otherwise, do everything needed to build the pen.
	// Returns true
public bool
Tick
() {
		// Nothing to build before the drag has an end tile.
		if(!endTile) { return false; } //	Start only
		if(startTile == endTile) { return false; }
		// Same corner pair as last time, in either order: the pen is unchanged.
		if ((startTile == tileBottomLeft && endTile == tileUpperRight) ||
			(startTile == tileUpperRight && endTile == tileBottomLeft)) {
			return true;
		}
		// Tiles sharing a row or column enclose no area.
		if (startTile.transform.position.x == endTile.transform.position.x ||
			startTile.transform.position.z == endTile.transform.position.z) {
			return false;
		}

		Transform bottomLeft = null;
		Transform upperRight = null;

		RaycastHit hit;		
		// Ray from height 5 down 10 units to the ground tile at the min x / min z corner. The
		// second ray finds the max x / max z corner. These need not be the dragged tiles.
		if (Physics.Raycast(new Vector3(Mathf.Min(startTile.transform.position.x, endTile.transform.position.x), 
								5, 
								Mathf.Min(startTile.transform.position.z, endTile.transform.position.z)), 
							Vector3.down, out hit, 10, LayerMasks.groundTypesOnly)) {
			bottomLeft = hit.collider.transform;
		}
		else {
			return false;
		}

		if (Physics.Raycast(new Vector3(Mathf.Max(startTile.transform.position.x, endTile.transform.position.x), 
								5, 
								Mathf.Max(startTile.transform.position.z, endTile.transform.position.z)), 
							Vector3.down, out hit, 10, LayerMasks.groundTypesOnly)) {
			upperRight = hit.collider.transform;			
		}
		else {
			return false;
		}
		
		//	If this position is valid, but hasn't changed since last Tick, don't do anything
		if (upperRight == tileUpperRight && bottomLeft == tileBottomLeft) { 
			return true;
		}

		tileUpperRight = upperRight;
		tileBottomLeft = bottomLeft;
		
		// Tiles are 2 units apart, so halving the distance gives a tile count. Example: corners 10
		// units apart gives 5.
		penWidth = Mathf.RoundToInt((tileUpperRight.position.x - tileBottomLeft.position.x)*0.5f);
		penHeight = Mathf.RoundToInt((tileUpperRight.position.z - tileBottomLeft.position.z)*0.5f);

		//	If the pen would be less than 2 x 2, don't do anything, nor keep its corners
		if (penWidth < 2 || penHeight < 2) { tileUpperRight = tileBottomLeft = null; return false; }

		// Example: a 5 x 4 pen at 3 per plot shows "3$/Sq. Plot ($60)".
		GameManager.instance.uiManager.towerSelectionPanel.towerText.text = 
			GameManager.instance.levelManager.penCostPerSqUnit + "$/Sq. Plot ($" + (penWidth*penHeight*GameManager.instance.levelManager.penCostPerSqUnit) + ")" + 
				"\nTap, drag, and release to build a pen.";
		
		this.bottomLeft = bottomLeft.position;
		this.upperRight = upperRight.position;
		// Old pieces are cleared before the rebuild so previews don't stack.
		Clear();
		BuildPen();
		return true;
	}

	//	Clear the existing visual pen
public void
Clear
() {
		
		// GetComponentsInChildren includes this transform itself, hence the check. Destroy only
		// takes effect at the end of the frame.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach(Transform child in children) {
			if (child != transform) {
				Destroy(child.gameObject);
			}
		}
	}

	// 	Build our pen
public void 
BuildPen
() {

		//	Find how many corners we've got and make that many
		penWidth = Mathf.RoundToInt((upperRight.x - bottomLeft.x)*0.5f);
		// Uses the bottomLeft/upperRight Vector3 fields, which Tick sets to the positions of the
		// tiles it picked.
		penHeight = Mathf.RoundToInt((upperRight.z - bottomLeft.z)*0.5f);
		
		for (int x = 0; x < penWidth; x++) {
			for (int y = 0; y < penHeight; y++) {
				// Only border cells get a piece. Interior cells stay empty.
				if (((x == 0 || x == penWidth-1) && 
					(y == 0 || y == penHeight-1))){ //	Corners

					Transform t = Instantiate(cornerPrefab, Vector3.zero, Quaternion.identity) as Transform;
					t.parent = this.transform;
					// Pieces sit on the 2-unit grid, shifted by (-1, 0, -1) to the cell edge.
					// Rotated pieces are then translated so their pivot lands on the right corner.
					t.position = new Vector3(bottomLeft.x + x*2, 0, bottomLeft.z + y*2) - new Vector3(1,0,1);
					if (x == 0 && y == penHeight-1) {
						t.eulerAngles = new Vector3(0, 90, 0);
						t.Translate(new Vector3(0,0,2), Space.World);
					}
					else if (x == penWidth-1 && y == 0) {
						t.eulerAngles = new Vector3(0, 270, 0);
						t.Translate(new Vector3(2,0,0), Space.World);
					}
					else if (x == penWidth-1 && y == penHeight-1) {
						t.eulerAngles = new Vector3(0, 180, 0);
						t.Translate(new Vector3(2,0,2), Space.World);
					}
					
					continue;
				}
				if (x == 0 || x == penWidth-1 || y == 0 || y == penHeight-1) {//	Sides

					Transform t = Instantiate(sidePrefab, Vector3.zero, Quaternion.identity) as Transform;
					t.parent = this.transform;
					t.position = new Vector3(bottomLeft.x + x*2, 0, bottomLeft.z + y*2) - new Vector3(1,0,1);
					if (x == 0) {
						t.eulerAngles = new Vector3(270, 270, 0);
						t.Translate(new Vector3(0,0,2), Space.World);
					}
					else if (x == penWidth-1) {
						t.eulerAngles = new Vector3(270, 90, 0);
						t.Translate(new Vector3(2,0,0), Space.World);
					}
					else if (y == 0) {
						t.eulerAngles = new Vector3(270, 180, 0);
					}
					else {
						t.eulerAngles = new Vector3(270, 0, 0);
						t.Translate(new Vector3(2,0,2), Space.World);
					}
				}
			}
		}
		
	}


public CreepPath
CheckCreepPaths
() {
		// A flat box over the pen from y -1 to 1, centred at y 0.
		b = new Bounds();
		b.center = (bottomLeft + upperRight)*.5f;
		b.center = new Vector3(b.center.x, 0, b.center.z);
		b.extents = new Vector3(upperRight.x - bottomLeft.x, 2, upperRight.z - bottomLeft.z);
		b.extents *= 0.5f;
		int contained = 0;

		CreepPath contPath = null;

		//	Check each path
		for (int i = 0; i < GameManager.instance.levelManager.paths.Count; i++) {
			Vector3 breakPoint = Vector3.zero;
			//	[1]:	Get path point and check if it's within our bounds
			for (float j = 0f; j < 150f; j++) {
				Vector3 pathPoint = GameManager.instance.levelManager.paths[i].mySpline.GetPositionOnSpline(j/150f);
				if (b.Contains(pathPoint)) {
					// Vector3.zero marks "not yet set". The first inside sample records the break
					// point, 1 unit toward -x.
					if (breakPoint == Vector3.zero) {
						breakPoint = pathPoint - new Vector3(1, 0, 0);
						contained++;
						contPath = GameManager.instance.levelManager.paths[i];
					}
				}
				else {
					// exitPoint is only written while still zero, and nothing here resets it, so
					// it keeps the first exit found.
					if (breakPoint != Vector3.zero && exitPoint == Vector3.zero) {
						exitPoint = pathPoint - new Vector3(1, 0, 0);
						break;
					}
				}
			}
		}

		//	See if we're currently on 0 or >1 paths
		//	A pen cannot exist on 2+ paths at once
		if (contained != 1) { return null; }


		// contained counts paths, not samples. Exactly one path may cross the pen.
		return contPath;

	} // CreepPath
}
