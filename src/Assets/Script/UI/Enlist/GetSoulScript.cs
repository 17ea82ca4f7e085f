/*
 * Runs the soul-drawing panel, with four draw buttons priced from base data, cooldown timers for
 * the two single draws, and an exchange of blue souls. GetSoul checks the cooldown or the funds
 * and sends command 144 with a base id. The reply reaches RecruitSoul, which starts PlayAnimation.
 * That coroutine sets getSoulDelay to block new draws and staggers SoulAnimation per result, then
 * counts the souls and stores them as the role's receiveReward. UpdateTime, repeated each second
 * from Start, replaces a single draw's price with the free text while its cooldown is over.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using GameLib.GameService;
using Client;

using GameServer.Model;
using GameServer.ShareModel;

public class GetSoulScript : MonoBehaviour
{
    public GameObject ExchangePanel;
    public GameObject Universe;
    public GameObject EnlistHeroPanel;

    public Transform CFXM;

    /// <summary>
    /// Prices for Ordinary1, Ordinary10, Senior1 and Senior10 in that order. They are kept as
    /// strings from base data and parsed when a draw is checked.
    /// </summary>
    private readonly string[] Money = new string[4];

    /// <summary>
    /// True while a draw animation plays. GetSoul ignores clicks until PlayAnimation or OnDisable
    /// clears it.
    /// </summary>
    private bool getSoulDelay;
    private GameObject clone;
    /// <summary>
    /// The effect root used by the current animation. PlayAnimation swaps in a fresh copy on each
    /// run.
    /// </summary>
    private Transform Use;

    void Start()
    {
        this.SetMoney();
        this.SetSoulMoney();

        // Refreshes the cooldown labels once a second, starting after 0.1 s.
        base.InvokeRepeating("UpdateTime", 0.1f, 1f);

        // Hands SetMoney to SceneControl's AddMoneyDelegate so the currency labels can be redrawn
        // from elsewhere.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(this.SetMoney);

        // Registers RecruitSoul for the List<int> reply to command 144.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RecruitSoul", typeof(List<int>));
    }

    /// <summary>
    /// 宇宙背景贴图匀速
    /// </summary>
    void Update()
    {
        Universe.GetComponent<UITexture>().MarkAsChanged();
        // Shifts the u offset by 0.1 per second, reaching 0.5 after 5 s, for a steady scroll.
        // MarkAsChanged above makes NGUI redraw the texture.
        Universe.GetComponent<UITexture>().uvRect = new UnityEngine.Rect(Universe.GetComponent<UITexture>().uvRect.x + Time.deltaTime * 0.1f, 0, 1, 1);
    }
	
    void GoEnlist()
    {
        gameObject.SetActive(false);
        EnlistHeroPanel.SetActive(true);
    }
    /// <summary>
    /// 前往魂魄石兑换界面
    /// </summary>
    void GoExchange()
    {
        ExchangePanel.SetActive(true);
    }

    void GoChainSoul()
    {
        SceneControl.EnlistPanel.SetActive(false);
        SceneControl.ChainSoul.SetActive(true);
    }

    /// <summary>
    /// 魂魄石兑换
    /// </summary>
    void Exchange()
    {
        // Requires at least 10 blue souls before command 145 is sent.
        if (GameRoleData.RoleData.roleSoul.blue_soul < 10)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("魂魄数量不足");
            return;
        }

        Env.TheU3DClient.BeginInvokeServiceService(145);
    }

    /// <summary>
    /// 关闭魂魄石兑换
    /// </summary>
    void CloseExchange()
    {
        ExchangePanel.SetActive(false);
    }

    /// <summary>
    /// 点击等级按钮
    /// </summary>
    void GetSoul(GameObject gameObject)
    {
        // Blocks overlapping draws while an animation runs.
        if (getSoulDelay)
            return;

        // The button's parent name picks the draw. Each case sends command 144 with the base id
        // whose price SetSoulMoney loaded.
        switch (gameObject.transform.parent.name)
        {
            case "Ordinary1":

                // SetTheTime returns empty once the cooldown has passed, so the single draw is
                // sent without a funds check.
                if (this.SetTheTime(GameRoleData.RoleData.roleSoul.money_soul_time) == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22001 });
                    break;
                }

                // Checks currency 14001 against price Money[0]. An empty message means the funds
                // suffice, and a non-empty one sends nothing here.
                string message = GeneralFunction.doYouHaveMoney(14001, int.Parse(this.Money[0]));

                if (message == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22001 });
                    break;
                }

                break;

            case "Ordinary10":
                string message1 = GeneralFunction.doYouHaveMoney(14001, int.Parse(this.Money[1]));

                if (message1 == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22002 });
                    break;
                }
                break;
            case "Senior1":
                // Works like Ordinary1 but uses ingot_soul_time, currency 14002 and Money[2].
                if (this.SetTheTime(GameRoleData.RoleData.roleSoul.ingot_soul_time) == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22003 });
                    break;
                }

                string message2 = GeneralFunction.doYouHaveMoney(14002, int.Parse(this.Money[2]));

                if (message2 == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22003 });
                    break;
                }
                break;
            case "Senior10":
                string message3 = GeneralFunction.doYouHaveMoney(14002, int.Parse(this.Money[3]));

                if (message3 == string.Empty)
                {
                    Env.TheU3DClient.BeginInvokeServiceService(144, new object[] { 22004 });
                    break;
                }
                break;
        }
    }

    [MethodType(MethodTypeEnum.Alone), CommandID(144)]
    public void RecruitSoul(List<int> retValue)
    {
        // For a ten-draw, the first result is swapped with a slot picked by Env.Rnd.Next(1, 9), so
        // the display order differs from the reply.
        if (retValue.Count == 10)
        {
            int index = Env.Rnd.Next(1, 9);

            int Intervene = retValue[index];
            int First = retValue[0];

            retValue[0] = Intervene;
            retValue[index] = First;
        }

        //播放动画
        StartCoroutine(PlayAnimation(retValue));
    }

    IEnumerator PlayAnimation(List<int> retValue)
    {
        // The total run time is fixed: 0.07 s, then 0.07 s per result, then 1.3 - 0.07 × count.
        // That gives 0.07 + 0.7 + 0.6 = 1.37 s for ten results and 0.07 + 0.07 + 1.23 = 1.37 s for
        // one.
        getSoulDelay = true;

        // Find runs before the clone is added, so Use is the existing root. The clone, also named
        // Use, becomes the root for the next run.
        Use = CFXM.Find("Use");
        clone = Instantiate(CFXM.Find("Consume").gameObject) as GameObject;
        clone.transform.parent = this.CFXM;
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.name = "Use";
        Use.Find("Light/Light").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.07f);

        for (int i = 0; i < retValue.Count; i++)
        {
            StartCoroutine(SoulAnimation(i, retValue[i]));
            yield return new WaitForSeconds(0.07f);
        }

        yield return new WaitForSeconds(1.3f - 0.07f * retValue.Count);

        // Destroying the old root leaves the clone as the only child named Use.
        Destroy(Use.gameObject);

        this.getSoulDelay = false;

        int Blue = 0, Golden = 0, Violet = 0;

        // Tallies results by soul type, and any other value is not counted.
        for (int i = 0; i < retValue.Count; i++)
        {
            if (retValue[i] == (int)ItemType.ITEM_BULE_SOUL)
                Blue++;
            else if (retValue[i] == (int)ItemType.ITEM_GOLDEN_SOUL)
                Golden++;
            else if (retValue[i] == (int)ItemType.ITEM_PURPLE_SOUL)
                Violet++;
        }

        // Rewards are listed golden, purple, blue, and zero counts are left out.
        List<ItemValue> receiveReward = new List<ItemValue>();

        if (Golden > 0)
        {
            ItemValue reward1 = new ItemValue();
            reward1.nItemID = (int)ItemType.ITEM_GOLDEN_SOUL;
            reward1.nType = (int)ItemType.ITEM_GENERAL;
            reward1.nValue = Golden;
            receiveReward.Add(reward1);
        }
        if (Violet > 0)
        {
            ItemValue reward1 = new ItemValue();
            reward1.nItemID = (int)ItemType.ITEM_PURPLE_SOUL;
            reward1.nType = (int)ItemType.ITEM_GENERAL;
            reward1.nValue = Violet;
            receiveReward.Add(reward1);
        }
        if (Blue > 0)
        {
            ItemValue reward1 = new ItemValue();
            reward1.nItemID = (int)ItemType.ITEM_BULE_SOUL;
            reward1.nType = (int)ItemType.ITEM_GENERAL;
            reward1.nValue = Blue;
            receiveReward.Add(reward1);
        }
        GameRoleData.RoleData.receiveReward = receiveReward;

    }

    IEnumerator SoulAnimation(int i, int retValue)
    {
        // Each effect stays lit for 1.3 - 0.07 × i seconds, e.g. 1.3 s for slot 0 and 0.67 s for
        // slot 9. Since slot i starts 0.07 × i later, all effects turn off at about the same time.
        yield return null;

        Use.Find("Thunder/" + i).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.03f);
        Use.Find("Cloud/" + i).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.03f);
        // The effect child is named by the result's enum name plus the slot index, e.g.
        // ITEM_BULE_SOUL/3.
        CFXM.Find((ItemType)retValue + "/" + i).gameObject.SetActive(true);

        yield return new WaitForSeconds(1.3f - 0.07f * i);

        CFXM.Find((ItemType)retValue + "/" + i).gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Deactivating the object stops its coroutines, so this does the cleanup PlayAnimation
        // would skip: it drops the current root, hides all ten slots of each soul type and
        // re-enables draws.
        if (Use != null)
            Destroy(Use.gameObject);

        for (int i = 0; i < 10; i++)
        {
            this.CFXM.Find(ItemType.ITEM_BULE_SOUL + "/" + i).gameObject.SetActive(false);
            this.CFXM.Find(ItemType.ITEM_PURPLE_SOUL + "/" + i).gameObject.SetActive(false);
            this.CFXM.Find(ItemType.ITEM_GOLDEN_SOUL + "/" + i).gameObject.SetActive(false);
        }

        this.getSoulDelay = false;
    }

    // 设置元宝和铜钱数量
    void SetMoney()
    {
        // CommonMethod.SwapNum formats the gold and ingot amounts for the labels.
        this.transform.Find("UP/Gold/Label").GetComponent<UILabel>().text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold);
        this.transform.Find("UP/Ingot/Label").GetComponent<UILabel>().text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold_ingot);
    }

    // 设置魂魄兑换数量
    void SetSoulMoney()
    {
        // Base ids 22001 to 22004 are the same ids GetSoul sends with command 144.
        this.Money[0] = GameFileData.baseData.baseDatas.FirstOrDefault(c => c.base_id == 22001).base_value;
        this.Money[1] = GameFileData.baseData.baseDatas.FirstOrDefault(c => c.base_id == 22002).base_value;
        this.Money[2] = GameFileData.baseData.baseDatas.FirstOrDefault(c => c.base_id == 22003).base_value;
        this.Money[3] = GameFileData.baseData.baseDatas.FirstOrDefault(c => c.base_id == 22004).base_value;

        this.transform.Find("Mid/Ordinary1/Box/Money").GetComponent<UILabel>().text = this.Money[0];
        this.transform.Find("Mid/Ordinary10/Box/Money").GetComponent<UILabel>().text = this.Money[1];
        this.transform.Find("Mid/Senior1/Box/Money").GetComponent<UILabel>().text = this.Money[2];
        this.transform.Find("Mid/Senior10/Box/Money").GetComponent<UILabel>().text = this.Money[3];
    }
    // 实时监控冷却时间，显示提示
    void UpdateTime()
    {
        this.transform.Find("Mid/Ordinary1/Box/Time").GetComponent<UILabel>().text = this.SetTheTime(GameRoleData.RoleData.roleSoul.money_soul_time);
        this.transform.Find("Mid/Senior1/Box/Time").GetComponent<UILabel>().text = this.SetTheTime(GameRoleData.RoleData.roleSoul.ingot_soul_time);

        // An empty cooldown label means the single draw is free, so its price label shows the free
        // text instead of the Money value.
        if (this.transform.Find("Mid/Ordinary1/Box/Time").GetComponent<UILabel>().text == string.Empty)
            this.transform.Find("Mid/Ordinary1/Box/Money").GetComponent<UILabel>().text = "免费";
        else
            this.transform.Find("Mid/Ordinary1/Box/Money").GetComponent<UILabel>().text = this.Money[0];

        if (this.transform.Find("Mid/Senior1/Box/Time").GetComponent<UILabel>().text == string.Empty)
            this.transform.Find("Mid/Senior1/Box/Money").GetComponent<UILabel>().text = "免费";
        else
            this.transform.Find("Mid/Senior1/Box/Money").GetComponent<UILabel>().text = this.Money[2];
    }

    // 设置CD时间
    string SetTheTime(System.DateTime TimeAft)
    {
        string result = string.Empty;
        // Returns empty when TimeAft is not in the future. Otherwise it returns the remaining time
        // as [days:]hh:mm:ss, so 1 day 3 h 5 min 0 s gives 1:03:05:00.
        if (System.DateTime.Compare(TimeAft, System.DateTime.Now) > 0)
        {
            System.TimeSpan NowTime;
            System.TimeSpan TimeClacu = new System.TimeSpan(TimeAft.Ticks);
            NowTime = new System.TimeSpan(System.DateTime.Now.Ticks);

            System.TimeSpan ts = TimeClacu.Subtract(NowTime);
            System.TimeSpan ts1 = ts.Duration();

            // Days appear only when positive, while hours, minutes and seconds are always two
            // digits.
            if (ts1.Days > 0)
                result = result + ts1.Days + ":";

            if (ts1.Hours > 9)
                result = result + ts1.Hours + ":";
            else if (ts1.Hours > 0)
                result = result + "0" + ts1.Hours + ":";
            else
                result += "00:";

            if (ts1.Minutes > 9)
                result = result + ts1.Minutes + ":";
            else if (ts1.Minutes > 0)
                result = result + "0" + ts1.Minutes + ":";
            else
                result += "00:";

            if (ts1.Seconds > 9)
                result = result + string.Empty + ts1.Seconds;
            else if (ts1.Seconds > 0)
                result = result + "0" + ts1.Seconds;
            else
                result += "00";
        }

        return result;
    }
}
