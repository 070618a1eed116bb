/*
 * When a collider enters, this counts a hit for that character's number in the shared DataControl
 * data, bursts ten random star prefabs, and launches an Attack object from the character carrying
 * the same number.
 */
using UnityEngine;

public class HitArea : MonoBehaviour {

	public GameObject attack;
	DataControl dc;
	public GameObject[] star = new GameObject[3];
	// Use this for initialization
	void Start () {
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();
	}

	void OnTriggerEnter2D(Collider2D c){
		// Any entering collider must have a chara component, because its chara_num indexes the
		// counter array.
		dc.data.atmark_hit[c.GetComponent<chara>().chara_num]++;
		// The counter is clamped so it stops at 99999999 instead of growing further.
		if(dc.data.atmark_hit[c.GetComponent<chara>().chara_num] > 99999999){
			dc.data.atmark_hit[c.GetComponent<chara>().chara_num] = 99999999;
		}
		for(int i = 0; i < 10; i++){
			int rnd = Random.Range(0,3);
			Instantiate (star[rnd], transform.position, transform.rotation);
		}
		GameObject go = (GameObject)Instantiate (attack, c.gameObject.transform.position, c.gameObject.transform.rotation);
		go.GetComponent<Attack> ().chara_num = c.GetComponent<chara> ().chara_num;
		go.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * Random.Range (-200, 201));
	}
}
