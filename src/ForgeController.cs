/*
 * Drives the forge panel: for one chosen piece of equipment it shows either a forge recipe
 * (forgeType 0) or one of three enchant upgrades (types 1 to 3), the materials in slots 1 to 3
 * against what the pack holds, and a preview of the result in slot 4. ChooseMyForgeEquipment is
 * the central refresh: it resolves forgeId, builds nextMyForgeEquipment, fills the slots through
 * SetItem and totals the quick-forge price, while the Lack popup mirrors the same slots.
 * OnClickForgeButton checks materials and money, then sends command 6 or 7. The replies arrive at
 * EquipForge and EquipEnchants, which play an effect and rerun ChooseMyForgeEquipment a second
 * later. Fields such as forgeId, forgeMaterial, full, drawingFull and ByCostForgeMoney are shared
 * across these calls, so the button depends on the state left by the last refresh.
 */
using Client;
using GameLib.BetterSerialize;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using System.Collections;
using System.Linq;
using System;
using UnityEngine;
using GameDataType = Client.GameDataType;

public class ForgeController : MonoBehaviour {
	/// <summary>
	/// 按键
	/// </summary>
	public GameObject ForgeButton;
	/// <summary>
	/// 物品
	/// </summary>
	public GameObject Item;
	/// <summary>
	/// 复选框
	/// </summary>
	public GameObject Check;
	/// <summary>
	/// 特效
	/// </summary>
	public GameObject Effect;
	/// <summary>
	/// 缺少
	/// </summary>
	public GameObject Lack;
	/// <summary>
	/// 我的装备
	/// </summary>
	private Role_Equipment myForgeEquipment;
	/// <summary>
	/// 下一级装备
	/// </summary>
	private Role_Equipment nextMyForgeEquipment;
	/// <summary>
	/// 锻造ID
	/// </summary>
	private int forgeId;
	/// <summary>
	/// 锻造类型
	/// </summary>
	public int forgeType;
	/// <summary>
	/// 锻造材料
	/// </summary>
	private Base_Forge_Material forgeMaterial;
    /// <summary>
    /// 逻辑背包
    /// </summary>
	private Role_Pack rolePack;
    /// <summary>
    /// 附魂
    /// </summary>
	private Base_Enchants baseEnchants;
    /// <summary>
    /// 是否缺少材料
    /// </summary>
	private int full;
    /// <summary>
    /// 元宝锻造
    /// </summary>
	private bool isByCostForge;
    /// <summary>
    /// 元宝锻造金额
    /// </summary>
	private int ByCostForgeMoney;

	/// <summary>
	/// Second id passed into ChooseMyForgeEquipment and sent with command 6; it stays -1 until a
	/// selection is made and is reused when the panel refreshes after a success.
	/// </summary>
	private int babyId = -1;
	/// <summary>
	/// True when slot 1 is met, which holds the drawing for forging or the first material for
	/// enchanting. It is set on each refresh where forgeId is valid. When it is false, the button
	/// opens Lack with the no-drawing text, and LackOK will not switch on quick forge.
	/// </summary>
	private bool drawingFull = true;

	// Use this for initialization
	void Start () {
		// Registers the reply handlers on this instance; CommandID(6) on EquipForge matches the
		// command sent from OnClickForgeButton for forging, and CommandID(7) on EquipEnchants
		// matches the enchant command.
		Env.TheU3DClient.RegisterInvokeInstance (null , this , "EquipForge" , new Type[]{typeof(bool)});

		Env.TheU3DClient.RegisterInvokeInstance (null , this , "EquipEnchants" , new Type[]{typeof(bool)});
	}

	#region 后台回调
	/// <summary>
	/// 锻造回调
	/// </summary>
	[CommandID(6)]
	[MethodType(MethodTypeEnum.Sync)]
	public void EquipForge(bool retValue)
	{
		// A false reply changes nothing on screen, and the panel keeps its current state.
		if (retValue) {
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.EquipForge);
			EquipOK ();

			// The character panel also lists equipment, so it is refreshed only while it is open.
			if(SceneControl.CharacterPanel.activeSelf == true)
			{
				SceneControl.CharacterPanel.GetComponent<CharacterControl>().RefreshItems();
			}
		}
	}
	/// <summary>
	/// 附魂回调
	/// </summary>
	[CommandID(7)]
	[MethodType(MethodTypeEnum.Sync)]
	public void EquipEnchants(bool retValue)
	{
		if (retValue) {
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.EquipEnchants);
			EquipOK ();
		}
	}
	/// <summary>
	/// 成功后
	/// </summary>
	void EquipOK()
	{
		// Slots 0 to 3 are cleared. Slot 4 keeps the preview icon, and its label is set to 1/1
		// until the delayed refresh redraws everything.
		for(int i =0 ; i < 4 ; i ++)
		{
			SetItemNone (i);
		}

		Check.transform.FindChild ("Checkbox0/Money").GetComponent<UILabel> ().text = string.Empty;
        Check.transform.FindChild("Checkbox1/Money").GetComponent<UILabel>().text = string.Empty;
		Item.transform.FindChild ("Item4").transform.FindChild("Label").GetComponent<UILabel> ().text = "1/1";

		// The effect is parented to the forge panel at a fixed local position and destroyed after
		// 3 seconds, while the refresh below runs after 1 second.
		GameObject temp = (GameObject)Instantiate (Effect);

		temp.transform.parent = SceneControl.ForgePanel.transform;

		temp.transform.localPosition = new Vector3 (262 , 38 , -5);

		Destroy (temp , 3);

		StartCoroutine (EquipOKAfter());
	}
	/// <summary>
	/// 成功后
	/// </summary>
	IEnumerator EquipOKAfter()
	{
		// The wait lets the effect show before the slots are redrawn; the refresh reads the
		// equipment again by the same id and babyId.
		yield return new WaitForSeconds (1);

		ChooseMyForgeEquipment (myForgeEquipment.role_equip_id , babyId);
	}
	#endregion

	#region 初始化
	/// <summary>
	/// 当启用时
	/// </summary>
	void OnEnable()
	{
		// Each time the panel opens, all five slots and both money labels start empty, and nothing
		// is shown until ChooseMyForgeEquipment is called.
		ChooseMyForgeEquipmentNull ();
	}
	/// <summary>
	/// 当不启用
	/// </summary>
	void OnDisable()
	{
		// Closing the panel resets the scene's selected equipment id and second id to -1 and hides
		// ForgePanel itself.
		SceneControl.SceneControlSelf.GetComponent<SceneControl> ().characterEquipmentID = -1;

		SceneControl.SceneControlSelf.GetComponent<SceneControl> ().characterBabyID = -1;

		SceneControl.ForgePanel.SetActive (false);
	}

	/// <summary>
	/// 选用装备进行锻造
	/// </summary>
	public void ChooseMyForgeEquipment(int chooseMyForgeEquipmentId , int chooseBabyId)
	{
		// The quick-forge price is rebuilt from zero on each refresh, and SetItem adds to it for
		// each missing material.
		ByCostForgeMoney = 0;

		babyId = chooseBabyId;

		byte[] mEquipData = new byte[0];

		// The equipment is serialized and then deserialized, and the deserialized object is kept
		// as myForgeEquipment.
		Serialization.SerializeTo(GeneralFunction.GetMyEquipment(chooseMyForgeEquipmentId), ref mEquipData, 0);

		int length; 
		myForgeEquipment = Serialization.DeserializeFrom<Role_Equipment>(mEquipData, 0, out length);

		nextMyForgeEquipment = new Role_Equipment ();

		//当装备不为空
		if (myForgeEquipment != null) {
			CommonMethod.SetSprite(GameDataType.ITEM_EQUIP , myForgeEquipment.equip_type_id , Item.transform.FindChild("Item0").transform.FindChild("Icon").GetComponent<UISprite>());
		}
		else
		{
			// With no equipment found, the remaining slots and labels are left as they were.
			return;
		}
		
		if (forgeType == 0) {
			// Forging looks up a recipe by the equipment's type id. Its forge_id becomes forgeId
			// and also selects the base equipment that FoundOneBaseEquipment copies into the
			// preview.
			forgeMaterial = GeneralFunction.GetBaseForgeEquipment(myForgeEquipment.equip_type_id);

			if (forgeMaterial != null) {
				forgeId = forgeMaterial.forge_id;

				FoundOneBaseEquipment ();

			} else {
				// -1 marks that no recipe exists. The slots below are then cleared, and the button
				// does nothing because forgeMaterial stays null.
				forgeId = -1;

			}
		}
		else {

			// For enchanting, the preview is the same object as myForgeEquipment, so the enchant
			// type and level changes made by GetEnchantID apply to myForgeEquipment as well.
			nextMyForgeEquipment = myForgeEquipment;
			forgeMaterial = null;
			// Types 1, 2 and 3 map to the three enchant kinds, and the same order gives the values
			// 0, 1 and 2 sent with command 7.
			if(forgeType == 1)
			{
				GetEnchantID (myForgeEquipment , EnchantsType.RedDevils);

			}
			else if(forgeType == 2)
			{
				GetEnchantID (myForgeEquipment , EnchantsType.BloodMagic);
			}
			else if(forgeType == 3)
			{
				GetEnchantID (myForgeEquipment , EnchantsType.Paralysis);

			}
		}



		// Slots 1 to 3 each add 1 to full when the pack holds enough, so full ranges from 0 to 3.
		// For example, drawing present, first material present and second material short gives 2.
		if (forgeId != -1) {
			full = 0;
			//图纸
			if (forgeType == 0) {
				// drawingFull depends only on slot 1, because full is still 0 or 1 at this point.
				full += SetItem (1 , GameDataType.ITEM_DRAWING ,  ItemType.ITEM_DRAWING);

				//初始化是否存在材料
				if(full > 0)
				{
					drawingFull = true;
				}
				else
				{
					drawingFull = false;
				}

			} else {
				// Enchanting also puts its first requirement in slot 1. It is looked up in the
				// pack as a material but drawn with the drawing icon type.
				full += SetItem (1 , GameDataType.ITEM_DRAWING , ItemType.ITEM_MATERIAL);

				//初始化是否存在材料
				if(full > 0)
				{
					drawingFull = true;
				}
				else
				{
					drawingFull = false;
				}
			}
			// Each SetItem call overwrites forgeMaterial with that slot's material row. After slot
			// 3, the cost label and the button's cost check therefore use slot 3's row.
			full += SetItem (2 , GameDataType.ITEM_MATERIAL , ItemType.ITEM_MATERIAL);
			full += SetItem (3 , GameDataType.ITEM_MATERIAL , ItemType.ITEM_MATERIAL);
			// Slot 4 shows the icon of the preview built above.
			CommonMethod.SetSprite(GameDataType.ITEM_EQUIP , nextMyForgeEquipment.equip_type_id , Item.transform.FindChild("Item4").transform.FindChild("Icon").GetComponent<UISprite>());
		} 
		else
		{
			// Slot 0 keeps the equipment icon, and slots 1 to 4 are cleared.
			for(int i = 1 ; i < 5 ; i ++)
			{
				SetItemNone (i);
			}
		}

        // Checkbox0 shows the normal cost and Checkbox1 the quick-forge price gathered by SetItem.
        if (forgeMaterial != null)
        {
            Check.transform.FindChild("Checkbox0/Money").GetComponent<UILabel>().text = forgeMaterial.forge_cost.ToString();
        }
        else
        {
            Check.transform.FindChild("Checkbox0/Money").GetComponent<UILabel>().text = "0";
        }
        Check.transform.FindChild("Checkbox1/Money").GetComponent<UILabel>().text = ByCostForgeMoney.ToString();

		// The Lack text is prepared now and shown only when the button finds materials missing.
		if(drawingFull)
		{
			Lack.transform.FindChild("Label").GetComponent<UILabel>().text = "您的材料不足，您可以使用快速锻造，快速锻造消耗" + ByCostForgeMoney + "元宝";
		}
		else
		{
			Lack.transform.FindChild("Label").GetComponent<UILabel>().text = "您还没有图纸不能锻造，请先去获取锻造图纸";
		}
	}
	/// <summary>
	/// 选用装备进行锻造第二部分
	/// </summary>
	public void ChooseMyForgeEquipmentNull()
	{
		// All five slots are emptied, including the equipment in slot 0.
		for(int i = 0 ; i < 5 ; i ++)
		{
			SetItemNone(i);
		}

        Check.transform.FindChild("Checkbox0/Money").GetComponent<UILabel>().text = string.Empty;
        Check.transform.FindChild("Checkbox1/Money").GetComponent<UILabel>().text = string.Empty;
	}
	/// <summary>
	/// 获得附魂ID
	/// </summary>
	void GetEnchantID(Role_Equipment roleEquipment , EnchantsType enchantsType)
	{
		//如果同类
		if(roleEquipment.equip_enchants_type == (int)enchantsType)
		{
			// Same enchant kind: the next level is looked up for this equipment position, so level
			// 2 asks for level 3. A null result means no higher level exists, and forgeId becomes
			// -1.
			baseEnchants = GeneralFunction.GetEnchant(roleEquipment.equip_enchants_level + 1 , roleEquipment.equip_position , (int)enchantsType);
			
			if(baseEnchants != null)
			{
				forgeId = baseEnchants.enchants_id;
				
				nextMyForgeEquipment.equip_enchants_type = (int)enchantsType;
				
				nextMyForgeEquipment.equip_enchants_level++;
				
			}
			else
			{
				forgeId = -1;
			}
		}
		//如果不是
		else
		{
			// A different kind starts at level 1 of the chosen kind, and the preview's enchant
			// type and level are replaced.
			forgeId = GeneralFunction.GetEnchant(1 , roleEquipment.equip_position , (int)enchantsType).enchants_id;
			
			nextMyForgeEquipment.equip_enchants_type = (int)enchantsType;
			
			nextMyForgeEquipment.equip_enchants_level = 1;
		}
	}
	/// <summary>
	/// 设置物品为没有
	/// </summary>
	private void SetItemNone(int num)
	{
		// GameDataType.Null with id 0 blanks the icon. BG4 alpha 0 hides the slot frame that
		// SetItem shows with alpha 1.
		CommonMethod.SetSprite (GameDataType.Null , 0 , Item.transform.FindChild("Item" + num).transform.FindChild("Icon").GetComponent<UISprite>());

		Item.transform.FindChild("Item" + num).transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
		
		Item.transform.FindChild("Item" + num).transform.FindChild("BG4").GetComponent<UISprite>().alpha = 0;
	}
	/// <summary>
	/// 设置材料
	/// </summary>
	private int SetItem(int pos , GameDataType forgeMaterialType , ItemType mItemType)
	{

		// This count covers this slot only: 1 if met and 0 otherwise. The caller adds it to the
		// field full.
		int full = 0;

		// Material rows are looked up by forgeId and slot number, and forgeMaterial is reassigned
		// here.
		forgeMaterial = GeneralFunction.GetBaseForgeMaterial (forgeId , pos);

		rolePack = GeneralFunction.GetPackItem (forgeMaterial.forge_material , mItemType);

		Item.transform.FindChild ("Item" + pos).transform.FindChild ("BG4").GetComponent<UISprite> ().alpha = 1;

		CommonMethod.SetSprite (forgeMaterialType , forgeMaterial.forge_material , Item.transform.FindChild ("Item" + pos).transform.FindChild ("Icon").GetComponent<UISprite> ());
		
		// The label shows owned/needed. A pack lacking the item shows 0/needed, and both short
		// cases are wrapped in an NGUI colour tag that ends in [-].
		if (rolePack == null) {

			Item.transform.FindChild("Item" + pos).transform.FindChild("Label").GetComponent<UILabel>().text = "[ce4439]0/" + forgeMaterial.forge_material_num + "[-]";
		}
		else if (rolePack.item_num >= forgeMaterial.forge_material_num) {

			full ++;
			
			Item.transform.FindChild("Item" + pos).transform.FindChild("Label").GetComponent<UILabel>().text = rolePack.item_num + "/" + forgeMaterial.forge_material_num;
		}
		else {
			Item.transform.FindChild("Item" + pos).transform.FindChild("Label").GetComponent<UILabel>().text = "[ce4439]" + rolePack.item_num + "/" + forgeMaterial.forge_material_num + "[-]";
		}

		// The item's item_forge_price sets the quick-forge price of each missing unit.
		Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == forgeMaterial.forge_material);

		CommonMethod.SetSprite (forgeMaterialType , forgeMaterial.forge_material , Lack.transform.FindChild("Item/Item" + pos).transform.FindChild("Icon").GetComponent<UISprite>());

		// The Lack popup mirrors the slot. A met slot is hidden, and a short one is shown and adds
		// its shortfall to ByCostForgeMoney. For example, 5 needed, 2 owned and price 10 adds 30,
		// while none owned adds the price times the full count.
		if (rolePack == null) {

			Lack.transform.FindChild("Item/Item" + pos).transform.FindChild("Label").GetComponent<UILabel>().text = "[ce4439]0/" + forgeMaterial.forge_material_num + "[-]";

			ByCostForgeMoney += baseItem.item_forge_price * forgeMaterial.forge_material_num;

			Lack.transform.FindChild("Item/Item" + pos).gameObject.SetActive(true);
		}
		else if (rolePack.item_num >= forgeMaterial.forge_material_num) {

			Lack.transform.FindChild("Item/Item" + pos).gameObject.SetActive(false);
		}
		else {
			Lack.transform.FindChild("Item/Item" + pos).transform.FindChild("Label").GetComponent<UILabel>().text = "[ce4439]" + rolePack.item_num + "/" + forgeMaterial.forge_material_num + "[-]";
			
			ByCostForgeMoney += baseItem.item_forge_price * (forgeMaterial.forge_material_num - rolePack.item_num);

			Lack.transform.FindChild("Item/Item" + pos).gameObject.SetActive(true);

		}

		return full;
	}
	#endregion

	#region 交互事件
	/// <summary>
	/// 快速锻造复选框
	/// </summary>
	private void Checkbox()
	{
		// Only records the toggle state; the price was computed at the last refresh.
		isByCostForge = Check.transform.FindChild ("Checkbox1").GetComponent<UICheckbox>().isChecked;
	}
	/// <summary>
	/// 没有材料
	/// </summary>
	private void LackClose()
	{
		Lack.SetActive (false);
	}
	/// <summary>
	/// 没有材料
	/// </summary>
	private void LackOK()
	{

		// Accepting the Lack prompt switches on quick forge only when the drawing is present;
		// otherwise the popup just closes.
		if(drawingFull)
		{
			isByCostForge = true;

			Check.transform.FindChild("Checkbox1").GetComponent<UICheckbox>().isChecked = true;

		}

		Lack.SetActive(false);
	}
	/// <summary>
	/// 确定
	/// </summary>
	void OnClickForgeButton()
	{
		// The message is shown, but the method continues to the checks below.
		if (nextMyForgeEquipment != null && nextMyForgeEquipment.role_equip_id == 0) {
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("武器已达到顶级");

		}
		if (forgeMaterial == null) {
			return;
		}

		// Lack opens when slot 1 is missing, or when not all three slots are met and quick forge
		// is off. Its grid is repositioned because SetItem may have hidden some entries.
		if(!drawingFull || ((full != 3) && (!isByCostForge)))
		{
			Lack.SetActive(true);

			Lack.transform.FindChild("Item").GetComponent<UIGrid>().Reposition();

			return;
		}

		if(isByCostForge)
		{

			// With quick forge on, the quick-forge price is checked first against currency type
			// 14002, and a non-empty result from doYouHaveMoney stops the request.
			string result = GeneralFunction.doYouHaveMoney(14002 , ByCostForgeMoney);
		
			if(result != string.Empty)
			{
				return;
			}
		}

        // The normal forge_cost is checked in every case, using the row left in forgeMaterial by
        // the last SetItem call.
        string returnValue = GeneralFunction.doYouHaveMoney(forgeMaterial.forge_cost_type, forgeMaterial.forge_cost);

		if(returnValue == string.Empty)
		{
			if(forgeType == 0)
			{
			// Forging sends babyId, the equipment id, the recipe id and the quick-forge flag,
			// while enchanting sends only the equipment id and the enchant kind index.
			Env.TheU3DClient.BeginInvokeServiceService (6 , babyId , myForgeEquipment.role_equip_id , forgeId , isByCostForge);
			}
			else if(forgeType == 1)
			{
				Env.TheU3DClient.BeginInvokeServiceService (7 , myForgeEquipment.role_equip_id , 0);
			}
			else if(forgeType == 2)
			{
				Env.TheU3DClient.BeginInvokeServiceService (7 , myForgeEquipment.role_equip_id , 1);
			}
			else if(forgeType == 3)
			{
				Env.TheU3DClient.BeginInvokeServiceService (7 , myForgeEquipment.role_equip_id , 2);
			}
		}
	}
	/// <summary>
	/// 当锻造类型改变
	/// </summary>
	private void PageButton(GameObject gameObject)
	{
		// The forge type is the number after the first four characters of the page button's name,
		// so a name like Page2 gives 2. The current selection is then redrawn for that type.
		forgeType = int.Parse(gameObject.name.Substring(4));

		if(myForgeEquipment == null)
		{
			ChooseMyForgeEquipment(-1 , -1);
		}
		else
		{
			ChooseMyForgeEquipment (myForgeEquipment.role_equip_id , babyId);
		}
	}
	/// <summary>
	/// 点击材料
	/// </summary>
	private void OnClickMaterial(GameObject gameObject)
	{
		if (myForgeEquipment == null) {
			return;
		}

		// The slot number is parsed from the clicked object's name in the same way, from the part
		// after the first four characters.
		int pos = int.Parse(gameObject.name.Substring(4));

		//点击装备
		if (pos == 0) {
			// Slot 0 opens the info panel for the equipment as stored in the role data, found by
			// id.
			Role_Equipment roleEquipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c =>c.role_equip_id == myForgeEquipment.role_equip_id);

			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(roleEquipment , IntroductionButtonType.Null  , IntroductionButtonType.Null);

		}

		// Slots 1 to 4 are skipped when the preview's role_equip_id is 0; slot 0 has already shown
		// its panel above.
		if (nextMyForgeEquipment.role_equip_id == 0) {
			return;
		}

		if (pos == 1) {
			
			// Material slots look the row up again by forgeId and slot, then show the item with a
			// pathfinding button.
			Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c =>c.item_id == GeneralFunction.GetBaseForgeMaterial(forgeId , 1).forge_material);

			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem , IntroductionButtonType.Pathfinding  , IntroductionButtonType.Null , false);
		} 
		else if(pos == 2) {
			
			Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c =>c.item_id == GeneralFunction.GetBaseForgeMaterial(forgeId , 2).forge_material);

			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem , IntroductionButtonType.Pathfinding  , IntroductionButtonType.Null , false);
		}
		else if(pos == 3) {
			
			Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c =>c.item_id == GeneralFunction.GetBaseForgeMaterial(forgeId , 3).forge_material);
			
			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem , IntroductionButtonType.Pathfinding  , IntroductionButtonType.Null , false);
		}
		else if(pos == 4) {

			// Slot 4 shows the preview equipment itself.
			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(nextMyForgeEquipment , IntroductionButtonType.Null  , IntroductionButtonType.Null);
		}
	}

	/// <summary>
	/// 如果找到了基础装备
	/// </summary>
	private void FoundOneBaseEquipment()
	{
		// Builds the preview of the forged result from the base equipment selected by forge_id.
		// Stats are copied, and the per-instance fields are set to fixed values: ids -1,
		// equip_up_number 0, equip_wreck 100, empty engrave name and no enchant.
		Base_Equipment baseEquipment = GeneralFunction.GetBaseEquipment (forgeMaterial.forge_id);
		
		nextMyForgeEquipment.login_id = -1;
		
		nextMyForgeEquipment.role_equip_id = -1;

		nextMyForgeEquipment.equip_name = baseEquipment .equip_name;

		nextMyForgeEquipment.equip_position = baseEquipment.equip_position;

		nextMyForgeEquipment.equip_type_id = baseEquipment .equip_type_id;

		nextMyForgeEquipment.equip_profession = baseEquipment .equip_profession;
		
		nextMyForgeEquipment.equip_up_number = 0;
		
		nextMyForgeEquipment.equip_wreck = 100;
		
		nextMyForgeEquipment.equip_skill_tapping = baseEquipment.equip_skill_tapping;
		
		nextMyForgeEquipment.equip_efficacy = baseEquipment.equip_efficacy;
		
		nextMyForgeEquipment.equip_engrave_name = string.Empty;
		
		nextMyForgeEquipment.equip_ADF = baseEquipment.equip_ADF;
		
		nextMyForgeEquipment.equip_AGL = baseEquipment.equip_AGL;
		
		nextMyForgeEquipment.equip_ATC = baseEquipment.equip_ATC;
		
		nextMyForgeEquipment.equip_ATS = baseEquipment.equip_ATS;
		
		nextMyForgeEquipment.equip_BLK = baseEquipment.equip_BLK;
		
		nextMyForgeEquipment.equip_CRI = baseEquipment.equip_CRI;
		
		nextMyForgeEquipment.equip_CTR = baseEquipment.equip_CTR;
		
		nextMyForgeEquipment.equip_DEF = baseEquipment.equip_DEF;
		
		nextMyForgeEquipment.equip_HIT = baseEquipment.equip_HIT;
		
		nextMyForgeEquipment.equip_HP = baseEquipment.equip_HP;
		
		nextMyForgeEquipment.equip_MP = baseEquipment.equip_MP;
		
		nextMyForgeEquipment.equip_SPD = baseEquipment.equip_SPD;
		
		nextMyForgeEquipment.equip_TGN = baseEquipment.equip_TGN;
		
		nextMyForgeEquipment.equip_enchants_level = 0;
		
		nextMyForgeEquipment.equip_enchants_type = -1;
		
		// Three metagem entries, all -1, are serialized into the byte field equip_metagems.
		Metagems metagems = new Metagems();
		
		metagems.Metagem = new int[3] {-1, -1, -1};
		
		byte[] bTemp = new byte[0];
		
		Serialization.SerializeTo(metagems, ref bTemp, 0);
		
		nextMyForgeEquipment.equip_metagems = bTemp;
	}

	#endregion
	
}
