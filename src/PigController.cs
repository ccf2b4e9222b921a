using UnityEngine;
using System.Collections;

public class PigController : MonoBehaviour {
	public bool canMove { get; set; }
	
	private Transform cachedTransform;
	private Rigidbody2D cachedRigidbody;
	private Transform groundCheck;
	private float horizontalSpeed = 3f;		// The max horizontal speed of the pig.
	private float jumpForce = 250f;			// The length of the initial jump.
	private float extraJumpForce = 400f;	// The length of the jump when long-pressing.
	private float yForce;
	private int groundLayerMask;
	private Animator animator;
	public AudioClip jumpSound;
	private float decelerationSpeed = 0.5f;
	
	void Start () {
		cachedTransform = transform;
		cachedRigidbody = rigidbody2D;
		groundCheck = transform.Find("GroundCheck");
		// Linecast takes a layer mask rather than a layer index, so the Ground layer index is
		// shifted into its bit.
		groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
		animator = GetComponent<Animator>();
	}
	
	void Update () {
		
		if (isGrounded) {			
			// Play the grounded animations
			animator.SetBool("Jump", false);
			
			// Allow the player to jump.
			if (canMove && Input.touchCount == 1) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					audio.PlayOneShot(jumpSound);
					cachedRigidbody.AddForce(Vector2.up * jumpForce);
				}
			}
			
		} else {
            animator.SetBool("Jump", true);

			// Allow the player to add more force to their jump if they long-press.
			if (cachedRigidbody.velocity.y > 0 && Input.touchCount == 1) {
				// The boost applies only while the touch is held: not on the frame it began, not
				// on the frame it ended, and only while the pig is still rising.
				if (Input.GetTouch(0).phase != TouchPhase.Began) {
					if (Input.GetTouch(0).phase != TouchPhase.Ended) {
						// Scaled by deltaTime so the boost adds up to 400 per second of holding,
						// whatever the frame rate.
						cachedRigidbody.AddForce(Vector2.up * extraJumpForce * Time.deltaTime);
					}
				}
			}
		}
		
		// This runs every frame even when canMove is false, so only Decelerate brings the pig to a
		// stop.
		cachedTransform.Translate(Vector3.right * horizontalSpeed * Time.deltaTime);
	} // End Update.
	
	// We don't want the player jumping more than the first time if he's still touching the ground.
	private bool isGrounded {
		get {
			// True when the segment from the pig's origin to the GroundCheck child touches
			// anything on the Ground layer.
			return Physics2D.Linecast(cachedTransform.position, groundCheck.position, groundLayerMask);
		}
	} // End isGrounded.
	
	/// <summary>
	/// Eases the speed from its current value to zero over 1 / decelerationSpeed seconds (2 seconds
	/// at 0.5). Lerp clamps, so the last step lands on 0.
	/// </summary>
	public IEnumerator Decelerate() {
		float i = 0f;
		float speed = horizontalSpeed;		
		while (i <= 1f) {
			i += Time.deltaTime * decelerationSpeed;
			horizontalSpeed = Mathf.Lerp(speed, 0f, i);
			yield return null;
		}
	} // End Decelerate.
}
