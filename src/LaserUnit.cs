/*
 * Fires one laser tied by uid to LaserConfig row uid-1 and to the buy count of item type uid+6.
 * Below the row's unlockLevel its children stay hidden. Once that level is reached it fires
 * repeatedly at an interval scaled by the purchase count. Each shot slices along the line between
 * its end markers and pays gold for the first object cut. It also spawns splash and value effects
 * from the Items pool and plays sounds.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;

public class LaserData{
	public LaserConfig _LaserConfig;
}
public class LaserUnit : MonoBehaviour
{
	public int uid = 0;
	LaserData data = new LaserData();
	GameObject obj, beginPos, endPos;
	public Slicer2DController slicer2dCtl ;
	// Use this for initialization;
	void Start ()
	{
		// With uid 1, the unit reads row 0 and watches the buy count of item type value 7.
		data._LaserConfig = GM.instance.dataApi.slicerData._LaserConfig [uid - 1];
		// The beam ends are Left and Right, or Top and Bottom when those are absent.
		Transform t = transform.Find("Left");
		if(t==null){
			t = transform.Find("Top");
		}
		beginPos = t.gameObject;
		t = transform.Find("Right");
		if(t==null){
			t = transform.Find("Bottom");
		}
		endPos = t.gameObject;
		GM.instance.dataManager.getCurUser().curLevel.Subscribe (x => {
			initUnLock ();
		});
		GM.instance.dataManager.getCurUser().getItemBuyCount((ItemType)uid+6).Subscribe (x => {
			initUnLock ();
		});
		initUnLock ();
	}
	void initUnLock(){
		bool isUnlock = GM.instance.dataManager.getCurUser().curLevel.Value>=int.Parse(data._LaserConfig.unlockLevel);
		if(isUnlock){
			// CancelInvoke drops any running repeat, so the interval is recomputed after a
			// purchase or a level change; the random delay of up to one second staggers the units.
			CancelInvoke ();
			Invoke ("repeatEmit", UnityEngine.Random.value);
			foreach (Transform t in transform) {
				t.gameObject.SetActive (true);
			}
			hide();
		}else{
			foreach (Transform t in transform) {
				t.gameObject.SetActive (false);
			}
		}
	}
	void repeatEmit(){
		InvokeRepeating ("emit", 0, getIntervalTime ());
	}
	public void emit ()
	{
		transform.Find ("Laser").gameObject.SetActive (true);
		Pair2f line = Pair2f.Zero();
		line.A.Set(new Vector2f((Vector2)beginPos.transform.position));
		line.B.Set(new Vector2f((Vector2)endPos.transform.position));
		MasterAudio.PlaySound ("laser");
		// Only the first slice's first object is rewarded, whatever else the line cut.
		List < Slice2D > slices = slicer2dCtl.LinerSliceInPublic(line);
		if(slices.Count > 0){
			Item item = slices[0].gameObjects[0].GetComponent<Item>();
			float growth = float.Parse (GM.instance.dataApi.slicerData._FruitConfig [(int)item.type].valueGrowth);
			float initial = float.Parse(GM.instance.dataApi.slicerData._FruitConfig [(int)item.type].initialValue);
			float benefit = GM.instance.dataManager.getCurUser().getItemBenifit(item.type,initial,growth);
			if(slices[0].gameObjects[0].name.StartsWith("Big")){
				Debug.Log ("Big Benefit:"+benefit);
				Debug.Log ("Big curLevel:"+GM.instance.dataManager.getCurUser().curLevel.Value);
				// A Big item pays the benefit times the level, so a benefit of 5 at level 3 gives
				// 15 gold.
				benefit = GM.instance.dataManager.getCurUser().curLevel.Value*benefit;
			}
			GM.instance.dataManager.getCurUser().addGold(benefit);
			GM.instance.dataManager.getCurUser().collectFruitNum.Value++;
			Transform splashPrefab = GM.instance.dataManager.getCurUser().itemManager.slicerEffectPrefab;
			SpawnPool pool = PoolManager.Pools["Items"];
			Transform splashE = pool.Spawn(splashPrefab);
			pool.Despawn(splashE,3);
			splashE.localPosition = slices[0].gameObjects[0].transform.localPosition;
			splashE.GetComponent<SplashEffectCtrl>().setColorByItemType(item.type,this.gameObject.name == "LaserHorizonUnit "?1:0);

			Transform fontEffectPrefab = GM.instance.dataManager.getCurUser().itemManager.fontEffectPrefab;
			Transform fontEffect = pool.Spawn(fontEffectPrefab);
			fontEffect.localPosition = new Vector3(slices[0].gameObjects[0].transform.localPosition.x,slices[0].gameObjects[0].transform.localPosition.y,-1);
			fontEffect.GetComponent<TextMesh>().text = benefit+"";
			// The value text fades in over 0.1 s and out over 2 s, and both effects are despawned
			// after 3 s.
			fontEffect.GetComponent<MeshRenderer>().material.DOFade(2,0.1f);
			fontEffect.GetComponent<MeshRenderer>().material.DOFade(0,2f).SetDelay(0.1f);
			pool.Despawn(fontEffect,3);
			if(slices[0].gameObjects[0].name.StartsWith("Big")){
				MasterAudio.PlaySound ("big");
			}else{
				MasterAudio.PlaySound ("normal");
			}
		}

		// The beam is hidden 0.25 s after every emit, whether or not anything was cut.
		this.Invoke("hide",0.25f);
	
	}
	void hide(){
		transform.Find ("Laser").gameObject.SetActive (false);

	}
	/// <summary>
	/// The interval is initialInterval times intervalCoefficient raised to the buy count; for
	/// example, 2 and 0.9 after two purchases give 1.62 seconds. It is read only when
	/// InvokeRepeating starts.
	/// </summary>
	float getIntervalTime(){
		return float.Parse(data._LaserConfig.initialInterval)*Mathf.Pow(float.Parse(data._LaserConfig.intervalCoefficient),GM.instance.dataManager.getCurUser().getItemBuyCount((ItemType)uid+6).Value);
	}
	// Update is called once per frame
	void Update ()
	{


	}
}
