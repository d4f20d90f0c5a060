/*
 * Starts a game, reads the main menu's buttons and which one has focus, then quits with the
 * keyboard and checks that the story progress set along the way was saved to Option.ini.
 */
using System.IO;
using System.Linq;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsInTheMainMenuAndQuitsFromIt()
        {
            string[] buttons = null;
            string focused = null;
            InFreshFolder();
            Play(
                m =>
                {
                    buttons = m._VGraphique._MenuStack.Top().Buttons.Select(b => b.Name).ToArray();
                    focused = FocusedButton(m);
                    u_gameoptions.Units.u_gameoptions.GameOptions.Avancement = 4;
                },
                m => Press(m, Key.UpArrow, true), m => Press(m, Key.UpArrow, false),
                m => Press(m, Key.Return, true));
            Assert.Equal(new[] { "solo", "multi", "options", "quitter" }, buttons);
            Assert.Equal("solo", focused);
            // "quitter" saves the story progress on its way out.
            Assert.Contains("Avancement=4", File.ReadAllLines("Option.ini"));
        }
    }
}
