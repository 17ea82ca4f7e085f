/*
 * Lets a skill slot be dragged onto another slot in the same row. Pressing clones the Icon under
 * the popup panel and hides the original, and OnDrag keeps the clone under the pointer. Releasing
 * destroys the clone, shows the icon again and hit-tests the pointer against every sibling slot.
 * Dropping on another slot swaps the two icons and the matching AnimalScript.Skills entries;
 * releasing on the same slot opens SkillIntroduction for that skill.
 */
using UnityEngine;
//技能拖拽
public class SkillDrag : MonoBehaviour {
	/// <summary>
	/// Set by Clone on press and destroyed on release; OnDrag does nothing while it is null.
	/// </summary>
	private GameObject clone;//克隆
	private Vector3 mousePosOne;//鼠标坐标1
	private Vector3 mousePos;//鼠标坐标
	private Vector3 mouseMovePos;//鼠标移动轨迹
	private string temSpriteName;
	void Start()
	{
	}
	//长按后到抬起操作
	private void OnPress(bool isDown)
	{
		// Slots whose icon sprite is _0030_suo ignore presses, and the loop below also skips them
		// as drop targets.
		if(transform.FindChild("Icon").GetComponent<UISprite>().spriteName!="_0030_suo")
		{
			//长按克隆
			if(isDown)
			{
				Clone();
			}
			else
			{
				//抬起销毁克隆
				Destroy(clone);
				//恢复显示
				transform.FindChild("Icon").gameObject.SetActive(true);
				//检测是否要重排序
				mousePosOne=new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
				for(int i=0;i<transform.parent.childCount;i++)
				{
					if(transform.parent.GetChild(i).FindChild("Icon").GetComponent<UISprite>().spriteName!="_0030_suo")
					{
						// The pointer is converted into the sibling's local space, so the four
						// checks test a box the size of Background's localScale centred on the
						// sibling. For example, a scale of 80 by 80 accepts local x and y strictly
						// between -40 and 40.
						mousePos=transform.parent.GetChild(i).InverseTransformPoint(SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mousePosOne));
						if(mousePos.x+transform.parent.GetChild(i).FindChild("Background").localScale.x*0.5>0)
						{
							if(mousePos.x-transform.parent.GetChild(i).FindChild("Background").localScale.x*0.5<0)
							{
								if(mousePos.y+transform.parent.GetChild(i).FindChild("Background").localScale.y*0.5>0)
								{
									if(mousePos.y-transform.parent.GetChild(i).FindChild("Background").localScale.y*0.5<0)
									{
										//排序
										//不是自己
										if(transform.parent.GetChild(i)!=transform)
										{
											temSpriteName=transform.FindChild("Icon").GetComponent<UISprite>().spriteName;
											transform.FindChild("Icon").GetComponent<UISprite>().spriteName=transform.parent.GetChild(i).FindChild("Icon").GetComponent<UISprite>().spriteName;
											transform.parent.GetChild(i).FindChild("Icon").GetComponent<UISprite>().spriteName=temSpriteName;
											// The slot index is the single character at position 5
											// of the name, so Skill3 gives 3; AnimalScript is
											// found three parents up.
											transform.parent.parent.parent.GetComponent<AnimalScript>().SkillsExchange(int.Parse(transform.name.Substring(5,1)),int.Parse(transform.parent.GetChild(i).name.Substring(5,1)));
										}
										else
										{
											transform.parent.parent.parent.Find("Introduction").GetComponent<SkillIntroduction>().SetSkillIntroduction(int.Parse(transform.parent.parent.parent.GetComponent<AnimalScript>().Skills[int.Parse(transform.name.Substring(5,1))]));
											// Moves Introduction to this slot's x, at z -100.
											transform.parent.parent.parent.Find("Introduction").localPosition=new Vector3(transform.localPosition.x,0,-100);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	//点击拖动
	private void OnDrag(Vector2 delta)
	{
		if(clone!=null)
		{
			mouseMovePos=new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
			// The clone is placed in world space through the window camera, then its local z is
			// forced to -5, the same depth Clone sets.
			clone.transform.position=SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mouseMovePos);
			clone.transform.localPosition=new Vector3(clone.transform.localPosition.x,clone.transform.localPosition.y,-5);
		}
	}
	//克隆图标主要用于后期拖拽
	private void Clone()
	{
		mousePosOne=new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
		mousePos=SceneControl.WindowCamera.transform.camera.ScreenToWorldPoint(mousePosOne);
		clone=Instantiate(gameObject.transform.FindChild("Icon").gameObject,transform.position,Quaternion.identity) as GameObject;
		clone.transform.parent=SceneControl.PopUpPanel.transform;
		clone.layer=8;
		// Copies the icon's local scale onto the clone under its new parent.
		clone.transform.localScale=transform.FindChild("Icon").localScale;
		clone.transform.position=mousePos;
		clone.transform.localPosition=new Vector3(clone.transform.localPosition.x,clone.transform.localPosition.y,-5);
		transform.FindChild("Icon").gameObject.SetActive(false);
	}
}
