/*
 * Maps a tier word to a fixed skill_points value, built once by the static constructor before data
 * is first read.
 */
using System; using System.Collections.Generic; public class Table_AI_level { public static Dictionary<string, Data> data; public struct Data { public string level; public int skill_points;
    public Data(string _level = "", int _skill_points = 0)
    { level = _level; skill_points = _skill_points; }
}
/// <summary>
/// The default string comparer is case-sensitive, so only the exact lowercase keys match and
/// "Bronze" would miss.
/// </summary>
static Table_AI_level () { Dictionary<string, Data> dict = new Dictionary<string, Data>();dict.Add("iron", new Data("iron",0));
dict.Add("bronze", new Data("bronze",7));
dict.Add("silver", new Data("silver",14));
dict.Add("gold", new Data("gold",22));
dict.Add("diamond", new Data("diamond",30));
dict.Add("legend", new Data("legend",37));
dict.Add("king", new Data("king",45));
data = dict;}}
