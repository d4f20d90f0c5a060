using System.IO;
using System.Linq;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class OptionsTests
    {
        // One frame of the top menu with these keys down, as TMain's loop draws it.
        static void Frame(u_Graphique.TGraphique window, params Key[] keys)
        {
            u_Input.Units.u_Input.KeyState = new KeyboardState(keys);
            window._MenuStack.Top().Draw();
        }

        static void Tap(u_Graphique.TGraphique window, Key key)
        {
            Frame(window, key);
            Frame(window);
        }

        static T Control<T>(u_Graphique.TGraphique window, string name)
        {
            u_MenuIG.TMenuIG menu = window._MenuStack.Top();
            return (T)(object)menu.Buttons[menu.FindButton(name)];
        }

        [Fact]
        public void APseudoIsTypedAndErasedAndAppliquerSavesItWithTheVehicle()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                u_Timer.Units.u_Timer.fps = 60;
                window._DoOptionAction();
                window._DoOptionJoueurAction();
                u_Car.TCar skate = window.Car;
                Tap(window, Key.UpArrow);
                Tap(window, Key.UpArrow);
                foreach (Key key in new[] { Key.Back, Key.Back, Key.Back, Key.Back, Key.Back, Key.A, Key.N, Key.N, Key.D4, Key.Back })
                    Tap(window, key);
                Assert.Equal("Jann", Control<u_TextEdit.TTextEdit>(window, "Pseudo").GetText());
                Tap(window, Key.DownArrow);
                Tap(window, Key.RightArrow);
                Tap(window, Key.RightArrow);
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
                window._DoMultiAction();
                window._DoClientAction();
                Tap(window, Key.UpArrow);
                u_textinput.TTextInput ip = Control<u_TextEdit.TTextEdit>(window, "IP")._Text;
                ip._Text = "";
                // At 40 frames a second a key waits 40 / 4 frames before it repeats.
                u_Timer.Units.u_Timer.fps = 40;
                for (int i = 0; i < 11; i++)
                    Frame(window, Key.D1);
                Assert.Equal("1", ip.GetText());
                Frame(window, Key.D1);
                Assert.Equal("11", ip.GetText());
            }
        }
    }
}
