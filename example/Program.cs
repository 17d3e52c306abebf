// The start, doing the engine's part: builds what the game's scene holds, with its fields and
// buttons wired as the scene's inspector wires them, then runs frames and reads typed commands:
// wait S, click, press PATH, ads on|off, show, quit (also at the end of input).
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PathologicalGames;

public static class Scene {
	/// <summary>
	/// With ui set, the RectTransform goes on first: it replaces the plain transform, and the
	/// parent link set next must live on the transform that stays. A null parent puts the object at
	/// the root.
	/// </summary>
	static GameObject add (string name, GameObject parent, float x, float y, bool ui = false) {
		GameObject g = new GameObject (name);
		if (ui) {
			g.AddComponent<RectTransform> ();
		}
		g.transform.parent = parent == null ? null : parent.transform;
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	static GameObject ui (string name, GameObject parent) {
		return add (name, parent, 0, 0, true);
	}

	static Text text (string name, GameObject parent) {
		return ui (name, parent).AddComponent<Text> ();
	}

	/// <summary>
	/// Each button gets a child Text named "Text" as its label; a null onClick, as the rows and
	/// LevelUp pass, leaves it with no listener here.
	/// </summary>
	static Button button (string name, GameObject parent, UnityAction onClick) {
		Button b = ui (name, parent).AddComponent<Button> ();
		text ("Text", b.gameObject);
		if (onClick != null) {
			b.onClick.AddListener (onClick);
		}
		return b;
	}

	/// <summary>
	/// The Benifit text also carries a ScrollNum; Collect and Double are wired to the two handlers
	/// in that order.
	/// </summary>
	static GameObject panel (string name, GameObject parent, UnityAction collect, UnityAction doubleCollect) {
		GameObject p = ui (name, parent);
		text ("Benifit", p).gameObject.AddComponent<ScrollNum> ();
		button ("Collect", p, collect);
		button ("Double", p, doubleCollect);
		return p;
	}

	/// <summary>
	/// The cast holds because add with ui set makes a RectTransform the object's transform; the
	/// rect gets only a size.
	/// </summary>
	static RectTransform area (string name, GameObject parent, float x, float width, float height) {
		RectTransform t = (RectTransform)add (name, parent, x, 0, true).transform;
		t.rect = new Rect { width = width, height = height };
		return t;
	}

	static GameObject row (string name, RectTransform list) {
		GameObject r = ui (name, list.gameObject);
		text ("Data", r);
		button ("Button", r, null);
		return r;
	}

	/// <summary>
	/// GM goes first: Awake runs as each component is added, so GM.instance and its data are set
	/// before any later component wakes.
	/// </summary>
	public static void build () {
		GameObject gm = new GameObject ("GM");
		gm.AddComponent<GM> ();
		gm.AddComponent<MyInfo> ();

		GameObject canvas = ui ("Canvas", null);
		canvas.AddComponent<CanvasScaler> ().matchWidthOrHeight = 0.5f;
		UICtrl ctrl = canvas.AddComponent<UICtrl> ();
		ctrl.goldText = text ("Gold", canvas);
		ctrl.levelText = text ("Level", canvas);
		ctrl.MySlider = ui ("Exp", canvas).AddComponent<Slider> ();
		ctrl.sliderProgress = ui ("Fill", ctrl.MySlider.gameObject).AddComponent<Image> ();
		ctrl.MyButton = button ("LevelUp", canvas, null);
		ctrl.MyButton.interactable = false;
		ctrl.offlineUi = panel ("OfflineUI", canvas, ctrl.onOfflineClickCollectButton, ctrl.onOfflineClickDoubleCollectButton);
		ctrl.bonusUi = panel ("BonusUI", canvas, ctrl.onBonusClickCollectButton, ctrl.onBonusClickDoubleCollectButton);
		ctrl.bonusButton = button ("BonusButton", canvas, ctrl.showBonusUI).gameObject;
		ctrl.bonusButton.AddComponent<Slider> ();
		ctrl.bonusButton.AddComponent<ProgressNum> ();
		ctrl.scrollRect = ui ("Scroll View", canvas).AddComponent<ScrollRect> ();
		// Content is 1200 wide, three viewports of 400: the fruit area sits centred at x -300 and
		// the laser area at x 300, each one viewport wide.
		ctrl.viewPointTransform = ctrl.scrollRect.viewport = area ("Viewport", ctrl.scrollRect.gameObject, 0, 400, 300);
		ctrl.contentTransform = ctrl.scrollRect.content = area ("Content", ctrl.viewPointTransform.gameObject, 0, 1200, 400);
		ctrl.fruitCentre = area ("Fruits", ctrl.contentTransform.gameObject, -300, 400, 300);
		ctrl.laserCentre = area ("Lasers", ctrl.contentTransform.gameObject, 300, 400, 300);
		// The three arrays share one index, so titles[i] is the Image under the button named
		// tabs[i], which calls onTab[i].
		string[] tabs = { "FruitTab", "LaserTab", "BoostTab", "ShopTab" };
		UnityAction[] onTab = { ctrl.onClickFruitUIButton, ctrl.onClickLazerUIButton, ctrl.onClickBoostUIButton, ctrl.onClickShopUIButton };
		ctrl.titles = new Image[4];
		for (int i = 0; i < 4; i++) {
			ctrl.titles [i] = ui ("Title", button (tabs [i], canvas, onTab [i]).gameObject).AddComponent<Image> ();
		}
		// Apple (0) to fruitBenifit (5) runs without gaps, so this makes six rows, each named by
		// its enum name.
		for (ItemType type = ItemType.Apple; type <= ItemType.fruitBenifit; type++) {
			row (type.ToString (), ctrl.fruitCentre).AddComponent<FruitUI> ().type = type;
		}
		// Starting at Laser1 (7) skips value 6, giving four laser rows.
		for (ItemType type = ItemType.Laser1; type <= ItemType.Laser4; type++) {
			GameObject r = row (type.ToString (), ctrl.laserCentre);
			ui ("lock", r);
			text ("title", r);
			text ("title (1)", r);
			r.AddComponent<LaserUI> ().type = type;
		}

		// Prefabs is inactive, so its children get no Start or Update and show skips them; copies
		// made from them go to the root still marked active.
		GameObject prefabs = add ("Prefabs", null, 0, 0);
		prefabs.SetActive (false);
		GameObject fruit = add ("Fruit", prefabs, 0, 0);
		fruit.AddComponent<SpriteRenderer> ();
		fruit.AddComponent<Rigidbody2D> ();
		fruit.AddComponent<Slicer2D> ();
		fruit.AddComponent<Item> ();
		GameObject splash = add ("Splash", prefabs, 0, 0);
		splash.AddComponent<SpriteRenderer> ();
		splash.AddComponent<SplashEffectCtrl> ().colors = new[] { new Color (1, 0, 0, 1), new Color (1, 1, 0, 1), new Color (1, 0.5f, 0, 1), new Color (0, 1, 0, 1), new Color (1, 0.8f, 0, 1) };
		GameObject score = add ("Score", prefabs, 0, 0);
		score.AddComponent<TextMesh> ();
		score.AddComponent<MeshRenderer> ();
		// The pool registers under this name in its Start on the first frame, and items.poolName
		// must match it.
		add ("Items", null, 0, 0).AddComponent<SpawnPool> ().poolName = "Items";
		ItemManager items = add ("ItemManager", null, 0, 0).AddComponent<ItemManager> ();
		items.posArr = new[] { add ("SpawnLeft", null, -2, 8), add ("SpawnRight", null, 2, 8) };
		items.items = new Sprite[5];
		for (int i = 0; i < 5; i++) {
			items.items [i] = new Sprite { texture = new Texture2D () };
		}
		items.poolName = "Items";
		items.testPrefab = fruit.transform;
		items.slicerEffectPrefab = splash.transform;
		items.fontEffectPrefab = score.transform;

		// Lasers 1 and 2 run down the spawn columns, 3 and 4 across the screen.
		Slicer2DController slicer = add ("Slicer2D", null, 0, 0).AddComponent<Slicer2DController> ();
		LaserUnit[] lasers = new LaserUnit[4];
		float[] xs = { -2, 2, 0, 0 }, ys = { 0, 0, 2, -2 };
		for (int i = 0; i < 4; i++) {
			bool across = i >= 2;
			GameObject laser = add (across ? "LaserHorizonUnit " : "LaserUnit " + (i + 1), null, xs [i], ys [i]);
			// Endpoints are local: laser 1 at (-2, 0) runs from Top at (-2, 10) to Bottom at (-2,
			// -10); a horizontal laser's Left and Right sit 5 to each side.
			add (across ? "Left" : "Top", laser, across ? -5 : 0, across ? 0 : 10);
			add (across ? "Right" : "Bottom", laser, across ? 5 : 0, across ? 0 : -10);
			add ("Laser", laser, 0, 0);
			lasers [i] = laser.AddComponent<LaserUnit> ();
			lasers [i].uid = i + 1;
			lasers [i].slicer2dCtl = slicer;
		}
		add ("LaserMgr", null, 0, 0).AddComponent<LaserMgr> ().unit = lasers [0];
	}

	// Prints every active text, button and image state, slider, scroll position, canvas scaler
	// match, payout text and whole fruit on screen by its scene path.
	public static void show () {
		// Only active objects are listed, so prefabs and inactive panels print nothing; an object
		// prints one line per matching component.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
			string path = t.gameObject.name;
			// The path has the form press takes, e.g. Canvas/OfflineUI/Collect.
			for (Transform p = t.parent; p != null; p = p.parent) {
				path = p.gameObject.name + "/" + path;
			}
			Text text = t.GetComponent<Text> ();
			Button button = t.GetComponent<Button> ();
			Slider slider = t.GetComponent<Slider> ();
			Slicer2D fruit = t.GetComponent<Slicer2D> ();
			Image image = t.GetComponent<Image> ();
			ScrollRect scroll = t.GetComponent<ScrollRect> ();
			CanvasScaler scaler = t.GetComponent<CanvasScaler> ();
			TextMesh payout = t.GetComponent<TextMesh> ();
			if (text != null) {
				Console.WriteLine (path + ": " + text.text);
			}
			if (button != null) {
				Console.WriteLine (path + (button.interactable ? " [on]" : " [off]"));
			}
			if (slider != null) {
				Console.WriteLine (path + " = " + slider.value.ToString ("f2"));
			}
			if (image != null) {
				Console.WriteLine (path + (image.enabled ? " [on]" : " [off]"));
			}
			if (scroll != null) {
				Console.WriteLine (path + " scrolled to " + scroll.normalizedPosition.x.ToString ("f2"));
			}
			if (scaler != null) {
				Console.WriteLine (path + " match " + scaler.matchWidthOrHeight);
			}
			if (payout != null) {
				Console.WriteLine (path + ": " + payout.text);
			}
			// Cut halves have Slicer2D disabled, so only whole fruits still above y -10 are
			// listed.
			if (fruit != null && fruit.enabled && t.position.y > -10) {
				Console.WriteLine (path + " falling at " + t.position);
			}
		}
	}
}

public class Program {
	static void Main () {
		Scene.build ();
		// One frame runs first, so every Start, the pool's registration among them, happens before
		// the first command.
		Engine.step (Time.deltaTime);
		for (string line; (line = Console.ReadLine ()) != null && line != "quit";) {
			// Splitting into at most two parts keeps the rest of the line as one argument; wait,
			// press and ads each need it, and a word matching no case is ignored.
			string[] words = line.Split (' ', 2);
			switch (words [0]) {
			case "wait":
				// Runs as many whole frames of Time.deltaTime as fit in S, with a small tolerance
				// for rounding.
				Engine.step (float.Parse (words [1]));
				break;
			case "click":
				Engine.click ();
				break;
			case "press":
				Console.WriteLine ((Engine.press (words [1]) ? "pressed " : "cannot press ") + words [1]);
				break;
			case "ads":
				HostActivity.videoReady = words [1] == "on";
				break;
			case "show":
				Scene.show ();
				break;
			}
		}
		// Reached on quit or at the end of input: every component gets OnApplicationQuit, then
		// PlayerPrefs are saved.
		Engine.quit ();
	}
}
