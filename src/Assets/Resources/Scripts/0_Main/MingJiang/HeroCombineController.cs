/*
 * Pages through the configured hero combinations one at a time. Opening the panel shows page
 * showNum, and the Left and Right buttons step currPage. Each page fills the hero slots from the
 * combination's baby types and marks it active when the role owns that combination. mInstance
 * points at the panel only while it is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;

/// <summary>
/// 名将组合录：每页一个组合及其名将
/// </summary>
public class HeroCombineController : MonoBehaviour
{
    public static HeroCombineController mInstance = null;
    /// <summary>打开时显示的页(从名将挑战返回时用)</summary>
    public static int showNum = 1;

    public List<HeroObject> heroObjects;
    public UILabel combineName;
    public UILabel combineIntroduce;
    public UILabel labelPage;
    public int currPage = 1;

    void OnEnable()
    {
        mInstance = this;
        UpdateCombine(showNum);
    }

    void OnDisable()
    {
        mInstance = null;
    }

    /// <summary>
    /// 显示第 nPage 个组合；combine_babys 为逗号分隔的宝宝类型
    /// </summary>
    public void UpdateCombine(int nPage)
    {
        Base_Mingjiang_Combine[] combines = GameFileData.BaseData.baseMjCombine;
        // Pages outside 1..count are ignored, so paging past either end keeps the current page:
        // with 5 combinations, Right on page 5 does nothing and the label stays "5/5".
        if (nPage < 1 || nPage > combines.Length)
        {
            return;
        }
        currPage = nPage;
        Base_Mingjiang_Combine combine = combines[nPage - 1];
        bool isActive = GameRoleData.RoleData.roleMingjiangCombine.Any(c => c.mj_combine_id == combine.id);
        combineName.text = combine.combine_name + (isActive ? "(已激活)" : string.Empty);
        combineIntroduce.text = combine.introduction;

        string[] babys = combine.combine_babys.Split(',');
        // Slots past the listed types get null; "101,102" fills slots 0 and 1 with the heroes
        // whose baby_type_id is 101 and 102 and clears the rest.
        for (int i = 0; i < heroObjects.Count; i++)
        {
            Base_Mingjiang hero = null;
            if (i < babys.Length)
            {
                hero = GameFileData.BaseData.baseMingjiang.FirstOrDefault(c => c.baby_type_id == int.Parse(babys[i]));
            }
            heroObjects[i].HeroData = hero;
        }
        labelPage.text = currPage + "/" + combines.Length;
    }

    void OnClickPage(GameObject go)
    {
        if (go.name == "Left")
        {
            UpdateCombine(currPage - 1);
        }
        else if (go.name == "Right")
        {
            UpdateCombine(currPage + 1);
        }
    }
}
