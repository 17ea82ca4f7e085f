/*
 * On each enable, finds the base data record with base_id 36001 and shows its value in Name and
 * its remarks in Desc; if no record matches, both labels keep their previous text.
 */
using Client;
using GameServer.Model;
using UnityEngine;
using System.Linq;

public class CodeController : MonoBehaviour 
{
    public UILabel Name;

    public UILabel Desc;

    private void OnEnable()
    {
        Base_Data result = Enumerable.Where(GameFileData.BaseData.baseDatas,
                                            (GameServer.Model.Base_Data c) => { return c.base_id == 36001; }).FirstOrDefault();
        if (result != null)
        {
            Name.text = result.base_value;
            Desc.text = result.base_remarks;
        }
    }
}
