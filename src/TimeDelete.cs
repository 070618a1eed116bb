using UnityEngine;

public class TimeDelete : MonoBehaviour {

	public float DelTime;
	public bool isDelete;
	private float NowTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Time counts only while isDelete is on. Turning it off pauses the count rather than
		// resetting it.
		if (isDelete) {
			NowTime += Time.deltaTime;

			if(NowTime >= DelTime){
				Destroy(this.gameObject);
			}
		}
	}
}
