/*
 * Shows a reward screen after a camp fight. Start registers GetCampReward, which receives the
 * reward list pushed by the server and stores it in a static field. The list is drawn at once only
 * in the Home scene; otherwise Start draws it when this script next starts. SetCampReward chooses
 * the H or C background from the role's camp side and fills labels according to each entry's
 * reward type.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;
using GameServer.ShareModel;
using GameLib.GameService;

public class CampEndScript : MonoBehaviour {

    /// <summary>
    /// Static, so a list received outside Home is still there for the next instance's Start.
    /// </summary>
    private static List<CampReward> campEndReward;

    // Use this for initialization
    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetCampReward", typeof(List<CampReward>));
        // Null until a list has arrived, in which case nothing is drawn.
        SetCampReward(campEndReward);
    }

     [MethodType(MethodTypeEnum.Update)]
     [CommandID((ushort)CommandEnum.GetCampReward)]
    public void GetCampReward(List<CampReward> campReward) {
        campEndReward = campReward;

        // Outside Home the list is only stored.
        if (Application.loadedLevelName!="Home")
        {
            return;
        }
        SetCampReward(campEndReward);
    }
    private void SetCampReward(List<CampReward> campReward) 
    {
        if (campReward ==null)
            return;
        #region
        transform.Find("End").gameObject.SetActive(true);
        Transform transformContral;
        // Camp side 0 selects the H background and any other value selects C; the Background1 to 3
        // slots below are searched under the chosen one.
        if (CampScript.roleCampFight.camp_side == 0)
        {
            transformContral = transform.Find("End/BG/H");
        }
        else
        {
            transformContral = transform.Find("End/BG/C");
        }
        transformContral.gameObject.SetActive(true);

        Transform objects = transform.Find("End/Object");
        for (int i = 0; i < campReward.Count; i++)
        {

            // Types 1 and 2 share the summary line and differ only in the G or B badge, while
            // types 3, 4 and 5 fill name slots 1, 2 and 3; a later entry of the same type
            // overwrites an earlier one.
            if (campReward[i].nRewardType == 1 || campReward[i].nRewardType == 2)
            {
                objects.Find("Reward0").GetComponent<UILabel>().text =
                       "[ffa200]声望：" + campReward[i].nReputation + "[-] 金币：" +
                        campReward[i].nGold;
            }
            if (campReward[i].nRewardType == 1)
            {
                transform.Find("End/BG/G").gameObject.SetActive(true);
            }
            if (campReward[i].nRewardType == 2)
            {
                transform.Find("End/BG/B").gameObject.SetActive(true);
            }
            else if (campReward[i].nRewardType == 3)
            {
                objects.Find("Name1").GetComponent<UILabel>().text = "" + campReward[i].strName;
                objects.Find("Reward1").GetComponent<UILabel>().text =
                    "奖励：" + "[ffa200]声望：" + campReward[i].nReputation + "[-] [ffffff]金币：" +
                    campReward[i].nGold;
                transformContral.Find("Background1").gameObject.SetActive(true);
            }
            else if (campReward[i].nRewardType == 4)
            {
                objects.Find("Name2").GetComponent<UILabel>().text = "" + campReward[i].strName;
                objects.Find("Reward2").GetComponent<UILabel>().text =
                    "奖励：" + "[ffa200]声望：" + campReward[i].nReputation + "[-] [ffffff]金币：" +
                    campReward[i].nGold;
                transformContral.Find("Background2").gameObject.SetActive(true);
            }
            else if (campReward[i].nRewardType == 5)
            {
                objects.Find("Name3").GetComponent<UILabel>().text = "" + campReward[i].strName;
                objects.Find("Reward3").GetComponent<UILabel>().text =
                    "奖励：" + "[ffa200]声望：" + campReward[i].nReputation + "[-] [ffffff]金币：" +
                    campReward[i].nGold;
                transformContral.Find("Background3").gameObject.SetActive(true);
            }
        }
       #endregion
    }
    void CloseCampEnd()
    {
        // Hiding End here makes the next SetCampReward start from a hidden screen.
        this.gameObject.SetActive(false);
        transform.Find("End").gameObject.SetActive(false);
    }
}
