/*
 * On click, each child moves in turn, 0.1 s apart, toward the bag icon under the scene's UI
 * camera; the icon pulses when a child arrives, and then the parent object is hidden.
 */
using UnityEngine;
using System.Collections;

public class DeathEffectControl : MonoBehaviour 
{

	public  void OnClick()
	{
		StartCoroutine(ChildrenMovce());
	}

	private IEnumerator ChildrenMovce()
	{
		foreach (Transform child in transform)
		{
			StartCoroutine(ChildMovce(child));
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator ChildMovce(Transform child)
	{
		Transform tar = SceneControl.SceneControlSelf.transform.FindChild("UICamera/Panel/BeiBao");
		// Moves at 4 world units per second until the child is within 0.1 below the target's y. A
		// child that starts at or above that height skips the loop.
		while(child.position.y < tar.position.y - 0.1f) 
		{
			child.position = Vector3.MoveTowards(child.position,tar.position,4 * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		tar.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
		// The icon grows by 10% for 0.15 s, then MakePixelPerfect resets it to its native size.
		tar.FindChild("Icon").localScale *= 1.1f;
		yield return new WaitForSeconds(0.15f);
		tar.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
		// Deactivating the parent also deactivates this object, and Unity stops this object's
		// coroutines at that point.
		transform.parent.gameObject.SetActive(false);
	}
}
