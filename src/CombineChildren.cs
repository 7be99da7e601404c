using UnityEngine;
using System.Collections;

// Attach this script as a parent to a bunch of child GameObjects to have them all
// combined into a single mesh.
// You must have filters and renderers on your children for this to work.
// Use this script to optimize your scene, and convert a bunch of renderers into a single one.
// NOTE! There is a 65000 triangle limit on all children this script combines. 
// So if you have 500 static boxes in your scene, this will turn all of them into one GameObject with a single mesh renderer

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	/// This option has a far longer preprocessing time at startup but leads
	/// to better runtime performance.
	public bool generateTriangleStrips = true;
    
	
	/// <summary>
	/// Groups child meshes by shared material, and builds one combined mesh per material under this
	/// object.
	/// </summary>
	void  Start (){
		MeshFilter[] filters  = GetComponentsInChildren<MeshFilter>();
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		
		// Children are copied to a list first so the hierarchy is not changed while it is being
		// enumerated, and before any combined child is made, so only the originals are destroyed.
		ArrayList children = new ArrayList();
		foreach (Transform child in transform)
		    children.Add(child.gameObject);
		    
		for (int i=0;i<filters.Length;i++)
		{			
			MeshFilter filter = filters[i];		
			Renderer curRenderer = filters[i].GetComponent<Renderer>();
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
			instance.mesh = filter.sharedMesh;
			// Filters without a renderer or material, or with an empty mesh, are left out of every
			// group.
			if (curRenderer != null && curRenderer.sharedMaterial != null && instance.mesh.vertexCount > 0)
			{
				// Maps each child into this object's local space, so the combined mesh lines up
				// when parented here.
				instance.transform = myTransform * filters[i].transform.localToWorldMatrix;

				var meshes = materialToMesh[curRenderer.sharedMaterial];
				if (meshes == null)
				{
					meshes = new ArrayList ();
					materialToMesh.Add (curRenderer.sharedMaterial, meshes);
				}
				(meshes as ArrayList).Add( instance );				
			}
		}
		
		// When an object named "GameReferences" exists, its GameReferences4 is flagged that
		// combining ran.
		var go = GameObject.Find("GameReferences");
		
		if (go != null) {
			go.GetComponent<GameReferences4>().CombineChildren = true;
		}
		
		// The group sharing this object's own material goes on this object. Every other material,
		// and every one where this object has no renderer, gets a new child object.
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = de.Value as ArrayList;
			MeshCombineUtility.MeshInstance[] instances = elements.ToArray(typeof(MeshCombineUtility.MeshInstance)) as MeshCombineUtility.MeshInstance[];

			// We have a maximum of one material, so just attach the mesh to our own game object
			if (renderer != null && (Material)de.Key == renderer.sharedMaterial)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent(typeof(MeshRenderer));			
				
				MeshFilter filter = (MeshFilter)GetComponent("MeshFilter");
				// generateTriangleStrips trades longer startup for faster rendering, as the field
				// notes.
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;			
			}			// We have a different material
			else
			{
				// Create a new GameObject holding the mesh
				GameObject combined = new GameObject("Combined " + name + " mesh child (" + ((Material)de.Key).name + ")");
				// The vertices are already in parent space, so the child must sit at the identity
				// local transform.
				combined.transform.parent = transform;
				combined.transform.localScale = Vector3.one;
				combined.transform.localRotation = Quaternion.identity;
				combined.transform.localPosition = Vector3.zero;
				combined.AddComponent(typeof(MeshFilter));
				combined.AddComponent(typeof(MeshRenderer));
				combined.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)combined.GetComponent("MeshFilter");
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
			
		 }
		
		foreach (GameObject child in children)
		    Destroy(child);
	}
}
