/*
 * A piece of the tile world: a grid of Tiles, each with a height, texture, grid position, shadow
 * value and its eight neighbours' heights. These are gathered into separate cube and floor
 * MeshData sets, each with its own mesh, renderer and lists. The chunk keeps a
 * ChunkWorldSpawner.ChunkBuildInfo, which carries the tile size, chunk width and height, and
 * materials. It also carries a public id, height and isInWorld flag.
 */
using UnityEngine;
using System.Collections;

public class WorldChunk : MonoBehaviour
{
	public class MeshData
	{
		public GameObject gameObject;
		public MeshRenderer meshRenderer;
		public Mesh mesh;

		/// <summary>
		/// These are untyped ArrayLists, so each item needs a cast when it is read.
		/// </summary>
		public ArrayList vertices;
		public ArrayList triangles;
		public ArrayList uvs;
		public ArrayList colors;
		
		public void Setup(string id, Transform parent, Material material)
		{
		}
		
		public void Update(string layer, string tag, bool createCollision)
		{
		}
	}
	
	public class Tile
	{
		/// <summary>
		/// A whole-number height, while NeighboursHeights stores floats, so the value converts
		/// implicitly when copied there.
		/// </summary>
		public int height;
		public int texture;
		
		public int x;
		public int y;

		public float shadowValue;
		
		public NeighboursHeights neighbours;
	}

	public class NeighboursHeights
	{
		public float forward;
		public float backward;
		public float left;
		public float right;
		
		public float forwardLeft;
		public float forwardRight;
		public float backwardLeft;
		public float backwardRight;
	}

	public bool isInWorld;
	public int id;
	public int height;

	private MeshData _cubes;
	private MeshData _floors;

	private Tile[,] _tiles;
	
	private ChunkWorldSpawner.ChunkBuildInfo _info;
	
	private Entity entity;
	private bool _isBuilt;
	
	/// <summary>
	/// Static, so every chunk shares the one count.
	/// </summary>
	private static int _oneHeightCounter = 0;
	
	private DynamicCubeEntity _dynamicCube;
	
	public static void ResetHeightCounters()
	{
	}
	
	public void Reset()
	{
	}
	
	public void Report(Entity pEntity)
	{
	}

	public void Hide()
	{
	}
	
	public void Show()
	{
	}
	
	public void MoveTo(Vector3 pos)
	{
	}
	
	
	public void Build(ChunkWorldSpawner.ChunkBuildInfo info, int[,] heights, int[,] textures, int[,] objects, Transform[] customObjects)
	{
	}
	
	public void Build(ChunkWorldSpawner.ChunkBuildInfo info, int height, Transform ambientSmoke)
	{
	}
	
	private void BuildBase(ChunkWorldSpawner.ChunkBuildInfo info)
	{
	}
	
	private void BuildRandomized(int height, Transform ambientSmoke)
	{
	}
	
	private void BuildModel()
	{
	}
	
	public void LinkEntities()
	{
	}
	
	private void AdjustNeighboursLine(int yPos, int width, int height, bool ajustCenter)
	{
	}
	
	private void AdjustNeighbours(int px, int py, int width, int height)
	{
	}

	public void BuildTile(MeshData data, Tile tile, bool floor)
	{
	}
	
	public void AddFace(MeshData data, string dir, Tile tile, NeighboursHeights n)
	{
	}
}
