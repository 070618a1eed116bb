/*
 * Falls under gravity for 0.2 seconds, then switches gravity off and homes in on the object named
 * LifeHitArea by turning to face it each frame and pushing forward.
 */
using UnityEngine;

public class Attack : MonoBehaviour {

	public int chara_num;
	GameObject target;
	float count_now = 0;
	float count_target = 0.2f;

	bool fall = true;
	// Use this for initialization
	void Start () {
		target = GameObject.Find("LifeHitArea");
	}
	
	// Update is called once per frame
	void Update () {
		if(fall){
			count_now += Time.deltaTime;
			if(count_now >= count_target){
				fall = false;
				GetComponent<Rigidbody2D>().gravityScale = 0;
			}
		}else{
			Vector3 dist = target.transform.position-transform.position;
			float angle = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg;
			Quaternion Qua;
			Qua = new Quaternion();
			// Atan2 measures from the +x axis, so subtracting 90 points the local up axis at the
			// target, which the force below uses.
			Qua.eulerAngles = new Vector3(0, 0, angle-90);
			transform.rotation = Qua;
			GetComponent<Rigidbody2D>().AddForce(transform.up * 35f);
		}
			
	}
}
