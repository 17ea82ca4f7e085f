/*
 * Drives avatar movement in the PK hall every frame. While the pointer is held on this object, its
 * position is mapped into the parent's local space, clamped to the hall bounds and kept as
 * MyPosition. That target is sent with command 70 at a throttled rate and once more on release.
 * Each avatar in PKHallControllerNew.HallPlayersDictionary then walks toward its target at up to
 * 400 units per second: the local player toward MyPosition, others toward their playerMove entry.
 * The sprite turns to face the move, run and idle animations switch, and the pet trails behind.
 * Then the camera follows the local avatar's x within limits, and BG3 scrolls by a fraction of it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.ShareModel;
using Client;

public class PlayerMoveController : MonoBehaviour {

	/// <summary>
	/// Set by OnPress; Update recomputes and sends MyPosition only while this is true.
	/// </summary>
	public bool mouseIsDown;
	/// <summary>
	/// Target of the local avatar in the parent's local space, with z set to a tenth of y like the
	/// targets of other players.
	/// </summary>
	public Vector3 MyPosition;
	/// <summary>
	/// SizeX turns half of transform.localScale.x into the x limit; SizeY and CenterY set the lower
	/// and upper y limits together with transform.localScale.y, as the clamps in Update show.
	/// </summary>
	public float SizeX;
	public float SizeY;
	public float CenterY;
	//消息发送标记时间
	private int tagTime;
	/// <summary>
	/// Camera transform, reassigned every frame in Update before it is used.
	/// </summary>
	Transform backOfBackCamera;
	/// <summary>
	/// Per-frame scratch values. tem holds the pet's world position before its owner moves; dist,
	/// dist1 and dist2 hold the distances compared to decide whether the pet stays put.
	/// </summary>
	Vector3 tem;
	float dist;
	float dist1;
	float dist2;
	// Update is called once per frame
	void Update () {
		if (mouseIsDown) {
			// Screen point to world through the back camera, then into the local space of this
			// object's parent.
			MyPosition = transform.parent.InverseTransformPoint(SceneControl.BackOfBackCamera.transform.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
			// x is limited to ±localScale.x/2·SizeX; for example, scale 2000 with SizeX 1 keeps x
			// within −1000..1000.
			if(MyPosition.x < -transform.localScale.x / 2 * SizeX )
			{
				MyPosition = new Vector3(-transform.localScale.x / 2 * SizeX,MyPosition.y,0);
			}
			if(MyPosition.x > transform.localScale.x / 2 * SizeX)
			{
				MyPosition = new Vector3(transform.localScale.x / 2 * SizeX,MyPosition.y,0);
			}
			// y runs from −scale.y·(SizeY/2 − CenterY) up to scale.y·(SizeY/2 + CenterY) and is
			// truncated to int when clamped; scale 1, SizeY 400 and CenterY 50 give −150..250.
			if(MyPosition.y < -transform.localScale.y * (0.5f * SizeY - CenterY))
			{
				MyPosition = new Vector3(MyPosition.x,(int)(-transform.localScale.y * (0.5f * SizeY - CenterY)),0);
			}
			if(MyPosition.y > transform.localScale.y * (0.5f * SizeY + CenterY))
			{
				MyPosition = new Vector3(MyPosition.x,(int)(transform.localScale.y * (0.5f * SizeY + CenterY)),0);
			}
			// z follows y, the same rule applied to the other players' targets below.
			MyPosition = new Vector3(MyPosition.x,MyPosition.y,MyPosition.y * 0.1f);

			//消息发送频率控制
			if(tagTime > 100)
			{
				tagTime = 0;
				Client.Env.TheU3DClient.BeginInvokeServiceService(70, new object[]{(int)MyPosition.x,(int)MyPosition.y, false});
				
			}
			else
			{
				tagTime ++;
			}
		}

		//遍历HallPlayersDictionary  移动其他玩家
		foreach (KeyValuePair<long, HallPlayerDictionary> k in SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary) {
						//排除自己
						if (k.Value.hallPlayer.nLoginID != Client.GameRoleData.RoleData.roleInfo.login_id) {
								// Remote players with no entry in playerMove are left where they
								// are.
								if (SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().playerMove.ContainsKey (k.Value.hallPlayer.nLoginID)) {
										PlayerMove playerMove = SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().playerMove [k.Value.hallPlayer.nLoginID];
										// While the avatar is away from its target it faces the
										// target, runs and steps toward it; once it reaches the
										// target it switches to idle.
										if (k.Value.PlayerPrefab.transform.localPosition != new Vector3 (playerMove.nXPos, playerMove.nYPos, playerMove.nYPos * 0.1f)) {
												//攻击方向

												if (k.Value.PlayerPrefab.transform.localPosition.x > playerMove.nXPos) {
														k.Value.PlayerPrefab.transform.FindChild ("Sprite").rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
												} else if (k.Value.PlayerPrefab.transform.localPosition.x < playerMove.nXPos) {
														k.Value.PlayerPrefab.transform.FindChild ("Sprite").rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
												}
												//切换跑动动画
												if (k.Value.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> ().namePrefix != "paobu") {
														CommonMethod.SetAnimation ((AnimationType)k.Value.hallPlayer.nProfession, k.Value.hallPlayer.nSex, k.Value.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> (), "paobu", k.Value.hallPlayer.nFashion, true);
														PetScript.SetPetAnimation (k.Value.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "pd", k.Value.hallPlayer.nPetTypeID);
												}
												// The pet's world position is read before the owner
												// moves, so the pet can be left at this spot.
												tem = k.Value.PlayerPrefab.transform.FindChild ("Pet").position;
												// MoveTowards caps each step at deltaTime·400, so
												// avatars travel at most 400 units per second and
												// stop exactly on the target.
												k.Value.PlayerPrefab.transform.localPosition = Vector3.MoveTowards (k.Value.PlayerPrefab.transform.localPosition, new Vector3 (playerMove.nXPos, playerMove.nYPos, playerMove.nYPos * 0.1f), Time.deltaTime * 400);
												
												dist = Vector3.Distance (k.Value.PlayerPrefab.transform.FindChild ("Sprite").localPosition, k.Value.PlayerPrefab.transform.FindChild ("Pet").localPosition);
												dist1 = Vector3.Distance (k.Value.PlayerPrefab.transform.FindChild ("Sprite").position, k.Value.PlayerPrefab.transform.FindChild ("Pet").position);
												dist2 = Vector3.Distance (k.Value.PlayerPrefab.transform.FindChild ("Sprite").position, tem);

												// The pet stays at its old world spot with animation
												// "hx" when it is within 100 local units of Sprite,
												// or when moving the owner carried it farther from
												// Sprite than that old spot. Otherwise it turns with
												// Sprite and plays "pd".
												if (dist <= 100f || dist1 > dist2) {
														k.Value.PlayerPrefab.transform.FindChild ("Pet").position = tem;
														PetScript.SetPetAnimation (k.Value.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "hx", k.Value.hallPlayer.nPetTypeID);
												} else {
														k.Value.PlayerPrefab.transform.FindChild ("Pet").rotation = k.Value.PlayerPrefab.transform.FindChild ("Sprite").rotation;
														// Back's z becomes 1 when the pet faces y = 0 and −1
														// when it is flipped, keeping Back's x and y.
														if (k.Value.PlayerPrefab.transform.FindChild ("Pet").rotation.eulerAngles.y == 0) {
																k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition = new Vector3 (k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.x, k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.y, 1);
														} else {
																k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition = new Vector3 (k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.x, k.Value.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.y, -1);
														}
														PetScript.SetPetAnimation (k.Value.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "pd", k.Value.hallPlayer.nPetTypeID);
												}


										} else {
												//切换待机动画
												if (k.Value.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> ().namePrefix != "daiji") {
														CommonMethod.SetAnimation ((AnimationType)k.Value.hallPlayer.nProfession, k.Value.hallPlayer.nSex, k.Value.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> (), "daiji", k.Value.hallPlayer.nFashion, true);
														PetScript.SetPetAnimation (k.Value.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "hx", k.Value.hallPlayer.nPetTypeID);

											
												}


										}

								}
						} else {
								// 自己
								HallPlayerDictionary q = SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary [Client.GameRoleData.RoleData.roleInfo.login_id];
								// The local avatar's target is MyPosition, which keeps its last
								// value after the pointer is released.
								if (q.PlayerPrefab.transform.localPosition != MyPosition) {
										//攻击方向
						
										if (q.PlayerPrefab.transform.localPosition.x > MyPosition.x) {
												q.PlayerPrefab.transform.FindChild ("Sprite").rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
										} else if (q.PlayerPrefab.transform.localPosition.x < MyPosition.x) {
												q.PlayerPrefab.transform.FindChild ("Sprite").rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
										}
										//切换跑动动画
										if (q.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> ().namePrefix != "paobu") {
												CommonMethod.SetAnimation ((AnimationType)q.hallPlayer.nProfession, q.hallPlayer.nSex, q.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> (), "paobu", q.hallPlayer.nFashion, true);
												PetScript.SetPetAnimation (q.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "pd", q.hallPlayer.nPetTypeID);
										}

							
										tem = q.PlayerPrefab.transform.FindChild ("Pet").position;
										q.PlayerPrefab.transform.localPosition = Vector3.MoveTowards (q.PlayerPrefab.transform.localPosition, MyPosition, Time.deltaTime * 400);
										dist = Vector3.Distance (q.PlayerPrefab.transform.FindChild ("Sprite").localPosition, q.PlayerPrefab.transform.FindChild ("Pet").localPosition);
										dist1 = Vector3.Distance (q.PlayerPrefab.transform.FindChild ("Sprite").position, q.PlayerPrefab.transform.FindChild ("Pet").position);
										dist2 = Vector3.Distance (q.PlayerPrefab.transform.FindChild ("Sprite").position, tem);

										// The local pet has no 100-unit rule. When it is not
										// pinned, it also walks at 200 units per second toward
										// (−90,−50,0) or (90,−50,0) in its parent's space, the
										// side chosen by its facing.
										if (dist1 > dist2) {
												q.PlayerPrefab.transform.FindChild ("Pet").position = tem;
												PetScript.SetPetAnimation (q.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "hx", q.hallPlayer.nPetTypeID);
										} else {
												q.PlayerPrefab.transform.FindChild ("Pet").rotation = q.PlayerPrefab.transform.FindChild ("Sprite").rotation;
												if (q.PlayerPrefab.transform.FindChild ("Pet").rotation.eulerAngles.y == 0) {
														q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition = new Vector3 (q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.x, q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.y, 1);
												} else {
														q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition = new Vector3 (q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.x, q.PlayerPrefab.transform.FindChild ("Pet/Back").localPosition.y, -1);
												}
												PetScript.SetPetAnimation (q.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "pd", q.hallPlayer.nPetTypeID);
												if (q.PlayerPrefab.transform.FindChild ("Pet").rotation.eulerAngles.y == 0) {
														q.PlayerPrefab.transform.FindChild ("Pet").localPosition = Vector3.MoveTowards (q.PlayerPrefab.transform.FindChild ("Pet").localPosition, new Vector3 (-90, -50, 0), Time.deltaTime * 200);
												} else {
														q.PlayerPrefab.transform.FindChild ("Pet").localPosition = Vector3.MoveTowards (q.PlayerPrefab.transform.FindChild ("Pet").localPosition, new Vector3 (90, -50, 0), Time.deltaTime * 200);
												}
												
										}


								} else {
										//切换待机动画
										if (q.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> ().namePrefix != "daiji") {
												CommonMethod.SetAnimation ((AnimationType)q.hallPlayer.nProfession, q.hallPlayer.nSex, q.PlayerPrefab.transform.FindChild ("Sprite").GetComponent<UISpriteAnimation> (), "daiji", q.hallPlayer.nFashion, true);
												PetScript.SetPetAnimation (q.PlayerPrefab.transform.FindChild ("Pet/Pet").GetComponent<UISpriteAnimation> (), "hx", q.hallPlayer.nPetTypeID);
					
										}
				
				
								}
				
						}

				}



			
		// The camera follows only while the local player is in the dictionary; otherwise it stays
		// where it is.
		backOfBackCamera = SceneControl.BackOfBackCamera.transform;
		
		if(SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary.ContainsKey(Client.GameRoleData.RoleData.roleInfo.login_id)){
			if(!SceneControl.BackOfBackCamera.activeSelf)
			{
				SceneControl.BackOfBackCamera.SetActive(true);
			}
			// Only x follows the avatar; y is kept and z is forced to 0.
			backOfBackCamera.localPosition = new Vector3(SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary[Client.GameRoleData.RoleData.roleInfo.login_id].PlayerPrefab.transform.localPosition.x,
			                                             backOfBackCamera.localPosition.y, 0);
			//摄像机位置限制
			if(backOfBackCamera.localPosition.x < -(transform.localScale.x/2 - (float)Screen.width / (float)Screen.height * 320))
			{
				backOfBackCamera.localPosition = new Vector3(-(int)(transform.localScale.x/2 - (float)Screen.width / (float)Screen.height * 320), backOfBackCamera.localPosition.y, 0);
			}
			if(backOfBackCamera.localPosition.x > transform.localScale.x/2 - (float)Screen.width / (float)Screen.height * 320)
			{
				backOfBackCamera.localPosition = new Vector3((int)(transform.localScale.x/2 - (float)Screen.width / (float)Screen.height * 320), backOfBackCamera.localPosition.y, 0);
			}
		}
		if(SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary.ContainsKey(Client.GameRoleData.RoleData.roleInfo.login_id))
		{
			// BG3 sits at 0.15 of the camera's x plus 50, so a camera x of 400 puts it at 110.
			transform.parent.Find("BG3").localPosition = new Vector3(backOfBackCamera.localPosition.x * 0.15f + 50,transform.parent.Find("BG3").localPosition.y,transform.parent.Find("BG3").localPosition.z);
		}
	}
	/// <summary>
	/// A press primes the throttle so the first held frame sends. A release sends the final
	/// MyPosition once, so the last target goes out even between throttled sends.
	/// </summary>
	void OnPress (bool isDown)
	{

		mouseIsDown = isDown;
		if(isDown)
		{
			tagTime = 101;
		}
		else
		{
			Client.Env.TheU3DClient.BeginInvokeServiceService(70, new object[]{(int)MyPosition.x,(int)MyPosition.y, false});
		}



	}
}
