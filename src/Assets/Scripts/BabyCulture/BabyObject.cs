/*
 * Shows one owned baby as an icon and opens its work screen on click. Assigning RoleBaby hides the
 * object when the value is null. Otherwise it finds the baby's base data by type and sets the head
 * icon and quality frame from baby_gradation.
 */
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.ShareModel;
using static Client.GameRoleData;
using GameServer.Model;
using System.Linq;
using GameLib.Net.DataHandler;

public class BabyObject : MonoBehaviour {

    private Role_Baby roleBaby;

    /// <summary>
    /// 加载Baby
    /// </summary>
    public Role_Baby RoleBaby
    {
        get { return roleBaby; }
        set
        {
            roleBaby = value;
            // Every assignment redraws the icon, so reassigning the same baby refreshes it.
            UpdateInfo();
        }
    }

    public UISprite BabyIcon;

    public UISprite Kuang;

    private void UpdateInfo()
    {
        if (RoleBaby == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        //装配信息
        var baseData = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == RoleBaby.baby_type_id);

        //装配Icon
        CommonMethod.SetSprite(GameDataType.BabyHead, baseData.baby_type_id, BabyIcon, baseData.baby_gradation);
        BabyWorkController.SetQualityKuang(baseData.baby_gradation, Kuang);
    }

    void OnClick()
    {
        if(RoleBaby == null) return;

        // Hands this baby's role_baby_id to the active BabyWorkController; empty slots ignore
        // clicks.
        BabyWorkController.mInstance.StartBabyWork(RoleBaby.role_baby_id);
    }
}
