/*
 * Holds upgrade steps keyed 0 to 14, in which the speed, impact and resistance levels all equal
 * the key and speed_cost rises from 500 to 6250.
 */
using System; using System.Collections.Generic; public class Table_refit_upgrade { public static Dictionary<int, Data> data; public struct Data { public int car_speed_level; public int car_impact_level; public int car_resistance_level; public int speed_cost;
    public Data(int _car_speed_level = 0, int _car_impact_level = 0, int _car_resistance_level = 0, int _speed_cost = 0)
    { car_speed_level = _car_speed_level; car_impact_level = _car_impact_level; car_resistance_level = _car_resistance_level; speed_cost = _speed_cost; }
}
/// <summary>
/// Costs climb by 100, 100, 150 and 150, then faster, up to a gap of 950 between 13 and 14, so
/// summing keys 0 to 2 gives 500 + 600 + 700 = 1800; data[15] throws KeyNotFoundException.
/// </summary>
static Table_refit_upgrade () { Dictionary<int, Data> dict = new Dictionary<int, Data>();dict.Add(0, new Data(0,0,0,500));
dict.Add(1, new Data(1,1,1,600));
dict.Add(2, new Data(2,2,2,700));
dict.Add(3, new Data(3,3,3,850));
dict.Add(4, new Data(4,4,4,1000));
dict.Add(5, new Data(5,5,5,1200));
dict.Add(6, new Data(6,6,6,1450));
dict.Add(7, new Data(7,7,7,1700));
dict.Add(8, new Data(8,8,8,2050));
dict.Add(9, new Data(9,9,9,2500));
dict.Add(10, new Data(10,10,10,3050));
dict.Add(11, new Data(11,11,11,3700));
dict.Add(12, new Data(12,12,12,4450));
dict.Add(13, new Data(13,13,13,5300));
dict.Add(14, new Data(14,14,14,6250));
data = dict;}}
