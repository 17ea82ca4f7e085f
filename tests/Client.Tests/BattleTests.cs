/*
 * Plays two fights through the Battle scene to the result panel and back home: an arena challenge
 * that the role wins and a friend PK that it loses. Each test starts from Harness.Home(), opens
 * the fight through panels set up by FightJobTests or SocialJobTests, and plays it with
 * Harness.PlayBattle. The static BattleControl.ListPkData holds the one fight, whose winner, final
 * hp and seats are checked before OnClickBack and Harness.BackHome leave it.
 */
using System.Linq;
using Client;
using GameServer.Service;
using UnityEngine;
using Xunit;

// Fights that the game stand-in plays out from the screens' requests, played in the Battle scene to the result panel.
public class BattleTests
{
    /// <summary>
    /// Finds the seat holders of one side, Left or Right, under the battle camera; each child is
    /// named by its fightSeat number, so a seat's parts are found as seat + "/LabelName".
    /// </summary>
    private static Transform Seats(BattleControl battle, string team)
    {
        return battle.transform.Find("BattleCamera/Anchor/" + team);
    }

    [Fact]
    public void ArenaChallengeOfAWeakerPlayerPlaysToTheWinAndReopensTheArena()
    {
        Servers.StandIns standIns = Harness.Home();
        FightJobTests.ActivitiesHub();
        ArenaController arena = FightJobTests.ArenaPanel();
        Scenes.Tap("HomeUI.Ladder");
        FighterObject first = arena.ArenaFighters[0].GetComponent<FighterObject>();
        Assert.True(EngineHost.RunUntil(() => first.FighterName.text == "李逍遥"));
        EngineHost.Click(first.gameObject);

        BattleControl battle = Harness.PlayBattle();
        PkData fight = BattleControl.ListPkData.Single();
        // An actionIndex equal to the action count means PlayBattle played every round to the end.
        Assert.Equal(fight.listActionData.Count, battle.actionIndex);
        Assert.Equal(0, fight.listActionData.Last().listReaction.Single().hp);
        Assert.Equal(standIns.GameService.LoginID, fight.nWinID);
        Assert.True(Harness.ShowsWin(battle));
        // a fallen enemy leaves only its death effect on its seat
        Assert.All(fight.listSeatData.Where(c => c.fightTeam == 1),
            c => Assert.False(Seats(battle, "Right").Find(c.fightSeat + "/LabelName").gameObject.activeSelf));

        battle.SendMessage("OnClickBack");
        Harness.BackHome();
        FightJobTests.ActivitiesHub();
        // The panel is switched off by hand so that the wait below proves the way home opens the
        // arena again.
        SceneControl.ArenaPanel.SetActive(false);
        Assert.True(EngineHost.RunUntil(() => SceneControl.ArenaPanel.activeSelf));
        Assert.True(SceneControl.HuoDong.activeSelf);
        Assert.Empty(BattleControl.ListPkData);
    }

    [Fact]
    public void PkWithAStrongerFriendPlaysToTheLossAndComesBackHome()
    {
        Servers.StandIns standIns = Harness.Home();
        FriendController friends = SocialJobTests.OpenFriends();
        friends.SendMessage("OpenLookFriend", friends.transform.Find("FriendList/1/Is").gameObject);
        friends.SendMessage("OnClickPK");

        BattleControl battle = Harness.PlayBattle();
        PkData fight = BattleControl.ListPkData.Single();
        Assert.Equal("赵灵儿", fight.listSeatData.Single(c => c.fightTeam == 1 && c.playerId > 0).name);
        Assert.Equal(fight.listActionData.Count, battle.actionIndex);
        // Player 20002 wins, not the role, so the result panel must not show a win.
        Assert.Equal(20002, fight.nWinID);
        Assert.False(Harness.ShowsWin(battle));
        Assert.All(Seats(battle, "Left").Cast<Transform>(), c => Assert.False(c.gameObject.activeSelf));
        Assert.Equal(0, standIns.GameService.PkResults.Last().pk_is_win);

        battle.SendMessage("OnClickBack");
        Harness.BackHome();
        Assert.True(EngineHost.RunUntil(() => HomeUIController.mInstance != null && SceneControl.HomeUICamera.activeSelf));
    }
}
