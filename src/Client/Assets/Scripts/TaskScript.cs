/*
 * Builds and drives a task panel for one of three task categories. OnEnable loads the row prefab
 * and refreshes whichever tab checkbox is set. Each tab handler fills myTasks through
 * OnClickChange from the role's task records and the base task table, and then CreateTask renders
 * those entries into TaskList, reusing hidden rows. Each row is named by a one-digit status code
 * followed by the task id, and TaskButton reads that name back to claim a reward, travel, accept a
 * task or warn about level. A successful accept reply arrives in AddNextTask, which reruns
 * OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;
using GameServer.ShareModel;

public class TaskScript : MonoBehaviour
{
    /// <summary>
    /// Parent of the row objects; it carries the UIDraggablePanel and UITable that CreateTask
    /// resets and repositions.
    /// </summary>
    public Transform TaskList;
    public Transform Page;

    /// <summary>
    /// Starting local position of TaskList, captured in Awake and restored on every rebuild so the
    /// list scrolls back to its start.
    /// </summary>
    Vector3 TaskListlocalPosition;
    GameObject TaskListClone;
    /// <summary>
    /// Rows for the current tab, each pairing a status code with its base task; rebuilt from
    /// scratch by OnClickChange in the order 9, 8, then 5 or 6, then 4.
    /// </summary>
    List<TasksList> myTasks = new List<TasksList>();

	// Use this for initialization
	void Start ()
    {
        //增加处理
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "AddNextTask", new System.Type[] { typeof(bool) });
	}

    void Awake()
    {
        TaskListlocalPosition = TaskList.localPosition;
    }
	
    /// <summary>
    /// False only while OnEnable runs, so the tab handlers skip their early return and rebuild the
    /// tab that is already checked.
    /// </summary>
    private bool OnEnablebool = false;
    public void OnEnable()
    {
        if (TaskListClone == null)
            TaskListClone = Resources.Load("Task/aTask", typeof(GameObject)) as GameObject;
        OnEnablebool = false;
        // Only the first checked tab is refreshed; if none is checked, the list keeps its previous
        // rows.
        if (transform.FindChild("BG/Page").FindChild("Page1").GetComponent<UICheckbox>().isChecked)
            OnClickChange1();
        else if (transform.FindChild("BG/Page").FindChild("Page2").GetComponent<UICheckbox>().isChecked)
            OnClickChange2();
        else if (transform.FindChild("BG/Page").FindChild("Page3").GetComponent<UICheckbox>().isChecked)
            OnClickChange3();
        OnEnablebool = true;
    }
    #region 窗口关闭
    private void Close()
    {
        // 隐藏窗口
        this.gameObject.SetActive(false);
    }
    #endregion

    void CreateTask()
    {
        TaskList.GetComponent<UIDraggablePanel>().repositionClipping = true;
        TaskList.localPosition = TaskListlocalPosition;
        //隐藏子物体
        for (int a = 0; a < TaskList.transform.childCount; a++)
        {
            // Rows are hidden by zero scale rather than deactivated, and a zero-scale row is what
            // the reuse search below treats as free.
            TaskList.transform.GetChild(a).localScale = Vector3.zero;
        }

        //遍历添加数据显示
        for (int i = 0; i < myTasks.Count; i++)
        {
            bool isOn = false;
            for (int a = 0; a < TaskList.transform.childCount; a++)
            {
                // A row whose name matches this entry's code and id is shown again as is and needs
                // no refill. For example, code 8 and task id 12 give the name 812.
                if (TaskList.transform.GetChild(a).name == myTasks[i].type + "" + myTasks[i].baseTask.task_id)
                {
                    TaskList.transform.GetChild(a).localScale = Vector3.one;
                    isOn = true;
                }
            }

            if (isOn)
                continue;

            GameObject aTask = null;
            // Otherwise the first hidden row is taken, and a new row is instantiated only when
            // none is free.
            for (int a = 0; a < TaskList.transform.childCount && aTask == null; a++)
            {
                if (TaskList.transform.GetChild(a).localScale == Vector3.zero)
                    aTask = TaskList.transform.GetChild(a).gameObject;
            }
            if (aTask != null)
                aTask.transform.localScale = Vector3.one;
            else
            {
                aTask = Instantiate(TaskListClone) as GameObject;

                aTask.transform.parent = TaskList;
                aTask.transform.localScale = Vector3.one;
                // The button target is set only on new rows; reused rows keep the target assigned
                // when they were created.
                aTask.transform.Find("Button").GetComponent<UIButtonMessage>().target = this.gameObject;
            }
            aTask.name = myTasks[i].type + "" + myTasks[i].baseTask.task_id;
            // Re-enabled every time because a reused row may have had its collider disabled as a
            // code 4 row.
            aTask.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
            //按钮
            //未完成是 限制任务    可接受任务     按钮文字显示未完成 到此完成 接取任务
            //完成     完成可领取   领取奖励  领取奖励  按钮文字显示领取奖励
            //完成     完成未领取        ————               接下任务    按钮文字显示前往任务
            //完成     完成领取          ————
            if (myTasks[i].type == 9)
            {
                aTask.transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().spriteName = "_0029_anniuhuang";
                aTask.transform.FindChild("Button").FindChild("Fonts").GetComponent<UILabel>().text = "领取奖励";
            }
            else if (myTasks[i].type == 8)
            {
                aTask.transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().spriteName = "_0021_anniuzi";
                aTask.transform.FindChild("Button").FindChild("Fonts").GetComponent<UILabel>().text = "前往任务";
            }
            else if (myTasks[i].type == 6 || myTasks[i].type == 5)
            {
                aTask.transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().spriteName = "_0022_anniulv";
                aTask.transform.FindChild("Button").FindChild("Fonts").GetComponent<UILabel>().text = "接受任务";
            }
            else if (myTasks[i].type == 4)
            {
                // Completed and rewarded rows get a disabled button, so TaskButton is not reached
                // from them.
                aTask.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
                aTask.transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>().spriteName = "_0020_anniuhui";
                aTask.transform.FindChild("Button").FindChild("Fonts").GetComponent<UILabel>().text = "已完成";
            }
            //任务文本
            aTask.transform.FindChild("Color").FindChild("Name").GetComponent<UILabel>().text = myTasks[i].baseTask.task_name;
            // Code 5 tasks are not yet reachable, so the minimum level is appended in NGUI color
            // markup.
            if (myTasks[i].type == 5)
                aTask.transform.FindChild("Color").FindChild("Name").GetComponent<UILabel>().text += "[d03333](需" + myTasks[i].baseTask.task_level_low + "级)[-]";
            aTask.transform.FindChild("Color").FindChild("Content").GetComponent<UILabel>().text = myTasks[i].baseTask.task_reward_describe;
            aTask.transform.FindChild("Color").FindChild("Money").GetComponent<UILabel>().text = "金币:" + myTasks[i].baseTask.task_reward_gold;
            aTask.transform.FindChild("Color").FindChild("Exp").GetComponent<UILabel>().text = "经验:" + myTasks[i].baseTask.task_reward_exp;
            aTask.transform.FindChild("Color").FindChild("Item").GetComponent<UILabel>().text = string.Empty;
            // Reward items are stored as semicolon-separated entries of three comma-separated
            // fields: id, a kind value and a count. Entries without exactly three fields are
            // skipped, and names are appended with no separator.
            string[] rewardItem = myTasks[i].baseTask.task_reward_item.Split(';');
            for (int j = 0; j < rewardItem.Length; j++)
            {
                string[] Item = rewardItem[j].Split(',');
                if (Item.Length != 3)
                    continue;
                string aName = string.Empty;
                // When the kind field is 15001, the id is looked up by equip_type_id in the
                // equipment table; otherwise it is looked up by item_id in the item table. In both
                // cases the label gets the name, an X and the count.
                if (int.Parse(Item[1]) == 15001)
                    aName = Client.GameFileData.BaseData.baseEquipments.Where(c => c.equip_type_id == int.Parse(Item[0])).FirstOrDefault().equip_name + "X" + Item[2];
                else
                    aName = Client.GameFileData.BaseData.baseItems.Where(c => c.item_id == int.Parse(Item[0])).FirstOrDefault().item_name + "X" + Item[2];
                aTask.transform.FindChild("Color").FindChild("Item").GetComponent<UILabel>().text += aName;
            }
        }
        // Asks the UITable to lay out the visible rows again after their scales changed.
        TaskList.GetComponent<UITable>().repositionNow = true;
    }

    //主线
    void OnClickChange1()
    {
        // Skips the rebuild when this tab already reads as checked outside of OnEnable.
        if (transform.FindChild("BG/Page").FindChild("Page1").GetComponent<UICheckbox>().isChecked && OnEnablebool)
            return;
        OnClickChange(TaskType.MAIN_TASK);
        CreateTask();
    }

    void OnClickChange2()
    {
        if (transform.FindChild("BG/Page").FindChild("Page2").GetComponent<UICheckbox>().isChecked && OnEnablebool)
            return;
        OnClickChange(TaskType.BRANCH_TASK);
        CreateTask();
    }

    void OnClickChange3()
    {
        if (transform.FindChild("BG/Page").FindChild("Page3").GetComponent<UICheckbox>().isChecked && OnEnablebool)
            return;
        OnClickChange(TaskType.Dekaron_TASK);
        CreateTask();
    }

    /// <summary>
    /// Derives the row list for one category. Role records of that category yield code 9 (over,
    /// reward not received) and code 8 (started, not over). Base tasks then yield code 6 for tasks
    /// available now or, failing that, code 5 for the next level band. Completed and rewarded tasks
    /// fill code 4 rows last.
    /// </summary>
    void OnClickChange(TaskType taskType)
    {
        myTasks.Clear();

        // Role records for this category only, so the type checks repeated in the queries below
        // never filter further.
        var RoleTasks = Client.GameRoleData.RoleData.roleTasks.Where(c => c.task_type == (int)taskType).ToList();

        //已有任务
        //任务体最后一个不是完成的

        #region MainTask
        //完成任务完成未领取
        var MainTaskRoleTasks = RoleTasks.Where(c => c.task_type == (int)taskType && c.task_is_over == 1 && c.task_reward_receive == 0).ToList();
        if (MainTaskRoleTasks.Count > 0)
        {
            for (int i = 0; i < MainTaskRoleTasks.Count; i++)
            {
                TasksList aTask = new TasksList();
                aTask.type = 9;
                aTask.baseTask = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_id == MainTaskRoleTasks[i].task_id).FirstOrDefault();
                myTasks.Add(aTask);
            }
        }

        //完成任务开始但未完成
        MainTaskRoleTasks = RoleTasks.Where(c => c.task_type == (int)taskType && c.task_is_over == 0 && c.task_reward_receive == 0).ToList();
        if (MainTaskRoleTasks.Count > 0)
        {
            for (int i = 0; i < MainTaskRoleTasks.Count; i++)
            {
                TasksList aTask = new TasksList();
                aTask.type = 8;
                aTask.baseTask = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_id == MainTaskRoleTasks[i].task_id).FirstOrDefault();
                myTasks.Add(aTask);
            }
        }
        #endregion

        // Completed and rewarded records across every category, used both to drop finished tasks
        // and to check prerequisites.
        var MainTaskRoleTasksAll = Client.GameRoleData.RoleData.roleTasks.Where(c => c.task_is_over == 1 && c.task_reward_receive == 1).ToList();

        #region MainTask
        //满足条件未开始
        var MainTaskBaseData = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_type == (int)taskType && Client.GameRoleData.RoleData.roleInfo.role_level >= c.task_level_low && Client.GameRoleData.RoleData.roleInfo.role_level <= c.task_level_top && (c.task_profession == Client.GameRoleData.RoleData.roleInfo.role_profession || c.task_profession <= 0)).ToList();
        // Base tasks in the role's level range with a matching profession (a profession of zero or
        // less matches any) lose those already completed and rewarded. The index steps back after
        // each removal so the next element is not skipped.
        for (int i = 0; i < MainTaskBaseData.Count; i++)
        {
            if (MainTaskRoleTasksAll.Where(c => c.task_id == MainTaskBaseData[i].task_id).FirstOrDefault() != null)
            {
                MainTaskBaseData.Remove(MainTaskBaseData[i]);
                i--;
            }
        }
        // The fallback to upcoming tasks runs only when no in-range task is left after removing
        // finished ones; in-range tasks that are in progress or blocked still count and prevent
        // it.
        if (MainTaskBaseData.Count == 0)
        {
            var MainTaskBaseDataOther = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_type == (int)taskType && Client.GameRoleData.RoleData.roleInfo.role_level < c.task_level_low && (c.task_profession == Client.GameRoleData.RoleData.roleInfo.role_profession || c.task_profession <= 0)).ToList();
            if (MainTaskBaseDataOther.Count > 0)
            {
                MainTaskBaseDataOther.Sort((a, b) => a.task_level_low.CompareTo(b.task_level_low));
                // Keeps only the tasks sharing the lowest minimum level. For example, with role
                // level 10 and upcoming tasks at levels 12, 12 and 15, the two level 12 tasks
                // remain.
                MainTaskBaseDataOther = MainTaskBaseDataOther.Where(c => c.task_level_low == MainTaskBaseDataOther[0].task_level_low).ToList();
                for (int i = 0; i < MainTaskBaseDataOther.Count; i++)
                {
                    // A task with a prerequisite (task_prepose above zero) is dropped unless that
                    // prerequisite is completed and rewarded.
                    if (MainTaskRoleTasksAll.Where(c => c.task_id == MainTaskBaseDataOther[i].task_prepose).FirstOrDefault() == null && MainTaskBaseDataOther[i].task_prepose > 0)//前置任务
                    {
                        MainTaskBaseDataOther.Remove(MainTaskBaseDataOther[i]);
                        i--;
                    }
                }
                if (MainTaskBaseDataOther.Count > 0)
                {
                    for (int i = 0; i < MainTaskBaseDataOther.Count; i++)
                    {
                        TasksList aTask = new TasksList();
                        aTask.type = 5;
                        aTask.baseTask = MainTaskBaseDataOther[i];
                        myTasks.Add(aTask);
                    }
                }
            }
        }
        else//符合开始
        {
            for (int i = 0; i < MainTaskBaseData.Count; i++)
            {
                // Tasks with any role record are already listed as code 9 or 8, or are finished,
                // so they are removed here.
                if (RoleTasks.Where(c => c.task_id == MainTaskBaseData[i].task_id).FirstOrDefault() != null)
                {
                    MainTaskBaseData.Remove(MainTaskBaseData[i]);
                    i--;
                }
            }
            for (int i = 0; i < MainTaskBaseData.Count; i++)
            {
                // Same prerequisite rule as for upcoming tasks: a positive task_prepose must be
                // completed and rewarded.
                if (MainTaskBaseData[i].task_prepose > 0 && MainTaskRoleTasksAll.Where(c => c.task_id == MainTaskBaseData[i].task_prepose).FirstOrDefault() == null)
                {
                    MainTaskBaseData.Remove(MainTaskBaseData[i]);
                    i--;
                }
            }
            if (MainTaskBaseData.Count > 0)
            {
                for (int i = 0; i < MainTaskBaseData.Count; i++)
                {
                    TasksList aTask = new TasksList();
                    aTask.type = 6;
                    aTask.baseTask = MainTaskBaseData[i];
                    myTasks.Add(aTask);
                }
            }
        }

        //完成任务
        var MainTaskRoleTasksOver = RoleTasks.Where(c => c.task_type == (int)taskType && c.task_is_over == 1 && c.task_reward_receive == 1).OrderByDescending(c => c.task_id).ToList();
        // Finished tasks are listed with the newest id first.
        if (MainTaskRoleTasksOver.Count > 0)
        {
            for (int i = 0; i < MainTaskRoleTasksOver.Count; i++)
            {
                // Code 4 rows stop once the list holds eight entries. For example, with three
                // active rows at most five finished ones are added, and the return ends the method
                // since nothing follows the loop.
                if (myTasks.Count >= 8)
                    return;
                TasksList aTask = new TasksList();
                aTask.type = 4;
                aTask.baseTask = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_id == MainTaskRoleTasksOver[i].task_id).FirstOrDefault();
                myTasks.Add(aTask);
            }
        }
        #endregion
    }

    void TaskButton(GameObject g)
    {
        // The parent row's name carries the code in its first character and the task id in the
        // rest. For example, 9105 means claiming the reward of task 105.
        int taskId = int.Parse(g.transform.parent.name.Substring(1));
        if (g.transform.parent.name.Substring(0, 1) == "9")
        {
            // Code 9 sends the task id to service 95.
            Client.Env.TheU3DClient.BeginInvokeServiceService(95, new object[] { taskId });
        }
        else if (g.transform.parent.name.Substring(0, 1) == "8")
        {
            // Buttons carrying a TriggerNewbieGuide component do not start travel from here.
            if (g.GetComponent<TriggerNewbieGuide>() != null)
                return;
            string[] sceneInfo = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_id == taskId).FirstOrDefault().task_complete1.Split(',');
            string[] gotoinfo = Client.GameFileData.BaseData.baseTasks.Where(c => c.task_id == taskId).FirstOrDefault().task_path.Split(',');
            // task_complete1 supplies the scene as its first field. When task_path has exactly two
            // fields, those are the coordinates and are passed with true; otherwise the second and
            // third fields of task_complete1 are used with false.
            if (gotoinfo.Length == 2)
                Client.GeneralFunction.GoTo(int.Parse(sceneInfo[0]), int.Parse(gotoinfo[0]), int.Parse(gotoinfo[1]), true);
            else
                Client.GeneralFunction.GoTo(int.Parse(sceneInfo[0]), int.Parse(sceneInfo[1]), int.Parse(sceneInfo[2]), false);
            // The panel hides itself after travel starts.
            Close();
        }
        else if (g.transform.parent.name.Substring(0, 1) == "6")
        {
            // Code 6 asks to accept the task through service 96, whose reply reaches AddNextTask.
            Client.Env.TheU3DClient.BeginInvokeServiceService(96, new object[] { taskId });
        }
        else if (g.transform.parent.name.Substring(0, 1) == "5")
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("等级不足！");
        }
    }

    void RewardClose()
    {
        transform.FindChild("Reward").gameObject.SetActive(false);
    }

    /// <summary>
    /// 添加新任务。
    /// </summary>
    [GameLib.GameService.CommandID(96)]
    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.Callback)]
    public void AddNextTask(bool retValue)
    {
        // Only a true reply rebuilds; OnEnable reloads the checked tab so the list reflects the
        // role data after the accept.
        if (retValue)
        {
            OnEnable();
        }
    }
}
