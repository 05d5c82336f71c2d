/// <summary>
/// Plain record of a task's name, progress toward a target and reward type and amount. The
/// constructor is private, so only code inside this class can create instances.
/// </summary>
public class TaskData
{
    public string taskName;         //任务名
    public int curNum;				//当前完成数
    public int targetNum;           //目标完成数
    public int moneyType;           //奖励类型 1:金钱；2：钻石
    public int moneyNum;            //奖励数量
    private TaskData(string taskname, int curnum, int targetnum, int moneytype, int moneynum) {
        taskName = taskname;
        curNum = curnum;
        targetNum = targetnum;
        moneyType = moneytype;
        moneyNum = moneynum;
    }
}
