/*
 * Populates the hall scene with one avatar per player the server reports and keeps their data
 * keyed by login id. Start registers the inbound handlers and asks the server for the hall,
 * sending the saved BackPos. The full list then rebuilds a fresh clone of PlayerParent holding
 * every avatar, and single arrivals add to it. Position messages only update playerMove with the
 * newest entry per player. OnDisable sends a request to the server and stores the local avatar's
 * position in the static BackPos so the next entry starts there, while a PK result stores the
 * outcome in BattleControl and loads the Battle scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib.GameService;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;
using System;
using System.Linq;
using Client;

public class PKHallControllerNew : MonoBehaviour {	
	public Transform PlayerParent;
	private Transform PlayerParentClone;
	
	public GameObject PlayerPrefab;
	public GameObject titlePrefab;
	private List<HallPlayer> HallPlayers;
	private GameObject clone;

	/// <summary>
	/// Login id to server data and avatar; cleared and refilled whenever the full player list
	/// arrives.
	/// </summary>
	public Dictionary<long, HallPlayerDictionary> HallPlayersDictionary = new Dictionary<long, HallPlayerDictionary>();
	/// <summary>
	/// Latest movement message per login id; a newer message replaces the older one.
	/// </summary>
	public Dictionary<long, PlayerMove> playerMove = new Dictionary<long, PlayerMove>();

	/// <summary>
	/// Static so it survives leaving and reloading the scene; holds the local avatar's last
	/// whole-number position.
	/// </summary>
	public static UnityEngine.Vector3 BackPos = UnityEngine.Vector3.zero;

	void Start () {
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"SingleOtherPlayerInfo",new Type[]{typeof(HallPlayer)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"OtherPlayerInfo",new Type[]{typeof(List<HallPlayer>)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"OtherPlayerPos",new Type[]{typeof(PlayerMove)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"OtherPlayersPos",new Type[]{typeof(List<PlayerMove>)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"ReceivePkDataInPKHall",new Type[]{typeof(GameServer.Service.PkData),typeof(List<ItemValue>)});
		Client.Env.TheU3DClient.BeginInvokeServiceService(61);
		Client.Env.TheU3DClient.BeginInvokeServiceService(70,(int)BackPos.x,(int)BackPos.y,true);
		SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddUpgradeDelegate(UpgradeClonePlayerPrefab);
	}
	void UpgradeClonePlayerPrefab(){
		// Rewrites the local avatar's label only when the level or name changed, keeping the
		// Lv.<level> newline <name> format used when cloning.
		if (UnityEngine.Application.loadedLevelName != "Home")
			return;
		foreach(KeyValuePair<long,HallPlayerDictionary> Pair in HallPlayersDictionary) {
			if (Pair.Value.hallPlayer.nLoginID == GameRoleData.RoleData.roleInfo.login_id){
				if(Pair.Value.PlayerPrefab.transform.FindChild("Name").GetComponent<UILabel>().text != "Lv." + GameRoleData.RoleData.roleInfo.role_level + "\n" + GameRoleData.RoleData.roleInfo.role_name)
					Pair.Value.PlayerPrefab.transform.FindChild("Name").GetComponent<UILabel>().text = "Lv." + GameRoleData.RoleData.roleInfo.role_level + "\n" + GameRoleData.RoleData.roleInfo.role_name;
			}
		}				
	}
	
	void OnDisable(){
		// Skipped while waiting for a server connection, so neither the request nor the position
		// save happens then.
		if(Client.Env.TheU3DClient.NowStatus==ClientStatus.WaitServerConnect)
			return;

		Client.Env.TheU3DClient.BeginInvokeServiceService(71);
		// Casting truncates toward zero: a local position of (123.7, -45.2) is saved as (123, -45,
		// 0).
		if(HallPlayersDictionary.Count>0 && HallPlayersDictionary.ContainsKey(GameRoleData.RoleData.roleInfo.login_id))
			BackPos = new Vector3((int)(HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.x),
						(int)(HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.y),0);
	}
	
	IEnumerator SendHallPlayerMove(){
		// Repeats the request at the end of every frame until the call reports success.
		while(!Client.Env.TheU3DClient.BeginInvokeServiceService(70,(int)BackPos.x,(int)BackPos.y,true)){
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void ClonePlayerPrefab(HallPlayer data){
		// A login id already present is ignored, so repeated messages never create a second
		// avatar. PlayerParentClone must exist, which OtherPlayerInfo ensures before any clone is
		// made.
		if (!HallPlayersDictionary.ContainsKey(data.nLoginID)){
			clone = Instantiate(PlayerPrefab, this.transform.position, Quaternion.identity) as GameObject;
			clone.name = data.nLoginID.ToString();
			clone.transform.parent = PlayerParentClone.transform;
			clone.transform.localScale = new Vector3(1,1,1);
			// Depth follows height: a player at y 200 gets z 20.
			clone.transform.localPosition = new Vector3(data.nXPos,data.nYPos,data.nYPos*0.1f);
			clone.layer = 17;
			clone.transform.FindChild("Name").GetComponent<UILabel>().text = "Lv." + data.nLevel + "\n" + data.strName;

			CommonMethod.SetAnimation((AnimationType)data.nProfession, data.nSex, clone.transform.FindChild("Sprite").GetComponent<UISpriteAnimation>(), "daiji", data.nFashion, true);
			PetScript.SetPetAnimation(clone.transform.FindChild("Pet/Pet").GetComponent<UISpriteAnimation>(),"hx",data.nPetTypeID);
			if(data.nPetTypeID>0){
				clone.transform.FindChild("Pet/Back").gameObject.SetActive(true);	
			}

			clone.transform.GetComponent<UIButtonMessage>().target = SceneControl.WindowCamera;
			HallPlayerDictionary Temp = new HallPlayerDictionary();
			Temp.hallPlayer = data;
			Temp.PlayerPrefab = clone;
			HallPlayersDictionary.Add(data.nLoginID,Temp);
			// The local avatar cannot be clicked and sits at BackPos instead of the server
			// position.
			if (data.nLoginID == GameRoleData.RoleData.roleInfo.login_id){
				clone.collider.enabled = false;
				clone.transform.localPosition = BackPos;
			}

			SetTitle(data.nTitle,clone);


		}
	}
	
	public void SetTitle(int nTitle,GameObject player){
		// An unknown title id yields null, and the title sprite is then hidden by clearing its
		// atlas.
		Base_Title baseTitle = GameFileData.BaseData.baseTitle.FirstOrDefault(c => c.title_id == nTitle);
		Transform tempTransform = player.transform.FindChild("Leaves");
		// Removes any particle object from an earlier call so repeated calls never stack effects.
		if(tempTransform!=null)
			Destroy(tempTransform.gameObject);
		if(baseTitle!=null){
			GeneralFunction.SetTitleSprite(nTitle, player.transform.FindChild("Title").GetComponent<UISprite>());

			player.transform.FindChild("Title").localPosition = new Vector3(0,140,-0.2f);
			Material Particles = Resources.Load<Material>("PKHall/Title/" + baseTitle.title_sprite);
			// Titles without a matching material under Resources show the sprite but no particles.
			if(Particles!=null){
				GameObject particleObject;
				particleObject = Instantiate(titlePrefab, this.transform.position, Quaternion.identity) as GameObject;
				particleObject.transform.parent = player.transform;
				particleObject.transform.localScale = new Vector3(1,1,1);
				particleObject.transform.localPosition = new Vector3(0,140,0);
				particleObject.transform.localEulerAngles = new Vector3(-90,0,0);
				particleObject.name = "Leaves";
				ParticleSystem particleSystemTemp = particleObject.GetComponent<ParticleSystem>();
				particleSystemTemp.renderer.material = Particles;
				// Started by name; playback begins 0.5 s later.
				StartCoroutine("PlayParticles",particleSystemTemp);
			}
		}else{
			player.transform.FindChild("Title").GetComponent<UISprite>().atlas = null;			
		}
	}

	IEnumerator PlayParticles(ParticleSystem Particles){
		yield return new WaitForSeconds(0.5f);
		Particles.Play();
	}

	#region SERVICE IN
	



	[CommandID(55)][MethodType(MethodTypeEnum.OnService)]
	public void SingleOtherPlayerInfo(HallPlayer data)
	{
		if (UnityEngine.Application.loadedLevelName!="Home")
			return;
		// Single arrivals before the first full list are dropped, since no container exists yet.
		if(HallPlayers == null)
			return;
		// Adds while the list holds 30 or fewer, so growth stops at 31 entries.
		if(HallPlayers.Count > 30)
			return;
		HallPlayers.Add(data);
		ClonePlayerPrefab(data);
	}


	[CommandID(56)][MethodType(MethodTypeEnum.OnService)]
	public void OtherPlayerInfo(List<HallPlayer> data)
	{
		if (UnityEngine.Application.loadedLevelName!="Home")
			return;
		// Destroying the old container also removes every avatar under it, so the dictionary is
		// cleared to match.
		if(PlayerParentClone!=null)
			Destroy(PlayerParentClone.gameObject);
		
		PlayerParentClone = Instantiate(PlayerParent, this.transform.position, Quaternion.identity) as Transform;
		PlayerParentClone.parent = PlayerParent.parent;
		PlayerParentClone.localScale = PlayerParent.localScale;
		PlayerParentClone.localPosition = PlayerParent.localPosition;

		HallPlayersDictionary.Clear();
		
		if(HallPlayers!=null)
			HallPlayers.Clear();
		
		HallPlayers = data;
		for (int i=0;i<HallPlayers.Count;i++)
		{
			ClonePlayerPrefab(HallPlayers[i]);
		}
		// Hands the saved position to the movement controller after all avatars exist.
		transform.FindChild("Back/Anchor/MainPanel/BG2").GetComponent<PlayerMoveController>().MyPosition = BackPos;
	}


	[CommandID(57)][MethodType(MethodTypeEnum.OnService)]
	public void OtherPlayerPos(PlayerMove data)
	{
		if (!playerMove.ContainsKey(data.nLoginID))
			playerMove.Add(data.nLoginID,data);
		else
			playerMove[data.nLoginID] = data;
	}


	[CommandID(58)][MethodType(MethodTypeEnum.OnService)]
	public void OtherPlayersPos(List<PlayerMove> data)
	{
		for (int i=0;i<data.Count;i++)
		{
			if (!playerMove.ContainsKey(data[i].nLoginID))
				playerMove.Add(data[i].nLoginID,data[i]);
			else
				playerMove[data[i].nLoginID] = data[i];
		}
	}
	
	

	#endregion

	#region SERVICE OUT
	 
	[CommandID(68)][MethodType(MethodTypeEnum.OnService)]
	public void ReceivePkDataInPKHall(global::GameServer.Service.PkData mPkData, List<ItemValue> battleBonus)
	{
		if (mPkData == null)
			return;
		// Drops the stored match entry for this login id before entering battle.
		PlayerPrefs.DeleteKey("Match"+GameRoleData.RoleData.roleInfo.login_id);
		BattleControl.backSceneName = UnityEngine.Application.loadedLevelName;
		BattleControl.battleBonus = battleBonus;
		// The opponent name is kept only on a win with loser seat data; a loss sets isWin to -1
		// and leaves targetName unchanged.
		if(GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID){
			BattleControl.isWin = 1;
			if(mPkData.LostSeatData!=null){
				BattleControl.targetName = mPkData.LostSeatData.name;
			}
		}
		else{
			BattleControl.isWin = -1;
		}
		BattleControl.ListPkData.Add(mPkData);
		SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle",1f);
	}	
	#endregion
}
