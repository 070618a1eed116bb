using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour {

	DataControl dc;
	// Use this for initialization
	void Start () {
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();

		// The label mirrors the saved mute setting when the scene starts.
		if(dc.data.silent){
			GameObject.Find("sounddisp").GetComponent<Text>().text = "Sound:OFF";
		}else{
			GameObject.Find("sounddisp").GetComponent<Text>().text = "Sound:ON";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
