using Xunit;

namespace Tests
{
    /// <summary>A role's progress from the start: a round's end finishes its tasks in progress and brings its next
    /// level with its hint.</summary>
    public class ProgressTests : GameTest
    {
        const string Guide = "UIMainMenuRoot/dialog_limitGameTypesBar/ctrlgroup_taskGuide/";
        const string Task = "UITaskRoot/dialog_task/";
        const string Hint = "UILevelupDlg/dialog_levelup/";

        [Fact]
        public void ARoundsEndFinishesTheTasksInProgressAndLevelsUp()
        {
            EnterHall("prog");
            Click(Guide + "Button_taskGuide");
            Until(() => Shown(Task + "Button_obtain"));
            Click(Task + "Button_obtain");
            Until(() => Text(Task + "Label_task") == "Task 8001: in progress");
            Click(Task + "Button_close");

            // An untouched round: its end is all the rule asks.
            CreateRoom();
            Click(StartButton);
            Until(() => Shown("UIScoreListRoot/dialog_scorelist") && Shown(Hint + "Label_level"), 300);
            Assert.Equal("2", Text(Hint + "Label_level"));
            Assert.Equal("The shop's new pieces are open to you.", Text(Hint + "Label_hint"));
            Click(Hint + "Button_close");
            Click("UIScoreListRoot/dialog_scorelist/Button_close");
            Until(() => Shown(Guide + "ctrlgroup_completed"));

            Click(Guide + "Button_taskGuide");
            Until(() => Text(Task + "Label_task") == "Task 8001: completed");
        }
    }
}
