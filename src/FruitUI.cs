/*
 * Drives one fruit upgrade panel, reading the _FruitConfig row indexed by the type's enum value.
 * It shows the current benefit and the next price, and a click spends gold to raise that type's
 * buy count. A buy-count subscription refreshes the user's fruit benefit and the labels and
 * reports an upgrade event. A gold subscription reprices the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FruitUI : MonoBehaviour {
	public ItemType type;
	Transform data;
	Transform buyBtn;



	// Use this for initialization
	void Start () {
		data = transform.Find ("Data");
		buyBtn = transform.Find ("Button");
		GM.instance.dataManager.getCurUser ().getItemBuyCount (type).Subscribe (x => {
			GM.instance.dataManager.getCurUser ().refreshMinFruitBenift ();
			updateData ();
			MyTools.instance.upgradeOperation (type.ToString (), x);
		});
		GM.instance.dataManager.getCurUser ().gold.Subscribe (x => {
			FruitConfig fData = GM.instance.dataApi.slicerData._FruitConfig [(int)type];
			float retValue = GM.instance.dataManager.getCurUser ().getItemBuyPrice (type, float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
			buyBtn.GetComponentInChildren<Text> ().text = utils.NumberToString (retValue);
			// The button is enabled only when gold strictly exceeds the price, so gold equal to
			// the price leaves it disabled.
			buyBtn.GetComponent<Button> ().interactable = x > retValue;
		});
		updateData ();
		buyBtn.GetComponent<Button>().onClick.AddListener(onClick);
	}

	void onClick(){
		FruitConfig fData = GM.instance.dataApi.slicerData._FruitConfig [(int)type];
		float retValue = GM.instance.dataManager.getCurUser ().getItemBuyPrice (type, float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
		// Gold is checked again at click time, and the purchase is refused when gold is below the
		// price; this method updates no label itself.
		if(GM.instance.dataManager.getCurUser ().gold.Value<retValue){
			return;
		}
		GM.instance.dataManager.getCurUser().addGold(retValue*-1);
		GM.instance.dataManager.getCurUser ().addItemBuyCount (type);
	}

	void updateData(){
		FruitConfig fData = GM.instance.dataApi.slicerData._FruitConfig [(int)type];
		float retValue = GM.instance.dataManager.getCurUser().getItemBenifit(type,float.Parse(fData.initialValue),float.Parse(fData.valueGrowth));
	
		// The benefit is shown as a raw float, while the price goes through utils.NumberToString.
		data.GetComponent<Text>().text = retValue+"";
		retValue = GM.instance.dataManager.getCurUser ().getItemBuyPrice (type, float.Parse (fData.initialPrice), float.Parse (fData.priceCoefficient));
		buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(retValue);
	}


	// Update is called once per frame
	void Update () {
		
	}
}
