using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Runs the game as gazoline.Run() does, in a fresh copy of its data folder (InFreshFolder first),
    // with a script played inside its own loop: one step per timer tick, between two frames. A key is held for
    // one tick, shorter than the menus' key repeat.
    static class GameRun
    {
        public static void InFreshFolder()
        {
            string from = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string to = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(from, "Media"), "*", SearchOption.AllDirectories))
            {
                string copy = to + file.Substring(from.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.Copy(Path.Combine(from, "Option.ini"), Path.Combine(to, "Option.ini"));
            Environment.CurrentDirectory = to;
        }

        // The window as Run() builds it, loaded, without its loop.
        public static u_Graphique.TGraphique Window()
        {
            InFreshFolder();
            u_Graphique.TGraphique window = new u_Graphique.TGraphique(u_Graphique.TGraphique.TInitKind.ikDefault);
            window.Loading();
            return window;
        }

        // The loop ends once the steps are done; their exceptions end it and fail the test.
        public static u_Main.TMain Play(params Action<u_Main.TMain>[] steps)
        {
            u_Main.TMain main = new u_Main.TMain();
            // As at the start of the process: no frame rate measured yet.
            u_Timer.Units.u_Timer.fps = 0;
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Keys wait for the first frame rate: menus time their key repeat on it.
                if (u_Timer.Units.u_Timer.fps == 0)
                    return;
                if (next < steps.Length)
                    steps[next++](main);
                else
                    u_Input.Units.u_Input.quitter = true;
            };
            timer.Start();
            try
            {
                main._Prepare();
                main._PlayMenu();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Equal(steps.Length, next);
            return main;
        }

        // A key message as the window receives it, handed to the game's keyboard device.
        public static void Press(u_Main.TMain main, Key key, bool down)
        {
            Message m = Message.Create(main._VGraphique.Handle, down ? 0x100 : 0x101, (IntPtr)(int)key, (IntPtr)((int)key << 16));
            ((IMessageFilter)main._VInput._Fdevice).PreFilterMessage(ref m);
        }

        // Steps that press a key, then release it on the next tick.
        public static Action<u_Main.TMain>[] Tap(Key key)
        {
            return new Action<u_Main.TMain>[] { m => Press(m, key, true), m => Press(m, key, false) };
        }

        public static Action<u_Main.TMain> Wait = m => { };

        // The countdown is skipped: the chrono stands at zero, so the race runs from the next frame.
        public static Action<u_Main.TMain> SkipCountdown = m => m._VGraphique.VChrono.AddTime(-m._VGraphique.VChrono.time);

        // A lap as the physics sees it: the car stands on each checkpoint in turn, then on the start.
        public static Action<u_Main.TMain>[] Lap()
        {
            return new Action<u_Main.TMain>[]
            {
                m => Place(m, u_Map.Units.u_Map.CheckPoint.Checks[0].position.X, u_Map.Units.u_Map.CheckPoint.Checks[0].position.Z),
                m => Place(m, u_Map.Units.u_Map.CheckPoint.Checks[1].position.X, u_Map.Units.u_Map.CheckPoint.Checks[1].position.Z),
                m => Place(m, u_Map.Units.u_Map.CheckPoint.Checks[u_Map.Units.u_Map.CheckPoint.nombre - 1].position.X, u_Map.Units.u_Map.CheckPoint.Checks[u_Map.Units.u_Map.CheckPoint.nombre - 1].position.Z),
                m => Place(m, u_Map.Units.u_Map.Depart[1], u_Map.Units.u_Map.Depart[0]),
                Wait,
            };
        }

        static void Place(u_Main.TMain main, float x, float z)
        {
            main._VGraphique.Car.Coordonnees.X = x;
            main._VGraphique.Car.Coordonnees.Z = z;
            main._VGraphique.Car.Vitesse = new Microsoft.DirectX.Vector3();
        }

        // One frame of the top menu with these keys down, as TMain's loop draws it.
        public static void Frame(u_Graphique.TGraphique window, params Key[] keys)
        {
            u_Input.Units.u_Input.KeyState = new KeyboardState(keys);
            window._MenuStack.Top().Draw();
        }

        public static void Tap(u_Graphique.TGraphique window, Key key)
        {
            Frame(window, key);
            Frame(window);
        }

        public static T Control<T>(u_Graphique.TGraphique window, string name)
        {
            u_MenuIG.TMenuIG menu = window._MenuStack.Top();
            return (T)(object)menu.Buttons[menu.FindButton(name)];
        }

        public static string FocusedButton(u_Main.TMain main)
        {
            u_MenuIG.TMenuIG menu = main._VGraphique._MenuStack.Top();
            return menu.Buttons[menu._ButtonFocused].Name;
        }
    }
}
