/*
 * Builds the example scene for each test and drives it frame by frame with Engine.step,
 * Engine.click and Engine.press on objects found by path. The console is redirected into a buffer,
 * so host bridge calls and sounds can be checked as "host: …" and "sound: …" lines. Saved prefs
 * outlive Engine.clear, so a test deletes them for a first run or keeps them to simulate a
 * restart.
 */
using System.Linq;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a feature, on the scene as the example builds it.
public class SceneTests {
	const string fruits = "Canvas/Scroll View/Viewport/Content/Fruits/";
	const string lasers = "Canvas/Scroll View/Viewport/Content/Lasers/";
	StringWriter output = new StringWriter ();
	User user;

	void build () {
		Engine.clear ();
		// A fresh host bridge with no video ready, until a test sets videoReady.
		HostActivity.current = new HostActivity ();
		HostActivity.videoReady = false;
		// Redirected before the scene is built, so messages sent while building are captured too.
		System.Console.SetOut (output);
		Scene.build ();
		user = GM.instance.dataManager.getCurUser ();
	}

	// Lasers fire on their own from a random time after their first frame on.
	static void stopAutoFire () {
		foreach (LaserUnit laser in Object.FindObjectsOfType<LaserUnit> ()) {
			laser.CancelInvoke ();
		}
	}

	// Runs the first frame, then stops the lasers firing on their own, so that only the test
	// moves the gold.
	void launch () {
		build ();
		// One step of 0.02 s is one frame, the fixed time step.
		Engine.step (0.02f);
		stopAutoFire ();
	}

	// A first run.
	void start () {
		PlayerPrefs.DeleteAll ();
		launch ();
		// Four more frames of 0.02 s run before the test asserts.
		Engine.step (0.08f);
	}

	static string textAt (string path) {
		// A missing path gives a null object, so this fails with a null reference.
		return GameObject.Find (path).GetComponent<Text> ().text;
	}

	[Fact]
	public void startLoadsTheConfigShowsTheHudAndHidesTheSplash () {
		start ();
		Assert.Equal (6, GM.instance.dataApi.slicerData._FruitConfig.Length);
		Assert.Equal ("$0", textAt ("Canvas/Gold"));
		Assert.Equal ("Level     1", textAt ("Canvas/Level"));
		Assert.Equal (0, Object.FindObjectsOfType<CanvasScaler> ().Single ().matchWidthOrHeight);
		Assert.Contains ("host: HideSplash()", output.ToString ());
		Assert.Null (GameObject.Find ("Canvas/OfflineUI"));
	}

	[Fact]
	public void boughtFruitsDropAtTheFruitRateFromTheSpawnPoints () {
		PlayerPrefs.DeleteAll ();
		build ();
		user.addItemBuyCount (ItemType.Banana);
		user.addItemBuyCount (ItemType.fruitBenifit);
		// Auto fire is left on, so lasers can cut fruit. At 72 fruits a minute, ten seconds drop
		// 72 / 60 × 10 = 12 fruits, each counted whole or as two disabled halves.
		Engine.step (10);
		// A cut fruit leaves two halves.
		Slicer2D[] dropped = Object.FindObjectsOfType<Slicer2D> ();
		Assert.Equal (12, dropped.Count (f => f.enabled) + dropped.Count (f => !f.enabled) / 2);
		Assert.All (dropped, f => Assert.Equal (ItemType.Banana, f.GetComponent<Item> ().type));
		// Whole fruits spawn between 1 and 3 units from the centre, on either side.
		Assert.All (dropped.Where (f => f.enabled), f => Assert.InRange (System.Math.Abs (f.transform.position.x), 1, 3));
	}

	static void clearFruits () {
		foreach (Slicer2D fruit in Object.FindObjectsOfType<Slicer2D> ()) {
			// Removes fruit and halves, so later counts see only what the test makes.
			Object.Destroy (fruit.gameObject);
		}
	}

	[Fact]
	public void aShotCutsTheFruitOnItsLineForGold () {
		start ();
		user.curLevel.Value = 3;
		// Called again after the level change, since it only cancels the lasers that exist when it
		// runs.
		stopAutoFire ();
		Engine.step (0.4f);
		clearFruits ();
		Transform fruit = Object.Instantiate (user.itemManager.testPrefab);
		fruit.localPosition = new Vector3 (-2, 0, 0);
		Engine.click ();
		// A destroyed object compares equal to null.
		Assert.True (fruit == null);
		Assert.Equal (2, Object.FindObjectsOfType<Slicer2D> ().Count (f => !f.enabled));
		// A plain cut pays 1 gold.
		Assert.Equal (1, user.gold.Value);
		Assert.Equal (1, user.collectFruitNum.Value);
		Assert.Equal ("1", Object.FindObjectsOfType<TextMesh> ().Single ().text);
		Assert.Equal (new Color (1, 0, 0, 1), Object.FindObjectsOfType<SplashEffectCtrl> ().Single ().GetComponent<SpriteRenderer> ().color);
		Assert.Contains ("sound: laser", output.ToString ());
		Assert.Contains ("sound: normal", output.ToString ());
		// A big fruit pays its benefit times the level, and the pooled text, faded out before,
		// shows it.
		Engine.step (3.1f);
		clearFruits ();
		user.itemManager.SpawnBig ();
		Engine.click ();
		// The big fruit pays 1 × level 3 = 3, so the gold goes from 1 to 4.
		Assert.Equal (4, user.gold.Value);
		Assert.Contains ("sound: big", output.ToString ());
		Engine.step (0.5f);
		Assert.True (Object.FindObjectsOfType<TextMesh> ().Single ().GetComponent<MeshRenderer> ().material.color.a > 0);
	}

	[Fact]
	public void buyingAFruitTakesThePriceAndRaisesIt () {
		start ();
		Assert.Equal ("1", textAt (fruits + "Apple/Data"));
		Assert.Equal ("10", textAt (fruits + "Apple/Button/Text"));
		user.gold.Value = 10;
		// Gold equal to the shown price of 10 does not buy. With 15, the buy takes 10 and leaves
		// 5.
		Assert.False (Engine.press (fruits + "Apple/Button"));
		user.gold.Value = 15;
		Assert.True (Engine.press (fruits + "Apple/Button"));
		Assert.Equal (5, user.gold.Value);
		Assert.Equal (1, user.getItemBuyCount (ItemType.Apple).Value);
		Assert.Equal ("2", textAt (fruits + "Apple/Data"));
		// The new price, 11.5, shows truncated as "11", and 5 gold is too little for it.
		Assert.Equal ("11", textAt (fruits + "Apple/Button/Text"));
		Assert.Contains ("host: sendEventData(upgrade&{\"upgrade_type\":\"Apple\",\"level\":1})", output.ToString ());
		Assert.False (Engine.press (fruits + "Apple/Button"));
	}

	[Fact]
	public void aLaserUnlocksAtItsLevelAndBuyingShortensItsInterval () {
		start ();
		Assert.NotNull (GameObject.Find (lasers + "Laser2/lock"));
		Assert.Null (GameObject.Find (lasers + "Laser2/Button"));
		Assert.Equal ("Lvl.2", textAt (lasers + "Laser2/title"));
		user.curLevel.Value = 2;
		Assert.Null (GameObject.Find (lasers + "Laser2/lock"));
		// Unlocked at level 2, it shows the base interval 2.50 and price 100. One buy takes 100 of
		// the 150 and moves these to 2.25 (× 0.9) and 120 (× 1.2).
		Assert.Equal ("2.50secs", textAt (lasers + "Laser2/Data"));
		Assert.Equal ("100", textAt (lasers + "Laser2/Button/Text"));
		user.gold.Value = 150;
		Assert.True (Engine.press (lasers + "Laser2/Button"));
		Assert.Equal (50, user.gold.Value);
		Assert.Equal ("2.25secs", textAt (lasers + "Laser2/Data"));
		Assert.Equal ("120", textAt (lasers + "Laser2/Button/Text"));
	}

	[Fact]
	public void aFullBarLevelsUpWithABigFruitAndAnInterstitial () {
		start ();
		HostActivity.videoReady = true;
		user.addGold (50);
		// Level 1 needs 100 exp, so 50 earned fills half the bar.
		Assert.Equal (0.5f, GameObject.Find ("Canvas/Exp").GetComponent<Slider> ().value);
		Assert.False (Engine.press ("Canvas/LevelUp"));
		user.addGold (60);
		Assert.True (Engine.press ("Canvas/LevelUp"));
		Assert.Equal (2, user.curLevel.Value);
		// 110 exp was earned, and the 10 over the 100 is not carried into level 2.
		Assert.Equal (0, user.exp.Value);
		Assert.Equal ("Level     2", textAt ("Canvas/Level"));
		Assert.NotNull (GameObject.Find ("Big"));
		Assert.Contains ("host: showInterVedio()", output.ToString ());
		// The empty bar refuses a second level-up.
		Assert.False (Engine.press ("Canvas/LevelUp"));
	}

	// Quits, then starts again as if that had been some minutes ago.
	void restartAfterMinutes (int minutes) {
		Engine.quit ();
		// Set after the quit, so the relaunch reads this time as the last save.
		PlayerPrefs.SetString ("saveTime", System.DateTime.UtcNow.AddMinutes (-minutes).Ticks.ToString ());
		launch ();
	}

	// A reward panel counts up to its benefit; then Collect pays it and closes the panel.
	void collects (string panel, string benefit, float gold) {
		// Refused while the benefit is still counting up; 1.1 s lets the count finish.
		Assert.False (Engine.press (panel + "/Collect"));
		Engine.step (1.1f);
		Assert.Equal (benefit, textAt (panel + "/Benifit"));
		Assert.True (Engine.press (panel + "/Collect"));
		Assert.Equal (gold, user.gold.Value);
		Assert.Null (GameObject.Find (panel));
	}

	// Without a video the double collect pays nothing and leaves the panel open; with one, the
	// host's callback pays double, once.
	void doubleCollects (string panel, string paidEvent, float paid) {
		float gold = user.gold.Value;
		Assert.True (Engine.press (panel + "/Double"));
		Assert.Equal (gold, user.gold.Value);
		Assert.NotNull (GameObject.Find (panel));
		HostActivity.videoReady = true;
		Assert.True (Engine.press (panel + "/Double"));
		Assert.Contains ("host: sendEventData(" + paidEvent + ")", output.ToString ());
		Assert.Equal (gold + paid, user.gold.Value);
		Assert.Null (GameObject.Find (panel));
	}

	[Fact]
	public void progressIsKeptAndTimeAwayPaysOfflineEarnings () {
		start ();
		user.gold.Value = 50;
		user.addItemBuyCount (ItemType.Banana);
		restartAfterMinutes (3);
		Assert.Equal (50, user.gold.Value);
		Assert.Equal (1, user.getItemBuyCount (ItemType.Banana).Value);
		// 3 minutes x 60 fruits a minute x the lowest benefit, Apple's 1.
		collects ("Canvas/OfflineUI", "$180", 230);
		restartAfterMinutes (2);
		// Two minutes at 60 fruits a minute with benefit 1 is 120, and doubled it pays 240, taking
		// gold from 230 to 470.
		doubleCollects ("Canvas/OfflineUI", "offline_collect&{\"coin\":240,\"rv_ready\":true,\"multiple\":2}", 240);
	}

	[Fact]
	public void theBonusShowsAtItsThresholdForTenSecondsAndPays () {
		start ();
		user.collectFruitNum.Value = 99;
		Assert.Null (GameObject.Find ("Canvas/BonusButton"));
		user.collectFruitNum.Value = 100;
		Assert.NotNull (GameObject.Find ("Canvas/BonusButton"));
		// Ten seconds unused hides the button and resets the fruit count to 0.
		Engine.step (10.1f);
		Assert.Null (GameObject.Find ("Canvas/BonusButton"));
		Assert.Equal (0, user.collectFruitNum.Value);
		user.collectFruitNum.Value = 100;
		Assert.True (Engine.press ("Canvas/BonusButton"));
		// Collect pays the bonus of 300. The double collect below pays 600.
		collects ("Canvas/BonusUI", "$300", 300);
		user.collectFruitNum.Value = 100;
		Engine.press ("Canvas/BonusButton");
		doubleCollects ("Canvas/BonusUI", "bonus_collect&{\"coin\":600,\"rv_ready\":true,\"multiple\":2}", 600);
	}

	static bool[] titles () {
		// Whether each tab's title image is lit, in the order Fruit, Laser, Boost, Shop.
		return new[] { "Fruit", "Laser", "Boost", "Shop" }.Select (tab => GameObject.Find ("Canvas/" + tab + "Tab/Title").GetComponent<Image> ().enabled).ToArray ();
	}

	[Fact]
	public void aTabHighlightsItsTitleAndScrollsToItsCentre () {
		start ();
		ScrollRect list = GameObject.Find ("Canvas/Scroll View").GetComponent<ScrollRect> ();
		Engine.press ("Canvas/LaserTab");
		Assert.Equal (new[] { false, true, false, false }, titles ());
		// The scroll moves over about a second, so the test steps 1.1 s before reading the
		// position.
		Engine.step (1.1f);
		Assert.Equal (0.915f, list.normalizedPosition.x, 3);
		Engine.press ("Canvas/ShopTab");
		Assert.Equal (new[] { false, false, false, true }, titles ());
		Engine.press ("Canvas/FruitTab");
		Engine.step (1.1f);
		Assert.Equal (0.125f, list.normalizedPosition.x, 3);
	}

	[Fact]
	public void theHostBridgeSendsEventsAndRoutesTheRewardCallback () {
		start ();
		MyTools.instance.offlineData (5, true, 2);
		Assert.Contains ("host: sendEventData(offline_collect&{\"coin\":5,\"rv_ready\":true,\"multiple\":2})", output.ToString ());
		Assert.False (MyTools.instance.isRewardVideoReady ());
		HostActivity.videoReady = true;
		Assert.True (MyTools.instance.isInterVideoReady ());
		// The text before the comma picks the reward, and only "true" pays: the bonus reward here
		// is 600.
		GameObject.Find ("myTools").SendMessage ("showRewardVideoCallBack", "bonus,false");
		Assert.Equal (0, user.gold.Value);
		GameObject.Find ("myTools").SendMessage ("showRewardVideoCallBack", "bonus,true");
		Assert.Equal (600, user.gold.Value);
		// A bridge that fails reads as no video ready.
		Engine.clear ();
		// With no bridge, the readiness query fails and reads as false.
		HostActivity.current = null;
		Assert.False (MyTools.instance.isRewardVideoReady ());
	}

	[Fact]
	public void updateScorePublishesTheScore () {
		start ();
		int seen = -1;
		// The subscriber gets each value the score takes, so seen shows the last one published.
		MyInfo.instance.score.Subscribe (x => seen = x);
		MyInfo.instance.updateScore (42);
		Assert.Equal (42, seen);
	}
}
