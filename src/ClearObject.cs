/*
 * Destroys this object one second after no camera renders it.
 */
using UnityEngine;

public class ClearObject : MonoBehaviour 
{
	void OnBecameInvisible()
	{
		Destroy(gameObject, 1f);
	}
}
