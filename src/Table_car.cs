/*
 * Keeps ten car rows keyed by car_id, each with a name, a text, a purchase price given as a money
 * type plus an amount, and two five-entry skin lists that pair a money type with an amount by
 * index.
 */
using System; using System.Collections.Generic; public class Table_car { public static Dictionary<int, Data> data; public struct Data { public int car_id; public string car_name; public string car_msg; public int car_money_type; public int car_money_number; public List<int> carSkin_moneyType_list; public List<int> carSkin_moneyNum_list; public int car_skill_id;
    /// <summary>
    /// Calling new Data() with no arguments skips this constructor and leaves the strings and lists
    /// null rather than empty.
    /// </summary>
    public Data(int _car_id = 0, string _car_name = "", string _car_msg = "", int _car_money_type = 0, int _car_money_number = 0, List<int> _carSkin_moneyType_list = null, List<int> _carSkin_moneyNum_list = null, int _car_skill_id = 0)
    { car_id = _car_id; car_name = _car_name; car_msg = _car_msg; car_money_type = _car_money_type; car_money_number = _car_money_number; carSkin_moneyType_list = _carSkin_moneyType_list; carSkin_moneyNum_list = _carSkin_moneyNum_list; car_skill_id = _car_skill_id; }
}
/// <summary>
/// Row 0 costs 0 of money type 0, and its skin at index 3 costs 100 of type 1, each read from the
/// same index in both lists.
/// </summary>
static Table_car () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(0, new Data(0,"皮卡","用以描述车辆的信息",0,0,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,1000,3000,100,200}),0));
dict.Add(1, new Data(1,"小货车","像素块获取收益增加10%",0,2500,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,1500,4000,150,300}),0));
dict.Add(2, new Data(2,"坦克","向前发射三枚导弹",0,5000,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
// Rows are added out of id order (5 before 3, 7 before 6), so code that wants cars by id should
// sort the keys and not rely on enumeration order.
dict.Add(5, new Data(5,"马桶车","油气沼泽范围扩大一倍",0,7500,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
dict.Add(3, new Data(3,"小丑鸭","可以在空中悬浮一段时间",1,500,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
dict.Add(4, new Data(4,"龙龟","护盾持续时间提升一倍",1,750,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
// car_msg is empty here and for ids 8 and 9, and car_skill_id is 0 on every row.
dict.Add(7, new Data(7,"汉堡车","",1,850,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
dict.Add(6, new Data(6,"阿努比斯","冲刺持续时间提升一倍",1,1000,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
dict.Add(8, new Data(8,"影驰","",1,1300,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
dict.Add(9, new Data(9,"龙牙","",1,1500,new List<int>(new[]{0,0,0,1,1}),new List<int>(new[]{0,2000,4500,200,350}),0));
data = dict;}}
