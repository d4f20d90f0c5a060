/*
 * Plays whole races from the menus and checks the high-score board and the story progress. Play
 * takes a sequence of callbacks that run in order against the game; Tap and Lap build parts of it,
 * and the parts are joined with Concat. Values read inside callbacks are copied into locals such
 * as map and time, so they can be asserted after Play returns. The board test works on a window
 * alone and checks ordering and the limit of five entries.
 */
using System;
using System.Linq;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class RaceTests
    {
        [Fact]
        public void AQuickRaceFromTheMenuEndsBackAtTheStartAndEntersTheTime()
        {
            // Both are set inside callbacks and asserted only after the game has ended.
            string map = null, time = null;
            InFreshFolder();
            u_Main.TMain main = Play(Tap(Key.Return)                                        // solo
                .Concat(Tap(Key.DownArrow)).Concat(Tap(Key.Return))        // partie rapide
                .Concat(Tap(Key.DownArrow)).Concat(Tap(Key.Return))        // commencer
                .Concat(new[] { Wait, m => map = u_gameoptions.Units.u_gameoptions.GameOptions.Map, SkipCountdown, Wait })
                .Concat(Lap())
                .Concat(new Action<u_Main.TMain>[] { m =>
                {
                    // After Lap the car has finished, the chrono reports the end of the game, and
                    // the time was added to the board.
                    Assert.True(m._VPhysique.Finished);
                    Assert.True(u_Chrono.Units.u_Chrono.endgame);
                    Assert.True(m._VGraphique.HighScore.added);
                    time = u_Chrono.Units.u_Chrono.texteaafficher;
                } }).ToArray());
            Assert.Equal("lcalg", map);
            // Quitting wrote the board; a new one reads the time back, best first.
            u_Highscores.THighScore board = new u_Highscores.THighScore("lcalg", "", main._VGraphique.FDevice, main._VGraphique);
            Assert.Equal("Joueur", board._AllHigh[0].name);
            // The shown time with its colons removed equals the stored number, so 1:02:03 becomes
            // 10203.
            Assert.Equal(int.Parse(time.Replace(":", "")), board._AllHigh[0].time);
        }

        [Fact]
        public void TheBoardKeepsTheFiveBestTimesWithTiesAfterTheOlderOne()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                // Scores are kept per track, here links. A board built later with an empty user
                // name reads them back.
                u_Highscores.THighScore board = new u_Highscores.THighScore("links", "ann", window.FDevice, window);
                board.AddScore("1:02:03");
                board.AddScore("0:59:99");
                board._username = "bob";
                // bob ties ann's 1:02:03, and the tie is placed after ann's older entry.
                board.AddScore("1:02:03");
                board.AddScore("2:00:00");
                board.AddScore("3:00:00");
                // Slower than all five, and a countdown still running: neither enters.
                board.AddScore("9:00:00");
                board.AddScore("- 0:05:00");
                board.Free();
                // A new board on the same track, made after Free, sees the saved entries.
                board = new u_Highscores.THighScore("links", "", window.FDevice, window);
                Assert.Equal(new[] { "ann", "ann", "bob", "bob", "bob" }, board._AllHigh.Select(h => h.name));
                // 0:59:99 is 5999 and comes first, while 9:00:00 would be sixth and is dropped.
                Assert.Equal(new[] { 5999, 10203, 10203, 20000, 30000 }, board._AllHigh.Select(h => h.time));
            }
        }

        /// <summary>
        /// Sets the progress, opens the story menu, reads its button names and backs out again, so
        /// that one game can compare several progress values.
        /// </summary>
        static string[] StoryMenu(u_Main.TMain main, int avancement)
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Avancement = avancement;
            main._VGraphique._DoHistoireAction();
            string[] names = main._VGraphique._MenuStack.Top().Buttons.Select(b => b.Name).ToArray();
            main._VGraphique._DoRetour();
            return names;
        }

        [Fact]
        public void FinishingTheNextLockedStoryTrackOpensTheOneAfter()
        {
            InFreshFolder();
            Play(new Action<u_Main.TMain>[]
                {
                    m =>
                    {
                        // At progress 1 only the first two tracks are open, and the other three
                        // show lock. At 5 all five tracks and the bonus are open.
                        Assert.Equal(new[] { "course1", "course2", "lock", "lock", "lock", "retour" }, StoryMenu(m, 1));
                        Assert.Equal(new[] { "course1", "course2", "course3", "course4", "course5", "bonus", "retour" }, StoryMenu(m, 5));
                        // Progress goes back to 1, so finishing course2 must raise it to 2.
                        u_gameoptions.Units.u_gameoptions.GameOptions.Avancement = 1;
                        m._VGraphique._DoCourse2Action();
                    },
                    Wait, SkipCountdown, Wait,
                }
                .Concat(Lap())
                .Concat(new Action<u_Main.TMain>[] { m =>
                {
                    Assert.Equal("hardecaure", u_gameoptions.Units.u_gameoptions.GameOptions.Map);
                    Assert.Equal(2, u_gameoptions.Units.u_gameoptions.GameOptions.Avancement);
                    m._VGraphique._DoQuitterAction();
                } }).ToArray());
            // Quitting wrote the raised progress to the ini.
            Assert.Contains("Avancement=2", System.IO.File.ReadAllLines("Option.ini"));
        }
    }
}
