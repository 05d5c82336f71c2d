/*
 * Lists 74 obstacle kinds keyed 1 to 74, each with a name, a six-character obstacle_color string
 * and a count, all fixed by the static constructor.
 */
using System; using System.Collections.Generic; public class Table_obstacle { public static Dictionary<int, Data> data; public struct Data { public int obstacle_ID; public string obstacle_name; public string obstacle_color; public int obstacle_number;
    /// <summary>
    /// Omitted arguments fall back to empty strings and 0, but default(Data), which TryGetValue
    /// gives for a missing id, has null strings instead.
    /// </summary>
    public Data(int _obstacle_ID = 0, string _obstacle_name = "", string _obstacle_color = "", int _obstacle_number = 0)
    { obstacle_ID = _obstacle_ID; obstacle_name = _obstacle_name; obstacle_color = _obstacle_color; obstacle_number = _obstacle_number; }
}
/// <summary>
/// Only the integer key must be unique: names repeat, as "tree" here and at id 50, "props" at 2 and
/// 26, "gold" at 24 and 51 and "RedBarrierMetal" at 18 and 21, so rows are found by id, not by
/// name.
/// </summary>
static Table_obstacle () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(1, new Data(1,"tree","4D9827",7));
// Adding an id that is already present makes Add throw, which fails the static constructor, so
// every later use of Table_obstacle throws TypeInitializationException.
dict.Add(2, new Data(2,"props","FF4728",5));
dict.Add(3, new Data(3,"StadiumLights","F4F3E2",15));
// Colour strings are upper case here and lower case for most ids from 22 to 73, and some repeat
// ("FFFFFF" at 4 and 19, "ff9a16" at 45 and 53, "2869d4" at 60 and 64), so an exact match between
// two of them depends on case.
dict.Add(4, new Data(4,"WhiteBarrierTires","FFFFFF",6));
dict.Add(5, new Data(5,"RedBarrierTires","D86354",6));
dict.Add(6, new Data(6,"RedBogey","63605F",4));
dict.Add(7, new Data(7,"DirtPile","8E6A54",3));
// obstacle_number across the table runs from 2 (ids 8, 59, 61, 64, 66) to 20 (ids 54, 63, 69, 71,
// 73).
dict.Add(8, new Data(8,"Cone","EA803F",2));
dict.Add(9, new Data(9,"TirePile","1B1A1A",9));
dict.Add(10, new Data(10,"FuelCart","EFF0E8",5));
dict.Add(11, new Data(11,"BlackBarrierTires","1D1D1B",4));
dict.Add(12, new Data(12,"SignChecker","547AC1",4));
dict.Add(13, new Data(13,"ToolCart","32363D",3));
dict.Add(14, new Data(14,"Fence","9DE5E6",6));
dict.Add(15, new Data(15,"TrolleyFilled","777881",3));
dict.Add(16, new Data(16,"FlagString","F6F053",12));
dict.Add(17, new Data(17,"ArchRed","F6491B",15));
dict.Add(18, new Data(18,"RedBarrierMetal","AB464B",5));
dict.Add(19, new Data(19,"WhiteBarrierMetal","FFFFFF",4));
dict.Add(20, new Data(20,"WhiteBarrierPlastic","EBE6F0",5));
dict.Add(21, new Data(21,"RedBarrierMetal","DF7477",5));
dict.Add(22, new Data(22,"gamehouse","d6d2d1",13));
dict.Add(23, new Data(23,"ChristmasTree","c2f428",8));
dict.Add(24, new Data(24,"gold","ffca1b",3));
dict.Add(25, new Data(25,"Bookshop","31bb75",10));
dict.Add(26, new Data(26,"props","fb911f",5));
dict.Add(27, new Data(27,"gift house","3eeef9",12));
dict.Add(28, new Data(28,"Clumb","66bd47",3));
dict.Add(29, new Data(29,"Hotel","ed546d",16));
dict.Add(30, new Data(30,"Hotels","ffe323",16));
dict.Add(31, new Data(31,"Umbrella","2185eb",5));
dict.Add(32, new Data(32,"Street lamp","fcfbe5",3));
dict.Add(33, new Data(33,"Sound system","1a1a1b",16));
dict.Add(34, new Data(34,"Microphones","d4da26",18));
dict.Add(35, new Data(35,"Coffee House","0cb885",18));
dict.Add(36, new Data(36,"table","8df6f2",3));
dict.Add(37, new Data(37,"Umbrella and Chairs","fa4f90",5));
dict.Add(38, new Data(38,"Photo studio","222424",14));
dict.Add(39, new Data(39,"ChristmasCandy","ffdc36",12));
dict.Add(40, new Data(40,"ChristmasCandyblue","73f9fb",12));
dict.Add(41, new Data(41,"ChristmasCandyred","ce4c1f",12));
dict.Add(42, new Data(42,"PresentBoxColor","fb739a",8));
dict.Add(43, new Data(43,"heart","d43535",9));
dict.Add(44, new Data(44,"Poker","fbfbe6",5));
dict.Add(45, new Data(45,"BadPumpkin","ff9a16",15));
dict.Add(46, new Data(46,"hat","181d2b",5));
dict.Add(47, new Data(47,"lovely","fcfcee",3));
dict.Add(48, new Data(48,"rock","b7a063",6));
dict.Add(49, new Data(49,"PresentBoxPattern","b7da2d",8));
dict.Add(50, new Data(50,"tree","6f8338",6));
dict.Add(51, new Data(51,"gold","ffdc37",5));
dict.Add(52, new Data(52,"baoxiang","36b9ef",10));
dict.Add(53, new Data(53,"Pumpkins","ff9a16",15));
dict.Add(54, new Data(54,"Robots","f1982e",20));
dict.Add(55, new Data(55,"Gear wheel","ed7e1c",12));
dict.Add(56, new Data(56,"Parts","3cd5df",10));
dict.Add(57, new Data(57,"Switch","ffec49",5));
dict.Add(58, new Data(58,"Gear wheel6","1c5ad9",8));
dict.Add(59, new Data(59,"Gear wheels","eba43e",2));
dict.Add(60, new Data(60,"Parts11","2869d4",12));
dict.Add(61, new Data(61,"Gear wheels8","fdff46",2));
dict.Add(62, new Data(62,"Gear wheel7","9d3d44",10));
dict.Add(63, new Data(63,"Robotst","bf322b",20));
dict.Add(64, new Data(64,"Parts1","2869d4",2));
dict.Add(65, new Data(65,"Gear wheel33","8a983f",8));
dict.Add(66, new Data(66,"Gear wheels56","58650e",2));
dict.Add(67, new Data(67,"Switchs","f8a006",5));
dict.Add(68, new Data(68,"guandao","13150f",7));
dict.Add(69, new Data(69,"robotsg","6f8508",20));
dict.Add(70, new Data(70,"Parts8","bdda38",12));
dict.Add(71, new Data(71,"Robotsgg","c75d0f",20));
dict.Add(72, new Data(72,"Energy","5deef3",4));
dict.Add(73, new Data(73,"robots","fef28c",20));
dict.Add(74, new Data(74,"Musical note","FFFF00",4));
// data is set only once all 74 rows are added, but as a public non-readonly field any caller can
// still reassign or edit it afterwards.
data = dict;}}
