using Stark.Foundation;
using UnityEngine;

public class Shadow : MonoBehaviour
{

    public RaycastHit hit;
    public LayerMask layerMask;

    public Transform target;

	// Update is called once per frame
	void Update () {
	    // Copies the target position every frame; target must be assigned.
	    transform.position = target.position;	
    }
}
