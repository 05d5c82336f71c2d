/*
 * Defines 31 player levels keyed 1 to 31, each with a display name, an exp value, a tier label
 * plus a roman numeral, and one reward given by id, type, name, text, count and picture key.
 */
using System; using System.Collections.Generic; public class Table_level { public static Dictionary<int, Data> data; public struct Data { public int level; public string level_name; public int exp; public string level_icon; public string level_num; public int reward_id; public int reward_type; public string reward_name; public string reward_msg; public int reward_num; public string reward_pic;
    /// <summary>
    /// Data is a struct, so data[k].exp = x will not compile; a change means reading the row,
    /// editing the copy and storing it back.
    /// </summary>
    public Data(int _level = 0, string _level_name = "", int _exp = 0, string _level_icon = "", string _level_num = "", int _reward_id = 0, int _reward_type = 0, string _reward_name = "", string _reward_msg = "", int _reward_num = 0, string _reward_pic = "")
    { level = _level; level_name = _level_name; exp = _exp; level_icon = _level_icon; level_num = _level_num; reward_id = _reward_id; reward_type = _reward_type; reward_name = _reward_name; reward_msg = _reward_msg; reward_num = _reward_num; reward_pic = _reward_pic; }
}
/// <summary>
/// Level 1 has exp 0, -1 for both reward_id and reward_type, and empty reward strings, so reward
/// code has to handle this row.
/// </summary>
static Table_level () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(1, new Data(1,"黑铁1",0,"Black iron","I",-1,-1,"","",0,""));
dict.Add(2, new Data(2,"黑铁2",150,"Black iron","II",1,0,"道具：地雷","向后埋下炸飞敌人的地雷",0,"DiLei"));
// Rows with reward_type 2 carry the amount twice, as reward_name "X500" and reward_num 500;
// reward_id 0 goes with picture "jingbi" and 1 with "zuanshi".
dict.Add(3, new Data(3,"黑铁3",150,"Black iron","III",0,2,"X500","",500,"jingbi"));
dict.Add(4, new Data(4,"黑铁4",200,"Black iron","IV",0,0,"道具：护盾","抵挡一切攻击的能量盾牌",0,"HuDun"));
dict.Add(5, new Data(5,"黑铁5",200,"Black iron","V",1,2,"X50","",50,"zuanshi"));
// Type 1 rows pair reward_id 1, 2 and 3 with Map_1, Map_2 and Map_3, and keep reward_num at 0, as
// the type 0 item rows do.
dict.Add(6, new Data(6,"青铜1",400,"Bronze","I",1,1,"海滨小镇","",0,"Map_1"));
dict.Add(7, new Data(7,"青铜2",400,"Bronze","II",0,2,"X1000","",1000,"jingbi"));
dict.Add(8, new Data(8,"青铜3",500,"Bronze","III",4,0,"道具：冰冻弹","向前射出一个冻结敌人的冰冻炮弹",0,"Frozen"));
dict.Add(9, new Data(9,"青铜4",500,"Bronze","IV",1,2,"X100","",100,"zuanshi"));
dict.Add(10, new Data(10,"青铜5",600,"Bronze","V",3,0,"道具：冲刺","向前冲刺一段距离，撞飞沿途的敌人",0,"Sprints"));
dict.Add(11, new Data(11,"白银1",600,"silver","I",2,1,"万圣节派对","",0,"Map_2"));
dict.Add(12, new Data(12,"白银2",700,"silver","II",0,2,"X2000","",2000,"jingbi"));
dict.Add(13, new Data(13,"白银3",700,"silver","III",5,0,"道具：油桶","向最近的敌人扔出油桶，敌人在石油沼泽范围内会减速",0,"Oil"));
dict.Add(14, new Data(14,"白银4",800,"silver","IV",1,2,"X200","",200,"zuanshi"));
dict.Add(15, new Data(15,"白银5",800,"silver","V",6,0,"道具：烟雾弹","向最近的敌人扔出烟雾弹，敌人在烟雾中会迷失方向",0,"Smoke bomb"));
// From here on exp stays at 1000, and each reward is type 2 with 200 under "zuanshi".
dict.Add(16, new Data(16,"黄金1",1000,"gold","I",3,1,"机械工厂","",0,"Map_3"));
dict.Add(17, new Data(17,"黄金2",1000,"gold","II",1,2,"X200","",200,"zuanshi"));
dict.Add(18, new Data(18,"黄金3",1000,"gold","III",1,2,"X200","",200,"zuanshi"));
dict.Add(19, new Data(19,"黄金4",1000,"gold","IV",1,2,"X200","",200,"zuanshi"));
dict.Add(20, new Data(20,"黄金5",1000,"gold","V",1,2,"X200","",200,"zuanshi"));
dict.Add(21, new Data(21,"钻石1",1000,"diamond","I",1,2,"X200","",200,"zuanshi"));
dict.Add(22, new Data(22,"钻石2",1000,"diamond","II",1,2,"X200","",200,"zuanshi"));
dict.Add(23, new Data(23,"钻石3",1000,"diamond","III",1,2,"X200","",200,"zuanshi"));
dict.Add(24, new Data(24,"钻石4",1000,"diamond","IV",1,2,"X200","",200,"zuanshi"));
dict.Add(25, new Data(25,"钻石5",1000,"diamond","V",1,2,"X200","",200,"zuanshi"));
dict.Add(26, new Data(26,"传奇1",1000,"legend","I",1,2,"X200","",200,"zuanshi"));
dict.Add(27, new Data(27,"传奇2",1000,"legend","II",1,2,"X200","",200,"zuanshi"));
dict.Add(28, new Data(28,"传奇3",1000,"legend","III",1,2,"X200","",200,"zuanshi"));
dict.Add(29, new Data(29,"传奇4",1000,"legend","IV",1,2,"X200","",200,"zuanshi"));
dict.Add(30, new Data(30,"传奇5",1000,"legend","V",1,2,"X200","",200,"zuanshi"));
// The last level leaves level_num empty, and its tier label is "King" with a capital letter.
dict.Add(31, new Data(31,"王者",1000,"King","",1,2,"X200","",200,"zuanshi"));
data = dict;}}
