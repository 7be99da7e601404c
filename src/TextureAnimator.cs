using UnityEngine;

/// <summary>
/// Holds a material reference; its update does nothing.
/// </summary>
public class TextureAnimator : MonoBehaviour
{
    public Material thematerial;


    // Update is called once per frame
    private void Update()
    {
    }
}
