/*
 * Checks that AccountData's counters stop at their table targets. The constructor resets the game
 * and loads the account. A task counter stops at its task_number. An achievement counter stops at
 * the current stage's target until a claim moves its stage index on.
 */
using System.Collections.Generic;
using Xunit;

public class AccountTests
{
    public AccountTests()
    {
        GameRun.Fresh();
        AccountData.GetAccountData();
    }

    [Fact]
    public void ChangeTaskStopsAtTheTarget()
    {
        for (int i = 0; i < 12; i++) AccountData.ChangeTask(2);
        Assert.Equal(Table_task.data[2].task_number, AccountData.GetTask(2));
    }

    [Fact]
    public void AchievementClaimPastTheTargetMovesToTheNextStage()
    {
        List<int> stages = Table_achievement.data[5].ach_number;
        // Runs stages[0] + 1 increments, one past the first target, to show that the extra one is
        // dropped.
        for (int i = 0; i <= stages[0]; i++) AccountData.ChangeAchieve(5);
        Assert.Equal(stages[0], AccountData.GetAchieve(5));

        AccountData.ChangeAchieve(5, true);
        Assert.Equal(1, AccountData.allAchieveCurIndex[5]);
        Assert.Equal(stages[0], AccountData.GetAchieve(5));

        AccountData.ChangeAchieve(5);
        Assert.Equal(stages[0] + 1, AccountData.GetAchieve(5));
    }
}
