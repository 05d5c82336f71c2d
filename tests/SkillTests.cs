using System.Linq;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SkillTests
{
    [Fact]
    public void BreakingAnObstacleCountsTheTaskAndLeavesPixelsThatAddMass()
    {
        Player player = GameRun.StartMatch();
        Engine.Contact(player.gameObject, Engine.FindPath("Map/Obstacles/tree_0"));
        Engine.RunFrames(1);

        Assert.Equal(1, AccountData.GetTask(3));
        Assert.Equal(1, AccountData.GetAchieve(3));
        var pixels = Singleton<GameData>.Instance.PickUpItemList;
        Assert.Equal(Table_obstacle.data[1].obstacle_number, pixels.Count);

        Engine.Contact(player.gameObject, pixels[0].gameObject);
        Assert.Equal(GameConst.car_initial_quality + GameConst.block_quality, player.data.Quality);
        Assert.Equal(Table_obstacle.data[1].obstacle_number - 1, pixels.Count);

        Engine.RunSeconds(1.5f);
        Assert.True(Engine.FindPath("Map/Obstacles/tree_0") == null || !Engine.FindPath("Map/Obstacles/tree_0").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APropGivesItsSkillAndReleasingTheJoystickFiresIt()
    {
        Player player = GameRun.StartMatch();
        GameObject prop = Engine.FindPath("Map/Props").transform.GetChild(0).gameObject;
        int skill = int.Parse(prop.name.Split('_')[2]);

        Engine.Contact(player.gameObject, prop);
        Engine.RunFrames(1);
        Assert.Equal(skill, player.curKillIndex);
        Assert.True(AccountData.killIsProp);
        Assert.True(Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/killShowBuffPar").activeSelf);

        GameObject joystick = Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/Joystick");
        Engine.Press(joystick);
        Engine.Release(joystick, false);

        Assert.False(AccountData.killIsProp);
        Assert.False(Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/killShowBuffPar").activeSelf);
        SkillEffectManager effect = Object.FindObjectsOfType<SkillEffectManager>().Single(e => e.curSkillEffIndex == skill);
        Assert.Same(player, effect.actor);

        Engine.RunSeconds(11);
        Assert.Equal(2, Engine.FindPath("Map/Props").transform.childCount);
        Assert.Empty(Engine.Errors);
    }
}
