using UnityEngine;
using UniRx;
using System.Collections.Generic;

public class User {
	public ReactiveProperty<float> gold;
	public ReactiveProperty<int> curLevel;
	public ReactiveProperty<float> exp;
	public ReactiveProperty<int> collectFruitNum;
	Dictionary<ItemType, ReactiveProperty<int>> buyCounts = new Dictionary<ItemType, ReactiveProperty<int>> ();
	/// <summary>
	/// Fruits a minute: ItemManager waits 60 / fruitBenifit seconds between fruits.
	/// </summary>
	public float fruitBenifit;
	/// <summary>
	/// The lowest benefit among the fruits that can spawn: Apple, and each fruit bought.
	/// </summary>
	public float minFruitBenifit;
	public int offlineBenefit;
	public ItemManager itemManager;

	/// <summary>
	/// Loads the saved progress, or starts afresh on a first run.
	/// </summary>
	public void init(){
		gold = new ReactiveProperty<float> (PlayerPrefs.GetFloat ("gold", 0));
		curLevel = new ReactiveProperty<int> (PlayerPrefs.GetInt ("curLevel", 1));
		exp = new ReactiveProperty<float> (PlayerPrefs.GetFloat ("exp", 0));
		collectFruitNum = new ReactiveProperty<int> (0);
		foreach (ItemType type in System.Enum.GetValues (typeof(ItemType))) {
			buyCounts [type] = new ReactiveProperty<int> (PlayerPrefs.GetInt (type.ToString (), 0));
		}
		refreshMinFruitBenift ();
		// Each whole minute away pays a minute's fruits at the lowest fruit benefit.
		string saveTime = PlayerPrefs.GetString ("saveTime", string.Empty);
		if (saveTime != string.Empty) {
			int minutes = (int)(System.DateTime.UtcNow - new System.DateTime (long.Parse (saveTime))).TotalMinutes;
			offlineBenefit = (int)(minutes * fruitBenifit * minFruitBenifit);
		}
	}

	public void save(){
		PlayerPrefs.SetFloat ("gold", gold.Value);
		PlayerPrefs.SetInt ("curLevel", curLevel.Value);
		PlayerPrefs.SetFloat ("exp", exp.Value);
		foreach (KeyValuePair<ItemType, ReactiveProperty<int>> count in buyCounts) {
			PlayerPrefs.SetInt (count.Key.ToString (), count.Value.Value);
		}
		PlayerPrefs.SetString ("saveTime", System.DateTime.UtcNow.Ticks.ToString ());
		PlayerPrefs.Save ();
	}

	public ReactiveProperty<int> getItemBuyCount(ItemType type){
		return buyCounts [type];
	}

	public void addItemBuyCount(ItemType type){
		buyCounts [type].Value++;
	}

	/// <summary>
	/// initial × coefficient^count: a laser's price and its interval.
	/// </summary>
	public float getItemCal(ItemType type, float initial, float coefficient){
		return initial * Mathf.Pow (coefficient, buyCounts [type].Value);
	}

	/// <summary>
	/// A fruit's price, by the same rule as getItemCal.
	/// </summary>
	public float getItemBuyPrice(ItemType type, float initialPrice, float priceCoefficient){
		return getItemCal (type, initialPrice, priceCoefficient);
	}

	public float getItemBenifit(ItemType type, float initialValue, float valueGrowth){
		return initialValue + valueGrowth * buyCounts [type].Value;
	}

	public void refreshMinFruitBenift(){
		fruitBenifit = getConfigBenifit (ItemType.fruitBenifit);
		minFruitBenifit = getConfigBenifit (ItemType.Apple);
		for (int i = 1; i < (int)ItemType.fruitBenifit; i++) {
			if (buyCounts [(ItemType)i].Value > 0) {
				minFruitBenifit = Mathf.Min (minFruitBenifit, getConfigBenifit ((ItemType)i));
			}
		}
	}

	float getConfigBenifit(ItemType type){
		FruitConfig config = GM.instance.dataApi.slicerData._FruitConfig [(int)type];
		return getItemBenifit (type, float.Parse (config.initialValue), float.Parse (config.valueGrowth));
	}

	/// <summary>
	/// Money earned (a positive value) also fills the level bar's exp.
	/// </summary>
	public void addGold(float value){
		gold.Value += value;
		if (value > 0) {
			exp.Value += value;
		}
	}

	public float getLevelExp(int level){
		return 100 * level;
	}

	public void addCurLevel(){
		curLevel.Value++;
	}

	public void setItemManager(ItemManager manager){
		itemManager = manager;
		manager.user = this;
	}
}
