/*
 * Drives the garage and skin panels from the lobby. OpenCar seeds the gold and any extra
 * PlayerPrefs, opens the garage through skinBtn and clicks one car. The tests then buy, choose or
 * view cars and skins, and check the saved keys, the gold and the hall car's material.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class GarageTests
{
    const string Dialogs = "UIRoot/DialogRoot/NormalUI/";
    const string Skin = Dialogs + "SkinPanel/";

    static void OpenCar(int gold, string car, System.Action seed = null)
    {
        GameRun.Lobby(() =>
        {
            PlayerPrefs.SetInt("Gold", gold);
            seed?.Invoke();
        });
        Engine.Click(Engine.FindPath("Canvas/MainPanel/skinBtn"));
        Engine.RunFrames(2);
        Engine.Click(Engine.FindPath(Dialogs + "GaragePanel/carParent/" + car));
        Engine.RunFrames(2);
    }

    [Fact]
    public void BuyingACarUnlocksItAndChoosingItSwapsTheHallCar()
    {
        OpenCar(3000, "Car_1");
        Assert.Equal(Table_car.data[1].car_name, GameRun.Text(Skin + "carNameTxt"));

        // Buying goes through UnilockBtn and then the yes button of allTipPanel_1. The Table_car
        // price is taken from the saved gold, and the owned count goes from 1/10 to 2/10.
        Engine.Click(Engine.FindPath(Skin + "UnilockBtn"));
        Engine.Click(Engine.FindPath(Skin + "allTipPanel_1/yesBtn"));
        Engine.RunFrames(1);

        Assert.Equal(3000 - Table_car.data[1].car_money_number, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car_1"));
        Assert.Equal("2/10", GameRun.Text(Dialogs + "GaragePanel/getCarNumTxt"));

        // On an owned car the same UnilockBtn chooses the car instead of buying it, saving
        // curCarID and a skin ID.
        Engine.Click(Engine.FindPath(Skin + "UnilockBtn"));
        Engine.RunFrames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("curCarID"));
        // Every skin ID asserted in this file fits car index × 5 + skin index: car 1 with skin 0
        // gives 5, with skin 1 gives 6, and car 0's skins give 0 to 2.
        Assert.Equal(5, PlayerPrefs.GetInt("curCarSkinID"));
        GameObject hallCar = Engine.FindPath("ModelGroup/HallCar_1");
        Assert.True(hallCar.activeSelf);
        Assert.Equal("Car_1_Skin_0", hallCar.GetComponent<MeshRenderer>().material.name);
        Assert.True(hallCar.GetComponent<SkinModeRote>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooLittleGoldRefusesTheCar()
    {
        // 100 gold is below the price. Nothing is saved, gold stays 100, a Tips clone says the
        // gold is short, and the count stays 1/10.
        OpenCar(100, "Car_1");
        Engine.Click(Engine.FindPath(Skin + "UnilockBtn"));
        Engine.Click(Engine.FindPath(Skin + "allTipPanel_1/yesBtn"));

        Assert.Equal(0, PlayerPrefs.GetInt("Car_1"));
        Assert.Equal(100, AccountData.gold);
        Assert.Equal("当前金币不够", GameRun.Text(Dialogs + "Tips(Clone)/text"));
        Assert.Equal("1/10", GameRun.Text(Dialogs + "GaragePanel/getCarNumTxt"));
    }

    [Fact]
    public void BuyingASkinOfAnOwnedCarSavesItAndWearsIt()
    {
        OpenCar(1500, "Car_0");
        Engine.Click(Engine.FindPath(Skin + "Skins/Skin_1/BuyBtn"));

        // Car_0_Skin holds one character per skin, 1 meaning owned. Buying skin 1 turns "10000"
        // into "11000", and since car 0 is current, the skin is worn at once.
        Assert.Equal("11000", PlayerPrefs.GetString("Car_0_Skin"));
        Assert.Equal(1500 - Table_car.data[0].carSkin_moneyNum_list[1], AccountData.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("curCarSkinID"));
        Assert.Equal("Car_0_Skin_1", Engine.FindPath("ModelGroup/HallCar_0").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void TheChosenSkinHoldsAcrossARestartAndAReopenedPanel()
    {
        // The seed saves skin 2 as chosen and owned ("10100"), and on start AccountData reads it
        // back as curCarMaterialIndex 2.
        OpenCar(0, "Car_0", () =>
        {
            PlayerPrefs.SetInt("curCarSkinID", 2);
            PlayerPrefs.SetString("Car_0_Skin", "10100");
        });
        Assert.Equal(2, AccountData.curCarMaterialIndex);
        // Viewing skin 2, going back, reopening car 0 and choosing it must leave skin 2 chosen and
        // worn.
        Engine.Click(Engine.FindPath(Skin + "Skins/Skin_2/LookBtn"));
        Engine.Click(Engine.FindPath(Skin + "skinBackBtn"));
        Engine.Click(Engine.FindPath(Dialogs + "GaragePanel/carParent/Car_0"));
        Engine.RunFrames(2);
        Engine.Click(Engine.FindPath(Skin + "UnilockBtn"));

        Assert.Equal(2, PlayerPrefs.GetInt("curCarSkinID"));
        Assert.Equal("Car_0_Skin_2", Engine.FindPath("ModelGroup/HallCar_0").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void ASkinBoughtForAnotherCarWaitsUntilThatCarIsChosen()
    {
        // Car 1 is owned but car 0 stays current. The skin bought for car 1 goes into Car_1_Skin,
        // while curCarSkinID and playerCurCarIndex stay 0.
        OpenCar(1500, "Car_1", () =>
        {
            PlayerPrefs.SetInt("Car_1", 1);
            PlayerPrefs.SetInt("curCarSkinID", 0);
        });
        Engine.Click(Engine.FindPath(Skin + "Skins/Skin_1/BuyBtn"));

        Assert.Equal("11000", PlayerPrefs.GetString("Car_1_Skin"));
        Assert.Equal(0, PlayerPrefs.GetInt("curCarSkinID"));
        Assert.Equal(0, AccountData.playerCurCarIndex);

        // Choosing car 1 then wears the bought skin, ID 1 × 5 + 1 = 6.
        Engine.Click(Engine.FindPath(Skin + "UnilockBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("curCarID"));
        Assert.Equal(6, PlayerPrefs.GetInt("curCarSkinID"));
        Assert.Equal("Car_1_Skin_1", Engine.FindPath("ModelGroup/HallCar_1").GetComponent<MeshRenderer>().material.name);
    }
}
