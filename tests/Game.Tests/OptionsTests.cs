/*
 * Drives the options menus of a running game window and checks both the live effect and the lines
 * written to Option.ini. Keys go in through Tap and Frame, and controls are found by their label
 * with Control. The graphics and sound tests give Play an ordered list of callbacks, with Wait
 * between a change and the asserts that check it. The frame rate is set by hand where key handling
 * depends on it, since key repeat is counted in frames.
 */
using System.IO;
using System.Linq;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void APseudoIsTypedAndErasedAndAppliquerSavesItWithTheVehicle()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                // Key repeat is measured in frames from this rate, so it is fixed before any key
                // is sent.
                u_Timer.Units.u_Timer.fps = 60;
                window._DoOptionAction();
                window._DoOptionJoueurAction();
                // Kept so that the test can show below that saving puts a new car object in place
                // rather than changing this one.
                u_Car.TCar skate = window.Car;
                // Two Ups reach the Pseudo field, whose text is checked after the typing.
                Tap(window, Key.UpArrow);
                Tap(window, Key.UpArrow);
                // The five Backs leave only the first letter, J, of the current name. A, N, N and
                // 4 are then typed, and the last Back erases the 4, giving Jann.
                foreach (Key key in new[] { Key.Back, Key.Back, Key.Back, Key.Back, Key.Back, Key.A, Key.N, Key.N, Key.D4, Key.Back })
                    Tap(window, key);
                Assert.Equal("Jann", Control<u_TextEdit.TTextEdit>(window, "Pseudo").GetText());
                // Down moves to the vehicle list, and two Rights step it along to hummer, the
                // value then found in the ini.
                Tap(window, Key.DownArrow);
                Tap(window, Key.RightArrow);
                Tap(window, Key.RightArrow);
                // Leaving the player page writes both lines to the ini and rebuilds the car with
                // the chosen model.
                window._DoRetourJoueur();
                Assert.Contains("PlayerName=Jann", File.ReadAllLines("Option.ini"));
                Assert.Contains("Vehicule=hummer", File.ReadAllLines("Option.ini"));
                Assert.NotSame(skate, window.Car);
                Assert.Equal("hummer", window.Car._Modele._name);
            }
        }

        [Fact]
        public void AHeldKeyTypesAgainAfterAQuarterSecondOfFrames()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                // The client page's IP box serves as a text field to type into, and Up moves the
                // focus to it.
                window._DoMultiAction();
                window._DoClientAction();
                Tap(window, Key.UpArrow);
                u_textinput.TTextInput ip = Control<u_TextEdit.TTextEdit>(window, "IP")._Text;
                // Emptied so that the text checked below holds only what the held key typed.
                ip._Text = "";
                // At 40 frames a second a key waits 40 / 4 frames before it repeats.
                u_Timer.Units.u_Timer.fps = 40;
                // Frame 1 types the first 1, and frames 2 to 11 are the 10 = 40 / 4 frames of
                // waiting, so only frame 12 types the second 1.
                for (int i = 0; i < 11; i++)
                    Frame(window, Key.D1);
                Assert.Equal("1", ip.GetText());
                Frame(window, Key.D1);
                Assert.Equal("11", ip.GetText());
            }
        }

        /// <summary>
        /// Button names of the main menu, top to bottom, expected once the device is reset and the
        /// game is loaded again.
        /// </summary>
        static readonly string[] MainMenu = { "solo", "multi", "options", "quitter" };

        [Fact]
        public void AppliquerInTheGraphicsOptionsSavesThemAndResetsTheDevice()
        {
            InFreshFolder();
            Play(m =>
                {
                    m._VGraphique._DoOptionAction();
                    m._VGraphique._DoOptionGraphiqueAction();
                    // Text of another form than WIDTHxHEIGHT keeps the resolution.
                    Control<u_TextEdit.TTextEdit>(m._VGraphique, "Résolution")._Text._Text = "1024";
                    m._VGraphique._DoAppliquerGraphique();
                    // The width stays at 800, so the bare 1024 was ignored.
                    Assert.Equal(800, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur);
                    Control<u_TextEdit.TTextEdit>(m._VGraphique, "Résolution")._Text._Text = "1024x768";
                    // Position 0 of the Blur list is MotionBlur, which shows below both in the ini
                    // and as the _RenderMotion renderer.
                    Control<u_listbox.TListBox>(m._VGraphique, "Blur")._text._position = 0;
                    m._VGraphique._DoAppliquerGraphique();
                },
                Wait,
                m =>
                {
                    // Reset and loaded again: back in the main menu, drawn the new way.
                    Assert.Equal(MainMenu, m._VGraphique._MenuStack.Top().Buttons.Select(b => b.Name));
                    Assert.Equal(new System.Drawing.Size(1024, 768), m._VGraphique.ClientSize);
                    Assert.Equal("_RenderMotion", m._VGraphique.RenderSolo.Method.Name);
                },
                Wait);
            string[] ini = File.ReadAllLines("Option.ini");
            Assert.Contains("Largeur=1024", ini);
            Assert.Contains("Hauteur=768", ini);
            Assert.Contains("Blur=MotionBlur", ini);
            Assert.Contains("Fullscreen=0", ini);
        }

        [Fact]
        public void AppliquerInTheSoundOptionsSetsTheMusicAndEngineVolumes()
        {
            InFreshFolder();
            Play(m =>
                {
                    m._VGraphique._DoOptionAction();
                    m._VGraphique._DoOptionSonAction();
                    // The expected volumes fit (level − 10) × 1000, so Musique at 3 gives −7000
                    // and Environnements at 6 gives −4000.
                    Control<u_listbox.TListBox>(m._VGraphique, "Musique")._text._position = 3;
                    Control<u_listbox.TListBox>(m._VGraphique, "Environnements")._text._position = 6;
                    m._VGraphique._DoRetourSon();
                },
                Wait,
                m =>
                {
                    // Hundredths of a decibel: 10 is full volume; the engine is silent in menus.
                    Assert.Equal(-7000, m._Vsoundogg.buff.Volume);
                    Assert.Equal(-10000, m._VSoundMoteur.secondary_buffer.Volume);
                    // Starting a race brings the engine sound up from silence to the
                    // Environnements level.
                    m._VGraphique._DoCommencerAction();
                },
                Wait,
                m =>
                {
                    Assert.Equal(-4000, m._VSoundMoteur.secondary_buffer.Volume);
                    m._VGraphique._DoOptionSonAction();
                    // Mute overrides both levels, and each buffer drops to −10000, while the ini
                    // still keeps 3 and 6.
                    Control<u_checkedit.TCheckEdit>(m._VGraphique, "Mute")._Edit._State = true;
                    m._VGraphique._DoRetourSon();
                },
                Wait,
                m =>
                {
                    Assert.Equal(-10000, m._Vsoundogg.buff.Volume);
                    Assert.Equal(-10000, m._VSoundMoteur.secondary_buffer.Volume);
                });
            string[] ini = File.ReadAllLines("Option.ini");
            Assert.Contains("VolumeMusique=3", ini);
            Assert.Contains("VolumeEnvironnements=6", ini);
            Assert.Contains("VolumeMute=1", ini);
        }
    }
}
