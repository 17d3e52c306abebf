/*
 * Animates a Text counting up from min toward max in change_speed steps 0.1 seconds apart, then
 * writes max exactly; init must set the range before Scroll starts the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class ScrollNum : MonoBehaviour {
	private int max;
	private int min;
	private int result;
	public int change_speed = 5;

	void Start () {
	}

	public void Scroll() {
		StartCoroutine (Change ());
	}

	public void init(int _min, int _max, int _change_speed) {
		min = _min;
		max = _max;
		change_speed = _change_speed;
	}

	IEnumerator Change() {
		// Integer division drops the remainder: 0 to 1000 in 3 steps gives 333 per step and ends
		// at 999, so the last write of max corrects it.
		int delta = (max - min) / change_speed;
		result = min;
		for (int i = 0; i < change_speed; i++) {
			result += delta;
			GetComponent<Text> ().text = "$" + utils.NumberToString (result);
			yield return new WaitForSeconds (0.1f);
		}
		GetComponent<Text> ().text = "$" + utils.NumberToString (max);
		StopCoroutine (Change ());
	}
}
