using Host;
using Xunit;

namespace Tests
{
    public class SmokeTests
    {
        [Fact]
        public void FirstStageIsPlayedThrough()
        {
            Play.LaunchAndClose();
            Game.Swipe("left");
            Game.Wait(1);
            Game.Tap("Beginner/Level1");
            Game.Wait(1);
            Game.Tap("1");
            Game.Wait(2);
            Game.Draw(Play.Solution("Beginner", 1, 1));
            Game.Wait(3);
            Assert.Contains("CompleteDialog/nextButton", Play.Screen());
        }

        [Fact]
        public void SecondLaunchWorks()
        {
            Play.LaunchAndClose();
            Play.LaunchAndClose();
            Assert.Contains("page 1/5", Play.Screen());
        }
    }
}
