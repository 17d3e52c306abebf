using UnityEngine;

/// <summary>
/// Tags a sliceable object with its fruit type, which lasers read to price the slice.
/// </summary>
public class Item : MonoBehaviour {
	public ItemType type;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
	
	}
}
