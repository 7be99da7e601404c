/*
 * On Awake, sets the material's main texture when one is given, then assigns the material to this
 * object's MeshRenderer.
 */
using UnityEngine;

public class MaterialChanger : MonoBehaviour
{
    public Material material;
    public Texture texture;


    // Use this for initialization
    private void Awake()
    {
        if (texture != null) material.mainTexture = texture;
        transform.GetComponent<MeshRenderer>().material = material;
    }
}
