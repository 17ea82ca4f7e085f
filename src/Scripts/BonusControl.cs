/*
 * Fills the battle result panel each time it is enabled, using BattleControl's static state. isWin
 * names the Centre child to show and selects the extra layout for that outcome. Exp and money
 * rewards count up on labels through coroutines; SW rewards and Armor-range items are cloned from
 * goodsItem into a grid with staggered start frames. Then 1 may show the star row in a copy, 0
 * names the winner and loser, and -1 darkens the header and disables buttons for systems the role
 * hasn't opened.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.Service;


public class BonusControl : MonoBehaviour
{
    /// <summary>
    /// Template cloned for each SW reward and each reward type from Armor up to Ability; each clone
    /// copies its localScale.
    /// </summary>
    public Transform goodsItem;
    /// <summary>
    /// z1 and z2 switch to the z3 and z4 sprites on a -1 result.
    /// </summary>
    public UISprite z1;
    public UISprite z2;

    void OnEnable()
    {
        // The child is looked up by isWin's value as its name, e.g. Centre/1 on a win.
        transform.FindChild("Centre/" + BattleControl.isWin).gameObject.SetActive(true);
        if (BattleControl.battleBonus != null && BattleControl.battleBonus.Count > 0)
        {
            transform.FindChild("Centre/ExpMoney").gameObject.SetActive(true);
            transform.FindChild("Centre/Goods").gameObject.SetActive(true);

            int goodsCount = 0;
            foreach (ItemValue mItemValue in BattleControl.battleBonus)
            {
                if (mItemValue.nType == (int)ItemType.Exp)
                {
                    StartCoroutine(ExpEffect(mItemValue.nValue));
                }
                else if (mItemValue.nType == (int)ItemType.Money)
                {
                    StartCoroutine(MoneyEffect(mItemValue.nValue));
                }
                else if (mItemValue.nType == (int)ItemType.SW)
                {
                    // SW rewards get a fixed sucai1 icon instead of an icon looked up by item ID.
                    Transform item = Instantiate(goodsItem) as Transform;
                    item.parent = transform.FindChild("Centre/Goods/Items");
                    item.localPosition = Vector3.zero;
                    item.localScale = goodsItem.localScale;
                    item.GetComponent<JewelItemControl>().ItemData.SetItemSprite(GameDataType.Null, 0);
                    item.FindChild("Icon").GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Common/Atlases/sucai1");
                    item.FindChild("Icon").GetComponent<UISprite>().spriteName = "_0017_shengwang";
                    item.FindChild("Icon").localScale = new Vector3(67, 70, 1);
                    item.GetComponent<JewelItemControl>().ItemData.ItemNum = mItemValue.nValue;
                    // Adding the reward's position to the first frame gives each item a later
                    // start, so they appear one after another.
                    item.GetComponent<SimpleAnimationControl>().frames[0] += goodsCount;
                    item.gameObject.SetActive(true);
                    goodsCount++;
                }
                else if (mItemValue.nType >= (int)ItemType.Armor
                    && mItemValue.nType < (int)ItemType.Ability)
                {
                    Transform item = Instantiate(goodsItem) as Transform;
                    item.parent = transform.FindChild("Centre/Goods/Items");
                    item.localPosition = Vector3.zero;
                    item.localScale = goodsItem.localScale;
                    item.GetComponent<JewelItemControl>().ItemData.SetItemSprite((GameDataType)mItemValue.nType, mItemValue.nItemID);
                    item.GetComponent<JewelItemControl>().ItemData.ItemNum = mItemValue.nValue;
                    item.GetComponent<SimpleAnimationControl>().frames[0] += goodsCount;
                    item.gameObject.SetActive(true);
                    goodsCount++;
                }
            }
            // Shifts the grid left by 60 per item beyond the first, capped at 5: 3 items give x =
            // -120, 1 gives 0, and none gives +60.
            transform.FindChild("Centre/Goods/Items").localPosition = new Vector3(-Mathf.Min(5, goodsCount - 1) * 60, -10, 0);
            transform.FindChild("Centre/Goods/Items").GetComponent<UIGrid>().repositionNow = true;

            if (BattleControl.isWin == -1)
            {
                transform.FindChild("Centre/-1/Items").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.FindChild("Centre/ExpMoney").gameObject.SetActive(false);
            transform.FindChild("Centre/Goods").gameObject.SetActive(false);
        }

        if (BattleControl.isWin == 1)
        {
            if (!string.IsNullOrEmpty(BattleControl.targetName))
            {
                transform.FindChild("Centre/Buttons/Button2").gameObject.SetActive(true);
            }

            if (!string.IsNullOrEmpty(BattleControl.battleCopy))
            {
                Transform Left = GameObject.Find("UI Root (2D)/BattleCamera/Anchor/Left").transform;
                int D = 0;
                foreach (Transform child in Left)
                {
                    if (child.gameObject.activeSelf) { D++; }
                }

                int A = BattleControl.ListPkData[0].listSeatData.FindAll(c => c.fightTeam == 0
                    && c.fightSeat >= 1 && c.fightSeat <= 6 && c.startHp > 0).Count;
                // A − D above 2 turns both xx2 and xx3 to the xx2 sprite; above 0 it turns only
                // xx3.
                if (A - D > 2)
                {
                    transform.FindChild("Top/XX/xx2").GetComponent<UISprite>().spriteName = "xx2";
                    transform.FindChild("Top/XX/xx3").GetComponent<UISprite>().spriteName = "xx2";
                }
                else if (A - D > 0)
                {
                    transform.FindChild("Top/XX/xx3").GetComponent<UISprite>().spriteName = "xx2";
                }
                transform.FindChild("Top/XX").gameObject.SetActive(true);
            }
        }
        else if (BattleControl.isWin == 0)
        {
            transform.FindChild("Centre/0/LabelLostName").GetComponent<UILabel>().text = BattleControl.ListPkData[0].LostSeatData.name;
            transform.FindChild("Centre/0/LabelWinName").GetComponent<UILabel>().text = BattleControl.ListPkData[0].WinSeatData.name;
        }
        else if (BattleControl.isWin == -1)
        {
            transform.FindChild("Top/DP").GetComponent<UISprite>().color = Color.black;
            transform.FindChild("Top/BJ1").GetComponent<UISprite>().color = Color.black;
            transform.FindChild("Top/BJ2").GetComponent<UISprite>().color = Color.black;
            z1.spriteName = "z3";
            z2.spriteName = "z4";

            // Each Items button whose system id is missing from roleSystemOpen is blackened and
            // loses its collider, so it can't be clicked.
            if (GameRoleData.RoleData.roleSystemOpen.Find(c => c.base_system_open_id == (int)System_Type.System_ShenQi) == null)
            {
                transform.FindChild("Centre/-1/Items/1").GetComponent<UIWidget>().color = Color.black;
                transform.FindChild("Centre/-1/Items/1").collider.enabled = false;
            }
            if (GameRoleData.RoleData.roleSystemOpen.Find(c => c.base_system_open_id == (int)System_Type.System_JingLing) == null)
            {
                transform.FindChild("Centre/-1/Items/2").GetComponent<UIWidget>().color = Color.black;
                transform.FindChild("Centre/-1/Items/2").collider.enabled = false;
            }
            if (GameRoleData.RoleData.roleSystemOpen.Find(c => c.base_system_open_id == (int)System_Type.System_QiFu) == null)
            {
                transform.FindChild("Centre/-1/Items/3").GetComponent<UIWidget>().color = Color.black;
                transform.FindChild("Centre/-1/Items/3").collider.enabled = false;
            }
            if (GameRoleData.RoleData.roleSystemOpen.Find(c => c.base_system_open_id == (int)System_Type.System_JueBan) == null)
            {
                transform.FindChild("Centre/-1/Items/4").GetComponent<UIWidget>().color = Color.black;
                transform.FindChild("Centre/-1/Items/4").collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// After 1.6 s the label counts up by mExp/20 (at least 1) every 0.02 s and is clamped to mExp.
    /// E.g. 100 shows 5, 10 and so on to 100; 7 steps by 1; 0 shows 0 once.
    /// </summary>
    private IEnumerator ExpEffect(int mExp)
    {
        yield return new WaitForSeconds(1.6f);

        UILabel exp = transform.FindChild("Centre/ExpMoney/LabelExp").GetComponent<UILabel>();
        int delta = Mathf.Max(1, mExp / 20);
        int value = 0;
        while (value <= mExp)
        {
            value += delta;
            exp.text = Mathf.Min(mExp, value).ToString();
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Same count-up as ExpEffect, on the gold label.
    /// </summary>
    private IEnumerator MoneyEffect(int mMoney)
    {
        yield return new WaitForSeconds(1.6f);

        UILabel money = transform.FindChild("Centre/ExpMoney/LabelGold").GetComponent<UILabel>();
        int delta = Mathf.Max(1, mMoney / 20);
        int value = 0;
        while (value <= mMoney)
        {
            value += delta;
            money.text = Mathf.Min(mMoney, value).ToString();
            yield return new WaitForSeconds(0.02f);
        }
    }

    private void Snow()
    {
        // Both falling-leaves particle systems play only on a -1 result.
        if (BattleControl.isWin == -1)
        {
            transform.FindChild("Centre/-1/3DCamera1/CFXM3_FallingLeaves").particleSystem.Play();
            transform.FindChild("Centre/-1/3DCamera2/CFXM3_FallingLeaves").particleSystem.Play();
        }
    }
}
