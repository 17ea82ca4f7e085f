/*
 * Toggles the player between queuing for a camp battle and leaving the queue. Switching on sends
 * request 150; if the enemy side still has troops, the "Wait" overlay is shown first and the
 * request waits a random few seconds. Switching off stops that wait and sends request 151. A false
 * reply to 150 resets the toggle, and a 0.4 s timer animates dots on the overlay.
 */
using UnityEngine;
using System.Collections;
using GameServer.Service;
using GameLib.GameService;
using Client;

public class CampWar : MonoBehaviour {

    private Transform Wait;
    private Transform War;

	void Start () {
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "ReadyCamp", new System.Type[] {typeof(bool)});
		
		Wait = transform.Find("Wait");
		War = transform.Find("Mid/Down/War/Background");

        // Cycles the Wait text through empty, one, two and three dots, then back to empty.
        InvokeRepeating("UpdateTime", 0.1f, 0.4f);
    }

    [CommandID(150)]
	[MethodType(MethodTypeEnum.SingleReturn)]
	public void ReadyCamp(bool retValue)
	{
		if(!retValue) {
			Wait.gameObject.SetActive (false);
			War.GetComponent<UISprite>().spriteName = "Z24";
			// Resetting isFight means the next click starts queuing again instead of cancelling.
			isFight = false;
		}
	}

	bool isFight = false;
	void OnClickWar() {
		isFight = !isFight;
		if (isFight) {
			War.GetComponent<UISprite>().spriteName = "Z39";
			// Side 0 checks CTroops and any other side checks HTroops, the opposing side's troops
			// from CampGetServerResponse's cache.
			if(CampScript.roleCampFight.camp_side == 0)	{
				if(CampGetServerResponse.nowCampBossHP.CTroops > 0) {
					Wait.gameObject.SetActive (true);
					StartCoroutine("OnClickWarWait");
				}else{
					Env.TheU3DClient.BeginInvokeServiceService(150);
				}
			}else{
				if(CampGetServerResponse.nowCampBossHP.HTroops > 0) {
					Wait.gameObject.SetActive (true);
					StartCoroutine("OnClickWarWait");
				}else{
					Env.TheU3DClient.BeginInvokeServiceService(150);
				}
			}
		}else{
			// Stopping by name works because the coroutine was started by the same string name.
			StopCoroutine("OnClickWarWait");
			Wait.gameObject.SetActive (false);
			War.GetComponent<UISprite>().spriteName = "Z24";
			Env.TheU3DClient.BeginInvokeServiceService(151);
		}
	}

	IEnumerator OnClickWarWait()
	{
		// The delay in seconds comes from Env.Rnd.Next(3,6) before request 150 is sent.
		yield return new WaitForSeconds(Env.Rnd.Next(3,6));
		Env.TheU3DClient.BeginInvokeServiceService(150);
	}

    void UpdateTime()
    {
        if (Wait.Find("Text").GetComponent<UILabel>().text == "···")
            Wait.Find("Text").GetComponent<UILabel>().text = string.Empty;
        else
            Wait.Find("Text").GetComponent<UILabel>().text += "·";
    }
}
