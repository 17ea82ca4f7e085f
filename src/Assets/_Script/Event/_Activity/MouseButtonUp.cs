/*
 * Whenever the left mouse button is released, a copy of Particle is placed under mPanel at the
 * cursor's world point from mCamera. Its local z is then set to 0 so it sits in the panel's plane.
 */
using UnityEngine;

public class MouseButtonUp : MonoBehaviour {
	public GameObject Particle;
	public Camera mCamera;
	public Transform mPanel;
	Vector3 mousePos;
	GameObject clone;
	void Update () {
		if (Input.GetMouseButtonUp(0))
		{
			mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
			mousePos=mCamera.camera.ScreenToWorldPoint(mousePos);
			clone = Instantiate(Particle,transform.position, Quaternion.identity) as GameObject;
			clone.transform.parent = mPanel;
			clone.layer=16;
			clone.transform.localScale = Vector3.one;
			clone.transform.position=mousePos;
			clone.transform.localPosition=new Vector3(clone.transform.localPosition.x,clone.transform.localPosition.y,0);
		}
	}
}
