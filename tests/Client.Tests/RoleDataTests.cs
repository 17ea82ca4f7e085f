/*
 * Checks that a Role_Pack pushed by the game service as ServerSendRolePack ends up in
 * GameRoleData.RoleData.rolePacks while the engine runs, with its item count of 3 intact.
 */
using Client;
using GameServer.Model;
using UnityEngine;
using Xunit;

public class RoleDataTests
{
    [Fact]
    public void ServerPushOfAPackItemReachesTheRoleDataOnRun()
    {
        Servers.StandIns servers = Harness.Home();
        Role_Pack pack = new Role_Pack();
        pack.item_id = 987654;
        pack.item_type_id = 15001;
        pack.item_num = 3;
        pack.item_state = (short)GameServer.ShareModel.ItemState.ITEM_PACK;
        // The pack carries the current role's login_id, so it is addressed to the role whose data
        // is checked.
        pack.login_id = GameRoleData.RoleData.roleInfo.login_id;
        servers.GameService.Push("ServerSendRolePack", pack);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.rolePacks.Exists(c => c.item_id == 987654)));
        Assert.Equal(3, GameRoleData.RoleData.rolePacks.Find(c => c.item_id == 987654).item_num);
    }
}
