using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MatchTests
{
    const string Battle = "UIRoot/DialogRoot/NormalUI/BattlePanel/";

    /// <summary>Starts a match from the lobby and runs past loading, the camera flight and READY/GO.</summary>
    static void StartMatch()
    {
        GameRun.Lobby();
        Engine.Click(Engine.FindPath("Canvas/MainPanel/startBtn"));
        Engine.RunSeconds(10);
    }

    [Fact]
    public void AMatchStartsWithTheRosterAndAKnockoutIsCredited()
    {
        StartMatch();
        GameData data = Singleton<GameData>.Instance;
        Assert.Equal("MyMap_0", Engine.ActiveScene);
        Assert.True(data.IsStart);
        Assert.Equal(10, AccountData.curGamePlayerNums);
        Assert.Equal(10, data.CarList.Count);
        Assert.Equal(9, data.saveAllEnemy.Count);
        Player player = GameObject.Find("GameCar_0").GetComponent<Player>();
        Assert.Equal(0, player.data.index);
        Assert.True(data.saveAllEnemy[0].GetComponent<Enemy>().enabled);
        Assert.Equal("10/10", GameRun.Text(Battle + "GameNum/curGameNumInfo"));
        Assert.Equal(data.SaveAllPlayerName[1], GameRun.Text(Battle + "playerParent/player_1/Text"));

        Engine.Contact(player.gameObject, GameObject.Find("EnemyCar_1"));
        Engine.Contact(GameObject.Find("EnemyCar_1"), GameObject.Find("Map/Water"));
        Engine.RunFrames(2);

        Assert.Null(GameObject.Find("EnemyCar_1"));
        Assert.Equal(1, data.KillNumber);
        Assert.Equal(2 * GameConst.car_initial_quality, player.data.Quality);
        Assert.Equal("9/10", GameRun.Text(Battle + "GameNum/curGameNumInfo"));
        Assert.Equal(0, Engine.FindPath(Battle + "playerParent/player_0").transform.GetSiblingIndex());
        Assert.Equal(1, AccountData.GetTask(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheJoystickSteersThePlayersCar()
    {
        StartMatch();
        GameObject joystick = Engine.FindPath(Battle + "Joystick");
        Transform car = GameObject.Find("GameCar_0").transform;

        Engine.Press(joystick);
        Engine.Drag(joystick, 0, -40);
        Assert.True(Vector3.Distance(Vector3.back, car.forward) < 1e-3f);
        Vector3 before = car.position;
        Engine.RunFrames(30);
        Engine.Release(joystick, false);

        Assert.True(car.position.z < before.z - 1f);
    }

    [Fact]
    public void TheMatchIsOverWhenTheClockRunsOutOrThePlayerFalls()
    {
        StartMatch();
        Engine.RunSeconds(Singleton<GameData>.Instance.RetainTime + 1);
        Assert.False(Singleton<GameData>.Instance.IsStart);
        Assert.True(AccountData.gameIsOver);
        Assert.Equal(0, Singleton<GameData>.Instance.RetainTime);

        StartMatch();
        Engine.Contact(GameObject.Find("GameCar_0"), GameObject.Find("Map/Water"));
        Engine.RunFrames(2);
        Assert.False(Singleton<GameData>.Instance.IsStart);
        Assert.True(AccountData.gameIsOver);
    }
}
