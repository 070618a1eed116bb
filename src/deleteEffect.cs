/*
 * When delete is called and isDelete is set, destroys the assigned deleffect object.
 */
using UnityEngine;

public class deleteEffect : MonoBehaviour {

	public GameObject deleffect;
	public bool isDelete=true;

	public void delete(){
		if (isDelete) {
			Destroy (deleffect);
		}
	}
}
