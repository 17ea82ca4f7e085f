/*
 * Shows the daily task panel. Each time the panel is enabled, it builds a list from the role's
 * tasks with task_type 5 and their base task data. It then fills rows, reusing existing ones and
 * cloning more as needed, and draws the liveness bar with four reward boxes. Liveness is the sum
 * of task_reward_liveness over the tasks marked type 2. Start registers GetLivenessReward for
 * command 112; any reply other than -1 stores the new reward value and redraws the bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;
using Client;
using GameLib.GameService;
using GameServer.ParcelModel.Role;

public class DailyTasksControl : MonoBehaviour
{
	public Transform TaskList;
	private Vector3 TaskListlocalPosition;
	public GameObject TaskListClone;
	/// <summary>
	/// Total liveness, recomputed from myTasks on every SetActive call.
	/// </summary>
	private int ActiveNum;
	/// <summary>
	/// Rebuilt from role data on each OnEnable.
	/// </summary>
	private List<DailyTasksList> myTasks = new List<DailyTasksList>();
	
	// Use this for initialization
	void Start ()
	{
		// Registered by method name with one int parameter, matching the CommandID 112 handler
		// below.
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetLivenessReward", new System.Type[] {typeof(int)});
	}

	[CommandID(112)]
	[MethodType(MethodTypeEnum.Return)]
	public void GetLivenessReward(int retValue)
	{
		if(retValue != -1) 
		{
			GameRoleData.RoleData.roleInfoOther.role_liveness_reward = retValue;
			SetActive();
		}
	}

	void Close()
	{
		this.gameObject.SetActive(false);
	}

	void Awake()
	{
		// Saved once so CreateTask can put the list back at its starting position each time the
		// panel opens.
		TaskListlocalPosition = TaskList.localPosition;
	}

	public void OnEnable()
	{
		GetDailyTaskData();
		CreateTask ();
		SetActive();
	}

	//获得今日日常任务
	private void GetDailyTaskData()
	{
		myTasks.Clear();
		var DailyTaskBaseData = GameRoleData.RoleData.roleTasks.Where (c => c.task_type == 5).ToList();
		if(DailyTaskBaseData.Count > 0)
		{
			for(int i = 0; i < DailyTaskBaseData.Count; i ++)
			{
				DailyTasksList dtl = new DailyTasksList ();
				// Type 0 by default; type 2 only when the task is over and its reward has been
				// received. Only type 2 counts toward liveness.
				dtl.type = 0;
				if(DailyTaskBaseData[i].task_is_over == 1 && DailyTaskBaseData[i].task_reward_receive == 1)
				{
					dtl.type = 2;
				}
				dtl.baseTask = GameFileData.BaseData.baseTasks.Where(c => c.task_id == DailyTaskBaseData[i].task_id).FirstOrDefault();
				// Tasks with no matching base entry are left out of the list.
				if(dtl.baseTask != null)
				{
					// The completion count is kept as text and compared as a string with the
					// target in CreateTask.
					dtl.over = DailyTaskBaseData[i].task_complete1_count.ToString();
					myTasks.Add(dtl);
				}
			}
		}
	}

	//创建日常任务
	private void CreateTask ()
	{
		for (int i = 0; i < TaskList.transform.childCount; i ++) {
			// Every existing row is hidden by zero scale. Rows are then reused by index, and only
			// the extra ones are cloned from TaskListClone.
			TaskList.transform.GetChild(i).localScale = Vector3.zero;
		}
		for (int i = 0; i < myTasks.Count; i ++) {
			GameObject go;
			if(i < TaskList.transform.childCount)
			{
				TaskList.transform.GetChild(i).localScale = Vector3.one;
				go = TaskList.transform.GetChild(i).gameObject;
			}
			else 
			{
				go = Instantiate(TaskListClone) as GameObject;
				go.transform.parent = TaskList;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
			}
			
			// The name is the type followed by the task ID, e.g. type 2 and task 1005 give
			// "21005".
			go.name = myTasks[i].type + "" + myTasks[i].baseTask.task_id;
			go.transform.Find("Name").GetComponent<UILabel>().text = myTasks[i].baseTask.task_name;
			
			// The third comma-separated field of task_complete1 is shown as the target count.
			string[] over = myTasks[i].baseTask.task_complete1.Split(',');
			go.transform.Find("RewardNum").GetComponent<UILabel>().text = string.Empty;
			if(myTasks[i].over == over[2])
			{
				// An NGUI color prefix is added only when the count equals the target, e.g. "10"
				// against "10" shows "(10/10)" in that color.
				go.transform.Find("RewardNum").GetComponent<UILabel>().text = "[81fb45]";
			}
			go.transform.Find("RewardNum").GetComponent<UILabel>().text += "(" + myTasks[i].over + "/" + over[2] + ")";
			go.transform.Find("Reward").GetComponent<UILabel>().text = "活跃度+" + myTasks[i].baseTask.task_reward_liveness;
			
			go.transform.Find("Icon").GetComponent<UISprite>().spriteName = myTasks[i].baseTask.task_sprite;
			go.transform.Find("Icon").GetComponent<UISprite>().MakePixelPerfect();
		}
		// The clip range and position are reset on every rebuild, and the table is told to lay the
		// rows out again.
		TaskList.GetComponent<UIPanel>().clipRange = new Vector4(500, -171, 1000, 330);
		TaskList.localPosition = TaskListlocalPosition;
		TaskList.GetComponent<UITable>().repositionNow = true;
	}

	//设置活跃度进度条
	private void SetActive ()
	{
		ActiveNum = 0;
		for(int i = 0; i < myTasks.Count; i ++)
		{
			if(myTasks[i].type == 2)
			{
				ActiveNum += myTasks[i].baseTask.task_reward_liveness;
			}
		}
		Transform t = this.transform.Find("Down");
		t.Find ("ActiveNum").GetComponent<UILabel>().text = ActiveNum.ToString();
		// The bar fills over 100 points, e.g. 60 liveness gives 0.6.
		t.Find ("Line").GetComponent<UISprite>().fillAmount = ActiveNum / 100f;
		for(int i = 0; i < 4; i ++)
		{
			// Box i unlocks at (i+1)*25 points, so 60 unlocks boxes 0 and 1; the last box uses its
			// own sprite names.
			if(ActiveNum >= (i + 1) * 25)
			{
				if (i == 3) {
					t.Find ("Level" + i).GetComponent<UISprite>().spriteName = "D010";//没有领取	
				}else
				{
					t.Find ("Level" + i).GetComponent<UISprite>().spriteName = "D013";//没有领取	
				}
				//箱子右边护盾
				t.Find ("Good" + i + "/Right").GetComponent<UISprite>().alpha = 1f;
			}
			else
			{
				if(i == 3)
				{
					t.Find ("Level" + i).GetComponent<UISprite>().spriteName = "D011";
				}else
				{
					t.Find ("Level" + i).GetComponent<UISprite>().spriteName = "D012";
				}
				t.Find("Good" + i + "/Right").GetComponent<UISprite>().alpha = 0f;
			}
			//BaseLivenessReward表
			Base_Liveness_Reward bl = GameFileData.BaseData.baseLivenessReward.Where(c => c.id == (i + 1)).FirstOrDefault();
			if(bl.gitf_type == 14003)
			{
				t.Find("Good" + i + "/Icon").GetComponent<UISprite>().spriteName = "chibang2";
				t.Find("Good" + i + "/Icon").localScale = new Vector3(24, 27.6f, 1);
				t.Find("Good" + i + "/Fonts").GetComponent<UILabel>().text = "[dafdfe]体力：";
			}
			else if(bl.gitf_type == 14001)
			{
				t.Find("Good" + i + "/Icon").GetComponent<UISprite>().spriteName = "_0052_jinbi";
				t.Find("Good" + i + "/Icon").localScale = new Vector3(34, 34, 1);
				t.Find("Good" + i + "/Fonts").GetComponent<UILabel>().text = "[ffffff]金币：";
			}
			else if(bl.gitf_type == 14002)
			{
				t.Find("Good" + i + "/Icon").GetComponent<UISprite>().spriteName = "_0018_yuanbao";
				t.Find("Good" + i + "/Icon").GetComponent<UISprite>().MakePixelPerfect();
				t.Find("Good" + i + "/Fonts").GetComponent<UILabel>().text = "[ffcc52]元宝：";
			}
			t.Find("Good" + i + "/Fonts").GetComponent<UILabel>().text += CommonMethod.SwapNum (bl.gift_num);
		}
		
	}
}
