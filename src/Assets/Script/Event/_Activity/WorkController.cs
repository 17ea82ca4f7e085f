/*
 * Builds a horizontally scrolling list of education tasks that the role can still take. The first
 * StartWork call loads the item prefab, drops tasks the role already holds, and adds one item
 * under the panel for each remaining task within the role's level range. Later calls only remove
 * newly taken tasks, destroying their items and sliding the items after them one cell left.
 * Clicking an item sends a TaskService request with the task id stored in the item's name. The
 * arrow buttons shift the panel by whole cells, with six cells visible at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;
using Client;
using GameLib.GameService;

public class WorkController : MonoBehaviour {
	/// <summary>
	/// Target x per child index, filled by Slide so that PosX[j] matches GetChild(j).
	/// </summary>
	private List<float> PosX=new List<float>();
	private List<Role_Task> roleTask;
	private List<Base_Task> boleTaskCanDo;
	private Base_Task baseTask;
	private GameObject aWork;
	private GameObject clone;
	/// <summary>
	/// Panel offset in cells. It stays between 6 - childCount and 0, where 0 is the rightmost
	/// position.
	/// </summary>
	private int needDoWorksPanePos;
	private Vector3 needDoWorksPanePosVector3;
	private Transform worksParentPanel;
	/// <summary>
	/// Background sprite name per task id. It is chosen once, so an item keeps the same background
	/// for as long as this component lives.
	/// </summary>
	private Dictionary<int, string> DBGDictionary = new Dictionary<int, string>();
	public void StartWork()
	{
		// A null aWork marks the first call, so the full build runs only once.
		if(aWork==null)
		{
			aWork = Resources.Load("Modern/aWork", typeof(GameObject)) as GameObject;
			worksParentPanel =SceneControl.NeedDoWorksPanel.transform;
			roleTask = GeneralFunction.GetRoleTaskIndexOfType((int)Task_Type.Education);
			boleTaskCanDo = GeneralFunction.GetBaseTaskIndexOfType((int)Task_Type.Education);
			for(int i =0;i<roleTask.Count;i++)
			{
				baseTask=boleTaskCanDo.FirstOrDefault(c=>c.task_id==roleTask[i].task_id);
				if(baseTask!=null)
				{
					boleTaskCanDo.Remove(baseTask);
				}
			}
			int i1;
			for(i1 =0;i1<boleTaskCanDo.Count;i1++)
			{
				if(!DBGDictionary.ContainsKey(boleTaskCanDo[i1].task_id))
				{
					// The integer Random.Range excludes its upper bound, so names run from "090"
					// to "095".
					DBGDictionary.Add(boleTaskCanDo[i1].task_id,"0"+Random.Range(90,96));
				}
			}
			for(int i =0;i<boleTaskCanDo.Count;i++)
			{
				// The level range is inclusive at both ends. Tasks outside it stay in
				// boleTaskCanDo but get no item.
				if(GameRoleData.RoleData.roleInfo.role_level>=boleTaskCanDo[i].task_level_low&&GameRoleData.RoleData.roleInfo.role_level<=boleTaskCanDo[i].task_level_top)
				{
					clone = Instantiate(aWork,transform.position, Quaternion.identity) as GameObject;
					// The task id is kept as the item name. OnClickAWork, Slide and the removal
					// branch parse or look it up from there.
					clone.name=boleTaskCanDo[i].task_id+"";
					clone.transform.parent = worksParentPanel;
					clone.transform.localScale = Vector3.one;
					clone.transform.localPosition =Vector3.zero;
					clone.transform.GetComponent<UIButtonMessage>().target=gameObject;
					clone.transform.FindChild("DBG").GetComponent<UISprite>().spriteName=DBGDictionary[boleTaskCanDo[i].task_id];
					clone.transform.FindChild("Icon").GetComponent<UISprite>().atlas=Resources.Load("Common/Atlases/"+boleTaskCanDo[i].task_altas, typeof(UIAtlas)) as UIAtlas;
					clone.transform.FindChild("Icon").GetComponent<UISprite>().spriteName=boleTaskCanDo[i].task_sprite;
					clone.transform.FindChild("Name").GetComponent<UILabel>().text=boleTaskCanDo[i].task_name;
					clone.transform.FindChild("Physical").GetComponent<UILabel>().text=boleTaskCanDo[i].task_reward_boby_force+"";
					// Integer division by 60 drops the remainder, for example "1830" shows as
					// "30M".
					clone.transform.FindChild("Time").GetComponent<UILabel>().text=int.Parse(boleTaskCanDo[i].task_complete1)/60+"M";
				}
			}
		}
		else
		{
			roleTask = GeneralFunction.GetRoleTaskIndexOfType((int)Task_Type.Education);
			for(int i =0;i<roleTask.Count;i++)
			{
				baseTask=boleTaskCanDo.FirstOrDefault(c=>c.task_id==roleTask[i].task_id);
				if(baseTask!=null)
				{
					boleTaskCanDo.Remove(baseTask);
					// Destroy takes effect after the current frame, so Slide first waits until the
					// child can no longer be found, and only then reads positions.
					Destroy(worksParentPanel.FindChild(baseTask.task_id+"").gameObject);
					StartCoroutine(Slide(baseTask.task_id));
				}
			}
		}
		worksParentPanel.GetComponent<MyGrid>().GoPosition();
		TheButtonUsable();
	}
	void OnClickAWork(GameObject gameObject)
	{
		// Counts how many of positions 1 to 6 in role_work_state GetBit reports as set. If the
		// number of type-0 tasks with unreceived rewards already reaches that count, a message is
		// shown and no request is sent.
		int str=0;
		for(int i =0;i<6;i++)
		{
			if(GeneralFunction.GetBit(GameRoleData.RoleData.roleInfoOther.role_work_state,i+1)==1)
				str++;
		}
		if(GameRoleData.RoleData.roleTasks.Count(c=>c.task_type==0&&c.task_reward_receive==0)>=str)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ClickAWork);
			return;
		}
		Env.TheU3DClient.BeginInvokeServiceService((int)CloudServiceMethodEnum.TaskService,int.Parse(gameObject.name));
	}
	public void OnClickLeft()
	{
		// With 9 items the left limit is 6 - 9 = -3, so needDoWorksPanePos can step 0, -1, -2, -3.
		// The panel's target x is the offset times cellWidth.
		if(needDoWorksPanePos>(6-worksParentPanel.childCount))
		{
			needDoWorksPanePos--;
			needDoWorksPanePosVector3=new Vector3(needDoWorksPanePos*worksParentPanel.GetComponent<MyGrid>().cellWidth,0.0f,0.0f);
			StartCoroutine(Move());
			TheButtonUsable();
		}
	}
	public void OnClickRight()
	{
		if(needDoWorksPanePos<0)
		{
			needDoWorksPanePos++;
			needDoWorksPanePosVector3=new Vector3(needDoWorksPanePos*worksParentPanel.GetComponent<MyGrid>().cellWidth,0.0f,0.0f);
			StartCoroutine(Move());
			TheButtonUsable();
		}
	}
	IEnumerator Slide(int taskId)
	{
		while(worksParentPanel.FindChild(taskId+"")!=null)
		{
			yield return null;
		}
		// Only items whose id is larger than the removed id get a target one cell left. The others
		// get 0, which is never used.
		PosX.Clear();
		for (int j = 0; j < worksParentPanel.childCount; j++)
		{
			if(int.Parse(worksParentPanel.GetChild(j).name)>taskId)
			{
				PosX.Add(worksParentPanel.GetChild(j).localPosition.x-worksParentPanel.GetComponent<MyGrid>().cellWidth);
			}
			else{
				PosX.Add(0.0f);
			}
		}
		int i=0;
		// Items move one after another, because each one's while loop yields until it arrives. The
		// first six move at 600 units per second and any later ones jump straight to their target.
		for(int j = 0;j<worksParentPanel.childCount;j++)
		{
			if(int.Parse(worksParentPanel.GetChild(j).name)>taskId)
			{
				i++;
				while (worksParentPanel.GetChild(j).localPosition != new Vector3(PosX[j],0.0f,0.0f))
				{
					if(i<=6)
					{
						worksParentPanel.GetChild(j).localPosition =Vector3.MoveTowards(worksParentPanel.GetChild(j).localPosition,new Vector3(PosX[j],0.0f,0.0f),Time.deltaTime*600.0f );
					}else{
						worksParentPanel.GetChild(j).localPosition=new Vector3(PosX[j],0.0f,0.0f);
					}
					yield return null;
				}
			}
		}
	}
	IEnumerator Move()
	{
		// The exact comparison ends the loop because MoveTowards returns the target itself once it
		// is within the step.
		while (worksParentPanel.localPosition != needDoWorksPanePosVector3)
		{
			worksParentPanel.localPosition =Vector3.MoveTowards(worksParentPanel.localPosition,needDoWorksPanePosVector3,Time.deltaTime*600.0f );
			yield return null;
		}
	}
	void Close()
	{
		this.gameObject.SetActive(false);
	}


	void TheButtonUsable()
	{
		// Arrows appear only when there are more than six items. Each arrow hides at its end of
		// the offset range.
		if (worksParentPanel.childCount > 6)
		{
			transform.FindChild("TheRightButton").gameObject.SetActive(true);
			transform.FindChild("TheLeftButton").gameObject.SetActive(true);
			if (needDoWorksPanePos <= 6 - worksParentPanel.childCount)
			{
				transform.FindChild("TheLeftButton").gameObject.SetActive(false);
			}
			if (needDoWorksPanePos >= 0)
			{
				transform.FindChild("TheRightButton").gameObject.SetActive(false);
			}
		}
		else {
			transform.FindChild("TheRightButton").gameObject.SetActive(false);
			transform.FindChild("TheLeftButton").gameObject.SetActive(false);
		}
	}
}
