using UnityEngine;

/// <summary>
/// The start of the game: every script reaches the config and the user through GM.instance.
/// </summary>
public class GM : MonoBehaviour {
	public static GM instance;
	public dataApi dataApi;
	public DataManager dataManager;

	void Awake () {
		instance = this;
		dataApi = new dataApi ();
		dataApi.init ();
		dataManager = new DataManager ();
		dataManager.init ();
	}

	// Use this for initialization
	void Start () {
		MyTools.instance.hideSplash ();
	}
}
