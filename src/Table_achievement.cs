/*
 * Holds six achievement rows keyed by ach_id, each with Chinese and English text, three ascending
 * targets in ach_number and three rewards in ach_money_number that line up by index.
 */
using System; using System.Collections.Generic; public class Table_achievement { public static Dictionary<int, Data> data; public struct Data { public int ach_id; public string ach_msg_cn; public string ach_msg_en; public List<int> ach_number; public int ach_money_type; public List<int> ach_money_number;
    /// <summary>
    /// Both lists are held by reference, so every copy of a row shares the same lists, and changing
    /// one list changes the table itself.
    /// </summary>
    public Data(int _ach_id = 0, string _ach_msg_cn = "", string _ach_msg_en = "", List<int> _ach_number = null, int _ach_money_type = 0, List<int> _ach_money_number = null)
    { ach_id = _ach_id; ach_msg_cn = _ach_msg_cn; ach_msg_en = _ach_msg_en; ach_number = _ach_number; ach_money_type = _ach_money_type; ach_money_number = _ach_money_number; }
}
/// <summary>
/// Each message holds one '|' and no count, and the counts sit in ach_number; for id 0 the targets
/// 30, 50, 100 pair with rewards 20, 50, 100.
/// </summary>
static Table_achievement () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(0, new Data(0,"完成|局游戏","Finish | games",new List<int>(new[]{30,50,100}),1,new List<int>(new[]{20,50,100})));
dict.Add(1, new Data(1,"获得|次冠军","Win | championships",new List<int>(new[]{10,20,30}),1,new List<int>(new[]{20,50,100})));
dict.Add(2, new Data(2,"撞飞|辆汽车","Hit | cars",new List<int>(new[]{50,100,200}),1,new List<int>(new[]{20,50,100})));
dict.Add(3, new Data(3,"撞毁|个物体","Hit | obstacles",new List<int>(new[]{200,500,1000}),1,new List<int>(new[]{20,50,100})));
dict.Add(4, new Data(4,"观看|次广告","Watch | ads",new List<int>(new[]{10,30,50}),1,new List<int>(new[]{20,50,100})));
dict.Add(5, new Data(5,"获得|辆汽车","Get | new cars",new List<int>(new[]{3,5,10}),1,new List<int>(new[]{20,50,100})));
data = dict;}}
