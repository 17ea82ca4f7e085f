/*
 * Holds one daily-list entry: a type code, an over string and a task.
 */
using UnityEngine;
using GameServer.Model;
using GameServer.ShareModel;

//每日列表

public class DailyTasksList
{
    //0.副本，1.日常任务，2.循环任务，3.悬赏任务，4.好友任务
    public int type;
    public string over;
    public Base_Task baseTask;
}
