using UnityEngine;

public class RotatorScript : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Spins 70 degrees per second about local Z.
        transform.Rotate(0, 0, Time.deltaTime * 70);
    }
}
