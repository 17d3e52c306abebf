/*
 * Builds and initialises one current User in init and returns it afterwards.
 */
using UnityEngine;

public class DataManager {
	User curUser;
	public void init(){
		initScene ();
		initUser ();

	}

	void initScene(){
	}

	void initUser(){
		curUser = new User ();
		curUser.init ();
	}
	public User getCurUser(){
		return curUser;
	}

}
