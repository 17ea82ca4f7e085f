/*
 * Decides whether the player may enter the camp fight and runs the countdown before entry opens.
 * On enable it asks the server with request 154 unless the static IsEnterCampBool is already set.
 * The reply gives the seconds remaining and a flag: false opens the Ready panel with a
 * once-a-second countdown that enables the "Add" button at zero, while true marks the player as
 * entered and sends request 149. CampScript reads IsEnterCampBool before it loads fight data.
 */
using UnityEngine;
using System.Linq;
using GameServer.Service;
using GameServer.Model;
using GameLib.GameService;
using Client;

public class CampReadyScript : MonoBehaviour {

	/// <summary>
	/// Static, so it survives this panel being closed; once set, later enables skip request 154.
	/// </summary>
	public static bool IsEnterCampBool = false;
	private System.DateTime startTime;
	private Transform Ready;
	private Transform Collider;
	private void Awake() {
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "IsEnterCamp", 
				new System.Type[] {typeof(System.Int32), typeof(System.Boolean)});

		Ready = transform.Find("Ready");
		Ready.Find("Object/Text").GetComponent<UILabel>().text = "           " + Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 25004).base_remarks;

		Collider = transform.Find("Collider");
        // The collider is enabled until the 154 reply arrives or the flag is found already set.
        Collider.GetComponent<BoxCollider>().enabled = true;
    }

    void OnEnable()
    {
        if (!IsEnterCampBool)
        {
            Env.TheU3DClient.BeginInvokeServiceService(154);
        }
        else
        {
            Collider.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void OnDisable()
    {
    }

    [CommandID(154)]
	[MethodType(MethodTypeEnum.SingleReturn)]
	public void IsEnterCamp(int nLastTime, bool retValue)
	{
        Collider.GetComponent<BoxCollider>().enabled = false;

        // The deadline is absolute; for example, nLastTime 90 gives a time 90 seconds from now.
        startTime = System.DateTime.Now.AddSeconds(nLastTime);

        if (!retValue)
        {
            SetOpen();
        }
        else
        {
            IsEnterCampBool = true;
            Env.TheU3DClient.BeginInvokeServiceService(149);
        }
	}

	void SetOpen() {
		Ready.gameObject.SetActive(true);

		// Entry stays disabled and darkened until UpdateTime sees the countdown reach empty.
		Ready.Find ("Object/Add").GetComponent<BoxCollider>().enabled = false;
        Ready.Find("Object/Add/Background").GetComponent<UISprite>().color = Color.black;

        // With time left, UpdateTime ticks every second after 0.1 s. Otherwise a single call
        // clears the label and re-enables the button at once.
        if (System.DateTime.Compare(startTime, System.DateTime.Now) > 0)
        {
            InvokeRepeating("UpdateTime", 0.1f, 1f);
        }
        else
        {
            UpdateTime();
        }
   }

    void UpdateTime()
    {
        Ready.Find("Object/Time").GetComponent<UILabel>().text = SetTheTime(startTime);
        // An empty result means the deadline is no longer in the future, which stops the repeat.
        if (SetTheTime(startTime) == string.Empty)
        {
            CancelInvoke("UpdateTime");
            Ready.Find("Object/Add").GetComponent<BoxCollider>().enabled = true;
            Ready.Find("Object/Add/Background").GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Sets the same static flag as a true reply to 154, so reopening skips the server check.
    /// </summary>
    void OnClickEnterCampFight() {
        Env.TheU3DClient.BeginInvokeServiceService(149);
        IsEnterCampBool = true;
        Ready.gameObject.SetActive(false);
    }
    /// <summary>
    /// Formats the time left as [days:]HH:MM:SS, or returns an empty string once the deadline is
    /// not after now. For example, 3725 s gives "01:02:05", and one day plus 30 s gives
    /// "1:00:00:30".
    /// </summary>
    private string SetTheTime(System.DateTime TimeAft)
    {
        string sendTime = string.Empty;
        if (System.DateTime.Compare(TimeAft, System.DateTime.Now) > 0)
        {
            System.DateTime timeBef = System.DateTime.Now;
            System.TimeSpan testTS = new System.TimeSpan(TimeAft.Ticks);
            System.TimeSpan testTSBef = new System.TimeSpan(timeBef.Ticks);
            System.TimeSpan testTSSubtract = testTS.Subtract(testTSBef);
            // Duration makes the difference non-negative, although the Compare above already
            // ensures TimeAft is later.
            System.TimeSpan testTSSubtractDuration = testTSSubtract.Duration();

            if (testTSSubtractDuration.Days > 0)
            {
                sendTime = sendTime + testTSSubtractDuration.Days + ":";
            }
            if (testTSSubtractDuration.Hours > 9)
            {
                sendTime = sendTime + testTSSubtractDuration.Hours + ":";
            }
            else if (testTSSubtractDuration.Hours > 0)
            {
                sendTime = sendTime + "0" + testTSSubtractDuration.Hours + ":";
            }
            else
            {
                sendTime = sendTime + "00:";
            }
            if (testTSSubtractDuration.Minutes > 9)
            {
                sendTime = sendTime + testTSSubtractDuration.Minutes + ":";
            }
            else if (testTSSubtractDuration.Minutes > 0)
            {
                sendTime = sendTime + "0" + testTSSubtractDuration.Minutes + ":";
            }
            else
            {
                sendTime = sendTime + "00:";
            }
            if (testTSSubtractDuration.Seconds > 9)
            {
                sendTime = sendTime + string.Empty + testTSSubtractDuration.Seconds;
            }
            else if (testTSSubtractDuration.Seconds > 0)
            {
                sendTime = sendTime + "0" + testTSSubtractDuration.Seconds;
            }
            else
            {
                sendTime = sendTime + "00";
            }
        }
        return sendTime;
    }

	/// <summary>
	/// Hides the Ready panel and then this whole object.
	/// </summary>
	void CloseCampReady() {
		Ready.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}
}
