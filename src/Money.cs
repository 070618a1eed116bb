using UnityEngine;

public class Money : MonoBehaviour
{
		
		public int money_num;
		// Use this for initialization
		void Start ()
		{
			// Sends the coin upward with a random sideways push and a spin in the same direction.
			GetComponent<Rigidbody2D> ().AddForce (Vector2.up * Random.Range (100, 300));
			int range = Random.Range (-150, 151);
			GetComponent<Rigidbody2D> ().AddForce (Vector2.right * range);
			// range / 15 is integer division, so the torque only takes whole steps, e.g. 149 gives
			// 9.
			GetComponent<Rigidbody2D> ().AddTorque (range / 15, ForceMode2D.Force);
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
}
