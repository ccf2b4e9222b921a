/*
 * Scrolls this object's main texture in the direction the target moved each frame, at a fixed rate
 * however far it moved.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour {
	
	public Transform target;
	private Vector3 previousPosition;
	
	public float velocity = 0.01f;
	private Vector2 offset = Vector2.zero;
	private Vector2 animationRate = Vector2.zero;
	
	void Start()
	{
		previousPosition = target.position;
	}
	
	void LateUpdate()
	{
		if (target.position != previousPosition)
		{
			// Normalized, so only the direction of the move counts.
			animationRate = (target.position - previousPosition).normalized;
			offset += animationRate * Time.deltaTime * velocity;
			renderer.material.SetTextureOffset("_MainTex", offset);
			previousPosition = target.position;
		}
	}
}
