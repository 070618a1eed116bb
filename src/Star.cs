/*
 * Tosses the body upward with a random sideways push and a matching spin; integer division makes a
 * push of 150 give torque 10.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D> ().AddForce (Vector2.up * Random.Range (100, 300));
		int range = Random.Range (-150, 151);
		GetComponent<Rigidbody2D> ().AddForce (Vector2.right * range);
		GetComponent<Rigidbody2D> ().AddTorque (range / 15, ForceMode2D.Force);
	}
}
