/*
 * Fires the assigned LaserUnit on a mouse press and saves the current user when the application
 * quits.
 */
using UnityEngine;

public class LaserMgr : MonoBehaviour {
	public GameObject[] laserObjArr;
	public LaserUnit unit;
	public string lasersFile = "lasersFile.txt";
	// Use this for initialization
	void Start () {
		

	}

	public void OnApplicationQuit() {
		Save ();
	}

	void Save(){
		GM.instance.dataManager.getCurUser ().save ();
	}

	public void SaveLaser(){
	}

	void init(){
		
	}

	float clickTime = 0;
	// Update is called once per frame
	void Update () {
		// A press fires only once more than 0.3 s has passed since the last shot.
		if (clickTime > 0.3f && Input.GetMouseButtonDown (0)) {
			unit.emit ();
			clickTime = 0;
		}
		clickTime += Time.deltaTime;
	}
}
