/*
 * Drives one slot of an NGUI mingge grid, in either the equip panel or the storage pack, from the
 * local role data and the Base_Mingge table. Refresh paints the slot from MinggeInfo. OnPress and
 * OnDrag let the player drag the slot's Item child. OnDrop, called on the slot under the release,
 * equips, moves or devours the dragged mingge: it updates the local role lists first, then sends a
 * service call and asks MinggeController to redraw. OnClick on a locked pack slot offers to pay to
 * open slots up to it, and DevourMingge finishes a devour the player confirmed in a popup.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using GameServer.ShareModel;
using GameServer.Model;
using GameClient.Env;

public class MinggeObject : MonoBehaviour
{
    /// <summary>
    /// False marks a locked slot: Refresh shows the "feng" child, and dragging and dropping are
    /// ignored.
    /// </summary>
    public bool canUse = true;
    /// <summary>
    /// Popup text for a confirmed devour: this slot's name, the devoured mingge's name, and the
    /// experience gained.
    /// </summary>
    string str = "[{0}]\n将吞噬\n[{1}]\n获得{2}经验";

    public Role_Mingge MinggeInfo;

    public Transform Item;
    public Vector3 currPos;
    public string mingge_name;
    public int mingge_quality;
    public int mingge_level;

    public bool hasMingge;

    /// <summary>
    /// Set by OnClick and read by SendOpenMingge, so the balance check uses the cost and currency
    /// last shown in the prompt.
    /// </summary>
    int OpenMinggeMoney;
    int OpenMinggeType;

    /// <summary>
    /// Call after setting MinggeInfo or canUse. If MinggeInfo is set but no Base_Mingge matches its
    /// base_mingge_id, hasMingge becomes true but the icon, effect and label keep their old state.
    /// </summary>
    public void Refresh()
    {
        transform.FindChild("feng").gameObject.SetActive(!canUse);
        
        if (MinggeInfo != null)
        {
            hasMingge = true;

            Base_Mingge m = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == MinggeInfo.base_mingge_id);

            if (m != null)
            {
                mingge_name = m.mingge_name;
                mingge_level = m.mingge_level;
                mingge_quality = m.mingge_quality;

                transform.FindChild("Item").FindChild("Icon").gameObject.SetActive(true);
                transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().spriteName = m.mingge_sprite;
                transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();

                transform.FindChild("Item").FindChild("Effect").gameObject.SetActive(true);

                UIAtlas atlas = MinggeController.MinggeEffect((GameServer.ShareModel.Quality)mingge_quality);

                // The effect atlas is replaced and the sprite animation rebuilt and reset only
                // when it differs, so repeated refreshes don't restart the animation.
                if (atlas == null || transform.FindChild("Item").FindChild("Effect").FindChild("Sprite").GetComponent<UISprite>().atlas == null
                    || !transform.FindChild("Item").FindChild("Effect").FindChild("Sprite").GetComponent<UISprite>().atlas.Equals(atlas))
                {
                    transform.FindChild("Item").FindChild("Effect").FindChild("Sprite").GetComponent<UISprite>().atlas = atlas;
                    transform.FindChild("Item").FindChild("Effect").FindChild("Sprite").GetComponent<UISpriteAnimation>().RebuildSpriteList();
                    transform.FindChild("Item").FindChild("Effect").FindChild("Sprite").GetComponent<UISpriteAnimation>().Reset();
                }

                //红色碎片单独显示
                if (mingge_quality != 11006)
                {
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().atlas = atlas;
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon";
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().atlas = Resources.Load("Common/Atlases/Items2", typeof(UIAtlas)) as UIAtlas;
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().spriteName = m.mingge_sprite;
                    transform.FindChild("Item").FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                }

                transform.FindChild("Item").FindChild("MinggeLabel").GetComponent<UILabel>().color = MinggeController.MinggeColor((GameServer.ShareModel.Quality)mingge_quality);
                transform.FindChild("Item").FindChild("MinggeLabel").GetComponent<UILabel>().effectColor = Color.black;
                transform.FindChild("Item").FindChild("MinggeLabel").GetComponent<UILabel>().text = mingge_name + "  Lv " + mingge_level;
                transform.FindChild("Item").FindChild("MinggeLabel").localPosition = new Vector3(0, -15, -15);
            }
        }
        else
        {
            hasMingge = false;

            transform.FindChild("Item").FindChild("Icon").gameObject.SetActive(false);

            transform.FindChild("Item").FindChild("Effect").gameObject.SetActive(false);

            transform.FindChild("Item").FindChild("MinggeLabel").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// On press the Item's world position is saved. On release any drag panel added by OnDrag is
    /// removed, and the Item snaps back to that saved position, since the drop itself is handled by
    /// OnDrop on the target slot.
    /// </summary>
    void OnPress(bool press)
    {
        if (MinggeInfo == null)
        {
            return;
        }

        if (canUse)
        {
            if (press)
            {
                currPos = Item.position;
            }
            else
            {
                if (MinggeController.minggeController.MainPanel.activeSelf && Item.GetComponent<UIPanel>() != null)
                {
                    // Toggling the Item off and on makes NGUI pick up the removed panel, so its
                    // widgets go back under the parent panel.
                    Destroy(Item.GetComponent<UIPanel>());
                    Item.gameObject.SetActive(false);
                    Item.gameObject.SetActive(true);
                }

                Item.position = currPos;
            }
        }
    }

    /// <summary>
    /// Follows the pointer. It gives the Item its own UIPanel while dragging so it draws apart from
    /// the grid, which only happens while the controller's main panel is shown.
    /// </summary>
    void OnDrag()
    {
        if (MinggeInfo == null)
        {
            return;
        }

        if (canUse)
        {
            if (MinggeController.minggeController.MainPanel.activeSelf && Item.GetComponent<UIPanel>() == null)
            {
                Item.gameObject.AddComponent<UIPanel>();
                Item.gameObject.SetActive(false);
                Item.gameObject.SetActive(true);
            }

            // The screen point is converted with z -2 to get x and y, and then the local z is
            // forced to -20 so the dragged Item sits in front of the other slots.
            Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2);
            Item.position = Camera.main.ScreenToWorldPoint(v3);
            Item.localPosition = new Vector3(Item.localPosition.x, Item.localPosition.y, -20);
        }
    }

    /// <summary>
    /// The slot index is taken from the object name: "Mingge3" gives index 2. Drops from objects
    /// without a MinggeObject, or from empty slots, are ignored.
    /// </summary>
    void OnDrop(GameObject dragMingge)
    {
        if (dragMingge.GetComponent<MinggeObject>() == null)
        {
            return;
        }

        if (dragMingge.GetComponent<MinggeObject>().MinggeInfo == null)
        {
            return;
        }

        //拖动命格到宠物身上
        if (transform.parent.name == "EquipMinggePanel")
        {
            if (canUse && dragMingge.GetComponent<MinggeObject>().canUse)
            {
                Role_Mingge mingge = dragMingge.transform.GetComponent<MinggeObject>().MinggeInfo;
                long DragID = dragMingge.transform.GetComponent<MinggeObject>().MinggeInfo.mingge_id;
                int pos = int.Parse(gameObject.name.Replace("Mingge", string.Empty)) - 1;

                // The dragged mingge leaves the local pack list before the server is told, so the
                // grid redraws without it at once.
                Client.GameRoleData.RoleData.roleMingges.Remove(mingge);
                MinggeController.minggeController.UpdateMingge();

                //9.宠物装备命格 (role_baby_id, pos , mingge_id)
                Client.Env.TheU3DClient.BeginInvokeServiceService(31, MinggeController.RoleBabyID, pos, DragID);
            }
        }
        //拖动命格到仓库
        else
        {
            if (canUse && dragMingge.GetComponent<MinggeObject>().canUse)
            {
                //拖动的命格信息
                Role_Mingge DragMingge = dragMingge.transform.GetComponent<MinggeObject>().MinggeInfo;
                long DragMinggeID = DragMingge.mingge_id;

                //当前占位的实际位置
                int Curr_Pos = int.Parse(gameObject.name.Replace("Mingge", string.Empty)) - 1;

                // Dropping on an empty pack slot moves the mingge there. If it came from the equip
                // panel, its slot in the owner's serialized MinggeArray is set to 0. RoleBabyID -1
                // selects roleInfoOther.role_mingge, and any other value selects the matching
                // baby's baby_mingge.
                if (MinggeInfo == null)
                {
                    //宠物
                    if (dragMingge.transform.parent.name == "EquipMinggePanel")
                    {
                        byte[] babys = null;

                        if (MinggeController.RoleBabyID == -1)
                        {
                            babys = Client.GameRoleData.RoleData.roleInfoOther.role_mingge;
                        }
                        else
                        {
                            Role_Baby baby = Client.GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == MinggeController.RoleBabyID);
                            babys = baby.baby_mingge;
                        }

                        int pos = 0;

                        int Drag_Pos = int.Parse(dragMingge.name.Replace("Mingge", string.Empty)) - 1;

                        MinggeArray array = GameLib.BetterSerialize.Serialization.DeserializeFrom<MinggeArray>(babys, 0, out pos);

                        array.MinggeID[Drag_Pos] = 0;

                        // The array is serialized back into the same byte buffer and stored again,
                        // keeping the local data in step before service call 30.
                        GameLib.BetterSerialize.Serialization.SerializeTo(array, ref babys, 0);

                        if (MinggeController.RoleBabyID == -1)
                        {
                            Client.GameRoleData.RoleData.roleInfoOther.role_mingge = babys;
                        }
                        else
                        {
                            Role_Baby baby = Client.GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == MinggeController.RoleBabyID);

                            if (baby != null)
                            {
                                baby.baby_mingge = babys;
                            }
                        }

                        //7.宠物卸下命格(role_baby_id, mingge_id, pack_pos)
                    }
                    else
                    {
                        Role_Mingge mingge = Client.GameRoleData.RoleData.roleMingges.FirstOrDefault(c => c.mingge_id == DragMingge.mingge_id);
                        // A move within the pack only changes pack_pos. The server is then told
                        // through the same service call 30 as an unequip.
                        mingge.pack_pos = Curr_Pos;
                    }

                    Client.Env.TheU3DClient.BeginInvokeServiceService(30, MinggeController.RoleBabyID, DragMinggeID, Curr_Pos);
                }
                else
                {
                    // Dropping on an occupied slot is a devour. Both qualities must differ from
                    // 11006, or a message is shown instead.
                    int dragQuality = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == DragMingge.base_mingge_id).mingge_quality;
                    int dragLevel = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == DragMingge.base_mingge_id).mingge_level;

                    //红色碎片不能吞噬
                    if (dragQuality != 11006 && mingge_quality != 11006)
                    {
                        // The dragged mingge is devoured by default. If it has the higher quality,
                        // this slot's mingge is devoured instead.
                        Role_Mingge Mingge_Devour = DragMingge;

                        //被拖拽命格的品质大于自身的品质
                        if (dragQuality > mingge_quality)
                        {
                            Mingge_Devour = MinggeInfo;
                        }
                        //被拖拽命格的品质等于自身的品质
                        else if (dragQuality == mingge_quality)
                        {
                            // For equal qualities, 11005 does nothing at all. Qualities up to
                            // 11002 need a confirmation popup. Equal 11003 or 11004, like a lower
                            // dragged quality, devour the dragged mingge at once.
                            Mingge_Devour = DragMingge;
                            //紫色以上的品质不能相互吞噬
                            if (dragQuality == 11005 || dragQuality == 11006)
                            {
                                return;
                            }

                            if (dragQuality <= 11002)
                            {
                                // The choice is kept in the static field so DevourMingge, run by
                                // the popup, can finish it. The return skips the UpdateMingge
                                // below; DevourMingge does that itself.
                                mingge_devour = Mingge_Devour;

                                Base_Mingge rt = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == Mingge_Devour.base_mingge_id);

                                // The experience shown is the base table's mingge_exp plus the
                                // instance's own mingge_exp.
                                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(string.Format(str, mingge_name, rt.mingge_name, (rt.mingge_exp + Mingge_Devour.mingge_exp).ToString()), DevourMingge, true);
                                return;
                            }
                        }

                        // When this slot's mingge is devoured, the dragged mingge takes its pack
                        // position.
                        if (Mingge_Devour.Equals(MinggeInfo))
                        {
                            Role_Mingge mingge = Client.GameRoleData.RoleData.roleMingges.FirstOrDefault(c => c.mingge_id == DragMingge.mingge_id);
                            mingge.pack_pos = Curr_Pos;
                        }

                        Client.GameRoleData.RoleData.roleMingges.Remove(Mingge_Devour);

                        Client.Env.TheU3DClient.BeginInvokeServiceService(30, MinggeController.RoleBabyID, DragMinggeID, Curr_Pos);
                    }
                    else
                    {
                        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("碎片不能合成.");
                    }
                }
                
                MinggeController.minggeController.UpdateMingge();
            }
        }
    }

    /// <summary>
    /// On a locked pack slot this prompts to open slots. The count is the slot number minus
    /// role_pack_mingge_count. For example, "Mingge12" with a count of 10 gives 2 slots, costing 2
    /// × OpenMinggeNeed. On any other slot that holds a mingge, it shows that mingge's details.
    /// </summary>
    void OnClick()
    {
        if (canUse == false && transform.parent.name != "EquipMinggePanel")
        {
            string Str = string.Empty;

            int OpenNum = int.Parse(gameObject.name.Replace("Mingge", string.Empty)) - Client.GameRoleData.RoleData.roleInfoOther.role_pack_mingge_count;
            OpenMinggeMoney = MinggeController.OpenMinggeNeed * OpenNum;
            OpenMinggeType = MinggeController.OpenMinggeNeedType;
            Str = "你是否花费" + OpenMinggeMoney + (OpenMinggeType == 14001 ? "金币" : "元宝") + "将命格开到此格?";
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(Str, SendOpenMingge, true);
        }
        else
        {
            if (MinggeInfo != null)
            {
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(MinggeInfo);
            }
        }
    }

    void SendOpenMingge()
    {
        // Currency type 14001 is checked against role_gold, and any other type against
        // role_gold_ingot.
        long Mymoney = OpenMinggeType == 14001 ? Client.GameRoleData.RoleData.roleInfo.role_gold : Client.GameRoleData.RoleData.roleInfo.role_gold_ingot;

        if (Mymoney >= OpenMinggeMoney)
        {
            // Service call 29 is sent with this slot's zero-based index. The prompt's cost is not
            // sent with it.
            Client.Env.TheU3DClient.BeginInvokeServiceService(29, int.Parse(gameObject.name.Replace("Mingge", string.Empty)) - 1);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
        }
    }
    /// <summary>
    /// Coroutine that moves the Item from StartPos back to where it stands now, at 5 world units
    /// per second, one step per frame end. The parent UIGrid is repositioned once it arrives.
    /// </summary>
    public IEnumerator DoMove(Vector3 StartPos)
    {
        Transform Mingge = transform.FindChild("Item");
        Vector3 EndPos = Mingge.position;
        Mingge.position = StartPos;

        while (Mingge.position != EndPos)
        {
            Mingge.position = Vector3.MoveTowards(Mingge.position, EndPos, 5 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        transform.parent.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Static, so it is shared by every slot. It holds the mingge chosen for devouring between the
    /// confirmation popup and DevourMingge.
    /// </summary>
    static Role_Mingge mingge_devour;

    /// <summary>
    /// Runs on the slot whose drop opened the popup, so Curr_Pos is that slot's index. It clears
    /// the pending devour afterwards, so a second call does nothing.
    /// </summary>
    void DevourMingge()
    {
        if (mingge_devour == null)
        {
            return;
        }

        int Curr_Pos = int.Parse(gameObject.name.Replace("Mingge", string.Empty)) - 1;

        Client.GameRoleData.RoleData.roleMingges.Remove(mingge_devour);
        Client.Env.TheU3DClient.BeginInvokeServiceService(30, MinggeController.RoleBabyID, mingge_devour.mingge_id, Curr_Pos);
        MinggeController.minggeController.UpdateMingge();
        mingge_devour = null;
    }
}
