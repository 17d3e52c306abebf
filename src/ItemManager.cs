/*
 * Spawns fruit copies of testPrefab on a timer and on demand. A coroutine repeatedly picks an item
 * type among those the user has bought and places the copy at one of posArr's points with a
 * sideways push. It then sets the copy's sprite or texture and its Item type, and waits for a
 * delay set by the user's fruitBenifit. SpawnBig adds one double-size item named Big.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class ItemManager : MonoBehaviour {

	MeshRenderer	meshRender;
	Polygon polygon; 
	public GameObject[] posArr;
	public Sprite[] items;
	public string poolName;
	public Transform testPrefab,slicerEffectPrefab,fontEffectPrefab;
	public AudioClip[] audios;
	public User user;
	/// <summary>
	/// props holds one weight per item type and is rewritten by initProp; pos holds one weight per
	/// spawn point, and both go through utils.Choose to pick an index.
	/// </summary>
	float[] props ={20,20,20,20,20};
	float[] pos ={50,50};

	public float spawnInterval = 0.25f;
	// Use this for initialization
	void Start () {
		GM.instance.dataManager.getCurUser().setItemManager(this);
		// A throwaway copy of testPrefab supplies the polygon from its Slicer2D and is then
		// deactivated.
		GameObject obj = GameObject.Instantiate (testPrefab.gameObject);
		Slicer2D s2d = obj.GetComponent<Slicer2D> ();
		polygon = s2d.GetPolygonToSlice ();
		obj.SetActive (false);
		StartCoroutine (Spawner ());
		 	
	}

	void initProp()
	{
		for(int i=0;i<props.Length;i++){
			if(user.getItemBuyCount((ItemType)i).Value!=0){
				props[i] = 20;
				}else{
					props[i] = 0;
				}
		}
	}
	IEnumerator Spawner() {
		SpawnPool shapesPool = PoolManager.Pools[poolName];
		while (true) {
			// initProp runs on every loop, so a type starts spawning as soon as its buy count
			// leaves zero.
			initProp();
			int i = (int)utils.Choose(props);
			Transform inst = GameObject.Instantiate(testPrefab);
			int index = (int)utils.Choose(pos);
			inst.localPosition = new Vector3(posArr[index].transform.localPosition.x,posArr[index].transform.localPosition.y,0);
			if(index == 0 ||index ==1 ){
				inst.localPosition = new Vector3(posArr[index].transform.localPosition.x,Random.Range(6.35f,8f),0);
				// Point 0 pushes right and point 1 pushes left; for example, a draw of 2 at point
				// 1 gives a force of (-2,0).
				Vector2 dir = new Vector2(Random.Range(0.35f,3.5f)*(index==0?1:-1),0);
				Rigidbody2D rb2dd = inst.GetComponent<Rigidbody2D>();
				rb2dd.AddForceAtPosition(dir,inst.localPosition);

			}
			if(inst.GetComponent<SpriteRenderer>() != null)
			{
				inst.GetComponent<SpriteRenderer>().sprite= items[i];
			}
			if(inst.GetComponent<SpriteMesh2D>() != null)
			{
				inst.GetComponent<SpriteMesh2D>().texture = items[i].texture;
			}
			Item it = inst.GetComponent<Item>();
			it.type = (ItemType)i;
			// The delay is 60 divided by fruitBenifit; for example, 120 gives one spawn every 0.5
			// s.
			yield return new WaitForSeconds (60/user.fruitBenifit);
		}
	}

	public void SpawnBig(){
		int i = (int)utils.Choose(props);
		SpawnPool shapesPool = PoolManager.Pools[poolName];
		Transform inst = GameObject.Instantiate(testPrefab);
		// The side follows the type's parity: even types start at posArr[0] and go right, odd ones
		// start at posArr[1] and go left.
		int index = i%2;
		inst.localPosition = new Vector3(posArr[index].transform.localPosition.x,posArr[index].transform.localPosition.y,0);
		inst.localScale = new Vector3(inst.localScale.x*2,inst.localScale.y*2,inst.localScale.z*2);
		if(index == 0 ||index ==1 ){
			Vector2 dir = new Vector2(Random.Range(0.3f,1)*(index==0?1:-1),0);
			Rigidbody2D rb2dd = inst.GetComponent<Rigidbody2D>();
			rb2dd.AddForceAtPosition(dir,inst.localPosition);
		}
		if(inst.GetComponent<SpriteRenderer>() != null)
		{
			inst.GetComponent<SpriteRenderer>().sprite= items[i];
		}
		if(inst.GetComponent<SpriteMesh2D>() != null)
		{
			inst.GetComponent<SpriteMesh2D>().texture = items[i].texture;
		}
		Item it = inst.GetComponent<Item>();
		it.type = (ItemType)i;
		// LaserUnit checks this name prefix to multiply the reward by the user's level.
		inst.gameObject.name = "Big";
	}

	/// <summary>
	/// Unlike the two spawners, this takes the copy from the named pool instead of calling
	/// Instantiate.
	/// </summary>
	public Transform getPoolItem(){
		SpawnPool shapesPool = PoolManager.Pools[poolName];
		return shapesPool.Spawn(testPrefab);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
