/*
 * Drives one laser upgrade panel, reading its LaserConfig row. Below the row's unlockLevel it
 * shows a lock and the required level in place of the data and the buy button. Once unlocked it
 * shows the firing interval and the next price, and a click spends gold to raise the buy count.
 * Subscriptions to buy count, gold and level keep the panel current.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LaserUI : MonoBehaviour {
	public ItemType type;
	Transform data;
	Transform buyBtn;
	Transform locks;
	Transform title,title1;

	// Use this for initialization
	void Start () {
		data = transform.Find ("Data");
		buyBtn = transform.Find ("Button");
		locks = transform.Find("lock");
		title = transform.Find("title");
		title1 = transform.Find("title (1)");
		GM.instance.dataManager.getCurUser ().getItemBuyCount (type).Subscribe (x => {
			updateData ();
			MyTools.instance.upgradeOperation (type.ToString (), x);
		});
		GM.instance.dataManager.getCurUser ().gold.Subscribe (x => {
			// Laser types come after the fruit types. The config row is type - Laser1, so Laser1
			// reads row 0.
			LaserConfig fData = GM.instance.dataApi.slicerData._LaserConfig [type-ItemType.Laser1];
			float retValue = GM.instance.dataManager.getCurUser ().getItemCal(type,float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
			buyBtn.GetComponentInChildren<Text> ().text = utils.NumberToString (retValue);
			// While locked, this handler stops before touching interactable, so it cannot
			// re-enable the button that initLock disabled; once unlocked, the button is enabled
			// only when gold strictly exceeds the price.
			bool isUnlock = GM.instance.dataManager.getCurUser().curLevel.Value >=int.Parse(GM.instance.dataApi.slicerData._LaserConfig[type-ItemType.Laser1].unlockLevel);
			if(!isUnlock){
				return;
			}
			buyBtn.GetComponent<Button> ().interactable = x > retValue;
		});
		GM.instance.dataManager.getCurUser().curLevel.Subscribe(x=>{
			initLock();
		});
		updateData ();


		buyBtn.GetComponent<Button>().onClick.AddListener(onClick);
	}

	/// <summary>
	/// Swaps between the locked and unlocked layouts; it runs from updateData and on every level
	/// change, so reaching the unlock level flips the panel without a purchase.
	/// </summary>
	void initLock(){
		bool isUnlock = GM.instance.dataManager.getCurUser().curLevel.Value>=int.Parse(GM.instance.dataApi.slicerData._LaserConfig[type-ItemType.Laser1].unlockLevel);
		if(isUnlock){
			locks.gameObject.SetActive(false);
			buyBtn.gameObject.SetActive(true);
			data.gameObject.SetActive(true);
			buyBtn.GetComponent<Button>().interactable =true;
			title.GetComponent<Text>().text = "Laser Speed";
			title1.GetComponent<Text>().text = "Between auto-fires";
		}else{
			locks.gameObject.SetActive(true);
			data.gameObject.SetActive(false);
			buyBtn.gameObject.SetActive(false);
			buyBtn.GetComponent<Button>().interactable =false;
			// The locked title shows the required level; for example, an unlockLevel of 5 gives
			// Lvl.5.
			title.GetComponent<Text>().text = "Lvl."+GM.instance.dataApi.slicerData._LaserConfig[type-ItemType.Laser1].unlockLevel;
			title1.GetComponent<Text>().text = string.Empty;
		}


	}

	/// <summary>
	/// The price is recomputed at click time and the purchase is refused when gold is below it;
	/// this method touches no UI itself.
	/// </summary>
	void onClick(){
		LaserConfig fData = GM.instance.dataApi.slicerData._LaserConfig [type-ItemType.Laser1];
		float retValue = GM.instance.dataManager.getCurUser ().getItemCal(type,float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
		if(GM.instance.dataManager.getCurUser ().gold.Value<retValue){
			return;
		}
		GM.instance.dataManager.getCurUser().addGold(retValue*-1);
		GM.instance.dataManager.getCurUser ().addItemBuyCount (type);
	}

	void updateData(){
		LaserConfig fData = GM.instance.dataApi.slicerData._LaserConfig [type-ItemType.Laser1];
		float retValue = GM.instance.dataManager.getCurUser().getItemCal(type,float.Parse(fData.initialInterval),float.Parse(fData.intervalCoefficient));
		// The interval and the price both come from getItemCal, each with its own initial value
		// and coefficient; the interval is shown to two decimals, so 1.5 reads as 1.50secs.
		data.GetComponent<Text>().text = retValue.ToString("f2")+"secs";
		retValue = GM.instance.dataManager.getCurUser ().getItemCal(type,float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
		buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(retValue);
		initLock();
	}

	// Update is called once per frame
	void Update () {

	}
}
