using UnityEngine;

public class SplashEffectCtrl : MonoBehaviour {
	/// <summary>
	/// One colour per fruit type, indexed by its ItemType value.
	/// </summary>
	public Color[] colors;

	/// <summary>
	/// A horizontal laser's splash is turned a quarter turn.
	/// </summary>
	public void setColorByItemType(ItemType type, int horizontal){
		GetComponent<SpriteRenderer> ().color = colors [(int)type];
		transform.localEulerAngles = new Vector3 (0, 0, horizontal == 1 ? 90 : 0);
	}
}
