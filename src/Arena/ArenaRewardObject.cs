/*
 * Draws one arena reward row. Setting Data stores the config entry and calls UpdateInfo at once,
 * so the owner never triggers a refresh itself. A null entry deactivates the row. Otherwise the
 * row's own name, which ArenaRewardController sets to its sorted index, picks the rank icon, and
 * the label shows the rank range. Each reward panel is shown only when its amount is positive,
 * with the amount written into its child label "Value".
 */
using UnityEngine;
public class ArenaRewardObject : MonoBehaviour
{
    GameServer.Model.Base_Arena_Reward data;
    public GameServer.Model.Base_Arena_Reward Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
            UpdateInfo();
        }
    }
    public UILabel Label;
    public GameObject GoldPanel;
    public GameObject GoldIngotPanel;
    public GameObject ExpPanel;
    public GameObject ReputationPanel;
    public UISprite Icon;
    void UpdateInfo()
    {
        if (Data == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Names "00" to "02" use a sprite of the same name, "03" and "04" share sprite "03",
            // and any later row shows no icon.
            if (gameObject.name == "00" || gameObject.name == "01" || gameObject.name == "02")
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = gameObject.name;
                Icon.MakePixelPerfect();
            }
            else if (gameObject.name == "03" || gameObject.name == "04")
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = "03";
                Icon.MakePixelPerfect();
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
            // Equal bounds give a single rank, e.g. low 3, top 3 → "第3名"; otherwise low 4, top 10
            // → "第4-10名".
            Label.text = "第" + Data.arena_rank_low + (Data.arena_rank_low == Data.arena_rank_top ? "名" : "-" + Data.arena_rank_top + "名");

            // A zero or negative amount hides the panel rather than showing 0; the same rule
            // repeats below for ingots, experience and reputation.
            if (Data.arena_reward_gold > 0)
            {
                GoldPanel.SetActive(true);
                GoldPanel.transform.FindChild("Value").GetComponent<UILabel>().text = Client.CommonMethod.SwapNum(Data.arena_reward_gold);
            }
            else
            {
                GoldPanel.SetActive(false);
            }

            if (Data.arena_reward_gold_ingot > 0)
            {
                GoldIngotPanel.SetActive(true);
                GoldIngotPanel.transform.FindChild("Value").GetComponent<UILabel>().text = Client.CommonMethod.SwapNum(Data.arena_reward_gold_ingot);
            }
            else
            {
                GoldIngotPanel.SetActive(false);
            }

            if (Data.arena_reward_exp > 0)
            {
                ExpPanel.SetActive(true);
                ExpPanel.transform.FindChild("Value").GetComponent<UILabel>().text = Client.CommonMethod.SwapNum(Data.arena_reward_exp);
            }
            else
            {
                ExpPanel.SetActive(false);
            }

            if (Data.arena_reward_reputation > 0)
            {
                ReputationPanel.SetActive(true);
                ReputationPanel.transform.FindChild("Value").GetComponent<UILabel>().text = Client.CommonMethod.SwapNum(Data.arena_reward_reputation);
            }
            else
            {
                ReputationPanel.SetActive(false);
            }

        }

    }
}
