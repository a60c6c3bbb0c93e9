/*
 * Builds combined ground-mesh data for a tile grid, sorted by terrain environment, and classifies
 * grid pieces by the environments around them. Geometry reaches the per-environment
 * GridMeshBuilder accumulators in two ways: AddRendererToBuilders copies an existing renderer's
 * mesh, picking the builder by material, and AddFunQuadToBuilders appends a flat rectangle,
 * picking it by environment. Both append vertices, triangles, UVs and normals together so the
 * lists stay index-aligned. The builder fields must hold instances before either method runs.
 * PieceInfo turns the four diagonal neighbour environments of a cell into a piece type, main and
 * secondary environments, and a direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridManager : MonoBehaviour {
	
	/// <summary>
	/// One accumulator per environment. Renderers using the border material go to borders; Regular
	/// quads share defaultTiles with white-material renderers.
	/// </summary>
	private GridMeshBuilder defaultTiles;
	private GridMeshBuilder mudTiles;
	private GridMeshBuilder pastureTiles;
	private GridMeshBuilder plainsTiles;
	private GridMeshBuilder waterTiles;
	private GridMeshBuilder borders;
	
	/// <summary>
	/// Appends r's mesh to the builder chosen by its shared material, placed at piecePos and turned
	/// by rot degrees.
	/// </summary>
	void AddRendererToBuilders(Vector3 piecePos, Renderer r, int rot) {
		MeshRenderer rend = r as MeshRenderer;
		
		GridMeshBuilder whichBuilders = null;
			
		// Materials are matched against the fields assigned in the inspector. A renderer whose
		// shared material is none of them reaches the final branch.
		if (rend.sharedMaterial == white) {
			whichBuilders = defaultTiles;
		} else if (rend.sharedMaterial == green) {
			whichBuilders = pastureTiles;
		} else if (rend.sharedMaterial == black) {
			whichBuilders = mudTiles;
		} else if (rend.sharedMaterial == yellow) {
			whichBuilders = plainsTiles;
		} else if (rend.sharedMaterial == blue) {
			whichBuilders = waterTiles;
		} else if (rend.sharedMaterial == border) {
			whichBuilders = borders;
		} else {
			whichBuilders = null;
			Debug.Log("broke??");
		}
		
		Mesh mesh = rend.GetComponent<MeshFilter>().sharedMesh;
		// The source triangle indices count from zero, so each is shifted past the vertices
		// already in the builder. If the builder holds 40 vertices, index 2 becomes 42.
		int startingPoint = whichBuilders.verts.Count;
		
		for (int i = 0; i < mesh.triangles.Length; i++) {
			whichBuilders.tris.Add(mesh.triangles[i]+startingPoint);
		}
		
		for (int i = 0; i < mesh.vertices.Length; i++) {
			Vector3 pass = mesh.vertices[i];
			// Swapping y into z and zeroing y lays a mesh authored in the XY plane flat on the XZ
			// ground. For example, (1, 2, 0.3) becomes (1, 0, 2).
			pass.z = pass.y;
			pass.y = 0;
			// A negative rotation is wrapped once, so -90 becomes 270. After the first vertex rot
			// is non-negative and this no longer fires.
			if (rot < 0) {
				rot+=360;
			}
			if (vertus) {
				// Each quarter turn maps the flattened vertex differently; for example, 90 sends
				// (x, 0, z) to (-z, 0, -x). A rot that is not exactly 0, 90, 180 or 270 leaves the
				// vertex as flattened.
				if (rot == 0) {
					pass = new Vector3(pass.x,0,-pass.z);
				} else if(rot == 90) {
					pass = new Vector3(-pass.z,0,-pass.x);
				}else if(rot == 180) {
					pass = new Vector3(-pass.x,0,pass.z);
				}else if(rot == 270) {
					pass = new Vector3(pass.z,0,pass.x);
				}
			}
				
			whichBuilders.verts.Add(piecePos+pass);
		}
		
		// UVs are appended unchanged so they line up index-for-index with the vertices just added.
		whichBuilders.uv.AddRange(mesh.uv);
		whichBuilders.uv2.AddRange(mesh.uv2);
		
		// Because the geometry has been flattened onto XZ, every normal is replaced with straight
		// up, one per source normal.
		for (int i = 0; i < mesh.normals.Length; i++) {

			whichBuilders.normals.Add(new Vector3(0,1,0));
		}
	}
	
	void DeleteMeshJunk(GameObject go) {
		// DestroyImmediate removes the components at once rather than at the end of the frame.
		DestroyImmediate(go.renderer);
		DestroyImmediate(go.GetComponent<MeshFilter>());
	}
	
	/// <summary>
	/// Adds one upward-facing rectangle spanning fq's cells at height -0.5, with cells two units
	/// apart. For example, left 3 and width 2 spans x from 5 to 9.
	/// </summary>
	void AddFunQuadToBuilders(FunQuad fq) {
		CreepEnvironment ce = fq.environment;

		GridMeshBuilder whichBuilders = null;
			
		if (ce == CreepEnvironment.Regular) {
			whichBuilders = defaultTiles;
		} else if (ce == CreepEnvironment.Pasture) {
			whichBuilders = pastureTiles;
		} else if (ce == CreepEnvironment.Mud) {
			whichBuilders = mudTiles;
		} else if (ce == CreepEnvironment.Plains) {
			whichBuilders = plainsTiles;
		} else if (ce == CreepEnvironment.Water) {
			whichBuilders = waterTiles;
		} else {
			whichBuilders = null;
			Debug.Log("broke??");
		}
		
		int startingPoint = whichBuilders.verts.Count;
		
		whichBuilders.verts.Add(new Vector3(fq.left*2-1, -0.5f, fq.top*2-1));
		whichBuilders.verts.Add(new Vector3((fq.left+fq.width)*2-1, -0.5f, fq.top*2-1));
		whichBuilders.verts.Add(new Vector3((fq.left+fq.width)*2-1, -0.5f, (fq.top+fq.height)*2-1));
		whichBuilders.verts.Add(new Vector3(fq.left*2-1, -0.5f, (fq.top+fq.height)*2-1));
		
		// The windings 0,2,1 and 0,3,2 give both triangles a +Y face normal, which matches the up
		// normals added below.
		whichBuilders.tris.Add(startingPoint);
		whichBuilders.tris.Add(startingPoint+2);
		whichBuilders.tris.Add(startingPoint+1);
		
		whichBuilders.tris.Add(startingPoint);
		whichBuilders.tris.Add(startingPoint+3);
		whichBuilders.tris.Add(startingPoint+2);
		
		// Four entries per list, one per corner, keep uv, uv2 and normals the same length as
		// verts. Both UV sets are zero.
		for (int i = 0; i < 4; i++) {

			whichBuilders.uv.Add(new Vector2(0,0));

			whichBuilders.uv2.Add(new Vector2(0,0));

			
            whichBuilders.normals.Add(new Vector3(0,1,0));
		}
      
    }
	
	/// <summary>
	/// Gives the row-major index, or -1 outside the grid. With cellsWide 10, x=3 and z=2 gives 23.
	/// </summary>
	int PieceIndexFromXZ(int cellsWide, int cellsLong, int x, int z) {
		if (x < 0 || z < 0 || x >= cellsWide || z >= cellsLong) {
			return -1;
		}
		return (z*cellsWide)+x;
	}
	
	/// <summary>
	/// Inverts PieceIndexFromXZ by repeated subtraction. z is incremented, not assigned, so the
	/// caller must pass it in as 0. With width 10 and i=23, z ends at 2 and x at 3.
	/// </summary>
	void XZFromI(int width, int height, int i, ref int x, ref int z) {
		while (i >= width) {
			i-= width;
			z = z+1;
		}
		x= i;
	}
	
	public enum GridPieceType {
		Single,
		Halfie,
		Corner,
		TJunct,
		Crossroads
		
	}
	
	public enum EightWayDir {
		North,
		South,
		East,
		West,
		NorthWest,
		NorthEast,
		SouthWest,
		SouthEast
	}
	
	[System.Serializable]
	public class PieceInfo {
		
		public GridPieceType pieceType;
		public CreepEnvironment mainEnvironment;
		public CreepEnvironment secondaryEnvironment = CreepEnvironment.None;
		public CreepEnvironment secondaryEnvironment2 = CreepEnvironment.None;
		public CreepEnvironment secondaryEnvironment3 = CreepEnvironment.None;
		
		public CreepEnvironment northEnvironment = CreepEnvironment.None;
		public CreepEnvironment southEnvironment = CreepEnvironment.None;
		public CreepEnvironment eastEnvironment = CreepEnvironment.None;
		public CreepEnvironment westEnvironment = CreepEnvironment.None;
		public CreepEnvironment nwEnvironment = CreepEnvironment.None;
		public CreepEnvironment neEnvironment = CreepEnvironment.None;
		public CreepEnvironment swEnvironment = CreepEnvironment.None;
		public CreepEnvironment seEnvironment = CreepEnvironment.None;

		public EightWayDir ewd;
		public int x;
		public int z;

		/// <summary>
		/// Tests cases in a fixed order. All four corners equal gives Single; three equal gives
		/// Corner, pointing at the odd corner; two equal sides give Halfie; one equal side with the
		/// rest differing gives TJunct; all adjacent pairs differing gives Crossroads. A branch
		/// writes only the fields it uses, so values from an earlier call stay in the rest.
		/// </summary>
		public void DetermineType2() {

			//single
			if(swEnvironment == seEnvironment &&
				seEnvironment == neEnvironment &&
				neEnvironment == nwEnvironment ) {
				
				pieceType = GridPieceType.Single;
				mainEnvironment = swEnvironment;
				return;
				
			} else if(swEnvironment != seEnvironment &&
				seEnvironment == neEnvironment && neEnvironment == nwEnvironment ) {
				
				pieceType = GridPieceType.Corner;
				mainEnvironment = seEnvironment;
				secondaryEnvironment = swEnvironment;
				ewd = EightWayDir.SouthWest;
				return;
			} else if(seEnvironment != neEnvironment &&
				neEnvironment == nwEnvironment && nwEnvironment == swEnvironment ) {
				
				pieceType = GridPieceType.Corner;
				mainEnvironment = neEnvironment;
				secondaryEnvironment = seEnvironment;
				ewd = EightWayDir.SouthEast;
				return;
			} else if(neEnvironment != nwEnvironment &&
				nwEnvironment == swEnvironment && swEnvironment == seEnvironment ) {
				
				pieceType = GridPieceType.Corner;
				mainEnvironment = nwEnvironment;
				secondaryEnvironment = neEnvironment;
				ewd = EightWayDir.NorthEast;
				return;
			} else if(nwEnvironment != swEnvironment &&
				swEnvironment == seEnvironment && seEnvironment == neEnvironment ) {
				
				pieceType = GridPieceType.Corner;
				mainEnvironment = swEnvironment;
				secondaryEnvironment = nwEnvironment;
				ewd = EightWayDir.NorthWest;
				return;
			}

			//halfie
			if((nwEnvironment == swEnvironment && neEnvironment == seEnvironment) &&
				(nwEnvironment != neEnvironment && swEnvironment != seEnvironment))  {
				//east side is solid
				pieceType = GridPieceType.Halfie;
				mainEnvironment = neEnvironment;
				secondaryEnvironment = nwEnvironment;
				ewd = EightWayDir.West;
				return;
				
			} else if((nwEnvironment != swEnvironment && neEnvironment != seEnvironment)
				&& (nwEnvironment == neEnvironment && swEnvironment == seEnvironment)){
				//north side is solid
				pieceType = GridPieceType.Halfie;
				mainEnvironment = swEnvironment;
				secondaryEnvironment = nwEnvironment;
				ewd = EightWayDir.North;
				return;

			//tjunct
			} else if(nwEnvironment == swEnvironment
				&& nwEnvironment != neEnvironment &&
				   swEnvironment !=  seEnvironment
				&& neEnvironment != seEnvironment) {
				//west is solid
				pieceType = GridPieceType.TJunct;
				mainEnvironment = swEnvironment;
				secondaryEnvironment = seEnvironment;
				secondaryEnvironment2 = neEnvironment;
				ewd = EightWayDir.West;
				return;
				
			} else if( neEnvironment == seEnvironment
				&& neEnvironment !=  nwEnvironment
				&& seEnvironment != swEnvironment
				&& nwEnvironment != swEnvironment) {
				//east is solid
				pieceType = GridPieceType.TJunct;
				mainEnvironment = seEnvironment;
				secondaryEnvironment = nwEnvironment;
				secondaryEnvironment2 = swEnvironment;
				ewd = EightWayDir.East;
				return;
				
			} else if( neEnvironment == nwEnvironment
				&& neEnvironment != seEnvironment
				&& nwEnvironment != swEnvironment
				&& seEnvironment != swEnvironment) {
				//north is solid
				pieceType = GridPieceType.TJunct;
				mainEnvironment = neEnvironment;
				secondaryEnvironment = swEnvironment;
				secondaryEnvironment2 = seEnvironment;
				ewd = EightWayDir.North;
				return;
				
			} else if( seEnvironment == swEnvironment
				&& neEnvironment != seEnvironment
				&& nwEnvironment != swEnvironment
				&& neEnvironment != nwEnvironment) {
				//south is solid
				pieceType = GridPieceType.TJunct;
				mainEnvironment = seEnvironment;
				secondaryEnvironment = neEnvironment;
				secondaryEnvironment2 = nwEnvironment;
				ewd = EightWayDir.South;
				return;
			}
		
			//crossroads
			if(   seEnvironment != swEnvironment
				&& swEnvironment != nwEnvironment
				&& nwEnvironment != neEnvironment
				&& neEnvironment != seEnvironment)  {
				pieceType = GridPieceType.Crossroads;
				mainEnvironment = seEnvironment;
				secondaryEnvironment = swEnvironment;
				secondaryEnvironment2 = nwEnvironment;
				secondaryEnvironment3 = neEnvironment;
				ewd = EightWayDir.North;
				return;
			}
		}

		/// <summary>
		/// Returns the environment on the side opposite the given direction, so North gives
		/// southEnvironment and NorthWest gives seEnvironment.
		/// </summary>
		public CreepEnvironment EnvironmentFromDirection(EightWayDir ewd) {
			if (ewd == EightWayDir.North) {
				return southEnvironment;
			} else if(ewd == EightWayDir.South) {
				return northEnvironment;
			} else if(ewd == EightWayDir.East) {
					return westEnvironment;
			} else if(ewd == EightWayDir.West) {
					return eastEnvironment;
			} else if(ewd == EightWayDir.NorthWest) {
					return seEnvironment;
			} else if(ewd == EightWayDir.NorthEast) {
					return swEnvironment;
			} else if(ewd == EightWayDir.SouthWest) {
					return neEnvironment;
			} else if(ewd == EightWayDir.SouthEast) {
					return nwEnvironment;
			}
			
			return CreepEnvironment.None;
		}
	}
	
	private GridPiece[,] cells;
	
	private double startTime;
	private double startTime2;
	
	/// <summary>
	/// Turns on the quarter-turn vertex mapping in AddRendererToBuilders.
	/// </summary>
	public bool vertus = true;
	public bool newStyle = true;
	
	public GameObject[] singlePiece;
	public GameObject[] halfiePiece;
	public GameObject[] cornerPiece;
	public GameObject[] tJunctPiece;
	public GameObject[] crossroadsPiece;
	
	public Object tex2d;
	private List<GridPiece> allThePieces = new List<GridPiece>();

	/// <summary>
	/// None and Regular both map to "Regular", and any value not tested here maps to "Water".
	/// </summary>
	private string CreepEnvironmentToTag(CreepEnvironment ce) {
		if (ce == CreepEnvironment.None || ce == CreepEnvironment.Regular) {
			return "Regular";
		} else if(ce == CreepEnvironment.Mud) {
			return "Mud";
		} else if(ce == CreepEnvironment.Pasture) {
			return "Pasture";
		} else if(ce == CreepEnvironment.Plains) {
			return "Plains";
		}
		return "Water";
	}
	
	/// <summary>
	/// Compared against each renderer's shared material to choose its builder.
	/// </summary>
	public Material white;
	public Material green;
	public Material black;
	public Material yellow;
	public Material blue;
	public Material border;
	
	public bool exportObjs = false;
	
	/// <summary>
	/// Any colour other than these four, white included, yields Regular. new Color(1,1,0) has alpha
	/// 1.
	/// </summary>
	private CreepEnvironment ColorToCellType(Color c) {
		if (c == Color.black) {
			return CreepEnvironment.Mud;
		} else if(c == Color.green) {
			return CreepEnvironment.Pasture;
		} else if(c == new Color(1,1,0)) {
			return CreepEnvironment.Plains;
		} else if(c == Color.blue) {
			return CreepEnvironment.Water;
		}else {
			return CreepEnvironment.Regular;
		}
	}
}
