/*
 * Base component whose Destroy method removes its own GameObject, and subclasses can override it.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour {

	protected virtual void Destroy()
    {
       GameObject.Destroy(gameObject);
	}
	
}
