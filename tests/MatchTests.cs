/*
 * Plays matches through GameRun.StartMatch and checks the battle state, the contact rules and how
 * a match ends. Cars and the water are brought together through Engine.Contact. A car that touches
 * Map/Water is knocked out, and the car that hit it before is credited. The last test goes from a
 * won match through the end screen to the lobby, then loses a match and checks that the boost
 * panel is offered.
 */
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MatchTests
{
    const string Battle = "UIRoot/DialogRoot/NormalUI/BattlePanel/";

    [Fact]
    public void AMatchStartsWithTheRosterAndAKnockoutIsCredited()
    {
        GameRun.StartMatch();
        GameData data = Singleton<GameData>.Instance;
        Assert.Equal("MyMap_0", Engine.ActiveScene);
        Assert.True(data.IsStart);
        // A match holds ten cars: the player plus nine enemies.
        Assert.Equal(10, AccountData.curGamePlayerNums);
        Assert.Equal(10, data.CarList.Count);
        Assert.Equal(9, data.saveAllEnemy.Count);
        Player player = GameObject.Find("GameCar_0").GetComponent<Player>();
        Assert.Equal(0, player.data.index);
        Assert.True(data.saveAllEnemy[0].GetComponent<Enemy>().enabled);
        // The counter shows remaining cars over total cars.
        Assert.Equal("10/10", GameRun.Text(Battle + "GameNum/curGameNumInfo"));
        Assert.Equal(data.SaveAllPlayerName[1], GameRun.Text(Battle + "playerParent/player_1/Text"));

        // The player hits enemy 1 first, so when that car then touches the water the knockout goes
        // to the player.
        Engine.Contact(player.gameObject, GameObject.Find("EnemyCar_1"));
        Engine.Contact(GameObject.Find("EnemyCar_1"), GameObject.Find("Map/Water"));
        Engine.RunFrames(2);

        Assert.Null(GameObject.Find("EnemyCar_1"));
        Assert.Equal(1, data.KillNumber);
        // The knockout doubles the player's quality from its starting value.
        Assert.Equal(2 * GameConst.car_initial_quality, player.data.Quality);
        Assert.Equal("9/10", GameRun.Text(Battle + "GameNum/curGameNumInfo"));
        // The player's row stays first in the ranking list after the knockout.
        Assert.Equal(0, Engine.FindPath(Battle + "playerParent/player_0").transform.GetSiblingIndex());
        // Task 2 counts knockouts.
        Assert.Equal(1, AccountData.GetTask(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACarHitInTheSideByAnotherFrontTakesTheMutualHitsShare()
    {
        Player player = GameRun.StartMatch();
        GameObject enemy = GameObject.Find("EnemyCar_1");
        // The player sits at the origin facing +z with identity rotation. The enemy stands 2 units
        // to its +x side facing -x, so the enemy's front strikes the player's side.
        player.transform.position = new Vector3(0, 2, 0);
        player.transform.rotation = Quaternion.identity;
        enemy.transform.position = new Vector3(2, 2, 0);
        enemy.transform.rotation = Quaternion.LookRotation(Vector3.left);

        Engine.Contact(player.gameObject, enemy);

        CarData mine = player.data, other = enemy.GetComponent<Actor>().data;
        // The full hit is BaseHitForce times the hitter's quality, impact and speed, divided by
        // the target's resistance, quality and speed.
        float full = GameConst.BaseHitForce * other.Quality * other.Impact * other.Speed / (mine.Resistance * mine.Quality * mine.Speed);
        Vector3 push = player.GetComponent<Rigidbody>().velocity;
        // The side-hit share scales the full force by HitEachCoefficient, then clamps it between
        // MinHitForce and MaxHitForce; the comparison is to three decimals.
        Assert.Equal(Mathf.Clamp(full * GameConst.HitEachCoefficient, GameConst.MinHitForce, GameConst.MaxHitForce), push.magnitude, 3);
        // The push points along -x, away from the enemy at +x.
        Assert.True(push.x < 0);
    }

    [Fact]
    public void TheJoystickSteersThePlayersCar()
    {
        GameRun.StartMatch();
        GameObject joystick = Engine.FindPath(Battle + "Joystick");
        Transform car = GameObject.Find("GameCar_0").transform;

        Engine.Press(joystick);
        // Dragging the stick 40 downward must turn the car to face -z.
        Engine.Drag(joystick, 0, -40);
        Assert.True(Vector3.Distance(Vector3.back, car.forward) < 1e-3f);
        Vector3 before = car.position;
        // Thirty frames of driving must carry the car more than one unit along -z.
        Engine.RunFrames(30);
        Engine.Release(joystick, false);

        Assert.True(car.position.z < before.z - 1f);
    }

    [Fact]
    public void AWonMatchIsCountedAndEndsInTheLobbyAndALostOneOffersTheBoost()
    {
        // The win starts from level 8, so it is expected to leave Level at 9 and LastLevel at 8.
        GameRun.WinMatch(() => PlayerPrefs.SetInt("Level", 8));
        Assert.True(AccountData.gameIsOver);
        Assert.Equal(0, Singleton<GameData>.Instance.RetainTime);
        // Tasks 0 and 1 each count this one match.
        Assert.Equal(new[] { 1, 1 }, new[] { AccountData.GetTask(0), AccountData.GetTask(1) });
        Assert.Equal(new[] { 9, 8, 0 }, new[] { PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("LastLevel"), PlayerPrefs.GetInt("FailCount") });
        // One box is earned and saved as the index list 1_.
        Assert.Equal("1_", PlayerPrefs.GetString("allBoxIndex"));

        // The end screen shows level 9: stars 0 and 1 lit, the gem, then star 2 flies in.
        const string End = "UIRoot/DialogRoot/NormalUI/EndPanel/";
        Assert.True(Engine.FindPath(End + "allXingXing_1").activeSelf);
        Assert.False(Engine.FindPath(End + "allXingXing_2").activeSelf);
        Assert.True(Engine.FindPath(End + "allBaoShi_1").activeSelf);
        Engine.RunSeconds(1);
        Assert.True(Engine.FindPath(End + "allXingXingFly_2").activeSelf);

        // The end screen closes, and the lobby loads behind the 2 s loading panel.
        Engine.RunSeconds(2);
        // Three seconds after the win, the scene is back to the lobby.
        Assert.Equal("GameMain", Engine.ActiveScene);
        Assert.False(Engine.FindPath(End.TrimEnd('/')).activeSelf);
        Assert.False(Engine.FindPath(Battle.TrimEnd('/')).activeSelf);
        Assert.True(Engine.FindPath("Canvas/MainPanel/startBtn").activeSelf);
        Assert.Equal(Table_level.data[9].level_name, GameRun.Text("Canvas/MainPanel/curDwTxt"));
        // The box count reads 0 at first and 1 five seconds later, once the level-up panel is
        // showing.
        Assert.Equal("0", GameRun.Text("Canvas/MainPanel/boxIndexTxt"));
        Engine.RunSeconds(5);
        Assert.True(Engine.FindPath("UIRoot/DialogRoot/EndPanelUpLevel").activeSelf);
        Assert.Equal("1", GameRun.Text("Canvas/MainPanel/boxIndexTxt"));
        // The box's turning light keeps a real rotation.
        Quaternion light = Engine.FindPath("UIRoot/DialogRoot/EndGetBoxAnim/lightBg").transform.localRotation;
        // A unit quaternion dotted with itself gives 1, so this fails for a zero or scaled
        // rotation.
        Assert.Equal(1f, Quaternion.Dot(light, light), 3);

        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtn"));
        Engine.RunSeconds(10);
        // Ten seconds into the next match, the player's car is put in the water, which loses the
        // match.
        Engine.Contact(GameObject.Find("GameCar_0"), GameObject.Find("Map/Water"));
        Engine.RunSeconds(3);
        Assert.Equal("GameMain", Engine.ActiveScene);
        // A loss keeps the level at 9 and raises FailCount to 1.
        Assert.Equal(new[] { 9, 1 }, new[] { PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("FailCount") });
        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtn"));
        // With one failure saved, the start button opens the boost panel.
        Assert.True(Engine.FindPath("UIRoot/DialogRoot/NormalUI/StrongerPanel").activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
