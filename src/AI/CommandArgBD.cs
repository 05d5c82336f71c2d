namespace AI
{
    /// <summary>
    /// What a car is told to do next by its behaviour tree.
    /// </summary>
    public enum COMMANDTYPE
    {
        NONE,
        SKILL,
        SKILLBENTEN,
        BEATEN,
    }

    /// <summary>
    /// Skills in the order of Prop.GetSkillType's index: shield, mine, missile, dash, freeze ball,
    /// oil drum, smoke.
    /// </summary>
    public enum SKILLTYPE
    {
        HuDun,
        DiLei,
        DaoDan,
        ChongCi,
        BingDongDan,
        YouQiTong,
        YanWuDan,
    }

    /// <summary>
    /// One command pushed onto a car's CarData command stack.
    /// </summary>
    public class CommandArgBD
    {
        public COMMANDTYPE CommandType;
        public SKILLTYPE SkillType;
    }
}
