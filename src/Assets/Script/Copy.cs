//
// Copy.cs
// 副本脚本
//

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameDataType = Client.GameDataType;

// 包含在基础副本中的问答的描述和答案
public class CopyQuestionControl : MonoBehaviour
{
    // 当前显示的问题
    [HideInInspector]
    public Base_Question baseQuestion;
    // 问题描述
    public UILabel question;
    // 该问答的所有可能选项
    public UICheckbox[] checks;
    // 该问答中的确认按钮
    public UIImageButton btn;
    // 关闭时通知副本表格
    public CopyGridControl copyGrid;
    /// <summary>
    /// When enabled without a question, the panel hides itself. Otherwise the four answers are
    /// gathered, empty ones dropped, and each checkbox takes a random remaining answer, which is
    /// then removed so none repeats. Once the answers run out, the remaining checkboxes are hidden.
    /// For example, with three non-empty answers and four checkboxes, the first three show the
    /// answers in shuffled order and the fourth is hidden.
    /// </summary>
    void OnEnable()
    {
        if (baseQuestion == null)
        {
            gameObject.SetActive(false);
            return;
        }
        question.text = baseQuestion.question;
        List<string> questionInfo = new List<string>();
        questionInfo.Add(baseQuestion.answer1);
        questionInfo.Add(baseQuestion.answer2);
        questionInfo.Add(baseQuestion.answer3);
        questionInfo.Add(baseQuestion.answer4);
        questionInfo.RemoveAll(c => string.IsNullOrEmpty(c));
        for (int i = 0; i < checks.Length; i++)
        {
            // optionCanBeNone is briefly allowed so the checkbox accepts being unchecked, then
            // restored so a selection made later cannot be cleared to none.
            checks[i].optionCanBeNone = true;
            checks[i].isChecked = false;
            checks[i].checkSprite.alpha = 0;
            checks[i].optionCanBeNone = false;
            if (questionInfo.Count <= 0)
            {
                // 关卡配置的问答少于 4 个，则多余的就关闭
                checks[i].gameObject.SetActive(false);
            }
            else
            {
                checks[i].gameObject.SetActive(true);
                // Next(count) returns an index from 0 to count-1, so it always points into the
                // shrinking list.
                int num = Env.Rnd.Next(questionInfo.Count);
                checks[i].transform.FindChild("Label").GetComponent<UILabel>().text = questionInfo[num];
                questionInfo.RemoveAt(num);
            }
        }
        // Confirm stays disabled until OnBtn sees a click on one of the options.
        btn.isEnabled = false;
    }
    /// <summary>
    /// Runs however the panel closes (confirm, cancel or an outside SetActive), so the grid's
    /// isInvoking flag is reset on every path.
    /// </summary>
    void OnDisable()
    {
        copyGrid.isInvoking = false;
    }
    // 选项回应
    void OnBtn(GameObject go)
    {
        // Btn1 confirms, Btn2 cancels, and any other clicked object is one of the answer options.
        if (go.name == "Btn1")
        {
            // 发送问答
            UICheckbox check = checks.FirstOrDefault(c => c.isChecked);
            // The chosen answer's label text is sent with service 107, not its position, so the
            // random shuffle in OnEnable does not change what is submitted.
            Env.TheU3DClient.BeginInvokeServiceService(107, check.transform.FindChild("Label").GetComponent<UILabel>().text);
            gameObject.SetActive(false);
            // Cleared after hiding, so a later enable without a new question hides the panel again
            // through the null check in OnEnable.
            baseQuestion = null;
        }
        else if (go.name == "Btn2")
        {
            gameObject.SetActive(false);
            baseQuestion = null;
        }
        else
        {
            // Clicking an option is what makes the confirm button usable.
            btn.isEnabled = true;
        }
    }
}

// 副本地图每一格是由很多元素构成
public class NextItemControl : MonoBehaviour
{
    // 当前操作格的类型
    [HideInInspector]
    public Base_Copy_Sort baseSort;
    // 上一操作格的类型
    [HideInInspector]
    public Base_Copy_Sort lastSort;
    /// <summary>
    /// The reveal sequence runs once, when the cell is first created.
    /// </summary>
    void Start()
    {
        StartCoroutine(PlayEffect());
    }
    // 该表格的加载过程
    // 每个表格包含两个部分，地块(Ground)和物体(Object)
    // 物体可以为怪物、奖励物品或者一些功能符号
    IEnumerator PlayEffect()
    {
        // 该副本类型 1 级地块
        Transform step = transform.FindChild("1");
        // Overlay drawn over the base tile when the cell's sort_floor is zero or more.
        Transform wu = transform.FindChild("wu");
        // 该副本类型 2 级地块
        Transform node = transform.FindChild("2");
        // 该副本类型 3 级地块
        Transform effect1 = transform.FindChild("effect1");
        // effect2 is a second burst that is played only for monster cells.
        Transform effect2 = transform.FindChild("effect2");
        // Waits 0.3 s, then shows the floor; waits 0.4 s, then shows the directional tile and
        // effect1; waits 0.4 s, then shows the cell content. The collider is enabled last.
        yield return new WaitForSeconds(0.3f);
        // This writes into the shared static baseCopy, so every later cell and reader also sees
        // the clamped value 1.
        if (CopyGridControl.baseCopy.copy_floor_type < 1)
        {
            CopyGridControl.baseCopy.copy_floor_type = 1;
        }
        // 初始化该副本类型的 1 级地块
        step.GetComponent<UISprite>().spriteName = "floor" + CopyGridControl.baseCopy.copy_floor_type + "-1";
        step.GetComponent<UISprite>().MakePixelPerfect();
        step.gameObject.SetActive(true);
        step.GetComponent<UITweener>().Reset();
        step.GetComponent<UITweener>().enabled = true;
        // A negative sort_floor leaves the overlay hidden. A value of 2, for example, selects
        // sprite "wu2".
        if (baseSort.sort_floor >= 0)
        {
            wu.GetComponent<UISprite>().spriteName = "wu" + baseSort.sort_floor;
            wu.GetComponent<UISprite>().MakePixelPerfect();
            wu.gameObject.SetActive(true);
            wu.GetComponent<UITweener>().Reset();
            wu.GetComponent<UITweener>().enabled = true;
        }
        yield return new WaitForSeconds(0.4f);
        // 根据当前地图格和之前执行过的地图格确定表格方向
        // 当前地图格的 x 坐标比上一个地图格的 x 坐标大 1，表明当前格在上一格的下方
        if (lastSort.pos_x + 1 == baseSort.pos_x)
        {
            // 当前地图格的 y 坐标比上一个地图格的 y 坐标大 1
            if (lastSort.pos_y + 1 == baseSort.pos_y)
            {
                // Floor types 6, 7 and 9 use a slightly different offset, (-110, ±70) instead of
                // (-120, ±66). The sign of y follows whether pos_y grew or shrank.
                if (CopyGridControl.baseCopy.copy_floor_type == 6 || CopyGridControl.baseCopy.copy_floor_type == 7 || CopyGridControl.baseCopy.copy_floor_type == 9)
                {
                    node.localPosition = new Vector3(-110, -70, node.localPosition.z);
                }
                else
                {
                    node.localPosition = new Vector3(-120, -66, node.localPosition.z);
                }
                // For a step of +1 in x, a y step of +1 uses frames "-2" and a y step of -1 uses
                // "-3". For a step of -1 in x the pairing is reversed. For example, type 4 with
                // x+1 and y+1 gives "floor4-2".
                node.GetComponent<UISpriteAnimation>().namePrefix = "floor" + CopyGridControl.baseCopy.copy_floor_type + "-2";
            }
            // 当前地图格的 y 坐标比上一个地图格的 y 坐标小 1
            else if (lastSort.pos_y - 1 == baseSort.pos_y)
            {
                if (CopyGridControl.baseCopy.copy_floor_type == 6 || CopyGridControl.baseCopy.copy_floor_type == 7 || CopyGridControl.baseCopy.copy_floor_type == 9)
                {
                    node.localPosition = new Vector3(-110, 70, node.localPosition.z);
                }
                else
                {
                    node.localPosition = new Vector3(-120, 66, node.localPosition.z);
                }
                node.GetComponent<UISpriteAnimation>().namePrefix = "floor" + CopyGridControl.baseCopy.copy_floor_type + "-3";
            }
            // The icon is mirrored around Y when moving to a larger x, and is reset to face the
            // default way when moving to a smaller x.
            transform.FindChild("Icon").localEulerAngles = new Vector3(0, 180, 0);
        }
        // 当前地图格的 x 坐标比上一个地图格的 x 坐标小 1，表明当前格在上一格的上方
        else if (lastSort.pos_x - 1 == baseSort.pos_x)
        {
            // 当前地图格的 y 坐标比上一个地图格的 y 坐标大 1
            if (lastSort.pos_y + 1 == baseSort.pos_y)
            {
                node.GetComponent<UISpriteAnimation>().namePrefix = "floor" + CopyGridControl.baseCopy.copy_floor_type + "-3";
            }
            // 当前地图格的 y 坐标比上一个地图格的 y 坐标小 1
            else if (lastSort.pos_y - 1 == baseSort.pos_y)
            {
                node.GetComponent<UISpriteAnimation>().namePrefix = "floor" + CopyGridControl.baseCopy.copy_floor_type + "-2";
            }
            transform.FindChild("Icon").localEulerAngles = Vector3.zero;
        }
        // Reset restarts the frame sequence so the tile plays from its first frame with the prefix
        // just chosen.
        node.GetComponent<UISpriteAnimation>().Reset();
        node.gameObject.SetActive(true);
        // 执行 3 级地块的动作(从无到有的动态效果)
        effect1.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        // 类型为 怪物 战斗
        if (baseSort.sort_type == 0 || baseSort.sort_type == 1)
        {
            effect2.gameObject.SetActive(true);
            effect2.GetComponent<UISpriteAnimation>().Reset();
            yield return new WaitForSeconds(0.3f);
            effect1.gameObject.SetActive(false);
            // Types 0 and 1 take the monster id from sort_value. The monster's name label and its
            // "daiji" looping animation come from that record.
            Base_Monster baseMonster = Client.GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == baseSort.sort_value);
            transform.FindChild("Icon").GetComponent<UISpriteAnimation>().enabled = true;
            CommonMethod.SetAnimation(AnimationType.Monster, baseMonster.monster_id, transform.FindChild("Icon").GetComponent<UISpriteAnimation>(), "daiji", -1, true);
            transform.FindChild("Icon").gameObject.SetActive(true);
            transform.FindChild("Name").GetComponent<UILabel>().text = baseMonster.monster_name;
            transform.FindChild("Name").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.4f);
            effect2.gameObject.SetActive(false);
        }
        // 类型为 宝箱
        else if (baseSort.sort_type == 2)
        {
            UISprite icon = transform.FindChild("Icon").GetComponent<UISprite>();
            icon.GetComponent<UISpriteAnimation>().enabled = false;
            // A box cell shows a static sprite, so the icon's animation is switched off first.
            CommonMethod.SetSprite(GameDataType.Box, 0, icon, -1, null);
            icon.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            effect1.gameObject.SetActive(false);
        }
        // 4 为 神秘对话
        else if (baseSort.sort_type == 4)
        {
            UISpriteAnimation ani = transform.FindChild("Icon").GetComponent<UISpriteAnimation>();
            // The icon's atlas is replaced by CopyAtlas2, loaded from Resources, and it plays the
            // "QM" frames at 5 frames per second without mirroring.
            ani.mSprite.atlas = Resources.Load<UIAtlas>("Copy/CopyAtlas2");
            ani.namePrefix = "QM";
            ani.framesPerSecond = 5;
            ani.transform.localEulerAngles = Vector3.zero;
            ani.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            effect1.gameObject.SetActive(false);
        }
        else
        {
            // Any other type, including 3, only waits and then removes the appearing effect,
            // leaving the cell without content.
            yield return new WaitForSeconds(0.3f);
            effect1.gameObject.SetActive(false);
        }
        // The collider is turned on only after the whole sequence, so the cell cannot be clicked
        // while it is still appearing.
        transform.collider.enabled = true;
    }
}

// 发送副本扫荡等消息
// 使用按钮发送消息时提示框会关闭
public class SaoDangControl : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the panel is enabled. OnEnable hides the panel while it is null, and
    /// OnDisable clears it again.
    /// </summary>
    [HideInInspector]
    public Base_Copy baseCopy;
    // 当前副本剩余扫荡次数
    private int sweepCount;
    /// <summary>
    /// Fills the sweep panel from static tables and the role's state: the cost label, the remaining
    /// sweeps, up to five monster heads and up to five reward icons.
    /// </summary>
    void OnEnable()
    {
        if (baseCopy == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // 副本描述
        transform.Find("Others/Name").GetComponent<UILabel>().text = baseCopy.introduction;
        // 扫荡一次所需的贝里
        transform.Find("Others/Num1").GetComponent<UILabel>().text = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 31040).base_value;
        // 最大扫荡次数
        int count = Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.base_type == 29017 && c.vip_level == Client.GameRoleData.RoleData.roleInfo.role_vip).total_count;
        // 剩余扫荡次数
        sweepCount = count - Client.GameRoleData.RoleData.roleCopyLogs.FirstOrDefault(c => c.group_id == baseCopy.group_id && c.copy_id == baseCopy.copy_id).sweep_count;
        transform.Find("Others/Num2").GetComponent<UILabel>().text = sweepCount.ToString();
        // 从基础副本站点表中取出当前副本的最后一个站点
        Base_Copy_Sort baseSort = Client.GameFileData.BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == baseCopy.group_id && c.copy_id == baseCopy.copy_id && c.sort_is_end == 1);
        // 获取本关卡所有怪物
        string[] monsterIdArr = baseSort.sort_monster.Split(';', ',');
        // 将所有怪物加入 List
        // sort_value 属性中只有一个怪物 id
        // sort_monster 属性中的怪物只是本关卡的小怪
        // 关卡最后一个站点 sort_value 中才是BOSS
        List<int> monsterId = new List<int>();
        // The sort_value monster is added first, so it always takes head slot 0. Contains skips
        // monsters that are already listed.
        monsterId.Add(baseSort.sort_value);
        for (int i = 0; i < monsterIdArr.Length; i += 2)
        {
            if (!monsterId.Contains(int.Parse(monsterIdArr[i])))
            {
                monsterId.Add(int.Parse(monsterIdArr[i]));
            }
        }
        // 奖励物品的数据
        List<Base_Drop> drops = new List<Base_Drop>();
        for (int i = 0; i < monsterId.Count; i++)
        {
            // Only the first five monsters get a head slot, but every monster in the list still
            // adds its drops below.
            if (i < 5)
            {
                transform.FindChild("GuaiWu/" + i).gameObject.SetActive(true);
                CommonMethod.SetSprite(GameDataType.MonsterHead, monsterId[i], transform.FindChild("GuaiWu/" + i + "/Icon").GetComponent<UISprite>(), -1, null);
            }
            // 获取怪物信息
            Base_Monster monster = Client.GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == monsterId[i]);
            // 根据怪物掉落表获取奖励信息
            List<Base_Drop> baseDrops = Client.GameFileData.BaseData.baseDrops.Where(c => c.drop_id == monster.monster_id && c.drop_type == 0 && c.player_profession == GameRoleData.RoleData.roleInfo.role_profession && c.item_type >= 15003 && c.item_type < 15100).ToList();
            drops.AddRange(baseDrops);
        }
        // Five reward slots are filled from the front of the merged drop list. Slots with no drop
        // are hidden, and drops beyond the fifth are not shown.
        for (int i = 0; i < 5; i++)
        {
            if (i < drops.Count)
            {
                transform.FindChild("JiangLi/" + i).gameObject.SetActive(true);
                CommonMethod.SetSprite(GameDataType.ITEM_MATERIAL, drops[i].item_id, transform.FindChild("JiangLi/" + i + "/Icon").GetComponent<UISprite>(), -1, null);
            }
            else
            {
                transform.FindChild("JiangLi/" + i).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Clearing the copy forces the caller to assign a new one before reopening.
    /// </summary>
    void OnDisable()
    {
        baseCopy = null;
    }
    /// <summary>
    ///     Btn1 单次扫荡
    ///     Btn2 十次扫荡
    ///     Btn3 立即通关
    ///     Btn4 退出
    /// </summary>
    /// <param name="go"></param>
    void OnBtnClick(GameObject go)
    {
        // With no sweeps left, a confirmation showing the cost from entry 31062 is opened, and the
        // request is sent only if the player accepts. Otherwise service 119 is sent at once.
        if (go.name == "Btn1")
        {
            if (sweepCount < 1)
            {
                string msg = "次数不足，是否花费" + GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 31062).base_value + "元宝扫荡";
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(msg, SendMessageCopySweepOneTimes, true);
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService(119, baseCopy.group_id, baseCopy.copy_id);
                gameObject.SetActive(false);
            }
        }
        else if (go.name == "Btn2")
        {
            // Fewer than ten remaining sweeps triggers the confirmation, priced at ten times entry
            // 31062. For example, a base value of 5 shows 50.
            if (sweepCount < 10)
            {
                string msg = "是否花费" + (int.Parse(GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 31062).base_value) * 10) + "元宝扫荡";
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(msg, SendMessageCopySweepTenTimes, true);
            }
            else
            {
                Env.TheU3DClient.BeginInvokeServiceService(118, baseCopy.group_id, baseCopy.copy_id);
                gameObject.SetActive(false);
            }
        }
        else if (go.name == "Btn3")
        {
            // Btn3 sends service 44 with no count or cost check and closes the panel.
            Env.TheU3DClient.BeginInvokeServiceService(44, baseCopy.group_id, baseCopy.copy_id);
            gameObject.SetActive(false);
        }
        else if (go.name == "Btn4")
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Confirmation callbacks send the same requests as the direct branches, then close the panel.
    /// </summary>
    void SendMessageCopySweepOneTimes()
    {
        Env.TheU3DClient.BeginInvokeServiceService(119, baseCopy.group_id, baseCopy.copy_id);
        gameObject.SetActive(false);
    }
    void SendMessageCopySweepTenTimes()
    {
        Env.TheU3DClient.BeginInvokeServiceService(118, baseCopy.group_id, baseCopy.copy_id);
        gameObject.SetActive(false);
    }
}

// 扫荡界面的多次奖励显示
public class SaoDangJiangLi : MonoBehaviour
{
    /// <summary>
    /// One reward list per battle. Entry 0 fills the template row, and each later entry fills a
    /// cloned row.
    /// </summary>
    public List<List<ItemValue>> itemValues;
    /// <summary>
    /// Optional extra rewards shown in a final row below the battles.
    /// </summary>
    public List<ItemValue> extraValue;
    public Transform tfItem;
    public Transform tfExtra;
    public Transform grid;
    /// <summary>
    /// Builds a vertical list of battle rows, then starts scrolling through them. Clones are placed
    /// 175 units apart, starting 13 above that step. For example, i = 1 sits at y = -162 and i = 2
    /// at y = -337.
    /// </summary>
    void OnEnable()
    {
        if (itemValues == null)
        {
            gameObject.SetActive(false);
            return;
        }
        for (int i = 1; i < itemValues.Count; i++)
        {
            Transform tfClone = Instantiate(tfItem) as Transform;
            tfClone.parent = tfItem.parent;
            tfClone.localScale = tfItem.localScale;
            tfClone.localPosition = new Vector3(0, -175 * i + 13, -5);
            // The title uses i + 1, so the first clone reads as battle two. The template row's own
            // title is left as authored.
            tfClone.FindChild("Title").GetComponent<UILabel>().text = "第" + switchNum(i + 1) + "战";
            SetItemValue(tfClone, itemValues[i]);
        }
        SetItemValue(tfItem, itemValues[0]);
        // The extra row goes below the last battle row. With three battles, for example, -175 × 3
        // + 45 = -480.
        tfExtra.localPosition = new Vector3(0, -175 * itemValues.Count + 45, -5);
        tfExtra.gameObject.SetActive(true);
        if (extraValue != null)
        {
            SetItemValue(tfExtra, extraValue);
        }
        StartCoroutine(PlayEffect());
    }
    /// <summary>
    /// Undoes OnEnable so the panel can be reused. Coroutines are stopped, clones are destroyed,
    /// the template and extra rows have their five slots emptied, and the scroll position, clip
    /// window and data are reset.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        foreach (Transform child in grid)
        {
            if (child != tfItem && child != tfExtra)
            {
                Destroy(child.gameObject);
            }
            else
            {
                child.FindChild("0/Icon").GetComponent<UISprite>().atlas = null;
                child.FindChild("1/Icon").GetComponent<UISprite>().atlas = null;
                child.FindChild("2/Icon").GetComponent<UISprite>().atlas = null;
                child.FindChild("3/Icon").GetComponent<UISprite>().atlas = null;
                child.FindChild("4/Icon").GetComponent<UISprite>().atlas = null;
                child.FindChild("0/Label").GetComponent<UILabel>().text = string.Empty;
                child.FindChild("1/Label").GetComponent<UILabel>().text = string.Empty;
                child.FindChild("2/Label").GetComponent<UILabel>().text = string.Empty;
                child.FindChild("3/Label").GetComponent<UILabel>().text = string.Empty;
                child.FindChild("4/Label").GetComponent<UILabel>().text = string.Empty;
            }
        }
        grid.transform.localPosition = Vector3.zero;
        // These values match the clip window that PlayEffect starts from before it shifts it.
        grid.GetComponent<UIPanel>().clipRange = new Vector4(0, -24, 500, 310);
        itemValues = null;
        extraValue = null;
    }
    /// <summary>
    /// Sets the Exp and Money labels from types 14004 and 14001, showing 0 when a type is absent
    /// and skipping rows without such a label. Items of types 15001 to 15115 then fill the numbered
    /// slots in list order.
    /// </summary>
    void SetItemValue(Transform tf, List<ItemValue> mItemValue)
    {
        Transform tfClone = tf.FindChild("Exp");
        ItemValue temp = mItemValue.Find(c => c.nType == 14004);
        if (tfClone != null && temp == null)
        {
            tfClone.GetComponent<UILabel>().text = "经验：" + 0;
        }
        else if (tfClone != null)
        {
            tfClone.GetComponent<UILabel>().text = "经验：" + temp.nValue;
        }
        tfClone = tf.FindChild("Money");
        temp = mItemValue.Find(c => c.nType == 14001);
        if (tfClone != null && temp == null)
        {
            tfClone.GetComponent<UILabel>().text = "金币：" + 0;
        }
        else if (tfClone != null)
        {
            tfClone.GetComponent<UILabel>().text = "金币：" + temp.nValue;
        }
        int i = 0;
        foreach (var item in mItemValue)
        {
            // 碎片类型
            if (item.nType >= 15001 && item.nType <= 15115)
            {
                CommonMethod.SetSprite((GameDataType)item.nType, item.nItemID, tf.FindChild(i + "/Icon").GetComponent<UISprite>(), -1, null);
                tf.FindChild(i + "/Label").GetComponent<UILabel>().text = item.nValue.ToString();
                tf.FindChild(i.ToString()).gameObject.SetActive(true);
                // The slot index only advances on a matching item, so non-item entries leave no
                // gaps.
                i++;
            }
        }
    }
    /// <summary>
    /// For each further battle, waits half a second and then slides the grid up to y = 175 × i at
    /// 600 units per second. The clip window is shifted by the same amount so the visible area
    /// stays fixed on screen. After i = 1, for example, y = 175 and the clip y is -199.
    /// </summary>
    IEnumerator PlayEffect()
    {
        for (int i = 1; i < itemValues.Count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            while (grid.transform.localPosition.y < 175 * i)
            {
                grid.transform.localPosition = Vector3.MoveTowards(grid.transform.localPosition, new Vector3(0, 175 * i, -5), Time.deltaTime * 600);
                grid.GetComponent<UIPanel>().clipRange = new Vector4(0, -24 - grid.transform.localPosition.y, 500, 310);
                yield return new WaitForEndOfFrame();
            }
        }
    }
    // 一、二、三、四、五、六、七、八、九、十、零
    public static string switchNum(int num)
    {
        // Numbers 1 to 10 give their numeral, and anything else gives 零, so an eleventh battle
        // would be titled with 零.
        switch (num)
        {
            case 1:
                return "一";
            case 2:
                return "二";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            case 6:
                return "六";
            case 7:
                return "七";
            case 8:
                return "八";
            case 9:
                return "九";
            case 10:
                return "十";
            default:
                return "零";
        }
    }
    /// <summary>
    /// Every button on this panel simply closes it, which runs the cleanup in OnDisable.
    /// </summary>
    public void OnBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}

public class Walk : MonoBehaviour
{
    /// <summary>
    /// The state entered once a fade-out ends. With the default of 2 the walker turns back along
    /// the path; setting it to 4 makes it jump back to the first point instead.
    /// </summary>
    public int State2 = 2;

    /// <summary>
    /// Direction of travel through WalkPlace, +1 forward or -1 backward. It is flipped in state 2.
    /// </summary>
    private int add = 1;
    public bool colorBool = true;
    /// <summary>
    /// States: 0 walking, 1 fading out, 2 reversing, 3 fading in, 4 resetting to the start, and -1
    /// idle while Wait runs.
    /// </summary>
    private int State = 0;
    public int sp = 0;
    /// <summary>
    /// Index of the waypoint currently targeted. It becomes WalkPlace.Length or -1 when an end is
    /// passed.
    /// </summary>
    private int Pos = 0;
    /// <summary>
    /// When set, it is swapped with the sprite's current atlas at each reversal, so alternate legs
    /// use alternate atlases.
    /// </summary>
    public UIAtlas uIAtlas;
    private UIAtlas tempUIAtlas;
    public float WaitTime;
    /// <summary>
    /// Target colour for fades, keeping the sprite's RGB and setting alpha to 0 or 1.
    /// </summary>
    private Vector4 Color;

    /// <summary>
    /// WalkScale and WalkEulerAngles are indexed by the same Pos, so any non-empty one needs at
    /// least as many entries as WalkPlace.
    /// </summary>
    public Vector3[] WalkPlace;
    public Vector3[] WalkScale;
    public int scaleSp;

    public Vector3[] WalkEulerAngles;
    public int eulerAnglesSp;
    void Update()
    {
        if (State == 0)
        {
            // Pos has run past either end of the path, so walking stops and the fade-out begins.
            if (Pos == WalkPlace.Length || Pos == -1)
            {
                State = 1;
            }
            else if (transform.localPosition != WalkPlace[Pos])
            {
                // Position, scale and angles move at sp, scaleSp and eulerAnglesSp units per
                // second toward the current waypoint.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, WalkPlace[Pos], Time.deltaTime * sp);
                if (WalkScale.Length > 0)
                {
                    transform.localScale = Vector3.MoveTowards(transform.localScale, WalkScale[Pos], Time.deltaTime * scaleSp);
                }
                if (WalkEulerAngles.Length > 0)
                {
                    transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, WalkEulerAngles[Pos], Time.deltaTime * eulerAnglesSp);
                }
            }
            else
            {
                // Only advances once the exact waypoint is reached, which MoveTowards guarantees
                // after enough frames.
                Pos += add;
            }
        }
        if (State == 1)
        {
            if (colorBool)
            {
                Color = new Vector4(transform.GetComponent<UISprite>().color.r, transform.GetComponent<UISprite>().color.g, transform.GetComponent<UISprite>().color.b, 0);
                if (transform.GetComponent<UISprite>().color.a != 0)
                {
                    // Alpha drops by about one per second, so a full fade takes roughly a second.
                    // MoveTowards lands exactly on 0, which lets the equality check below end it.
                    transform.GetComponent<UISprite>().color = Vector4.MoveTowards(transform.GetComponent<UISprite>().color, Color, Time.deltaTime * 1);
                }
                if (transform.GetComponent<UISprite>().color.a == 0)
                {
                    State = State2;
                }
            }
            else
            {
                State = State2;
            }
        }
        else if (State == 2)
        {
            // Flipping and stepping brings Pos back into range. For example, ending forward at Pos
            // = Length gives add = -1 and Pos = Length - 1, the point just reached, so the next
            // frame steps on to Length - 2.
            add = -add;
            Pos += add;
            if (uIAtlas != null)
            {
                tempUIAtlas = transform.GetComponent<UISprite>().atlas;
                transform.GetComponent<UISprite>().atlas = uIAtlas;
                uIAtlas = tempUIAtlas;
                transform.GetComponent<UISpriteAnimation>().Reset();
            }
            // State -1 matches no branch, so Update does nothing until Wait switches to fade-in.
            State = -1;
            StartCoroutine(Wait(WaitTime));
        }
        else if (State == 3)
        {
            if (colorBool)
            {
                Color = new Vector4(transform.GetComponent<UISprite>().color.r, transform.GetComponent<UISprite>().color.g, transform.GetComponent<UISprite>().color.b, 1);
                if (transform.GetComponent<UISprite>().color.a != 1)
                {
                    transform.GetComponent<UISprite>().color = Vector4.MoveTowards(transform.GetComponent<UISprite>().color, Color, Time.deltaTime * 1);
                }
                if (transform.GetComponent<UISprite>().color.a == 1)
                {
                    State = 0;
                }
            }
            else
            {
                State = 0;
            }
        }
        else if (State == 4)
        {
            // Snaps straight back to the first waypoint, scale and angle. add is left unchanged,
            // so the walk runs in the same direction again.
            Pos = 0;
            transform.localPosition = WalkPlace[0];
            if (WalkScale.Length > 0)
            {
                transform.localScale = WalkScale[0];
            }
            if (WalkEulerAngles.Length > 0)
            {
                transform.localEulerAngles = WalkEulerAngles[0];
            }
            State = -1;
            StartCoroutine(Wait(WaitTime));
        }
    }
    /// <summary>
    /// Ends the idle pause by starting the fade-in, which then returns to walking.
    /// </summary>
    IEnumerator Wait(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        State = 3;
    }
}

/// <summary>
/// Each handler sets the facing, and in two cases the frame prefix, when a named animation has
/// finished.
/// </summary>
public class WalkAniHandler : MonoBehaviour
{
    void HandleWomanAni2End()
    {
        transform.localEulerAngles = new Vector3(0, 180, 0);
        GetComponent<UISpriteAnimation>().namePrefix = "A7";
    }
    void HandleWomanAni3End()
    {
        transform.localEulerAngles = Vector3.zero;
    }
    void HandleWomanAni4End()
    {
        transform.localEulerAngles = new Vector3(0, 180, 0);
    }
    void HandleWomanAni5End()
    {
        // Puts the sprite back at a fixed spot facing the default way, with "A6" frames.
        transform.localPosition = new Vector3(50, -230, -1);
        transform.localEulerAngles = Vector3.zero;
        GetComponent<UISpriteAnimation>().namePrefix = "A6";
    }
}
