// Stand-in for Unity's UI (UnityEngine.UI): texts, images and buttons keep what the scripts set; nothing is drawn.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
		public int fontSize = 14;
		public Color color = Color.black;
	}

	public class Image : Behaviour {
	}

	/// <summary>
	/// Its click calls the method named by call, with arg where the method takes one, on the behaviours of
	/// target (by default its own object), as Unity's persistent onClick calls do.
	/// </summary>
	public class Button : Behaviour {
		public bool interactable = true;
		public string call;
		public int arg;
		public GameObject target;

		public void Press() {
			GameObject receiver = target ? target : gameObject;
			foreach (MonoBehaviour mb in receiver.GetComponents<MonoBehaviour>()) Engine.Call(mb, call, arg);
		}
	}
}
