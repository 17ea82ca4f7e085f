/*
 * On click, opens the shared answer panel and fills its Answer label with the remarks from the
 * base data row whose base_id equals ID.
 */
using UnityEngine;
using System.Linq;

public class AnswerScript : MonoBehaviour
{
    public int ID;

    void Start()
    {

    }

    void OnClickAsk()
    {
        SceneControl.AnswerPanel.SetActive(true);

        SceneControl.AnswerPanel.transform.Find("Answer").GetComponent<UILabel>().text = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == gameObject.GetComponent<AnswerScript>().ID).base_remarks;//回答问题
    }



    void CloseAnswerPanel()
    {
        // Hides the object this script is attached to.
        gameObject.SetActive(false);//关闭回答问题面板
    }
}
