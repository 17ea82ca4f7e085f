/*
 * Animates a menu of numbered child buttons that pops out at a clicked avatar. Open and Close run
 * coroutines that slide every child between the centre and its saved resting position. The same
 * coroutines scale each child between zero and one. OpenBool blocks new calls until the running
 * animation ends. Update keeps the menu pinned over OtherPlayer each frame, and both Close and
 * CloseRightNow end by hiding the parent panel.
 */
using UnityEngine;
using System.Collections;
using Client;

public class LookOtherController : MonoBehaviour {
	
	/// <summary>
	/// Avatar the menu follows; null leaves the menu where it is.
	/// </summary>
	public GameObject OtherPlayer;
	private Vector3[] OtherPlayerLocalPosition = new Vector3[5];
	/// <summary>
	/// True when no animation is running; Open, Close and CloseRightNow do nothing while it is
	/// false.
	/// </summary>
	private bool OpenBool = true;
	
	void Start () {
		for(int i=0 ; i<transform.childCount ; i++){
			transform.FindChild(i.ToString()).GetComponent<UIButtonMessage>().target = SceneControl.WindowCamera;
		}
	}
	
	void Update () {
		if(OtherPlayer!=null)
			transform.localPosition = SceneControl.BackOfBackCamera.transform.InverseTransformPoint(OtherPlayer.transform.position);
	}
	
	public void Open(){
		if(OpenBool)
			StartCoroutine(TellOpen());
	}
	IEnumerator TellOpen(){
		OpenBool = false;
		// Resting positions are captured once, on the first open, while child 0 still sits at its
		// layout position; later opens reuse them.
		if(OtherPlayerLocalPosition[0]==Vector3.zero){
			for(int i=0 ; i<transform.childCount ; i++){
				OtherPlayerLocalPosition[i] = transform.FindChild(i.ToString()).localPosition;
				transform.FindChild(i.ToString()).localPosition = new Vector3(0,0,0);
			}
		}
		// Child 0 stands for all children when deciding the animation is done. Position moves 500
		// units per second and scale 5 per second, so scaling from 0 to 1 takes 0.2 s.
		while(transform.FindChild("0").localPosition != OtherPlayerLocalPosition[0] || transform.FindChild("0").localScale != Vector3.one){
			for(int i=0 ; i<transform.childCount ; i++){
				transform.FindChild(i.ToString()).localPosition = Vector3.MoveTowards(transform.FindChild(i.ToString()).localPosition,OtherPlayerLocalPosition[i],Time.deltaTime*500);	
			}
			for(int i=0 ; i<transform.childCount ; i++){
				transform.FindChild(i.ToString()).localScale = Vector3.MoveTowards(transform.FindChild(i.ToString()).localScale,Vector3.one,Time.deltaTime*5);	
			}
			yield return null;
		}
		OpenBool = true;
	}
	
	public void CloseRightNow(){
		if(OpenBool){
			for(int i=0 ; i<transform.childCount ; i++){
				transform.FindChild(i.ToString()).localPosition = Vector3.zero;	
				transform.FindChild(i.ToString()).localScale = Vector3.zero;	
				transform.gameObject.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	public void Close(){
		if(OpenBool)
			StartCoroutine(TellClose());
	}
	IEnumerator TellClose(){
		OpenBool = false;
		while(transform.FindChild("0").localPosition != Vector3.zero || transform.FindChild("0").localScale != Vector3.zero){
			for(int i=0 ; i<transform.childCount ; i++){
				transform.FindChild(i.ToString()).localPosition = Vector3.MoveTowards(transform.FindChild(i.ToString()).localPosition,Vector3.zero,Time.deltaTime*500);	
			}
			for(int i=0 ; i<transform.childCount ; i++){
				transform.FindChild(i.ToString()).localScale = Vector3.MoveTowards(transform.FindChild(i.ToString()).localScale,Vector3.zero,Time.deltaTime*5);	
			}
			yield return null;
		}
		OpenBool = true;
		transform.gameObject.transform.parent.gameObject.SetActive(false);
	}
}
