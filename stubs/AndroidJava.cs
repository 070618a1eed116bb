// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass), through which the game calls the
// GameFeat ad SDK. Ads are not rebuilt: each call is printed as class.method(arguments) and nothing is shown.
using System.Linq;

namespace UnityEngine {

	public class AndroidJavaObject {
		string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public T GetStatic<T>(string fieldName) {
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call(string methodName, params object[] args) {
			Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
		}

		public void CallStatic(string methodName, params object[] args) {
			Call(methodName, args);
		}

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
