using System; using System.Collections.Generic; public partial class Table_random_name { public struct Data { public int name_id; public string language; public string content;
    /// <summary>
    /// Every parameter has a default, so new Data() gives id 0 and two empty strings.
    /// </summary>
    public Data(int _name_id = 0, string _language = "", string _content = "")
    { name_id = _name_id; language = _language; content = _content; }
}}
