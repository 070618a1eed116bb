/*
 * A character body that plays its first clip on spawn, is pushed left and up while inside
 * StartArea, and plays the second or third clip when leaving a hit or money area.
 */
using UnityEngine;

public class chara : MonoBehaviour {

		public int chara_num;

		public AudioClip audioClip1;
		public AudioClip audioClip2;
		public AudioClip audioClip3;
		AudioSource audioSource1;
		AudioSource audioSource2;
		AudioSource audioSource3;
		// Use this for initialization
		void Start () {
				// The object needs at least three AudioSource components, which are paired with
				// the three clips in the order GetComponents returns them.
				AudioSource[] audioSources = GetComponents<AudioSource>();
				audioSource1 = audioSources[0];
				audioSource1.clip = audioClip1;
				audioSource2 = audioSources[1];
				audioSource2.clip = audioClip2;
				audioSource3 = audioSources[2];
				audioSource3.clip = audioClip3;

				audioSource1.PlayOneShot(audioClip1);

		}

	void OnTriggerStay2D(Collider2D c){
		if (c.gameObject.name == "StartArea") {
				gameObject.transform.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * -350f);
				gameObject.transform.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 150f);
		}
	}

	void OnTriggerExit2D(Collider2D c){
		if (c.gameObject.name == "HitArea 1" || c.gameObject.name == "HitArea 2") {
			audioSource2.PlayOneShot(audioClip2);
		}
		if (c.gameObject.name == "MoneyArea 1" || c.gameObject.name == "MoneyArea 2") {
			audioSource3.PlayOneShot(audioClip3);
		}
	}
}
