/*
 * Animates a cube that moves by tipping over in a direction and pulses on each music beat.
 * OnEnable and OnDisable attach and detach the beat handler and toggle the destroyer with it, so
 * only enabled cubes pulse. Move lifts the cube and turns on the Update-driven slerp of
 * rotatePoint toward _targetRot. After 0.4 seconds it re-places the cube, tilts it randomly toward
 * the given direction and activates the destroyer.
 */
using UnityEngine;

public class DynamicCubeEntity : MonoBehaviour
{
    private int _currentHeight = 0;
    private float _size = 1.75f;

    private Quaternion _targetRot;
    private bool _rotate;


    public enum DIRECTION
    {
        LEFT,
        RIGHT,
        FORWARD,
        BACKWARD
    }

    public Transform cube;

    public Transform rotatePoint;

    public DynamicCubeDestroyer destroyer;
    public AudioClip move;
    public AudioClip place;

    private WorldChunk _chunk;
    // Use this for initialization
    void OnEnable()
    {
		GameEventManager.onBeat += OnBeat;
		destroyer.enabled = true;
    }
	void OnDisable()
	{
		GameEventManager.onBeat -= OnBeat;
		destroyer.enabled = false;
	}
	
	void OnBeat ()
	{
		LeanTween.cancel(cube.gameObject);
		
		// The value runs from -0.14 to 1 in 0.1637 seconds. Lerp clamps negative values, so the
		// depth holds at 1.14 at first and then shrinks back to 1.
		LeanTween.value(cube.gameObject,-0.14f,1,0.1637f).setOnUpdate((float val)=> {
			cube.localScale = new Vector3(1f,1f,Mathf.Lerp(1.14f,1f,val));
		});
	}

    // Update is called once per frame
    void Update()
    {
        if (_rotate)
            rotatePoint.rotation = Quaternion.Slerp(rotatePoint.rotation, _targetRot, Time.deltaTime * 7);
    }

    void PlaceCube()
    {
			// The break means only the first child's height is used; with no children, the cube
			// keeps its current position.
			foreach(Transform child in transform)
			{
			    cube.localPosition = new Vector3(0, child.localPosition.y,0);

			    if (_currentHeight > 0)
			    {
				    // A height of 2 at the default size of 1.75 puts the cube 3.5 below that
				    // child's height.
				    cube.localPosition += new Vector3(0, -_currentHeight * _size, 0);
			    }
				break;
			}
    }

    public void Move(DIRECTION dir, int height)
    {
        _currentHeight = height;

        PlaceCube();
        // The cube is lifted by half its size while it tips. The delayed call re-places it and
        // adds the same lift again.
        cube.localPosition += new Vector3(0, _size * 0.5f, 0);
        _rotate = true;

		HelpfulFunctions.PLAY_SOUND(move,0.65f,3.84f);
        LeanTween.delayedCall(gameObject, 0.4f, () =>
        {
            _rotate = false;


            cube.localPosition -= new Vector3(0, _size * 0.5f, 0);


            PlaceCube();

            cube.localPosition += new Vector3(0, _size * 0.5f, 0);
            // Random.Range with ints excludes its upper bound, so the Z tilt lands between -4 and
            // 5 degrees.
            cube.localEulerAngles = new Vector3(cube.localEulerAngles.x, cube.localEulerAngles.y,
                5 - Random.Range(0, 10));

			HelpfulFunctions.PLAY_SOUND(place,0.95f,1f-Random.value*0.1f);
			
            switch (dir)
            {
                case DIRECTION.LEFT:
                    cube.localEulerAngles = new Vector3(5 - Random.Range(0, 10), cube.localEulerAngles.y,
                        cube.localEulerAngles.z - 15);

                    // Left and right shift a quarter size sideways and add 15 degrees of roll. A
                    // 0.05-second tween then adds 8 more degrees on each update, so the final roll
                    // depends on how many frames it runs.
                    cube.localPosition += new Vector3(-_size*0.25f, _size * 0.5f, -0.13f);
                    LeanTween.value(cube.gameObject, 0, 1, 0.05f).setOnUpdate((float val) =>
                    {
                        cube.localEulerAngles = new Vector3(cube.localEulerAngles.x, cube.localEulerAngles.y,
                            cube.localEulerAngles.z - 8);
                    });
                    break;
                case DIRECTION.RIGHT:
                    cube.localEulerAngles = new Vector3(5 - Random.Range(0, 10), cube.localEulerAngles.y,
                        cube.localEulerAngles.z + 15);
                    cube.localPosition += new Vector3(_size*0.25f, _size * 0.5f, -0.13f);
                    LeanTween.value(cube.gameObject, 0, 1, 0.05f).setOnUpdate((float val) =>
                    {
                        cube.localEulerAngles = new Vector3(cube.localEulerAngles.x, cube.localEulerAngles.y,
                            cube.localEulerAngles.z + 8);
                    });
                    break;
                case DIRECTION.BACKWARD:
                    cube.localEulerAngles = new Vector3(cube.localEulerAngles.x - 15, cube.localEulerAngles.y,
                        5 - Random.Range(0, 10));
                    // Forward and backward shift half a unit along Z and pitch by 15 degrees
                    // instead of rolling.
                    cube.localPosition += new Vector3(0, _size * 0.5f, -0.5f);
                    break;
                case DIRECTION.FORWARD:
                    cube.localEulerAngles = new Vector3(cube.localEulerAngles.x + 15, cube.localEulerAngles.y,
                        5 - Random.Range(0, 10));
                    cube.localPosition += new Vector3(0, _size * 0.5f, 0.5f);
                    break;
            }


            destroyer.gameObject.SetActive(true);
        });
    }

    public void SetSize(float newSize)
    {
        _size = newSize;
        // With the height at 0, PlaceCube applies no lowering until Move passes a new height.
        _currentHeight = 0;
    }

    public void SetChunk(WorldChunk newChunk)
    {
        _chunk = newChunk;
    }

    public void ResetMe()
    {
        destroyer.Reset();
    }
}
