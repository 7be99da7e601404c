using UnityEngine;

/// <summary>
/// Holds settings for an explosion; its update and frame methods do nothing.
/// </summary>
public class Explosion : MonoBehaviour
{
    public GameObject explosion;
    private int _frame;

    private Material _material;

    private int _totalTiles;

    private float _timer;

    public float speed;

    public AudioClip[] sounds;


    // Use this for initialization
    private void Awake()
    {
    }


    // Update is called once per frame
    private void Update()
    {
    }

    private void SetFrame(int frame)
    {
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }
}
