using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PigPiecesManager : MonoBehaviour {
	public GameObject bloodTorrentPrefab;
	
	private List<Transform> pieces;
	private int sawsLayerMask;
	public AudioClip deadSound;
	private bool hasCollided;

	void Awake () {
		sawsLayerMask = 1 << LayerMask.NameToLayer("Saws");
		// GetComponentsInChildren includes the Pieces transform itself, so it is filtered out by
		// name.
		pieces = transform.Find("Pieces").GetComponentsInChildren<Transform>().Where(c => c.gameObject.name != "Pieces").ToList();
		// Detached pieces must not collide with saws or with each other.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Saws"), LayerMask.NameToLayer("Pieces"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Pieces"), LayerMask.NameToLayer("Pieces"));
	}
	
	void Update () {
		if (hasCollided) {
			foreach (var piece in bodyPieces) {
				// While the pig is inside a saw trigger, every attached piece whose position lies
				// on a saw collider is cut. bodyPieces returns a new list, so cutting during the
				// loop does not disturb it.
				if (Physics2D.OverlapPoint(piece.position, sawsLayerMask)) {
					CutPiece(piece);
				}
			}
		}
	} // End Update.
	
	// Find the nearest piece to the given position.
	private Transform FindNearestPieceToPosition(Vector3 position) {
		// First() throws on an empty list. The callers only get here with pieces still attached.
		Transform nearestPiece = bodyPieces.First();
		float nearestDistance = Vector2.Distance(nearestPiece.position, position);
		for (int i = 1; i < bodyPieces.Count; i++) {
			float distance = Vector2.Distance(bodyPieces[i].position, position);
			if (distance < nearestDistance) {
				nearestDistance = distance;
				nearestPiece = bodyPieces[i];
			}
		}
		return nearestPiece;
	} // End FindNearestPieceToPosition.
	
	// Creates a bloody torrent that comes out of a given piece in a given direction.
	private void CreateBloodyTorrent(Transform piece, Vector2 direction) {
		// Instantiate the prefab.
		GameObject bloodTorrent = Instantiate(bloodTorrentPrefab, piece.position, Quaternion.LookRotation(direction)) as GameObject;
		
		// Set the particle system to render in the background.
		Renderer renderer = bloodTorrent.renderer;
		renderer.sortingLayerName = "Default";
		renderer.sortingOrder = 1;
		bloodTorrent.transform.parent = piece;
	} // End CreateBloodyTorrent.
	
	// All of the pieces still attached to the pig.
	private List<Transform> bodyPieces {
		get{
			// CutPiece clears the parent, and that is what marks a piece as detached.
			return pieces.Where(p => p.parent != null).ToList();
		}
	}
	 
	// Remove a piece.
	private void CutPiece(Transform piece) {
		
		// Play the sound.
		audio.PlayOneShot(deadSound);
		
		// Remove this instance.
		piece.parent = null;
		// Adds a body so the piece falls and can take the launch force.
		piece.gameObject.AddComponent<Rigidbody2D>();
		
		// Launch it out.
		Vector2 direction = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f));
		piece.rigidbody2D.AddForce(direction * 400);
		
		// Create the blood trail coming out of the cut.
		CreateBloodyTorrent(piece, -direction);
		
		// Disable the bloody torrents from the removed piece.
		DisableBloodyTorrents(piece);
		
		// Get the other body pieces.
		List<Transform> bodyPieces = this.bodyPieces;
		
		// This count is taken after the cut. With 5 or more pieces left, the nearest neighbour
		// also bleeds; with 3 or 4, nothing changes; below 3, all torrents stop.
		if (bodyPieces.Count >= 5) {
		
			// Cut the piece closest to the cut off piece to keep the pig proportional.
			Transform otherPiece = FindNearestPieceToPosition(piece.position);
			Vector3 newDirection = (piece.position - otherPiece.position).normalized;
			CreateBloodyTorrent(otherPiece, newDirection);
		
		} else if (bodyPieces.Count < 3) {
		
			// Once the pig gets lower than three body pieces, disable the bloody torrents on all of the pieces.
			bodyPieces.ForEach(p => DisableBloodyTorrents(p));
		
		}
	} // End CutPiece.
	
	// Disables all bloody torrents on the given piece.
	private void DisableBloodyTorrents(Transform piece) {
		ParticleSystem[] systems = piece.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < systems.Length; i++) {
			// Turning looping off lets the particles already emitted play out instead of vanishing
			// at once.
			systems[i].loop = false;
		}
	} // End DisableBloodyTorrents.
	
	// When the player enters the saw, cut one of his pieces off.
	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "Saw") {
		
			hasCollided = true;
			
			// GameOver is called on every entry into a saw, not only the first.
			GameObject.FindWithTag("GameController").GetComponent<GameManager>().GameOver();
			
			// With fewer than 4 pieces left, the saw cuts nothing more on entry.
			if (bodyPieces.Count >= 4) {
				Transform piece = FindNearestPieceToPosition(col.transform.position);
				if (piece != null) {
					CutPiece(piece);
				}
			}
		}
	} // End OnTriggerEnter2D.
	
	// Force the pig to die.
	public void Die() {
		// Stop the pig from walking forward and cancel out his motion.
		PigController pig = GetComponent<PigController>();
		pig.canMove = false;
		pig.StartCoroutine(pig.Decelerate());
		
		// Make the original body dissapear.
		renderer.enabled = false;
		collider2D.enabled = false;
		
		// Enable the falling of the pig.
		rigidbody2D.fixedAngle = false;
		
		// Make his body pieces dissipate.
		pieces.ForEach(p => {
			p.renderer.enabled = true;
			p.gameObject.AddComponent<BoxCollider2D>();
		});
		
		// Stop the animator from playing the jump animation.
		GetComponent<Animator>().enabled = false;
	} // End Die.
	
	void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject.tag == "Saw") {
			// Clearing the flag stops Update from cutting further pieces.
			hasCollided = false;
		}
	} // End OnTriggerExit2D.
}
