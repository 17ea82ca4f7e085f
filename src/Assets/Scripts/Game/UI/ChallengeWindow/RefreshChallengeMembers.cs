/*
 * Pairs a role's pet record with its base pet definition.
 */
using UnityEngine;

public class PetData {
	public GameServer.Model.Role_Pet nRolePet;
	public GameServer.Model.Base_Pet nBasePet;
}
