using Client;
using GameServer.Service;
using UnityEngine;
using Xunit;

public class BattleTests
{
    private static SeatData Seat(int team, string name)
    {
        SeatData seat = new SeatData();
        seat.fightTeam = team;
        seat.fightSeat = 0;
        seat.modelType = 1;
        seat.modelId = 1;
        seat.name = name;
        seat.startHp = 100;
        seat.nTotalHp = 100;
        return seat;
    }

    private static ActionData Hit(int team, int hp)
    {
        ActionData action = new ActionData();
        action.actTeam = team;
        action.actSeat = 0;
        ReactionData reaction = new ReactionData(1 - team, 0);
        reaction.attReaction = (int)AttackReaction.normal_atk;
        reaction.blood.Add(hp - 100);
        reaction.hp = hp;
        action.listReaction.Add(reaction);
        return action;
    }

    [Fact]
    public void TwoRoundFightPlaysToItsEndAndReturnsToBackScene()
    {
        Harness.NewEngine();
        bool back = false;
        EngineHost.RegisterScene("Arena", () => back = true);
        GameFileData.baseData = new GBase_Datas();
        GameRoleData.RoleData.roleInfo = new GameServer.Model.Role_Info();
        GameRoleData.RoleData.roleInfo.login_id = 7;
        Harness.GiveFrames("Animation/Baby/1", "daiji", "gongji", "shoushang", "siwang");
        Harness.GiveFrames("SkillEffect/SingleSkill/gongji", "");
        PkData fight = new PkData();
        fight.listSeatData.Add(Seat(0, "A"));
        fight.listSeatData[0].playerId = 7;
        fight.listSeatData.Add(Seat(1, "B"));
        fight.listActionData.Add(Hit(0, 60));
        fight.SetActionNum();
        fight.listActionData.Add(Hit(1, 0));
        fight.SetActionNum();
        BattleControl.ListPkData.Add(fight);
        BattleControl.backSceneName = "Arena";

        Application.LoadLevel("Battle");
        BattleControl battle = (BattleControl)Object.FindObjectOfType(typeof(BattleControl));
        foreach (string seat in new string[] { "Left/0", "Right/0" })
        {
            // the seat prefab's hit effect plays once
            battle.transform.Find("BattleCamera/Anchor/" + seat + "/SkillEffect/Animation").GetComponent<UISpriteAnimation>().loop = false;
        }
        EngineHost.RunFrame();
        Assert.False(battle.bonus.activeSelf);
        Assert.True(EngineHost.RunUntil(() => battle.bonus.activeSelf, 3000));
        Assert.Equal(2, battle.actionIndex);
        Assert.False(battle.transform.Find("BattleCamera/Anchor/Left/0").gameObject.activeSelf);

        battle.SendMessage("OnClickBack");
        EngineHost.RunFrame();
        Assert.True(back);
        Assert.Empty(BattleControl.ListPkData);
    }
}
