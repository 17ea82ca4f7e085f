/*
 * Shows a group tournament bracket built from the groupFight records and lets the player open the
 * record of a single fight. Start turns the records into a tree with ReMap, DoSort and AddLeaf,
 * then flattens it level by level with MapToArray and TraversalMap. The result fills 14 company
 * slots in that order. Clicking between two slots makes LookFight find their fight and request its
 * player details. The response handler GetGroupPlayerFight passes those details to the
 * WarLookPanel and hides this panel.
 */
using System;
using System.Collections.Generic;
using Client;
using GameLib.Command;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using UnityEngine;
using System.Linq;

public class WarController : MonoBehaviour {

    private List<Group_Fight> groupFight;

    private List<Group_Fight_Msg> groupFightMsg;

	// Use this for initialization
	void Start () 
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetGroupPlayerFight", new[] { typeof(Group_Player_Fight[]) });
        if(groupFight != null)
        {
            groupFightMsg = ReMap(groupFight.ToArray());
            // A complete bracket flattens to 2 + 4 + 8 = 14 entries; a shorter list returns here
            // and leaves the slots untouched.
            if (groupFightMsg == null || groupFightMsg.Count < 14)
                return;

            SetCompany(transform.FindChild("Companys/0"),groupFightMsg[0].group);
            SetCompany(transform.FindChild("Companys/1"),groupFightMsg[1].group);
            SetCompany(transform.FindChild("Companys/2"),groupFightMsg[2].group);
            SetCompany(transform.FindChild("Companys/3"),groupFightMsg[3].group);
            SetCompany(transform.FindChild("Companys/4"),groupFightMsg[4].group);
            SetCompany(transform.FindChild("Companys/5"),groupFightMsg[5].group);
            SetCompany(transform.FindChild("Companys/6"), groupFightMsg[6].group);
            SetCompany(transform.FindChild("Companys/7"), groupFightMsg[7].group);
            SetCompany(transform.FindChild("Companys/8"), groupFightMsg[8].group);
            SetCompany(transform.FindChild("Companys/9"), groupFightMsg[9].group);
            SetCompany(transform.FindChild("Companys/10"), groupFightMsg[10].group);
            SetCompany(transform.FindChild("Companys/11"), groupFightMsg[11].group);
            SetCompany(transform.FindChild("Companys/12"), groupFightMsg[12].group);
            SetCompany(transform.FindChild("Companys/13"), groupFightMsg[13].group);

            // The level 3 fight decides which of slots 3 and 4 won. The winner's id is group1_id
            // when group1_is_win is 1, else group2_id, and the BG piece numbered for the other
            // slot is hidden.
            var thisGroup = groupFight.FirstOrDefault(c => c.fight_level == 3);
            if(thisGroup.group1_is_win == 1)
            {
                if (groupFightMsg[3].group.group_id == thisGroup.group1_id)
                {
                    transform.FindChild("BG/4").gameObject.SetActive(false);
                }
                if (groupFightMsg[4].group.group_id == thisGroup.group1_id)
                {
                    transform.FindChild("BG/3").gameObject.SetActive(false);
                }
            }
            else
            {
                if (groupFightMsg[3].group.group_id == thisGroup.group2_id)
                {
                    transform.FindChild("BG/4").gameObject.SetActive(false);
                }
                if (groupFightMsg[4].group.group_id == thisGroup.group2_id)
                {
                    transform.FindChild("BG/3").gameObject.SetActive(false);
                }
            }
        }
	}

    [CommandID((int)ClinetCommandNum.WarGetGroupFightID)]
    [MethodType(MethodTypeEnum.Response)]
    public void GetGroupPlayerFight(Group_Player_Fight[] retValue)
    {
        // Registered in Start by name; a null response leaves this panel open.
        if(retValue != null)
        {
            SceneControl.WarLookPanel.GetComponent<WarLookController>().SetFight(retValue);
            SceneControl.WarLookPanel.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    //对战图之内
    private void Close()
    {
        this.gameObject.SetActive(false);
    }

    private void SetCompany(Transform Company,Base_Group group)
    {
        Company.FindChild("Name").GetComponent<UILabel>().text = group.group_name;
        Company.FindChild("Sprite").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/" + group.group_altas, typeof(UIAtlas)) as UIAtlas;
        Company.FindChild("Sprite").GetComponent<UISprite>().spriteName = group.group_sprite;
        Company.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
    }

    private void LookFight(GameObject gameObject)
    {
        // The clicked object's name is a slot index n, and the wanted fight is between the groups
        // in slots n and n+1 in either order; for a button named 2 that is slots 2 and 3.
        var fight = groupFight.FirstOrDefault(
            c =>
            (c.group1_id == groupFightMsg[int.Parse(gameObject.name)].group.group_id && c.group2_id == groupFightMsg[int.Parse(gameObject.name) + 1].group.group_id) ||
            (c.group2_id == groupFightMsg[int.Parse(gameObject.name)].group.group_id && c.group1_id == groupFightMsg[int.Parse(gameObject.name) + 1].group.group_id));
        Env.TheU3DClient.BeginInvokeServiceService((int)ClinetCommandNum.WarGetGroupFightID,
            new object[] {fight.fight_id});
    }

    #region Map相关
    /// <summary>
    /// Roots the tree at the winner of the first NoviceGaming fight and lets DoSort add the levels
    /// below it. The nodes are then returned breadth first without the root. Returns null when
    /// there is no NoviceGaming fight.
    /// </summary>
    public List<Group_Fight_Msg> ReMap(Group_Fight[] group_fight)
    {
         group_fight.OrderByDescending(c => c.fight_id);
         Group_Fight_Map finalMap = new Group_Fight_Map();
         var firstGroupFight = group_fight.Where(c => c.fight_level == (int)GroupFightLevelType.NoviceGaming).FirstOrDefault();
         if (firstGroupFight == null)
             return null;
         if (firstGroupFight.group1_is_win == 1)
         {
             finalMap.cur_Group.group = GameFileData.BaseData.baseGroups.Where(c => c.group_id == firstGroupFight.group1_id).FirstOrDefault();
             finalMap.cur_Group.type = FightResultType.WIN;
         }
         else
         {
             finalMap.cur_Group.group = GameFileData.BaseData.baseGroups.Where(c => c.group_id == firstGroupFight.group2_id).FirstOrDefault();
             finalMap.cur_Group.type = FightResultType.WIN;
         }
         DoSort(group_fight, finalMap, (int)GroupFightLevelType.NoviceGaming);
         List<Group_Fight_Msg> group_maps = MapToArray(finalMap);
         return group_maps;
    }

    /// <summary>
    /// Finds the fight at fight_level that this node's group took part in and hangs its winner and
    /// loser below the node, then repeats one level lower for both children. It stops on a null
    /// node, on a level below Final, or when no such fight exists. The right child is passed
    /// isChange = true, so its children go loser left, winner right, mirroring the left side.
    /// </summary>
    public void DoSort(Group_Fight[] group_fight, Group_Fight_Map group_fight_map,int fight_level,bool isChange = false)
    {
        if (group_fight_map == null || fight_level < (int)GroupFightLevelType.Final)
            return;
        var cur_group_fight = group_fight.FirstOrDefault(c=>(c.group1_id == group_fight_map.cur_Group.group.group_id || c.group2_id == group_fight_map.cur_Group.group.group_id) && c.fight_level == fight_level);
        if (cur_group_fight == null)
            return;
        if (cur_group_fight.group1_is_win == 1)
        {
            AddLeaf(cur_group_fight.group1_id, cur_group_fight.group2_id, group_fight_map,isChange);
            DoSort(group_fight, group_fight_map.left_Group_Map, fight_level - 1);
            DoSort(group_fight, group_fight_map.right_Group_Map, fight_level - 1,true);
        }
        else
        {
            AddLeaf(cur_group_fight.group2_id, cur_group_fight.group1_id, group_fight_map,isChange);
            DoSort(group_fight, group_fight_map.left_Group_Map, fight_level - 1);
            DoSort(group_fight, group_fight_map.right_Group_Map, fight_level - 1, true); 
        }
    }

    /// <summary>
    /// Creates a winner node and a loser node, each looked up by group id in base data. Without
    /// isChange the winner goes left; with it the loser goes left.
    /// </summary>
    public void AddLeaf(int win_group_id, int lose_group_id, Group_Fight_Map group_fight_map,bool isChange)
    {
        Group_Fight_Map win_group_fight = new Group_Fight_Map();
        win_group_fight.cur_Group.group = GameFileData.BaseData.baseGroups.FirstOrDefault(c => c.group_id == win_group_id);
        win_group_fight.cur_Group.type = FightResultType.WIN;
        Group_Fight_Map lose_group_fight = new Group_Fight_Map();
        lose_group_fight.cur_Group.group = GameFileData.BaseData.baseGroups.FirstOrDefault(c => c.group_id == lose_group_id);
        lose_group_fight.cur_Group.type = FightResultType.LOSE;
        if (isChange)
        {
            group_fight_map.left_Group_Map = lose_group_fight.cur_Group == null ? null : lose_group_fight;
            group_fight_map.right_Group_Map = win_group_fight.cur_Group == null ? null : win_group_fight;
        }
        else
        {
            group_fight_map.left_Group_Map = win_group_fight.cur_Group == null ? null : win_group_fight;
            group_fight_map.right_Group_Map = lose_group_fight.cur_Group == null ? null : lose_group_fight;
        }
    }

    /// <summary>
    /// Starts from the root's two children. The root's group is the winner of that same first fight
    /// and so is also the left child, which means it is not repeated. In a complete bracket the
    /// list holds the top pair first, then the next four, then eight.
    /// </summary>
    public List<Group_Fight_Msg> MapToArray(Group_Fight_Map group_fight_map)
    {
        List<Group_Fight_Msg> group_map_list = new List<Group_Fight_Msg>();
        Queue<Group_Fight_Map> queueMap = new Queue<Group_Fight_Map>();
        queueMap.Enqueue(group_fight_map.left_Group_Map);
        queueMap.Enqueue(group_fight_map.right_Group_Map);
        TraversalMap(queueMap, group_map_list);
        return group_map_list;
    }

    /// <summary>
    /// A breadth-first walk written as recursion. Each call takes one node from the queue, appends
    /// its cur_Group and queues its non-null children, so the depth grows with the node count, 14
    /// for a complete bracket.
    /// </summary>
    public void TraversalMap(Queue<Group_Fight_Map> queue, List<Group_Fight_Msg> group_map_list)
    {
        if (queue.Count <= 0)
            return;
        Group_Fight_Map node = queue.Dequeue();
        group_map_list.Add(node.cur_Group);
        if (node.left_Group_Map != null)
        {
            queue.Enqueue(node.left_Group_Map);
        }
        if (node.right_Group_Map != null)
        {
            queue.Enqueue(node.right_Group_Map);
        }
        TraversalMap(queue, group_map_list);
    }
    #endregion
}
