/*
 * Drives the hero recruitment panel, which has a row of reputation-level checkboxes under
 * Prestiges and up to four hero cards under Mid. SetReputationLevel derives the player's level
 * from the reputation table. SetPrestiges builds one checkbox per table row, and
 * SetPrestigesButton darkens the locked levels. Selecting a level runs Checkbox, which fills the
 * cards from baseBabys and keeps both that list and the chosen checkbox in fields. GetPoker checks
 * the soul balance for a card and sends command 22. The reply arrives in ExchangeBaby, which
 * redraws the same level so the card shows as recruited.
 */
using System.Collections.Generic;
using System.Linq;

using Client;

using UnityEngine;

using GameServer.Model;
using GameLib.GameService;


public class EnlistHeroScript : MonoBehaviour
{
    public GameObject GetSoulPanel;

    /// <summary>
    /// Parent of the level checkboxes. Each built child is named with its two-digit reputation
    /// level, which SetPrestigesButton and Checkbox parse back into a number.
    /// </summary>
    public Transform Prestiges;
    /// <summary>
    /// Holds card slots Poker0 to Poker3. Each slot has a Poker face, an Introduction face, a
    /// GetPoker button and a Label.
    /// </summary>
    public Transform Mid;

    /// <summary>
    /// Heroes of the selected level in display order. Index i matches slot Poker i, and GetPoker
    /// relies on that match.
    /// </summary>
    List<Base_Baby> BaseBabys;

    /// <summary>
    /// Highest level the player qualifies for. It starts at 0 and is only ever raised, never
    /// lowered.
    /// </summary>
    private int reputationLevel;

    /// <summary>
    /// Last checkbox passed to Checkbox, kept so ExchangeBaby can redraw that level after a
    /// successful exchange.
    /// </summary>
    private GameObject tem;

    void Awake()
    {

    }

    /// <summary>
    /// On the first activation this runs before Start has built the checkboxes, which is why Start
    /// tints them again. Later activations refresh the level and tints.
    /// </summary>
    void OnEnable()
    {
        SetReputationLevel();
        SetPrestigesButton();
    }

    void Start()
    {
        // Registers this instance to receive the bool reply of ExchangeBaby, whose CommandID 22
        // matches the request GetPoker sends.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ExchangeBaby", typeof(bool));

        SetPrestiges();
        SetPrestigesButton();
    }

    /// <summary>
    /// Keeps the largest reputation_level whose min_reputation the role has reached. For example,
    /// with 1200 reputation and rows (0,1), (1000,2), (3000,3), the level becomes 2.
    /// </summary>
    void SetReputationLevel()
    {
        for (int i = 0; i < GameFileData.BaseData.baseReputations.Length; i++)
        {
            if (GameRoleData.RoleData.roleInfo.role_reputation >= GameFileData.baseData.baseReputations[i].min_reputation && this.reputationLevel < GameFileData.baseData.baseReputations[i].reputation_level)
                this.reputationLevel = GameFileData.baseData.baseReputations[i].reputation_level;
        }
    }

    // 设置声望购买按钮
    void SetPrestigesButton()
    {
        // Only children at unit scale are tinted, and SetPrestiges sets that scale on every
        // checkbox it builds or reuses.
        for (int i = 0; i < this.Prestiges.childCount; i++)
        {
            if (this.Prestiges.GetChild(i).localScale == Vector3.one)
            {
                // Names are two-digit level strings, so "04" parses to 4. Levels above the
                // player's get a black background and a white label with a black outline.
                if (int.Parse(this.Prestiges.GetChild(i).name) > this.reputationLevel)
                {
                    this.Prestiges.GetChild(i).Find("Background").GetComponent<UISprite>().color = Color.black;
                    this.Prestiges.GetChild(i).Find("Label").GetComponent<UILabel>().color = Color.white;
                    this.Prestiges.GetChild(i).Find("Label").GetComponent<UILabel>().effectColor = Color.black;
                }
                else
                {
                    // Reached levels get a white background and a gold label with a dark brown
                    // outline.
                    this.Prestiges.GetChild(i).Find("Background").GetComponent<UISprite>().color = Color.white;
                    this.Prestiges.GetChild(i).Find("Label").GetComponent<UILabel>().color = new Color(255f / 255f, 204f / 255f, 80f / 255f);
                    this.Prestiges.GetChild(i).Find("Label").GetComponent<UILabel>().effectColor = new Color(60f / 255f, 32f / 255f, 1f / 255f);
                }
            }
        }
    }
    // 设置声望按钮
    void SetPrestiges()
    {
        // Builds one checkbox per reputation row. Child i + 1 is reused if it exists, otherwise
        // the child named Checkbox is cloned, so reopening the panel does not grow the row.
        for (int i = 0; i < GameFileData.BaseData.baseReputations.Length; i++)
        {
            GameObject clone;

            if (this.Prestiges.childCount > i + 1)
            {
                clone = this.Prestiges.GetChild(i + 1).gameObject;
            }
            else
            {
                clone = Instantiate(this.Prestiges.Find("Checkbox").gameObject) as GameObject;
                clone.transform.parent = this.Prestiges;
            }

            // Reparenting keeps the clone's world transform, so scale and position are reset here
            // and UIGrid.Reposition below places it. Unit scale is also what SetPrestigesButton
            // checks.
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;

            clone.SetActive(true);

            // The "00" format pads the level, so 3 becomes "03". Checkbox and SetPrestigesButton
            // parse this name back to the number.
            clone.transform.name = GameFileData.BaseData.baseReputations[i].reputation_level.ToString("00");
            clone.transform.Find("Label").GetComponent<UILabel>().text = "声望" + GameFileData.BaseData.baseReputations[i].reputation_level + "级";

            // The player's current level starts checked, and its click message is fired as if
            // clicked, so the cards for that level are drawn at once.
            if (GameFileData.BaseData.baseReputations[i].reputation_level == this.reputationLevel)
            {
                clone.GetComponent<UICheckbox>().startsChecked = true;
                clone.GetComponent<UIButtonMessage>().OnClick();
            }

        }
        this.Prestiges.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Hides the enlist parent, not just this panel, before opening the MingJiang panel.
    /// </summary>
    void GoBook()
    {
        transform.parent.gameObject.SetActive(false);
        SceneControl.MingJiangPanel.SetActive(true);
    }

    void GoSoul()
    {
        gameObject.SetActive(false);
        GetSoulPanel.SetActive(true);
    }

    void GetPoker(GameObject gameObject)
    {
        // The parent is named Poker plus its slot index, so Substring(5) of "Poker2" yields 2, the
        // index into BaseBabys.
        int x = int.Parse(gameObject.transform.parent.name.Substring(5));

        if (this.BaseBabys.Count <= int.Parse(gameObject.transform.parent.name.Substring(5)))
            return;

        // Only the first positive cost among blue, golden and purple is checked. This is the same
        // order Checkbox uses to show the soul type.
        if (this.BaseBabys[x].blue_soul > 0)
        {

            if (GameRoleData.RoleData.roleSoul.blue_soul < this.BaseBabys[x].blue_soul)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("魂魄数量不足");
                return;
            }
        }
        else if (this.BaseBabys[x].golden_soul > 0)
        {

            if (GameRoleData.RoleData.roleSoul.golden_soul < this.BaseBabys[x].golden_soul)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("魂魄数量不足");
                return;
            }
        }
        else if (this.BaseBabys[x].purple_soul > 0)
        {
            if (GameRoleData.RoleData.roleSoul.purple_soul < this.BaseBabys[x].purple_soul)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("魂魄数量不足");
                return;
            }
        }

        // Command 22 asks the server to exchange for this hero type, and the reply comes back
        // through ExchangeBaby.
        Env.TheU3DClient.BeginInvokeServiceService(22, new object[] { this.BaseBabys[x].baby_type_id });
    }

    [MethodType(MethodTypeEnum.Alone), CommandID(22)]
    public void ExchangeBaby(bool retValue)
    {
        // On success, the last selected level is redrawn so the card shows as recruited. A false
        // reply changes nothing.
        if (retValue)
            Checkbox(tem);
    }

    void Checkbox(GameObject gameObject)
    {
        this.tem = gameObject;
        // Filters by the checkbox name parsed as a level, then orders by baby_gradation and
        // baby_type_id so slots stay stable between redraws.
        this.BaseBabys = GameFileData.BaseData.baseBabys.Where(c => c.reputation_level == int.Parse(gameObject.name))
                                                        .OrderBy(c => c.baby_gradation).ThenBy(c => c.baby_type_id).ToList();

        // Exactly four card slots exist, and slots beyond the list are hidden.
        for (int i = 0; i < 4; i++)
        {
            if (this.BaseBabys.Count <= i)
            {
                this.Mid.Find("Poker" + i).gameObject.SetActive(false);
                continue;
            }

            this.Mid.Find("Poker" + i).gameObject.SetActive(true);
            // Every redraw turns the card back to its front face.
            this.Mid.Find("Poker" + i + "/Poker").gameObject.SetActive(true);
            this.Mid.Find("Poker" + i + "/Introduction").gameObject.SetActive(false);

            Transform poker = this.Mid.Find("Poker" + i + "/Poker");
            Transform introduction = this.Mid.Find("Poker" + i + "/Introduction");
            // The card background sprite name is P followed by the gradation value.
            poker.Find("BG2").GetComponent<UISprite>().spriteName = "P" + this.BaseBabys[i].baby_gradation.ToString();

            // 判断是否已招募
            if (GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.baby_type_id == this.BaseBabys[i].baby_type_id) == null)
            {
                // Unowned heroes hide the Get stamp and keep the GetPoker button. Owned ones show
                // the stamp and lose the button.
                poker.Find("Get").GetComponent<UISprite>().alpha = 0f;
                this.Mid.Find("Poker" + i + "/GetPoker").gameObject.SetActive(true);
            }
            else
            {
                poker.Find("Get").GetComponent<UISprite>().alpha = 1f;
                this.Mid.Find("Poker" + i + "/GetPoker").gameObject.SetActive(false);
            }

            // 显示声望不足
            if (this.BaseBabys[i].reputation_level > this.reputationLevel)
            {
                // Runs after the owned check, so a locked level hides GetPoker even for a hero not
                // yet recruited.
                this.Mid.Find("Poker" + i + "/GetPoker").gameObject.SetActive(false);
                this.Mid.Find("Poker" + i + "/Label").GetComponent<UILabel>().text = "声望不足";
            }
            else
            {
                this.Mid.Find("Poker" + i + "/Label").GetComponent<UILabel>().text = string.Empty;
            }
            CommonMethod.SetSprite(GameDataType.BabyBody, this.BaseBabys[i].baby_type_id, poker.Find("Hero").GetComponent<UISprite>());

            poker.Find("Name").GetComponent<UILabel>().text = SetColor(this.BaseBabys[i].baby_gradation, this.BaseBabys[i].baby_name);

            SetStars(this.BaseBabys[i].baby_gradation, poker.Find("Rank"));

            //显示魂魄类型

            poker.Find("RankNum/Golden").gameObject.SetActive(false);
            poker.Find("RankNum/Violet").gameObject.SetActive(false);
            poker.Find("RankNum/Blue").gameObject.SetActive(false);

            // Shows one soul icon and its count, using the first positive cost of blue, golden and
            // purple. With none, all three icons stay hidden.
            if (this.BaseBabys[i].blue_soul > 0)
            {
                poker.Find("RankNum/Blue").gameObject.SetActive(true);
                poker.Find("RankNum/Label").GetComponent<UILabel>().text = this.BaseBabys[i].blue_soul.ToString();
            }
            else if (this.BaseBabys[i].golden_soul > 0)
            {
                poker.Find("RankNum/Golden").gameObject.SetActive(true);
                poker.Find("RankNum/Label").GetComponent<UILabel>().text = this.BaseBabys[i].golden_soul.ToString();
            }
            else if (this.BaseBabys[i].purple_soul > 0)
            {
                poker.Find("RankNum/Violet").gameObject.SetActive(true);
                poker.Find("RankNum/Label").GetComponent<UILabel>().text = this.BaseBabys[i].purple_soul.ToString();
            }

            CommonMethod.SetSprite(GameDataType.BabyHead, this.BaseBabys[i].baby_type_id, introduction.Find("Avatar").GetComponent<UISprite>(), this.BaseBabys[i].baby_gradation);

            // Finds the growth row matching growth_tpye, which the stat labels below read
            // directly.
            Base_Growth baseGrowth = GameFileData.baseData.baseGrowth.FirstOrDefault(c => c.growth_type == this.BaseBabys[i].growth_tpye);

            // 设置卡牌的属性
            introduction.Find("ATC/Label1").GetComponent<UILabel>().text = this.BaseBabys[i].baby_ATC_min + "[68ff54] (+" + baseGrowth.growth_ATC + ")";
            // Like ATC above, each stat label shows the base value followed by the growth value
            // after an NGUI colour tag, e.g. 120[68ff54] (+8).
            introduction.Find("DEF/Label1").GetComponent<UILabel>().text = this.BaseBabys[i].baby_DEF_min + "[68ff54] (+" + baseGrowth.growth_DEF + ")";
            introduction.Find("HP/Label1").GetComponent<UILabel>().text = this.BaseBabys[i].baby_HP + "[68ff54] (+" + baseGrowth.growth_HP + ")";
            introduction.Find("SPD/Label1").GetComponent<UILabel>().text = this.BaseBabys[i].baby_SPD_min + "[68ff54] (+" + baseGrowth.growth_SPD + ")";

            introduction.Find("Introduction").GetComponent<UILabel>().text = this.BaseBabys[i].introducetion;
            introduction.Find("Name").GetComponent<UILabel>().text = SetColor(this.BaseBabys[i].baby_gradation, this.BaseBabys[i].baby_name);
        }
    }

    // 翻卡牌
    void OnClickPoker(GameObject gameObject)
    {
        // Flips a card between its front and its Introduction face. The passed object is the slot,
        // not the Poker child.
        if (gameObject.transform.Find("Poker").gameObject.activeSelf)
        {
            gameObject.transform.Find("Poker").gameObject.SetActive(false);
            gameObject.transform.Find("Introduction").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.Find("Poker").gameObject.SetActive(true);
            gameObject.transform.Find("Introduction").gameObject.SetActive(false);
        }
    }

    // 设置星星
    void SetStars(int quality, Transform transform)
    {
        // S0 and S1 are always lit, and the thresholds add the rest. So 11001 lights five stars,
        // 11002 four, 11003 three, and any value above 11003 two.
        transform.Find("S4").GetComponent<UISprite>().alpha = 0f;
        transform.Find("S3").GetComponent<UISprite>().alpha = 0f;
        transform.Find("S2").GetComponent<UISprite>().alpha = 0f;

        if (quality == 11001)
            transform.Find("S4").GetComponent<UISprite>().alpha = 1f;
        if (quality <= 11002)
            transform.Find("S3").GetComponent<UISprite>().alpha = 1f;
        if (quality <= 11003)
            transform.Find("S2").GetComponent<UISprite>().alpha = 1f;

        transform.Find("S1").GetComponent<UISprite>().alpha = 1f;
        transform.Find("S0").GetComponent<UISprite>().alpha = 1f;
    }

    // 设置颜色
    string SetColor(int quality, string str)
    {
        // Prefixes an NGUI colour tag chosen by gradation. Any value other than the three listed
        // gets the fourth tag.
        if (quality == 11001)
            str = "[ffbc47]" + str;
        else if (quality == 11002)
            str = "[fee749]" + str;
        else if (quality == 11003)
            str = "[e157ff]" + str;
        else
            str = "[57edff]" + str;

        return str;
    }
}
