// Stand-in for Unity's Android bridge and for the Android host app behind it: HostActivity is
// the host's activity with its ad network. Each call is printed; videos are ready only while
// videoReady is set (by the example's `ads on` or a test), and a shown reward video calls the
// game back through UnitySendMessage, as the host does.
namespace UnityEngine {
	public class AndroidJavaObject {
		public void Call (string methodName, params object[] args) {
			Call<object> (methodName, args);
		}

		public T Call<T> (string methodName, params object[] args) {
			Debug.Log ("host: " + methodName + "(" + string.Join (", ", args) + ")");
			return (T)GetType ().GetMethod (methodName).Invoke (this, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
		}

		public T GetStatic<T> (string fieldName) {
			return (T)(object)HostActivity.current;
		}
	}

	public class HostActivity : AndroidJavaObject {
		public static HostActivity current = new HostActivity ();
		public static bool videoReady;

		public void HideSplash (string unused) {
		}

		public void sendEventData (string data) {
		}

		public bool isRewardVideoReady (string unused) {
			return videoReady;
		}

		public bool isInterVideoReady (string unused) {
			return videoReady;
		}

		public void showInterVedio (string placement) {
		}

		public void showRewardVideo (string placement) {
			if (videoReady) {
				GameObject.Find ("myTools").SendMessage ("showRewardVideoCallBack", placement + ",true");
			}
		}
	}
}
