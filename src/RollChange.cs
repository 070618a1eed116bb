/*
 * Every change_time seconds, flips the rotation direction of this object's RollModifier and of
 * every RollModifier in its children.
 */
using UnityEngine;

public class RollChange : MonoBehaviour {

	private float now_time;
	public float change_time = 5f;

	void Start(){
		now_time = 0;
	}

	void Update(){
		now_time += Time.deltaTime;

		if (now_time >= change_time) {
			// Subtracting keeps the leftover time, so the flips stay evenly spaced.
			now_time -= change_time;

			//親に設定された回転方向を子にも継承する
			if (GetComponent<RollModifier> ().isLeft) {
				GetComponent<RollModifier> ().isLeft = false;
				// GetComponentsInChildren also returns this object's own RollModifier.
				RollModifier[] rolls=GetComponentsInChildren<RollModifier>();
				foreach(RollModifier m in rolls){
					m.isLeft=false;
				}
			} else {
				GetComponent<RollModifier> ().isLeft = true;
				RollModifier[] rolls=GetComponentsInChildren<RollModifier>();
				foreach(RollModifier m in rolls){
					m.isLeft=true;
				}
			}
		}
	}

}
