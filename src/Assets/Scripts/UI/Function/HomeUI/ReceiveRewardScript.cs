/*
 * Shows floating reward popups for items that arrive on the shared role data. A repeating poll,
 * every 0.5 s, drains two reward lists: copy-end rewards always, and ordinary rewards except while
 * the Home scene's UI camera is off. For each batch, ReceiveReward builds one prefab clone per
 * item under Anchor/Panel and picks its icon and label text by the item's nType. It records each
 * clone in RewardDictionary, then starts one staggered RewardGo coroutine per clone. Each
 * coroutine slides its clone to a fixed world point and destroys it there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//用于接收公共奖励
public class ReceiveRewardScript : MonoBehaviour
{

    /// <summary>
    /// Holds only the most recently spawned popup; it is overwritten on every loop pass, so the
    /// dictionary and coroutines keep the real references.
    /// </summary>
    private GameObject clone;
    public GameObject Prefab;
    public GameObject GOLD;
    public GameObject INGOT;
    public GameObject FORCE;
    public GameObject EXP;
    public GameObject REPUTATION;
    public GameObject Backpack;
    public GameObject Menu;
    /// <summary>
    /// Keys are this batch's clones, and the animation loop walks them. Add throws on a duplicate
    /// key, but every key is a freshly instantiated transform.
    /// </summary>
    public Dictionary<Transform, Vector3> RewardDictionary = new Dictionary<Transform, Vector3>();

    void Start()
    {
        // The poll method is found by its string name, so renaming it silently stops all polling.
        // The first call comes after 0.1 s, then every 0.5 s.
        InvokeRepeating("IGetTaskRewardWhile", 0.1f, 0.5f);

    }


    /// <summary>
    /// 当副本结束后，获取数据的方法
    /// </summary>
    void IGetTaskRewardWhile()
    {
        // Copy rewards are handled before the camera check below, so they show even when the
        // ordinary list is held back.
        if (Client.GameRoleData.RoleData.receiveRewardAtCopy.Count > 0)
        {
            ReceiveReward(Client.GameRoleData.RoleData.receiveRewardAtCopy);
            // Clearing after display stops the next poll, 0.5 s later, from spawning the same
            // popups again.
            Client.GameRoleData.RoleData.receiveRewardAtCopy.Clear();
        }

        // On Home with the home UI camera disabled, ordinary rewards stay in their list untouched
        // until a later poll finds the camera on.
        if (Application.loadedLevelName == "Home" && !SceneControl.HomeUICamera.camera.enabled)
        {
            return;
        }

        

        if (Client.GameRoleData.RoleData.receiveReward.Count > 0)
        {
            ReceiveReward(Client.GameRoleData.RoleData.receiveReward);
            Client.GameRoleData.RoleData.receiveReward.Clear();
        }
    }


    private void ReceiveReward(List<GameServer.ShareModel.ItemValue> data)
    {
        
            // Popups from the previous batch keep animating, because their coroutines hold their
            // own transforms.
            RewardDictionary.Clear();

            for (int i = 0; i < data.Count; i++)
            {
            // Every item gets a clone, whatever its type; the branches below only change its icon,
            // text and recorded destination.
            clone = Instantiate(Prefab, transform.position, Quaternion.identity) as GameObject;
                clone.transform.parent = transform.FindChild("Anchor").FindChild("Panel");
                clone.transform.localScale = Vector3.one;
                clone.transform.localPosition = Vector3.zero;
                // This is the default text, prefix plus value; some branches overwrite it and some
                // append to it.
                clone.transform.FindChild("Label").GetComponent<UILabel>().text = "获得" + data[i].nValue.ToString();
                // Unity does not pass a layer down to children, so the clone and both named
                // children are each set to layer 14.
                clone.layer = 14;
                clone.transform.FindChild("Label").gameObject.layer = 14;
                clone.transform.FindChild("Sprite").gameObject.layer = 14;

                // nType picks the branch. For example, nType 14002 with nItemID 7 asks SetSprite
                // for the Ingot image of item 7 and records INGOT's position.
                if (data[i].nType == 14001)
                {
                    Client.CommonMethod.SetSprite(Client.GameDataType.Gold, data[i].nItemID, clone.transform.FindChild("Sprite").GetComponent<UISprite>());
                    RewardDictionary.Add(clone.transform, GOLD.transform.position);
                }
                else if (data[i].nType == 14002)
                {
                    Client.CommonMethod.SetSprite(Client.GameDataType.Ingot, data[i].nItemID, clone.transform.FindChild("Sprite").GetComponent<UISprite>());
                    RewardDictionary.Add(clone.transform, INGOT.transform.position);
                }
                else if (data[i].nType == 14003)
                {
                    UISprite tilisp = clone.transform.FindChild("Sprite").GetComponent<UISprite>();
                    // The image comes from a fixed atlas sprite loaded through Resources.Load, not
                    // from nItemID.
                    tilisp.atlas = Resources.Load("Common/Atlases/sucai1", typeof(UIAtlas)) as UIAtlas;
                    tilisp.spriteName = "_0023_tili";
                    tilisp.MakePixelPerfect();
                    RewardDictionary.Add(clone.transform, FORCE.transform.position);
                }
                else if (data[i].nType == 14004)
                {
                    UISprite tilisp = clone.transform.FindChild("Sprite").GetComponent<UISprite>();
                    // With the atlas cleared, no icon is drawn, and the text ends with the added
                    // suffix instead.
                    tilisp.atlas = null;
                    clone.transform.FindChild("Label").GetComponent<UILabel>().text += "经验";
                    RewardDictionary.Add(clone.transform, EXP.transform.position);
                }
                else if (data[i].nType == 14005)
                {
                    Client.CommonMethod.SetSprite(Client.GameDataType.Reputation, data[i].nItemID, clone.transform.FindChild("Sprite").GetComponent<UISprite>());
                    RewardDictionary.Add(clone.transform, REPUTATION.transform.position);
                }
                else if (data[i].nType == 15002)
                {
                    clone.transform.FindChild("Label").GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    // For an nItemID other than the three listed, type stays empty and the label
                    // reads just "X" plus the value.
                    string type = string.Empty;
                    if (data[i].nItemID == 15216)
                    {
                        type = "[57edff]获得蓝魂";
                    }
                    else if (data[i].nItemID == 15218)
                    {
                        type = "[fee749]获得金魂";
                    }
                    else if (data[i].nItemID == 15217)
                    {
                        type = "[e157ff]获得紫魂";
                    }
                    clone.transform.FindChild("Label").GetComponent<UILabel>().text = type + "X" + data[i].nValue;
                    RewardDictionary.Add(clone.transform, Backpack.transform.position);
                }
                else if (data[i].nType == 15114)
                {
                    clone.transform.FindChild("Label").GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    string type = string.Empty;
                    type = "获得";
                    // An entry with this mingge_id must exist; otherwise FirstOrDefault returns
                    // null and the next line throws.
                    GameServer.Model.Base_Mingge bm = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == data[i].nItemID);
                    type += bm.mingge_name + "命格";
                    clone.transform.FindChild("Label").GetComponent<UILabel>().text = type + "X" + data[i].nValue;
                    RewardDictionary.Add(clone.transform, Backpack.transform.position);
                }
                else if (data[i].nType == 15014)
                {
                    clone.transform.FindChild("Label").GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    // The pet is found in two lookups: item_id to the item, then the item's
                    // item_effect to pet_type_id. Both entries must exist.
                    GameServer.Model.Base_Item bi = Client.GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == data[i].nItemID);
                    GameServer.Model.Base_Pet petInfo = Client.GameFileData.BaseData.basePets.FirstOrDefault(c => c.pet_type_id == bi.item_effect);
                    clone.transform.FindChild("Label").GetComponent<UILabel>().text = "获得一只" + petInfo.pet_name +"宠物";
                    RewardDictionary.Add(clone.transform, Menu.transform.position);
                }
                else
                {
                    // Any other nType is cast straight to GameDataType to choose the icon.
                    Client.CommonMethod.SetSprite((Client.GameDataType)data[i].nType, data[i].nItemID, clone.transform.FindChild("Sprite").GetComponent<UISprite>());


                    // The destination depends on whether Menu is active at spawn time.
                    if (Menu.activeSelf)
                    {
                        RewardDictionary.Add(clone.transform, Menu.transform.position);
                    }
                    else
                    {
                        RewardDictionary.Add(clone.transform, Backpack.transform.position);
                    }
                    // Type 15007 moves the text right with leading spaces, pins it top-left and
                    // adds a second hint line below.
                    if (data[i].nType == 15007)
                    {
                        UILabel lable = clone.transform.FindChild("Label").GetComponent<UILabel>();
                        lable.text = "               " + lable.text + " ";
                        lable.pivot = UIWidget.Pivot.TopLeft;
                        lable.text += "\n\n在背包中打开会获得神秘物品";
                    }
                }
                // Runs after every branch, so the sprite is sized to whatever image it ended up
                // with.
                clone.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
            }
        


        // Stagger: the n-th popup waits n/3 s, so 0, 0.333 and 0.667 s for a batch of three.
        float intv = 0;

        // Dictionary enumeration order is not guaranteed, so the stagger order may not follow the
        // data order.
        foreach (KeyValuePair<Transform, Vector3> oneReward in RewardDictionary)
        {
            StartCoroutine(RewardGo(oneReward.Key, intv / 3));
            intv++;
        }

 


    }



    IEnumerator RewardGo(Transform oneReward, float wait)
    {
        // Fixed world-space goal shared by every popup.
        Vector3 oneVector3 = new Vector3(0, 0.7f, 0);
        yield return new WaitForSeconds(wait);
        while (oneReward.position != oneVector3)
        {
            // MoveTowards never overshoots, so at 0.7 units per second the position reaches the
            // goal exactly and the loop ends.
            oneReward.position = Vector3.MoveTowards(oneReward.position, oneVector3, Time.deltaTime * 0.7f);
            yield return null;
        }

        if (oneReward.position == oneVector3)
        {
            // The popup removes itself on arrival; nothing else destroys clones.
            Destroy(oneReward.gameObject);
        }
    }

}
