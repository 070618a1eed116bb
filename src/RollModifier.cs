/*
 * Spins the object around Z at one full turn per RollTime seconds: counterclockwise when isLeft is
 * set, clockwise otherwise.
 */
using UnityEngine;

public class RollModifier : MonoBehaviour {

	public bool isRoll=true;//回転させるかどうか
	public bool isLeft=true;//左回りか右回りか
	private float NowTime;//現在の時間
	public float RollTime=1f;//１周させるのにかかる時間

	void Start () {
		NowTime = 0;
	}

	void Update () {

		if (isRoll) {
			NowTime += Time.deltaTime;
		
			if (NowTime >= RollTime) {
				NowTime -= RollTime;
			}

			if (isLeft) {
				// Degrees per frame are 360 * deltaTime / RollTime.
				transform.eulerAngles = transform.eulerAngles + new Vector3 (0, 0, 360 * Time.deltaTime / RollTime);
			} else {
				transform.eulerAngles = transform.eulerAngles + new Vector3 (0, 0, -360 * Time.deltaTime / RollTime);
			}
		}
	}
}
