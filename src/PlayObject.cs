/*
 * Caps a Rigidbody's speed at MAX_SPEED on every physics step and exposes id, transform, position
 * and name for other code.
 */
using UnityEngine;

public class PlayObject : MonoBehaviour {
	protected int id;
	
	private Rigidbody rb;

	private float MAX_SPEED = 15;
	/// <summary>
	/// Squared limit, set in Awake, so that LimitVelocity can compare against sqrMagnitude and skip
	/// a square root. A limit of 15 gives 225.
	/// </summary>
	private float sqrMaxVelocity;
	
	public int Id { get { return id; } }
	public Transform Transform { get { return gameObject != null ? gameObject.transform : null; } }
	public Vector3 Position { get { return Transform != null ? Transform.position : Vector3.zero; } }
	public string Name { get { return gameObject.name; }}
	public Rigidbody RigidBody { get { return rb;} }
	
	public void LimitVelocity() {
		var v = rb.velocity;
		// A velocity of (20,0,0) has a squared magnitude of 400, which is above 225, so it is
		// rescaled to (15,0,0) with its direction kept.
		if (v.sqrMagnitude > sqrMaxVelocity) {
			rb.velocity = v.normalized * MAX_SPEED;
		}
	}
	
	public void ResetFromOutOfBounds() {
		transform.position = new Vector3(0f, 5f, 0f);
	}

	private void FixedUpdate() {
		LimitVelocity();
	}
	
	private void Awake () {
		// Caches the Rigidbody, which LimitVelocity uses on every FixedUpdate, so the object needs
		// a Rigidbody component.
		rb = GetComponent<Rigidbody>();
		SetMaxVelocity(MAX_SPEED);
	}
	
	private void SetMaxVelocity (float maxVelocity) {
		sqrMaxVelocity = maxVelocity*maxVelocity;
	}
}
