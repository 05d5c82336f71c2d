/*
 * Defines five tasks keyed 0 to 4, each with Chinese and English text, a target count, and a
 * reward given as a money type plus an amount.
 */
using System; using System.Collections.Generic; public class Table_task { public static Dictionary<int, Data> data; public struct Data { public int task_id; public string task_msg_cn; public string task_msg_en; public int task_number; public int task_money_type; public int task_money_number;
    public Data(int _task_id = 0, string _task_msg_cn = "", string _task_msg_en = "", int _task_number = 0, int _task_money_type = 0, int _task_money_number = 0)
    { task_id = _task_id; task_msg_cn = _task_msg_cn; task_msg_en = _task_msg_en; task_number = _task_number; task_money_type = _task_money_type; task_money_number = _task_money_number; }
}
/// <summary>
/// Task 0 is the only one paying money type 0, an amount of 1000, while the others pay 10 of type
/// 1.
/// </summary>
static Table_task () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(0, new Data(0,"完成1局游戏","Finish a game",1,0,1000));
dict.Add(1, new Data(1,"获得1次冠军","Win a championship",1,1,10));
// The count appears twice, as 10 in "Hit 10 cars" and as task_number 10, so changing one means
// changing the text and number together.
dict.Add(2, new Data(2,"撞飞10辆汽车","Hit 10 cars",10,1,10));
dict.Add(3, new Data(3,"撞毁50个物体","Hit 50 obstacle",50,1,10));
dict.Add(4, new Data(4,"观看3次广告","Watch 3 ads",3,1,10));
data = dict;}}
