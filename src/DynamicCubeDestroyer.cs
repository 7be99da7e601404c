/*
 * Handles a dynamic cube being hit. Either a Player-tagged collider entering the trigger or a
 * physical collision spawns the destruction prefab at the cube, hides its graphics and raises the
 * cube-destroyed event. Reset shows the graphics again so the cube can be reused.
 */
using UnityEngine;

    public class DynamicCubeDestroyer:MonoBehaviour
    {
        
        public GameObject gfx;
		
        public AudioClip[] crashSounds;
		
        public Transform destruction;
        public Transform destruction2;
        public void Reset()
        {
        
                gfx.SetActive(true);
        }
		
        void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.tag == "Player"){
                OnCollision(collider.transform);
            }
        }


        void OnCollisionEnter (Collision collision)
        {
            //create a explosion
            OnCollision(null);
        }


        void OnCollision(Transform target)
        {Debug.Log("Boom");
            HelpfulFunctions.SpawnInstance(gameObject,destruction);

                gfx.SetActive(false);
        
			// Raising with no subscribers does nothing.
			GameEventManager.DynamicCubeDestroyed();
        }
    }
