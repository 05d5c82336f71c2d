/*
 * Plays matches to check obstacles, props and skills. Breaking an obstacle drops pickups that add
 * mass. A prop grants a skill, which a press and release of the joystick fires, and the mine,
 * missile and freeze ball are each checked against enemy cars. Fire bundles the pickup and the
 * press and release that fires a skill.
 */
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
        // Hitting obstacle 50 breaks it.
        Engine.Contact(player.gameObject, Engine.FindPath("Map/Obstacles/tree_50"));
        Engine.RunFrames(1);

        // Task 3 and achievement 3 count broken obstacles.
        Assert.Equal(1, AccountData.GetTask(3));
        Assert.Equal(1, AccountData.GetAchieve(3));
        var pixels = Singleton<GameData>.Instance.PickUpItemList;
        // The number of pickups equals obstacle_number in row 50 of the obstacle table.
        Assert.Equal(Table_obstacle.data[50].obstacle_number, pixels.Count);

        Engine.Contact(player.gameObject, pixels[0].gameObject);
        // A pickup adds block_quality to the car's starting quality and leaves the pickup list.
        Assert.Equal(GameConst.car_initial_quality + GameConst.block_quality, player.data.Quality);
        Assert.Equal(Table_obstacle.data[50].obstacle_number - 1, pixels.Count);

        Engine.RunSeconds(1.5f);
        // After 1.5 s the obstacle is either gone or inactive.
        Assert.True(Engine.FindPath("Map/Obstacles/tree_50") == null || !Engine.FindPath("Map/Obstacles/tree_50").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APropGivesItsSkillAndReleasingTheJoystickFiresIt()
    {
        Player player = GameRun.StartMatch();
        GameObject prop = Engine.FindPath("Map/Props").transform.GetChild(0).gameObject;
        // Prop names end in the skill index after the second underscore; for example,
        // 0_SkillProp_2 gives 2.
        int skill = int.Parse(prop.name.Split('_')[2]);

        Engine.Contact(player.gameObject, prop);
        Engine.RunFrames(1);
        Assert.Equal(skill, player.curKillIndex);
        Assert.True(AccountData.killIsProp);
        Assert.True(Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/killShowBuffPar").activeSelf);

        GameObject joystick = Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/Joystick");
        Engine.Press(joystick);
        // A press followed by a release fires the held skill and clears the prop flag and buff
        // display.
        Engine.Release(joystick, false);

        Assert.False(AccountData.killIsProp);
        Assert.False(Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/killShowBuffPar").activeSelf);
        // Exactly one effect must carry this skill index, and its actor must be the player.
        SkillEffectManager effect = Object.FindObjectsOfType<SkillEffectManager>().Single(e => e.curSkillEffIndex == skill);
        Assert.Same(player, effect.actor);

        Engine.RunSeconds(11);
        // Eleven seconds later the props parent holds two children.
        Assert.Equal(2, Engine.FindPath("Map/Props").transform.childCount);

        // Switched off and on again, the spawner places its props once more.
        GameObject props = Engine.FindPath("Map/Props");
        props.SetActive(false);
        props.SetActive(true);
        Engine.RunFrames(1);
        // Turning the spawner off and on adds two more, four in all.
        Assert.Equal(4, props.transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Takes the prop at path and fires its skill with the joystick.</summary>
    static void Fire(Player player, string prop)
    {
        Engine.Contact(player.gameObject, Engine.FindPath(prop));
        Engine.RunFrames(2);
        GameObject joystick = Engine.FindPath("UIRoot/DialogRoot/NormalUI/BattlePanel/Joystick");
        Engine.Press(joystick);
        Engine.Release(joystick, false);
    }

    [Fact]
    public void TheMineIsPlacedOnTheTrackAMissileHitCreditsTheShooterAndAFreezeBallStopsACarForThreeSeconds()
    {
        // UnlockKillIndex 1 is saved before the match; the mine appears as DiLei.
        Fire(GameRun.StartMatch(() => PlayerPrefs.SetString("UnlockKillIndex", "1")), "Map/Props/0_SkillProp_1");
        Assert.False(AccountData.killIsProp);
        Assert.True(GameObject.Find("DiLei").activeInHierarchy);
        // An enemy that touches the mine and then the water gives the player one knockout.
        Engine.Contact(GameObject.Find("DiLei"), GameObject.Find("EnemyCar_1"));
        Engine.Contact(GameObject.Find("EnemyCar_1"), GameObject.Find("Map/Water"));
        Engine.RunFrames(2);
        Assert.Equal(1, Singleton<GameData>.Instance.KillNumber);

        // The missile case starts another match and again expects exactly one knockout.
        Player player = GameRun.StartMatch();
        Fire(player, "Map/Props/0_SkillProp_2");
        GameObject missile = GameObject.Find("DaoDan");
        Vector3 from = missile.transform.position;
        Engine.RunSeconds(0.5f);
        // In half a second the missile moves more than 5 units.
        Assert.True(Vector3.Distance(from, missile.transform.position) > 5);
        GameObject enemy = GameObject.Find("EnemyCar_5");
        Engine.Contact(missile, enemy);
        Engine.Contact(enemy, GameObject.Find("Map/Water"));
        Engine.RunFrames(2);
        // A missile knockout credits the shooter, so the player's quality doubles.
        Assert.Equal(2 * GameConst.car_initial_quality, player.data.Quality);
        Assert.Equal(1, Singleton<GameData>.Instance.KillNumber);

        Fire(GameRun.StartMatch(() => PlayerPrefs.SetString("UnlockKillIndex", "4")), "Map/Props/0_SkillProp_4");
        Engine.Contact(GameObject.Find("BingDan"), GameObject.Find("EnemyCar_1"));
        BehaviorDesigner.Runtime.BehaviorTree tree = GameObject.Find("EnemyCar_1").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
        // The freeze ball switches off the enemy's behavior tree, and the tree is back on after
        // 3.1 s.
        Assert.False(tree.enabled);
        Engine.RunSeconds(3.1f);
        Assert.True(tree.enabled);
        Assert.Empty(Engine.Errors);
    }
}
