/*
 * Fills the arena reward list from the reward config, sorted by arena_rank_low. It reuses child
 * rows named by a two-digit index ("00", "01", …) and creates any missing ones from RewardPrefab.
 * Assigning Data on an ArenaRewardObject redraws that row, and rows past the config count get
 * null, which hides them. After the table is repositioned, the intro label takes base_remarks from
 * config row 1003, or empty text if that row is absent.
 */
using UnityEngine;
using System.Linq;
using Client;
public class ArenaRewardController : MonoBehaviour
{
    string str = "{0}。\n天梯排名{1}前的玩家，可获得奖励。";

    public UILabel IntrodeceLabel;
    public GameObject RewardPrefab;
    public Transform List;

    void OnEnable()
    {


        var list = GameFileData.BaseData.baseArenaReward.OrderBy(c => c.arena_rank_low);

        string top = string.Empty;
        int count = 0;


        foreach (var item in list)
        {
            Transform childTrans = List.FindChild(count.ToString("00"));
            if (childTrans == null)
            {
                GameObject obj = GameObject.Instantiate(RewardPrefab) as GameObject;
                // The index name also picks the rank icon in ArenaRewardObject, so the first five
                // rows in sorted order get icons.
                obj.name = count.ToString("00");
                obj.transform.parent = List;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                
                obj.GetComponent<ArenaRewardObject>().Data = item;

            }
            else
            {
                childTrans.GetComponent<ArenaRewardObject>().Data = item;
            }

            top = item.arena_rank_top.ToString();
            count++;
        }

        for (int i = count; i < List.childCount; i++)
        {
            List.FindChild(i.ToString("00")).GetComponent<ArenaRewardObject>().Data = null;
        }
        List.GetComponent<UITable>().Reposition();

        GameServer.Model.Base_Data baseData = GameFileData.BaseData.baseDatas.Where(c => c.base_id == 1003).FirstOrDefault();

        IntrodeceLabel.text = baseData == null ? string.Empty : baseData.base_remarks;


    }
    void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
