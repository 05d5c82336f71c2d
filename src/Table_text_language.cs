/*
 * Holds a fixed table of display texts, each row keyed by its text_id and carrying a Chinese and
 * an English version; the static constructor builds the whole dictionary once, before the class is
 * first used, and only then publishes it through data.
 */
using System; using System.Collections.Generic; public class Table_text_language { public static Dictionary<string, Data> data; public struct Data { public string text_id; public string text_cn; public string text_en;
    public Data(string _text_id = "", string _text_cn = "", string _text_en = "")
    { text_id = _text_id; text_cn = _text_cn; text_en = _text_en; }
}
/// <summary>
/// Keyed by text_id: the loading tips gameMsg_04 to gameMsg_10, and the names of the UI objects
/// whose label is looked up by name.
/// </summary>
static Table_text_language () { Dictionary<string, Data> dict = new Dictionary<string, Data>();
// Dictionary.Add throws on a repeated key, so a duplicate text_id in these rows makes the static
// constructor fail and leaves the class unusable.
dict.Add("gameMsg_04", new Data("gameMsg_04","把其他车撞进水里，吃掉它们的质量","Knock other cars into the water to take their mass"));
dict.Add("gameMsg_05", new Data("gameMsg_05","撞碎障碍物会掉落像素，吃掉它们变大","Broken obstacles drop pixels: pick them up to grow"));
dict.Add("gameMsg_06", new Data("gameMsg_06","拾取道具，松开摇杆释放技能","Pick up a prop and release the joystick to use its skill"));
dict.Add("gameMsg_07", new Data("gameMsg_07","赛道会缩小，留在安全区","The track shrinks: stay in the safe zone"));
dict.Add("gameMsg_08", new Data("gameMsg_08","改装赛车可以提升速度、冲击力和抗性","Upgrade your car for speed, impact and resistance"));
dict.Add("gameMsg_09", new Data("gameMsg_09","完成每日任务领取金币和钻石","Finish daily tasks for gold and diamonds"));
dict.Add("gameMsg_10", new Data("gameMsg_10","段位越高，解锁的地图和道具越多","Higher ranks unlock more maps and props"));
dict.Add("speedTxt", new Data("speedTxt","速度","Speed"));
dict.Add("impactTxt", new Data("impactTxt","冲击力","Impact"));
dict.Add("resistanceTxt", new Data("resistanceTxt","抗性","Resistance"));
dict.Add("stabilityTxt", new Data("stabilityTxt","稳定性","Stability"));
dict.Add("titleTxt", new Data("titleTxt","匹配中","Matching"));
dict.Add("strongTitleTxt", new Data("strongTitleTxt","强化","Boost"));
dict.Add("titleMTxt", new Data("titleMTxt","全属性提升50%","All stats +50%"));
dict.Add("startBtn", new Data("startBtn","直接开始","Start"));
dict.Add("receiveBtn", new Data("receiveBtn","免费领取","Get it free"));
dict.Add("time", new Data("time","剩余时间","Time left"));
dict.Add("text", new Data("text","危险！赛道即将缩小","Danger! The track is shrinking"));
// The spaces at both ends belong to the value in both languages, so trimming them changes any text
// joined around it.
dict.Add("kill", new Data("kill"," 撞飞了 "," knocked out "));
// Assigned only after every row is added, so data is never seen half filled; it stays null if an
// Add throws.
data = dict; }
}
