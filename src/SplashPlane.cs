/*
 * Holds a shader, a set of textures and private MeshRenderer and Mesh fields, with an Awake hook.
 */
using UnityEngine;

public class SplashPlane : MonoBehaviour
{
	public Shader shader;

	public Texture2D[] textures;
	
	private MeshRenderer _meshRenderer;
	private Mesh _mesh;
	
	private void Awake()
	{
	}
}
