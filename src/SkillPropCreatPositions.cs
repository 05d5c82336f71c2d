/*
 * Holds a serialized list of spawn positions and a table of skill pickup prefab paths, with each
 * path's index noted beside it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillPropCreatPositions : MonoBehaviour//技能道具生成点
{
    /// <summary>
    /// Positions are set in the Inspector through SerializeField.
    /// </summary>
    [SerializeField]
    private List<Vector3> postion;


   private string[] allSkilPropPath = new string[] {
        "Prefabs/SkillProps/New/HuDunProp",//0
        "Prefabs/SkillProps/New/DiLeiProp",//1
        "Prefabs/SkillProps/New/DaoDanProp",//2
        "Prefabs/SkillProps/New/UpSpeedProp",//3
        "Prefabs/SkillProps/New/BinDanProp",//4
        "Prefabs/SkillProps/New/YouQiTongProp",//5
        "Prefabs/SkillProps/New/YanWuDanProp",//6
    };
}
