/*
 * Destroys its game object lifeTime seconds after Start runs.
 */
using UnityEngine;

public class AutoDestroyFX : MonoBehaviour {

    public float lifeTime = 1f;

    void Start () {
	    Destroy(gameObject, lifeTime);
    }
}
