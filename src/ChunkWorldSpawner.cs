/*
 * Holds the inspector settings and bookkeeping for a world made of chunks. A ChunkBuildInfo
 * carries the tile size, the chunk width and height in tiles, the cube and floor materials and a
 * weighted list of world objects. Alongside it sit pools of WorldChunk objects, each pool carrying
 * a height, and a map from an int key to a WorldChunk. When the vehicle is destroyed,
 * OnVehicleDestroyed destroys the ground collision object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChunkWorldSpawner : MonoBehaviour
{
	public ChunkBuildInfo chunkBuildInfo;
	
	[System.Serializable]
	public class ChunkBuildInfo
	{
		public float tileSize;
		
		public int chunkWidth;
		public int chunkHeight;
		
		public Material cubesMaterial;
		public Material floorsMaterial;
		
		//world objects
		public WorldObjectData[] worldObjects;
		
		public Colors colors;
	}
	
	[System.Serializable]
	public class Colors
	{
		
	}
	
	[System.Serializable]
	public class WorldObjectData
	{
		public string id;
		public Transform prefab;
		public float chance;
		
		/// <summary>
		/// The two chance bounds are NonSerialized, so Unity neither saves them nor shows them in
		/// the inspector, and each new instance starts them at 0.
		/// </summary>
		[System.NonSerialized]
		public float startChance;
		
		[System.NonSerialized]
		public float endChance;
		
		public bool SyncScale;
	}
	
	public Transform tmpShip;
	
	private Transform _player;
	private VehicleEntity _vehicle;
	
	public Transform ambientSmoke;
	public Material topFloors;
	
	public class ChunkPool
	{
		public int height;
		
		public WorldChunk[] pool;
		
		private int _firstFree;
		
		public void RemoveChunk(WorldChunk chunk)
		{
		}
	}
	
	private ChunkPool[] _pools;
	
	private Dictionary<int, WorldChunk> _chunkMap;
	private Rect _visibleChunks;
	
	private GameObject _groundCollision;
	
	private float _chunkOffsetX;
	private int _chunkOffsetSpread;
	
	private WorldChunk _currentChunk;
	
	void Start()
	{
	}
	
	private void BuildChunkPool(int height, int num, WorldObjectData wod)
	{
	}

	private void RemoveChunk(WorldChunk chunk)
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void OnVehicleDestroyed (VehicleEntity vehicle, Vector3 point, Vector3 normal, Vector3 velocity)
	{
		// Destroy takes effect at the end of the frame, so the collision object still exists for
		// the rest of this one.
		Destroy(_groundCollision);
	}
	
	private void InsertChunkIntoMap(WorldChunk chunk, int px, int py)
	{
	}
	
	private void RemoveChunkFromMap(int px, int py)
	{
	}

	private void Update()
	{
	}
	
	private void LoadChunksInRectangle(Rect rect)
	{
	}
	
	private void UnloadChunksIn(Rect newRect, Rect prevRect)
	{	
	}
	
	public void SetDifficulty(float density, float size)
	{
	}
	
	public void SetBeat(float newBeat)
	{
	}
	
	private enum OBJECT
	{
		/// <summary>
		/// JUMP takes the next value after PICKUP, which is 5.
		/// </summary>
		PICKUP = 4,
		JUMP
	};
	
	private float _orgCameraFar;

	public Transform[] customObjects;
	
	private float _diffDensity;

	private float _diffSize;

	private float _beat;
	
	private int _beatMode;
	
	private bool _canSpawnJump;
	
	private System.Collections.ArrayList _triangleQueue;
	
	private LevelData _levelStartData;
}
