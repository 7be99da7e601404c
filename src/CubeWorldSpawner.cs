/*
 * Builds tile geometry into shared mesh buffers. Each Tile owns a block of vertex and
 * triangle-index slots in a MeshData, and each of its Faces takes four vertices and six indices at
 * a fixed offset in that block, set by the face type. Tile.Setup fixes the block start and must
 * come first. Tile.MoveTo rebuilds the face set from the neighbours' heights, then each face
 * writes its UVs and triangle indices, and Hide collapses them; the MeshData arrays must already
 * fit every block.
 */
using UnityEngine;
using System.Collections;

public class CubeWorldSpawner : MonoBehaviour
{
	[System.Serializable]
	public class Colors
	{
	}
	
	/// <summary>
	/// Tile.MoveTo reads the four side tiles for a cube, and an up face reads all eight, so those
	/// must be set before then.
	/// </summary>
	public class Neighbours
	{
		public LineTile forward;
		public LineTile backward;
		public LineTile left;
		public LineTile right;
		
		public LineTile forwardLeft;
		public LineTile forwardRight;
		public LineTile backwardLeft;
		public LineTile backwardRight;
	}
	
	public class LineTile
	{
		public float height;
		public int texture;
		
		public float shadowValue;
		
		public float setTime;
		
		public string effect;
	}
	
	[System.Serializable]
	public class WorldObjectData
	{
		public string id;
		public Transform prefab;
		public float chance;
		public int poolSize;
		
		[System.NonSerialized]
		public WorldObject[] pool;
		
		[System.NonSerialized]
		public float startChance;
		
		[System.NonSerialized]
		public float endChance;
		
		private int _firstFree;
		
		public bool SyncScale;
		
		public void RemoveObject(WorldObject wo)
		{
		}
	}

	public class WorldObject
	{
		public int id;
		public bool isInWorld;
		public Transform transform;
	}
	
	public Transform tmpShip;
	private Transform _player;
	
	public WorldObjectData[] worldObjects;
	private float _maxWorldObjectChance;

	private float _tileSize;

	private System.Collections.ArrayList _lines;
	private System.Collections.ArrayList _lineCache;

	private int _lineshiftX;
	private int _lineshiftY;

	private int _lineCacheDelay;

	private System.Collections.ArrayList _savedCacheLanes;
	private int _laneRemoveCounter;
	
	private System.Collections.ArrayList _latestWorldObjects;
	
	private System.Collections.ArrayList _tilesInWorld;

	public Material cubeMaterial;
	
	private MeshObject _cubes;

	public Material floorMaterial;
	
	private MeshObject _floors;

	private float _maxHeight;

	private System.Collections.Hashtable _collision;

	private GameObject _groundCollider;

	public Colors colors;
	
	public class MeshObject
	{
		public GameObject gameObject;
		public MeshRenderer meshRenderer;
		public Mesh mesh;
		
		public Tile[] pool;
		
		private int _firstFree;
		
		public MeshData data;
		
		public void RemoveTile(Tile tile)
		{
		}
		
		public void UpdateMesh(bool total)
		{
		}
	}
	
	public class MeshData
	{
		public int[] triangles;
		public Vector2[] uvs;
	}

	public class Tile
	{
		public enum TYPE
		{
			FLOOR,
			CUBE
		};
		
		public int id;
		public bool isInWorld;
		public float height;
		public Transform worldObject;
		
		public float size;
		public float halfsize;
		
		/// <summary>
		/// These are the first vertex and first triangle slot of the tile's block. A face of type k
		/// uses vertices start+4k to start+4k+3 and indices start+6k to start+6k+5, so the six face
		/// types span 24 vertices and 36 indices.
		/// </summary>
		private int _verticeStart;
		private int _triangleStart;
		/// <summary>
		/// Holds at most one face per Face.TYPE, since CreateFace stores by type key and replaces
		/// any earlier face of that type.
		/// </summary>
		private Hashtable _faces;
		
		public TYPE type;
		
		/// <summary>
		/// Must run before MoveTo or Hide, which both read the face table created here.
		/// </summary>
		public void Setup(int pID, TYPE pType, int verticeStart, int triangleStart)
		{
			id = pID;
			type = pType;
			_verticeStart = verticeStart;
			_triangleStart = triangleStart;
			_faces = new Hashtable();
		}
		
		public void SetupTriangles(MeshData meshData)
		{
		}
		
		public void MoveTo(MeshData meshData, Vector3 pos, float ts, CubeWorldSpawner.LineTile lineTile, CubeWorldSpawner.Neighbours neighbours, Colors colors)
		{
			// The synchronized wrapper shares the underlying table, so this empties _faces itself
			// before the face set is rebuilt.
			Hashtable.Synchronized(_faces).Clear();
			
			CreateFace(Face.TYPE.FLOOR);

			
			if (type == TYPE.CUBE)
			{
				CreateFace(Face.TYPE.UP);

				// A side face is made when that neighbour stands no more than 0.1 above halfsize.
				// With halfsize 0.5, a neighbour of height 0.5 gives a face (0 <= 0.1) and one of
				// 0.7 does not (0.2).
				if ((neighbours.forward.height - halfsize <= 0.1f))
					CreateFace(Face.TYPE.FORWARD);
	
				if ((neighbours.backward.height - halfsize <= 0.1f))
					CreateFace(Face.TYPE.BACKWARD);
	
				if ((neighbours.left.height - halfsize <= 0.1f))
					CreateFace(Face.TYPE.LEFT);
	
				if ((neighbours.right.height - halfsize <= 0.1f))
					CreateFace(Face.TYPE.RIGHT);
			}
			
			
			foreach (Face f in _faces.Values)
			{
				f.MoveTo(pos, ts, meshData, lineTile, neighbours, colors);
			}
			
		}
		
		private void CreateFace(Face.TYPE type)
		{
			// Each face type has its own 4 vertices and 6 triangle indices in the tile's block.
			Face face = new Face();
			face.Create(type, _verticeStart + (int)type * 4, _triangleStart + (int)type * 6);
			_faces[type] = face;
		}

		public void Hide(MeshData meshData)
		{
			foreach (Face f in _faces.Values)
				f.Hide(meshData);
		}
	}
	
	public class Face
	{
		/// <summary>
		/// The values double as slot offsets inside the tile's block, so renumbering them moves
		/// every face's vertices and triangles.
		/// </summary>
		public enum TYPE
		{
			UP = 0,
			FORWARD = 1,
			BACKWARD = 2,
			LEFT = 3,
			RIGHT = 4,
			FLOOR = 5
		};
		
		public int[] vertices;
		public int[] triangles;
		public int[] uvs;
		public int[] colors;
		
		public TYPE type;
		
		// Corners 0 and 1 are the low (or back) edge, 2 and 3 the high (or front) one; the two
		// triangles share the 1-2 diagonal, or 0-3 when flipped.
		private static readonly int[] _corners = { 0, 2, 1, 2, 3, 1 };
		private static readonly int[] _flippedCorners = { 0, 2, 3, 0, 3, 1 };
		
		/// <summary>
		/// Takes four consecutive vertex slots and six consecutive triangle slots; called with 36
		/// and 54, it gets vertices 36 to 39 and slots 54 to 59.
		/// </summary>
		public void Create(TYPE pType, int verticeStart, int triangleStart)
		{
			type = pType;
			vertices = new int[4];
			for (int i = 0; i < 4; i++)
				vertices[i] = verticeStart + i;
			triangles = new int[6];
			for (int i = 0; i < 6; i++)
				triangles[i] = triangleStart + i;
		}
		
		/// <summary>
		/// Writes vertex indices, not positions, into the shared index buffer: with vertices 36 to
		/// 39 the six slots get 36, 38, 37, 38, 39, 37.
		/// </summary>
		public void SetupTriangles(MeshData meshData)
		{
			for (int i = 0; i < 6; i++)
				meshData.triangles[triangles[i]] = vertices[_corners[i]];
		}
		
		/// <summary>
		/// Writes this face's UVs first, then its triangle indices; only an up face can come out
		/// with the flipped diagonal.
		/// </summary>
		public void MoveTo(Vector3 pos, float ts, MeshData meshData, LineTile t, Neighbours n, Colors c)
		{
			float heights1;
			float heights2;
			float heights3;
			float heights4;
			
			// A null line tile falls back to the forward neighbour, whose height then sets the
			// texture row.
			if (t == null)
				t = n.forward;
			
			bool flipped = false;
			
			switch (type)
			{
				case TYPE.UP:
					// Each value measures how uneven one corner is by comparing a diagonal
					// neighbour's height with its two side neighbours: forwardLeft 2, forward 1
					// and left 2 give 1 + 0 = 1.
					heights1 = Mathf.Abs(n.forwardLeft.height - n.forward.height) + Mathf.Abs(n.forwardLeft.height - n.left.height);
					heights2 = Mathf.Abs(n.forwardRight.height - n.forward.height) + Mathf.Abs(n.forwardRight.height - n.right.height);
					heights3 = Mathf.Abs(n.backwardLeft.height - n.backward.height) + Mathf.Abs(n.backwardLeft.height - n.left.height);
					heights4 = Mathf.Abs(n.backwardRight.height - n.backward.height) + Mathf.Abs(n.backwardRight.height - n.right.height);
					
					float minf = Mathf.Min(heights1, heights2);
					float minb = Mathf.Min(heights3, heights4);
					
					// Flips when the smoother front corner is smoother than the smoother back one,
					// for example a front minimum of 0 against a back minimum of 1; a tie keeps
					// the default diagonal.
					if (minf < minb)
					{
						flipped = true;
					}
					
					// The corner numbers 0 to 3 go in directly, so u is the corner's parity and
					// every top vertex sits on the tile height's row.
					SetUV(meshData, 0, t.height);
					SetUV(meshData, 1, t.height);
					SetUV(meshData, 2, t.height);
					SetUV(meshData, 3, t.height);
				break;
				
				case TYPE.BACKWARD:
					SetSideUV(meshData, 0, t.height);
					SetSideUV(meshData, 1, t.height);
					SetSideUV(meshData, 2, t.height);
					SetSideUV(meshData, 3, t.height);
				break;
				
				case TYPE.FORWARD:
					SetSideUV(meshData, 0, t.height);
					SetSideUV(meshData, 1, t.height);
					SetSideUV(meshData, 2, t.height);
					SetSideUV(meshData, 3, t.height);
				break;
				
				case TYPE.LEFT:
					SetSideUV(meshData, 0, t.height); 
					SetSideUV(meshData, 1, t.height); 
					SetSideUV(meshData, 2, t.height);
					SetSideUV(meshData, 3, t.height); 
				break;
				
				case TYPE.RIGHT:
					SetSideUV(meshData, 0, t.height);
					SetSideUV(meshData, 1, t.height); 
					SetSideUV(meshData, 2, t.height); 
					SetSideUV(meshData, 3, t.height);
				break;
				
				case TYPE.FLOOR:
					SetUV(meshData, vertices[0], 0);
					SetUV(meshData, vertices[1], 0);
					SetUV(meshData, vertices[2], 0);
					SetUV(meshData, vertices[3], 0);
				break;
			}
			
			// Runs for every face type; flipped stays false except on an up face, so the other
			// faces get the default diagonal.
			FlipTriangle(meshData, flipped);
		}
		
		/// <summary>
		/// With vertices 36 to 39 the flipped order is 36, 38, 39, 36, 39, 37.
		/// </summary>
		private void FlipTriangle(MeshData meshData, bool flipped)
		{
			if (!flipped)
			{
				SetupTriangles(meshData);
				return;
			}
			for (int i = 0; i < 6; i++)
				meshData.triangles[triangles[i]] = vertices[_flippedCorners[i]];
		}
		
		public void Hide(MeshData meshData)
		{
			// Collapsed triangles draw nothing.
			for (int i = 0; i < 6; i++)
				meshData.triangles[triangles[i]] = 0;
		}
		
		// num is a corner (0 to 3) or, as the floor passes, that corner's vertex index; faces start
		// on multiples of 4, so num % 4 is the corner either way. The height picks the texture row.
		private void SetUV(MeshData meshData, int num, float height)
		{
			int corner = num % 4;
			meshData.uvs[vertices[corner]] = new Vector2(corner % 2, height);
		}
		
		private void SetUV(MeshData meshData, Vector2 uv, float height)
		{
		}
		
		// The texture runs up the side: the low corners at 0, the high ones at the height.
		private void SetSideUV(MeshData meshData, int num, float height)
		{
			// For example, corner 2 at height 3 gets (0, 3) and corner 1 gets (1, 0).
			meshData.uvs[vertices[num]] = new Vector2(num % 2, num < 2 ? 0 : height);
		}
	}

	void Awake()
	{
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	private void OnVehicleDestroyed(VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity)
	{
	}
	
	private void SetupMeshObject(string id, MeshObject obj, Tile.TYPE type, float coverage)
	{
	}

	private void NextLineCache()
	{
	}
	
	private void AddWorldObject(string pType)
	{
	}
	
	private void PlaceWorldObject(WorldObjectData wod, Vector2 pos)
	{
	}
	
	private void SetCacheTileHeight(int px, int py, float height, bool canGoOn)
	{
	}
	
	private void AdjustToNeighbours (int px, int py)
	{
	}

	private void AddTile(Vector3 pos)
	{
	}
	
	private void Update()
	{
	}

	private void UpdatePool(MeshObject obj, Vector4 bounds)
	{
	}
}
