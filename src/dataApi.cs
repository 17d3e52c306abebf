/*
 * Loads the GameData SlicerData asset from Resources when init runs.
 */
using UnityEngine;

public class dataApi  {
	
	public SlicerData slicerData;
	public void init(){
		slicerData = Resources.Load<SlicerData>("GameData");
	}

}
