// Stand-in for MasterAudio (DarkTonic.MasterAudio): there is no audio device here, so a sound is
// printed by its name.
namespace DarkTonic.MasterAudio {
	public class MasterAudio {
		public static void PlaySound (string sType) {
			UnityEngine.Debug.Log ("sound: " + sType);
		}
	}
}
