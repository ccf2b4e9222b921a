/*
 * Keeps the camera a fixed offset ahead of the player's x each frame, with y at zero and z
 * unchanged.
 */
using UnityEngine;

public class FollowerCamera : MonoBehaviour 
{
	/// <summary>
	/// GameManager also uses it to place the first platform and saw.
	/// </summary>
	public static readonly float offset = 2f;
	private float zDistance;
	private float yPosition;
	private Transform player;
	private Transform cachedTransform;
	
	void Start()
	{
		player = GameObject.FindWithTag("Player").transform;
		cachedTransform = transform;
		zDistance = cachedTransform.position.z;
	}
	
	void LateUpdate()
	{
		// si el player no es destruido, le seguimos.
		if (player != null)
		{
			float xPosition = player.position.x + offset;
			cachedTransform.position = new Vector3(xPosition, 0, zDistance);			
		}

	}
}
