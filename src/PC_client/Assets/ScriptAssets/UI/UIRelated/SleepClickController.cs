/*
 * Handles a click on one entry, whose GameObject name is parsed as a sleep_id. If the matching
 * record for that baby type has is_sleep equal to 1, it shows a message and stops. Otherwise it
 * tells the shared SleepController (found in Start) which entry was chosen, tweens the entry's Pic
 * upward, and disables the close, arrow and choose colliders.
 */
using UnityEngine;
using System.Linq;

public class SleepClickController : MonoBehaviour
{

	void Start () {
		// OnClick depends on this lookup having run first.
		SC=GameObject.Find("UI Root (2D)/WindowCamera/Anchor/SleepPanel").GetComponent<SleepController>();
	}
	
	void Update () {
	
	}
    SleepController SC;
    void OnClick()
    {
        // The name must parse as an int; "3" selects sleep_id 3.
        GameServer.Model.Base_Sleep bs=Client.GameFileData.BaseData.baseSleep.FirstOrDefault(c => c.sleep_id ==int.Parse(transform.name));
        GameServer.Model.Role_Sleep_Record SleepRecord = Client.GameRoleData.RoleData.roleSleepRecord.FirstOrDefault(c => c.baby_type_id==bs.sleep_baby_id);
        if (SleepRecord!= null && SleepRecord.is_sleep == 1)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该角色今天已侍寝，请明日再来");
            return;
        }
        
        // Makes the controller the tween's event receiver.
        transform.FindChild("Pic").GetComponent<TweenPosition>().eventReceiver = SC.gameObject;
        SC.IsClick = true;
        SC.clickName = transform.name;
        transform.FindChild("Pic").GetComponent<TweenPosition>().from = new Vector3(-320f, 32f, -1f);
        transform.FindChild("Pic").GetComponent<TweenPosition>().to = new Vector3(-320f, 50f, -1f);
        transform.FindChild("Pic").GetComponent<TweenPosition>().Reset();
        transform.FindChild("Pic").GetComponent<TweenPosition>().enabled = true;
        SC.BoxCControll();
        SC.transform.FindChild("Close").GetComponent<BoxCollider>().enabled = false;
        SC.transform.FindChild("TheLeftButton").GetComponent<BoxCollider>().enabled =
        SC.transform.FindChild("TheRightButton").GetComponent<BoxCollider>().enabled = false;
        // Assumes the choose entries are named 1 through the number of sleep rows.
        for (int i = 1; i <= Client.GameFileData.BaseData.baseSleep.Count(); i++)
        {
            SC.transform.FindChild("Panel/Panel/" + i +"/Choose").GetComponent<BoxCollider>().enabled = false;
        }
    }

    void Sleep()
    {
        SC.clickName = transform.name;
        SC.Sleep();
    }
}
