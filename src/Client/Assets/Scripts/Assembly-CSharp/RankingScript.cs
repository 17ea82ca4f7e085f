/*
 * Fills three ranking tables in a UI panel from the role's server rank list each time the
 * component is enabled. For each rank type 0 to 2, an entry goes into the row numbered rank_id
 * minus one, and rows from the entry count up to nine show "--".
 */
using System.Collections.Generic;
using GameServer.Model;
using Client;
using System.Linq;
public class RankingScript : UnityEngine.MonoBehaviour
{
    List<Server_Rank> data;
    UnityEngine.Transform Ten;
	void Start () {
	
	}
    void OnEnable()
    {
        SetRanking(0);
        SetRanking(1);
        SetRanking(2);
    }
    private void SetRanking(int type)
    {
        data = GameRoleData.RoleData.serverRank.Where(c => c.rank_type == type).ToList();
        for (int i = 0; i < data.Count; i++)
        {
            Ten = transform.Find("Ranking/Ranking"+type+"/Ten");
            // The row index is rank_id minus one, so rank 1 fills child "0".
            Ten.Find((data[i].rank_id - 1).ToString() + "/Label1").GetComponent<UILabel>().text = data[i].role_name;
            // Type 1 values get an "LV" prefix, so 12 shows as "LV12".
            if (type == 1)
            {
                Ten.Find((data[i].rank_id - 1).ToString() + "/Label2").GetComponent<UILabel>().text = "LV" + data[i].rank_value.ToString();
            }
            else {
                Ten.Find((data[i].rank_id - 1).ToString() + "/Label2").GetComponent<UILabel>().text = data[i].rank_value.ToString();
            }
        }
        // Clears the leftover rows of the ten, so with 7 entries rows 7, 8 and 9 are reset.
        if(data.Count<10){
            for(int i = data.Count ; i < 10; i++){
                Ten = transform.Find("Ranking/Ranking" + type + "/Ten");
                Ten.Find(i.ToString() + "/Label1").GetComponent<UILabel>().text = "--";
                Ten.Find(i.ToString() + "/Label2").GetComponent<UILabel>().text = "";
            }
        }

    }
    void Close()
    {
        this.gameObject.SetActive(false);
    }
}
