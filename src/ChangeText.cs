/*
 * Replaces a UI Text's string and font size with the Japanese values when isChange is set and the
 * system language is Japanese.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour {
	public string word_japanese=string.Empty;
	public int size=10;
	public bool isChange = true;
	void Awake(){
		//日本語
		if (isChange && Application.systemLanguage == SystemLanguage.Japanese) {
			GetComponent<Text>().text = word_japanese;
			GetComponent<Text>().fontSize = size;
		}
	}
}
