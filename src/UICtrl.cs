/*
 * Drives the main HUD: it binds the current user's level, gold, experience and collected-fruit
 * counts to texts, a slider and a level-up button, and handles the tab buttons, the
 * offline-earnings panel and the fruit bonus panel. Tabs tween the scroll view toward a marker
 * through CenterOnItem and highlight one title image. The offline and bonus panels count their
 * amount up with ScrollNum and enable Collect through a name-based Invoke once the count has had
 * time to run. Double-collect buttons only start a reward video; onOfflineDoubleCollect and
 * onBonusDoubleCollect pay twice the amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using DG.Tweening;

public class UICtrl : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so a later-awakened instance replaces an earlier one.
	/// </summary>
	public static UICtrl _instance = null;
	public Text goldText;
	public Text levelText;
	public Slider MySlider;
	public Button MyButton;
	public Image sliderProgress;
	public GameObject offlineUi;
	public GameObject bonusUi;
	public GameObject bonusButton;
	public ScrollRect scrollRect;
	public RectTransform viewPointTransform;
	public RectTransform contentTransform;
	public RectTransform fruitCentre;
	public RectTransform laserCentre;
	/// <summary>
	/// selectTitle indexes entries 0 to 3, so at least four images are needed.
	/// </summary>
	public Image[] titles;

	void Awake () {
		_instance = this;
	}

	public void onClickFruitUIButton() {
		CenterOnItem (fruitCentre, 0f);
		selectTitle (0);
	}

	public void onClickLazerUIButton() {
		// The offset is added after clamping, so this tab's horizontal target can go above 1.
		CenterOnItem (laserCentre, 0.04f);
		selectTitle (1);
	}

	public void onClickBoostUIButton() {
		selectTitle (2);
	}

	public void onClickShopUIButton() {
		selectTitle (3);
	}

	/// <summary>
	/// Enables only the image at index; an index outside 0 to 3 disables all four.
	/// </summary>
	void selectTitle(int index) {
		for (int i = 0; i < 4; i++) {
			titles [i].enabled = (i == index) ? true : false;
		}
	}

	/// <summary>
	/// Maps the target and the viewport centre into the ScrollRect's local space, divides their
	/// difference by the scrollable range (content size minus viewport size), subtracts that from
	/// the current normalized position, clamps to 0..1 and tweens there over one second. Example:
	/// content 2000 wide, viewport 500, target 300 units right of the viewport centre gives a
	/// distance of -300, normalized -0.2, so normalizedPosition.x rises by 0.2.
	/// </summary>
	public void CenterOnItem(RectTransform target, float offsetX)
	{
		// Get the local (scrollRect's child space) position of target
		// So that the targetLocalPos is at Scroll Rect's Parent's Space, not in content space
		// Our calulation is based on scrollRect's parent's local space
		// We want to bring item into the ViewPort's precisely position (same coordinate space -- at viewpoirt's parent's space)
		//(1) convert into target's world position to scrollrect's local space (item position in Scroll's local space)
		Vector3 targetLocalPos_0 = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
		Debug.Log ("Item Anchor Pos In Scroll: " + targetLocalPos_0);
		Vector3 targetLocalPos_1 = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPointTransform));
		Debug.Log ("Target Anchor Pos In Scroll: " + targetLocalPos_1);

		Vector3 distanceToCenter = targetLocalPos_1 - targetLocalPos_0;

		// we dont move along the depth axis
		distanceToCenter.z = 0f;

		// normalize raw ScrollRect MoveTo position
		Vector2 normalizedDistance = new Vector2(distanceToCenter.x / (contentTransform.rect.width - viewPointTransform.rect.width), distanceToCenter.y / (contentTransform.rect.height - viewPointTransform.rect.height));

		Vector2 _position = scrollRect.normalizedPosition - normalizedDistance;
		_position.x = Mathf.Clamp01(_position.x)+offsetX;
		_position.y = Mathf.Clamp01(_position.y);

		// The getter and setter let DOTween write normalizedPosition on each tween update for one
		// second.
		DOTween.To(
			() => scrollRect.normalizedPosition,
			x => scrollRect.normalizedPosition = x,
			_position, 1.0f);
	}

	//the position using current ScrollRect's parent's local space
	Vector3 GetWidgetWorldPoint(RectTransform target)
	{
		//pivot position + item size has to be included
		Vector3 pivotOffset = new Vector3(
			(0.5f - target.pivot.x) * target.rect.size.x,
			(0.5f - target.pivot.y) * target.rect.size.y,
			0f);
		// Adding (0.5 - pivot) × size moves from the pivot to the rect's centre; a pivot of (0,0)
		// on a 100×40 rect adds (50,20).
		Vector3 localPosition = target.localPosition + pivotOffset;
		// localPosition is in the parent's space, so the parent converts it to world space.
		return target.parent.TransformPoint(localPosition);
	}

	//Returns the corresponding position in widget space(a.k.ScroolRect's Parent space)
	Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
	{
		//the position of an object in widget space - respect to Scroll Rect's Parent, not content space
		return target.InverseTransformPoint(worldPoint);
	}

	// Use this for initialization
	void Start () {
		GM.instance.dataManager.getCurUser ().curLevel.Subscribe (x => {
			levelText.text = "Level     "+x.ToString();
		});
		GM.instance.dataManager.getCurUser ().collectFruitNum.Subscribe (x=>{
			// Fires only when the count equals the threshold exactly, 100 plus 50 per fruitBenifit
			// purchase; two purchases make it 200.
			if(x == 100 + 50*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value)
			{
				ShowBonusButton();
			}
		});
		GM.instance.dataManager.getCurUser ().gold.Subscribe (x => {
			// The cast truncates, so 12.9 gold shows as $12.
			int goldInt = (int)x;
			goldText.text = "$" + goldInt.ToString();
		});
		GM.instance.dataManager.getCurUser ().exp.Subscribe (x => {
			int curLevel = GM.instance.dataManager.getCurUser().curLevel.Value;
			float curLevelExp = GM.instance.dataManager.getCurUser().getLevelExp(curLevel);
			// Fraction of the level's required exp; 50 of 200 gives 0.25.
			MySlider.value = x/curLevelExp;
			// Once exp reaches the requirement the button stays clickable until the level-up click
			// disables it.
			if(!MyButton.interactable && x/curLevelExp >= 1)
			{
				MyButton.interactable = true;
			}
			if(x/curLevelExp >= 1)
			{
				// One colour when the level's exp is full, another below it.
				sliderProgress.color = new Color(106.0f/255.0f, 212.0f/255.0f, 130.0f/255.0f, 1);
			}
			else
			{
				sliderProgress.color = new Color(239.0f/255.0f, 189.0f/255.0f, 14.0f/255.0f, 1);
			}
		});

		// Level-up click shows an interstitial when one is ready, then, whether or not it was
		// shown, resets exp, raises the level and calls SpawnBig. Disabling the button first holds
		// because the exp of 0 that follows never re-enables it.
		MyButton.onClick.AsObservable().Subscribe (_ => {
			bool ready = MyTools.instance.isInterVideoReady();
			if(ready)
			{
				MyTools.instance.showInterVideo(string.Empty);
			}
			MyButton.interactable = false;
			GM.instance.dataManager.getCurUser().exp.Value = 0;
			GM.instance.dataManager.getCurUser().addCurLevel();

			GM.instance.dataManager.getCurUser().itemManager.SpawnBig();
		});

		// The offline panel appears only for a non-zero offlineBenefit.
		showOfflineUI (GM.instance.dataManager.getCurUser().offlineBenefit);
		bonusUi.SetActive (false);
		bonusButton.SetActive (false);

		// Opens on the fruit tab.
		onClickFruitUIButton ();
	}

	void showOfflineUI(int benifit) {
		offlineUi.SetActive (benifit == 0 ? false : true);
		// Collect stays disabled while the amount counts up.
		offlineUi.transform.Find ("Collect").GetComponent<Button> ().interactable = false;
		if (benifit != 0) {
			Transform benifitOb = offlineUi.transform.Find ("Benifit");
			ScrollNum scrollNum = benifitOb.GetComponent<ScrollNum> ();
			// Ten steps of 0.1 s, so Collect is enabled after 10 × 0.1 = 1 second, when the count
			// ends.
			scrollNum.init (0, benifit, 10);
			scrollNum.Scroll ();
			// Invoke looks the method up by name, so renaming activeOfflineCollect stops this
			// without a compile error.
			Invoke ("activeOfflineCollect", scrollNum.change_speed * 0.1f);
		}
	}

	void activeOfflineCollect() {
		offlineUi.transform.Find ("Collect").GetComponent<Button> ().interactable = true;
	}

	/// <summary>
	/// Gold is added and reported whether or not an interstitial was ready.
	/// </summary>
	public void onOfflineClickCollectButton() {
		bool ready = MyTools.instance.isInterVideoReady();
		if(ready) {
			MyTools.instance.showInterVideo(string.Empty);
		}
		else{
			MyTools.instance.offlineData(0, false, 1);
		}
		GM.instance.dataManager.getCurUser ().addGold (GM.instance.dataManager.getCurUser().offlineBenefit);
		offlineUi.SetActive (false);

		MyTools.instance.offlineData(GM.instance.dataManager.getCurUser().offlineBenefit, true, 1);
	}

	/// <summary>
	/// Pays nothing itself; the payout is in onOfflineDoubleCollect.
	/// </summary>
	public void onOfflineClickDoubleCollectButton() {
		bool ready = MyTools.instance.isRewardVideoReady();
		if(ready) {
			MyTools.instance.active_rewardvideo("doubleOfflineClick");
			MyTools.instance.showRewardVideo("offline");
		}
		else{
			MyTools.instance.offlineData(0, false, 2);
			return;
		}
	}

	public void onOfflineDoubleCollect()
	{
		// Reports and pays twice offlineBenefit: 300 becomes 600.
		MyTools.instance.offlineData(GM.instance.dataManager.getCurUser().offlineBenefit*2, true, 2);
		GM.instance.dataManager.getCurUser ().addGold (GM.instance.dataManager.getCurUser().offlineBenefit*2);
		offlineUi.SetActive (false);
	}

	/// <summary>
	/// CloseBonusButton runs after change_speed × 0.1 seconds, with change_speed read after init,
	/// so the button is shown only for that window.
	/// </summary>
	void ShowBonusButton() {
		bonusButton.SetActive (true);
		ProgressNum progressNum = bonusButton.GetComponent<ProgressNum> ();
		progressNum.init(1f, 0f, 100f);
		progressNum.Scroll ();
		Invoke ("CloseBonusButton", progressNum.change_speed * 0.1f);
	}

	/// <summary>
	/// Zeroing collectFruitNum restarts the count toward the threshold; CancelInvoke with no name
	/// drops every pending Invoke on this component, including a pending activeOfflineCollect.
	/// </summary>
	void CloseBonusButton() {
		bonusButton.SetActive (false);
		GM.instance.dataManager.getCurUser ().collectFruitNum.Value = 0;
		CancelInvoke ();
	}

	public void showBonusUI() {
		FruitConfig fruitConfig = GM.instance.dataApi.slicerData._FruitConfig[(int)ItemType.Apple]; 
		float appleBenifit = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple, float.Parse(fruitConfig.initialValue), float.Parse(fruitConfig.valueGrowth));
		// 3 × threshold × truncated Apple benefit. One purchase with a benefit of 2.7 gives
		// 3 × 150 × 2 = 900. A benefit below 1 gives 0, which hides the panel.
		int benifit = 3* (100 + 50*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)appleBenifit;

		Debug.Log ("Bonus Benifit:" + benifit);
		Debug.Log("GM.instance.dataManager.getCurUser ().minFruitBenifit:" + GM.instance.dataManager.getCurUser().minFruitBenifit);

		// Hiding the button and cancelling the pending CloseBonusButton keeps the fruit count from
		// being reset while the panel is open.
		bonusButton.SetActive (false);
		CancelInvoke ();
		bonusUi.SetActive (benifit == 0 ? false : true);
		bonusUi.transform.Find ("Collect").GetComponent<Button> ().interactable = false;
		if (benifit != 0) {
			Transform benifitOb = bonusUi.transform.Find ("Benifit");
			ScrollNum scrollNum = benifitOb.GetComponent<ScrollNum> ();
			scrollNum.init (0, benifit, 5);
			scrollNum.Scroll ();
			// Five steps of 0.1 s finish in 0.5 s, but Collect waits 5 × 0.2 = 1 second.
			Invoke ("activeBonusCollect", scrollNum.change_speed * 0.2f);
		}
	}

	void activeBonusCollect() {
		bonusUi.transform.Find ("Collect").GetComponent<Button> ().interactable = true;
	}

	/// <summary>
	/// Recomputes the amount with the same formula as showBonusUI, so a change to Apple or
	/// fruitBenifit purchases in between changes the payout.
	/// </summary>
	public void onBonusClickCollectButton() {
		bool ready = MyTools.instance.isInterVideoReady();
		if(ready) {
			MyTools.instance.showInterVideo(string.Empty);
			MyTools.instance.active_interstitial("singleBonusClick");

		}
		else{
			MyTools.instance.bonusCollect(0, false, 1);
		}

		FruitConfig fruitConfig = GM.instance.dataApi.slicerData._FruitConfig[(int)ItemType.Apple]; 
		float appleBenifit = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple, float.Parse(fruitConfig.initialValue), float.Parse(fruitConfig.valueGrowth));
		int benifit = 3* (100 + 50*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)appleBenifit;

		GM.instance.dataManager.getCurUser ().addGold (benifit);
		MyTools.instance.bonusCollect (benifit, true, 1);

		bonusUi.SetActive (false);
		// Zeroing the count restarts progress toward the next bonus.
		GM.instance.dataManager.getCurUser().collectFruitNum.Value = 0;
	}

	/// <summary>
	/// Pays nothing itself; the payout is in onBonusDoubleCollect.
	/// </summary>
	public void onBonusClickDoubleCollectButton() {
		bool ready = MyTools.instance.isRewardVideoReady();
		if(ready) {
			MyTools.instance.showRewardVideo("bonus");
			MyTools.instance.active_rewardvideo("doubleBonusClick");
		}
		else{
			MyTools.instance.bonusCollect(0, false, 2);
			return;
		}
	}

	public void onBonusDoubleCollect() {
		FruitConfig fruitConfig = GM.instance.dataApi.slicerData._FruitConfig[(int)ItemType.Apple]; 
		float appleBenifit = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple, float.Parse(fruitConfig.initialValue), float.Parse(fruitConfig.valueGrowth));
		int benifit = 3* (100 + 50*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)appleBenifit;

		// Twice the single amount: 900 becomes 1800.
		GM.instance.dataManager.getCurUser ().addGold (benifit*2);
		MyTools.instance.bonusCollect (benifit*2, true, 2);
		bonusUi.SetActive (false);
		GM.instance.dataManager.getCurUser().collectFruitNum.Value = 0;
	}
}
