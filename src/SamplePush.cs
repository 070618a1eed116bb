/*
 * Button handler that fades the camera to black and then loads the test scene.
 */
using UnityEngine;

public class SamplePush : MonoBehaviour {

	public void Button1(){
		CameraFade.StartAlphaFade(
			Color.black,
			false,
			1.5f,
			0.5f,
			() =>
				{
					Application.LoadLevel("test");
				}
			);
	}
}
