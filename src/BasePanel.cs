/*
 * Empty virtual enter, pause, resume and exit hooks for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BasePanel : MonoBehaviour {
	public virtual void OnEnter(){
	}
	public virtual void OnPause(){
	}
	public virtual void OnResume(){
	}
	public virtual void OnExit(){
	}
}
