/*
 * Holds one car's tunable stats (mass, speed, impact, resistance), its rotation angles and a
 * one-slot command buffer. The parameterless constructor starts from base constants and claims the
 * next slot from GameData's shared Index to pick a saved name. The GameObject constructor scales
 * the base constants by the account's upgrade levels, uses the account nickname, and applies a
 * 1.5x boost when GameData.Stronger is set. AddBuff and MissBuff multiply and divide a stat by 1.5
 * and are meant to be used in matching pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AI;
using FrameWork;

public class CarData
{
    public float TargetAngleY = 0 ;       // 旋转目标角度y轴
    public float TargetAngleX = 0;        // 旋转目标角度X轴 [暂时无效，已屏蔽]
    public float CurAngleY = 0;           // 当前角度y轴
    public float CurAngleX = 0;           // 当前角度X轴
    /// <summary>
    /// PushNewCommand clears the stack before pushing, so it holds at most one command; the
    /// capacity of 3 is only an initial size.
    /// </summary>
    private Stack<CommandArgBD> commandStack = new Stack<CommandArgBD>(3); // 多个命令缓存
    public COMMANDTYPE curBehavior;                    //当前汽车行为
    public CommandArgBD currentCommand ;

    public float Quality { get; set; }      //车质量
    public float ChangeQuality { get; set; }    //车增加的质量
    public float MinQuality { get; set; }    //车最小质量
    public string Name { get; set; }           //名字
    public float Speed { get; set; }           //速度
    public float AddSpeed { get; set; }        //增加的速度
    public float downSpeed { get; set; }        //减少的速度
    public float downRotateSpeed { get; set; }        //减少的速度
    public float Impact {get;set;}             //冲击力
    public float Resistance {get;set;}         //阻力
    public GameObject LastHit{get;set;}        //最后撞我的人
    public int index;

    public CarData()
    {
        Quality = GameConst.car_initial_quality;
        ChangeQuality = 0;
        Speed = GameConst.car_initial_speed;
        AddSpeed = 0;
        downSpeed = 0;
        MinQuality = GameConst.car_initial_quality;
        Impact = GameConst.car_initial_impact;
        Resistance = GameConst.car_initial_resistance;
        // Index only advances while Index+1 is below curGamePlayerNums. With 4 players and Index
        // 0, three cars get 1, 2 and 3; any later car keeps index 0 and takes slot 0's name.
        if (GameData.Instance.Index+1 < AccountData.curGamePlayerNums)
        {
            index = ++GameData.Instance.Index;
        }
        // This bounds check guards the list; when no saved name exists for the slot, Name stays
        // null.
        if (index< GameData.Instance.SaveAllPlayerName.Count)
        {
            Name = GameData.Instance.SaveAllPlayerName[index];
        }
        LastHit = null;
    }

    public CarData(GameObject obj)
    {
        Quality = GameConst.car_initial_quality;
        ChangeQuality = 0;
        // Each upgrade level adds a fixed fraction of the base value. For example, level 2 with a
        // step of 0.1 gives a multiplier of 1.2.
        Speed = GameConst.car_initial_speed * (1 + AccountData.speedLevel * GameConst.car_speed_up);
        MinQuality = GameConst.car_initial_quality;
        Impact = GameConst.car_initial_impact * (1 + AccountData.impactLevel * GameConst.car_impact_up);
        Resistance = GameConst.car_initial_resistance * (1 + AccountData.resistanceLevel * GameConst.car_resistance_up);
        Name = AccountData.nickName;

        // This 1.5x multiplier is applied on top of the upgrade scaling and uses the same factor
        // as AddBuff.
        if (GameData.Instance.Stronger)
        {
            Speed *= 1.5f;
            Impact *= 1.5f;
            Resistance *= 1.5f;
        }
        
    }

    public CommandArgBD PopAndRunNextCommand(){
        // An empty buffer returns null. Popping removes the command, so each pushed command is
        // handed out only once.
        if( commandStack.Count <= 0 ){
            return null; 
        }
        return commandStack.Pop();
    }
    public void PushNewCommand(CommandArgBD newCommand){
        //这里不考虑命令优先级，需要的话可以进行更改
        commandStack.Clear();
        commandStack.Push(newCommand);
    }
    public int GetCommandCount(){
        return commandStack.Count;
    }
    /// <summary>
    /// 获得增益buff
    /// </summary>
    /// <param name="buff">0:速度，1:冲击力，2:阻力</param>
    public void AddBuff(int buff)
    {
        // Values other than 0 to 2 change nothing.
        switch (buff)
        {
            case 0: 
                Speed *= 1.5f;
                break;
            case 1: 
                Impact *= 1.5f;
                break;
            case 2: 
                Resistance *= 1.5f;
                break;
        }
    }
    /// <summary>
    /// 消耗增益buff
    /// </summary>
    /// <param name="buff">0:速度，1:冲击力，2:阻力</param>
    public void MissBuff(int buff)
    {
        switch (buff)
        {
            case 0: 
                // 0.6666666667 is about 1/1.5, so it roughly undoes a matching AddBuff: for
                // example, 10 becomes 15 and then about 10 again.
                Speed *= 0.6666666667f;
                break;
            case 1: 
                Impact *= 0.6666666667f;
                break;
            case 2: 
                Resistance *= 0.6666666667f;
                break;
        }
    }
}
