/*
 * On awake, sets this renderer's own material's render queue to queue.
 */
using UnityEngine;

public class SetMaterialRenderQueue : MonoBehaviour {

	public int queue = 1;
	
	void Awake()
	{
		
		if (renderer)
		{
			renderer.material.renderQueue = queue;
		}
	}
	
}
