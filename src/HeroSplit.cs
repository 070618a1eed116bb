/*
 * After splitTime seconds this object replaces itself with splitnum copies, each flung up and
 * sideways by random forces.
 */
using UnityEngine;

public class HeroSplit : MonoBehaviour {
	
	public int splitnum = 2;
	float nowTime;
	public bool isSplit = true;
	public float splitTime = 2f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(isSplit){
			nowTime += Time.deltaTime;
			if(nowTime >= splitTime){
				for(int i = 0; i < splitnum; i++){
					GameObject go = (GameObject)Instantiate(gameObject, transform.position, transform.rotation);
					int range = Random.Range(-150,151);
					go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * range);
					go.GetComponent<Rigidbody2D>().AddForce(Vector2.up * Random.Range (100, 300));
					// Copies are marked as non-splitting so they never repeat the split and
					// multiply again.
					go.GetComponent<HeroSplit>().isSplit = false;
				}
				Destroy(gameObject);
			}
		}
	}
}
