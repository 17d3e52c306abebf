/*
 * Static helpers for weighted random picks and for formatting amounts; NumberToString scales with
 * BanlanceUnits, then appends getDanWei's K, M, B or T suffix.
 */
using UnityEngine;


public class utils
{
	/// <summary>
	/// Returns an index as a float; weights {1,3} pick 1 about three times in four, with 0 as
	/// fallback.
	/// </summary>
	public static float Choose(float[] Probs)
	{
		float total = 0;

		foreach (float elem in Probs)
		{
			total += elem;
		}

		float randomPoint = Random.value * total;

		for(int i = 0; i < Probs.Length; i++)
		{
			if(randomPoint < Probs[i])
			{
				return i;
			}
			else
			{
				randomPoint -= Probs[i];
			}
		}

		return 0;
	}

	public static string ConverNumberString(float num) {
		if (num > 1000f) {
			return "$" + (num*0.001f).ToString ("f2") + "K";
		}
		return "$" + num.ToString ("f2");
	}

	public static string NumberToString(float number) {
		float[] result = BanlanceUnits (number);
		int num = (int)result [0];
		// Two decimals only for a fractional value with a suffix: 1500 gives 1.50K, 12.5 gives 12.
		if (result [0] - num > 0) {
			if (result [1] > 0) {
				return result [0].ToString ("f2")+getDanWei(result[1]);
			} else {
				return num.ToString()+getDanWei(result[1]);
			}
		} else {
			return num.ToString()+getDanWei(result[1]);
		}
	}

	public static string getDanWei(float units) {
		string danwei = string.Empty;
		string[] danweiTable = { "K", "M", "B", "T"};
		if (units > 0 && units <= danweiTable.Length) {
			danwei = danweiTable [(int)units - 1];
		}
		return danwei;
	}

	public static float[] BanlanceUnits(float number) {
		float units = 0;
		// Strictly greater, so 1000 itself stays 1000 with no suffix.
		while (number > 1000) {
			number /= 1000.0f;
			units ++;
		}
		return new float[2] {number, units};
	}
}
