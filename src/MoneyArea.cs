/*
 * On entry, this counts a money-mark hit for the character and drops ten money objects, and only
 * the first gets a value.
 */
using UnityEngine;

public class MoneyArea : MonoBehaviour {
	
	public GameObject money;
	DataControl dc;
	// Use this for initialization
	void Start () {
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();
	}

	void OnTriggerEnter2D(Collider2D c){
		dc.data.mnmark_hit[c.GetComponent<chara>().chara_num]++;
		if(dc.data.mnmark_hit[c.GetComponent<chara>().chara_num] > 99999999){
			dc.data.mnmark_hit[c.GetComponent<chara>().chara_num] = 99999999;
		}
		for(int i = 0; i < 10; i++){
				GameObject go = (GameObject)Instantiate (money, transform.position, transform.rotation);
				if(i == 0){
					// The value is hero_mny scaled by a percentage bonus in integer arithmetic, so
					// 50 with chara_money 20 gives 50*120/100 = 60.
					go.GetComponent<Money>().money_num = dc.hero_mny[c.GetComponent<chara>().chara_num] * (100+dc.data.chara_money[c.GetComponent<chara>().chara_num])/100;
			}
		}
	}
}
