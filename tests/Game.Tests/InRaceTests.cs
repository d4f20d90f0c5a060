/*
 * Drives whole races through GameRun.Play. Each test builds one flat script of steps, and the
 * game's own loop runs one step per timer tick, so a Check placed between key taps sees the state
 * those taps left. The game runs in a fresh copy of its data folder, so files it writes, such as
 * screenshots, land in a new folder for each test.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class InRaceTests
    {
        // Types a lambda as a step of the script.
        static Action<u_Main.TMain> Check(Action<u_Main.TMain> assert)
        {
            return assert;
        }

        [Fact]
        public void RaceKeysChangeTheCameraShowScoresRestartPauseAndSaveScreenshots()
        {
            InFreshFolder();
            float startX = 0;
            // The race starts and the countdown is skipped. The car's X is then taken as the mark
            // that the later drive and restart are measured from. A Tap is two steps, press then
            // release, so each Check after it runs on the tick after the key went up.
            Play(new[] { m => m._VGraphique._DoCommencerAction(), Wait, SkipCountdown, m => startX = m._VGraphique.Car.Coordonnees.X }
                .Concat(Tap(Key.F1)).Concat(new[] { Check(m => Assert.Equal(1, m._VGraphique.VGCam.Camera_type)) })
                .Concat(Tap(Key.F4)).Concat(new[] { Check(m => Assert.Equal(4, m._VGraphique.VGCam.Camera_type)) })
                .Concat(new[]
                {
                    m => Press(m, Key.Tab, true), Check(m => Assert.True(u_Input.Units.u_Input.tab)),
                    m => Press(m, Key.Tab, false), Check(m => Assert.False(u_Input.Units.u_Input.tab)),
                    m => Press(m, Key.UpArrow, true), Wait, Wait, Wait, m => Press(m, Key.UpArrow, false),
                    Check(m => Assert.True(m._VGraphique.Car.Coordonnees.X > startX + 1)),
                })
                .Concat(Tap(Key.Delete)).Concat(new[] { Check(m =>
                {
                    // Delete put the car back on its start and set the chrono below zero, where
                    // SkipCountdown had left it at zero.
                    Assert.Equal(startX, m._VGraphique.Car.Coordonnees.X);
                    Assert.True(m._VGraphique.VChrono.time < 0);
                }) })
                .Concat(Tap(Key.F12)).Concat(new[] { Check(m => Assert.NotEmpty(Directory.GetFiles("Media/Screenshot", "*.png"))) })
                .Concat(Tap(Key.Escape)).Concat(new[] { Check(m =>
                {
                    // Escape in a race raises the menu flag and pushes a two-button menu. Return
                    // on its first button resumes the race. Later, Escape, DownArrow, Return picks
                    // the second button and leads back to the top menu.
                    Assert.True(u_Input.Units.u_Input.menu);
                    Assert.Equal(new[] { "reprendre", "menu" }, m._VGraphique._MenuStack.Top().Buttons.Select(b => b.Name));
                }) })
                .Concat(Tap(Key.Return)).Concat(new[] { Check(m => Assert.False(u_Input.Units.u_Input.menu)) })
                .Concat(Tap(Key.Escape)).Concat(Tap(Key.DownArrow)).Concat(Tap(Key.Return))
                .Concat(new[] { Check(m => Assert.Equal(new[] { "solo", "multi", "options", "quitter" }, m._VGraphique._MenuStack.Top().Buttons.Select(b => b.Name))) })
                .ToArray());
        }

        [Fact]
        public void TheEnginePitchFollowsTheSpeedAndTheMusicMovesOnWhenATrackEnds()
        {
            InFreshFolder();
            VorbisDotNet.VorbisBuffer first = null;
            // first is taken before the race starts, so the final check shows the game swapped in
            // a new music buffer once the track's clock ran out.
            Play(new[]
                {
                    m => first = m._Vsoundogg.buff,
                    m => m._VGraphique._DoCommencerAction(), Wait, SkipCountdown,
                    m => Press(m, Key.UpArrow, true), Wait, Wait, Wait, Wait,
                    Check(m =>
                    {
                        // 9235, plus 1000 for every whole 7 of speed.
                        Microsoft.DirectX.DirectSound.SecondaryBuffer engine = m._VSoundMoteur.secondary_buffer;
                        Assert.True(engine.Frequency > 9235);
                        // Worked: a NormVitesse of 15 floors to 2 sevens, so the expected
                        // frequency is 9235 + 2000 = 11235.
                        Assert.Equal(9235 + 1000 * (int)Math.Floor(m._VGraphique.Car.NormVitesse / 7), engine.Frequency);
                    }),
                    m => Press(m, Key.UpArrow, false),
                }
                .Concat(Tap(Key.Escape))
                .Concat(new[] { Check(m =>
                {
                    // After Escape the engine is back at its base pitch and at -10000,
                    // DirectSound's lowest volume.
                    Assert.Equal(9235, m._VSoundMoteur.secondary_buffer.Frequency);
                    Assert.Equal(-10000, m._VSoundMoteur.secondary_buffer.Volume);
                }) })
                // The shipped track lasts two seconds.
                .Concat(Enumerable.Repeat(Wait, 50))
                .Concat(new[] { Check(m => Assert.NotSame(first, m._Vsoundogg.buff)) })
                .ToArray());
        }
    }
}
