// Stand-in for the background music manager: one music source that switches to the named track (a blank
// clip of that name) and prints the track it plays.
using UnityEngine;

public class BgmManager : MonoBehaviour {
	static BgmManager instance;

	public static BgmManager Instance {
		get {
			if (!instance) {
				var go = new GameObject("BgmManager");
				go.AddComponent<AudioSource>();
				instance = go.AddComponent<BgmManager>();
			}
			return instance;
		}
	}

	public void Play(string name) {
		GetComponent<AudioSource>().clip = new AudioClip(name);
		Debug.Log("BGM: " + name);
	}
}
