/*
 * Clickable building in the scene that opens the shared detail popup and performs the building's
 * action. Clicking hands this instance to the popup's controller before showing it, and the
 * controller's use button calls back into Use. Use opens a panel picked by building type. For
 * Home, it sends server command 59, and the matching handler stores the returned use time that the
 * controller's countdown reads. When a house is owned, Home buildings also swap in that house
 * item's sprites.
 */
using UnityEngine; 
using System;
using GameServer.Model;
using GameLib.GameService;

public class BuildingObject : MonoBehaviour {
    public BuildingController.BuildingType buildingType;
    public string buildingName;
    public string buildingDesc;
    public UISprite buildingSprite;
    public GameObject BuildingBox;

    /// <summary>
    /// Only Home refreshes its look, so a house bought while the object was inactive shows on the
    /// next activation.
    /// </summary>
    void OnEnable()
    {
        if (buildingType == BuildingController.BuildingType.Home)
        {           
            SetBuildingHome();
        }           
    }

    void Start()
    {
        // Registers HouseGetBodyForce by name with a single DateTime parameter; the method is
        // tagged as command 59, the same id OnClickRoom sends.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "HouseGetBodyForce", new Type[] { typeof(DateTime) });
    }

    [MethodType(MethodTypeEnum.View)]
    [CommandID(59)]
    public void HouseGetBodyForce(DateTime data)
    {
        Client.GameRoleData.RoleData.roleInfoOther.role_house_use_time = data;
    }

    public void SetBuildingHome()
    {
        // Without a house, the sprite set in the inspector is left unchanged.
        if (Client.GameRoleData.RoleData.roleInfoOther.role_house <= 0)
        {
            return;
        }         
        Base_Item baseItem = Client.GeneralFunction.GetMyItem(Client.GameRoleData.RoleData.roleInfoOther.role_house);
        // Atlas is loaded from Resources under Common/Atlases using the item's atlas field.
        UIAtlas tempAtls = Resources.Load("Common/Atlases/" + baseItem.item_altas, typeof(UIAtlas)) as UIAtlas;
        buildingSprite.atlas = tempAtls;
        buildingSprite.spriteName =baseItem.item_sprite;
        buildingSprite.MakePixelPerfect();
        transform.GetComponent<UIImageButton>().normalSprite = baseItem.item_sprite;
        // Hover and pressed names keep the first 7 characters and replace the numeric rest with
        // that number minus one, padded to two digits; e.g. a suffix of 05 becomes 04. The sprite
        // name must have a number from index 7.
        transform.GetComponent<UIImageButton>().hoverSprite = baseItem.item_sprite.Substring(0, 7) + (int.Parse(baseItem.item_sprite.Substring(7)) - 1).ToString("00");
        transform.GetComponent<UIImageButton>().pressedSprite = baseItem.item_sprite.Substring(0, 7) + (int.Parse(baseItem.item_sprite.Substring(7)) - 1).ToString("00");
    }

   
    void OnClick()
    {
        // Assigned before activation because BuildingController.OnEnable reads it immediately.
        BuildingBox.GetComponent<BuildingController>().buildingObject = this;
        BuildingBox.gameObject.SetActive(true);
    }

    public void Use()
    {
        switch (buildingType)
        {
            case BuildingController.BuildingType.None:
                break;
            case BuildingController.BuildingType.Forge:
                SceneControl.ForgePanel.SetActive(true);
                SceneControl.CharacterPanel.SetActive(true);
                break;
            case BuildingController.BuildingType.Home:
                OnClickRoom();
                break;
            case BuildingController.BuildingType.Shop:
                SceneControl.ItemStore.SetActive(true);
                SceneControl.BackpackPanel.SetActive(true);
                break;
            case BuildingController.BuildingType.MoneyTree:
                SceneControl.MoneyTreePanel.SetActive(true);
                SceneControl.MoneyTreePanel.GetComponent<MoneyTreeController>().SetUp(false);
                //摇钱树事件
                break;
            case BuildingController.BuildingType.Work:
                SceneControl.GongzuoPanel.SetActive(true);
                //工作事件
                break;
            case BuildingController.BuildingType.BlackShop:
                SceneControl.BlackShopPanel.SetActive(true);
                break;
            case BuildingController.BuildingType.Antique:
                SceneControl.AntiqueShopPanel.SetActive(true);
                break;
            case BuildingController.BuildingType.Fate:
                SceneControl.MinggePanel.SetActive(true);
                break;
            case BuildingController.BuildingType.Company:
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("公会功能暂未开放");
                break;
        }
    }

    void OnClickRoom()
    {       
        if (Client.GameRoleData.RoleData.roleInfoOther.role_house > 0)
        {            
            // At full body force there is nothing to claim, so the player gets a message and no
            // request is sent.
            if (Client.GameRoleData.RoleData.roleInfo.role_boby_force == Client.GameRoleData.RoleData.roleInfo.role_boby_max_force)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(Client.ChineseScript.ModernClickRoomNoWork);
                return;
            }
            // Sends command 59 with no arguments; the reply arrives through HouseGetBodyForce.
            Client.Env.TheU3DClient.BeginInvokeServiceService(59, new object[0]);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(Client.ChineseScript.ModernClickRoomMessage);
        }
    }

}
