/*
 * Opens the keyboard through DirectInput and, on each DoKeyAction call, turns the keys held at
 * that moment into actions: F1 to F4 choose a camera through the ref argument, and Escape, F12,
 * Delete and Tab set flags in Units.u_Input, which also receives the key snapshot that TCheckInput
 * reads. The constructor must run first, as it creates and acquires the device that
 * GetKeyboardState polls.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;

namespace u_Input
{
    public class TInput
    {
        // le peripherique d'entree (clavier)
        internal Device _Fdevice;
        internal int _duree;
        public enum InitTag : byte
        {
            Default
        }
        public KeyboardState State;

        //initialisation du controleur.

        public TInput(Form Window, InitTag tag = InitTag.Default) : base()
        {
            this._Fdevice = new Device(SystemGuid.Keyboard);
            // Foreground access means the device is lost when the window is deactivated, which is
            // why GetKeyboardState acquires it again before every poll.
            this._Fdevice.SetCooperativeLevel(Window.Handle, CooperativeLevelFlags.Foreground | CooperativeLevelFlags.Exclusive);
            this._Fdevice.SetDataFormat(DeviceDataFormat.Keyboard);
            this._Fdevice.Acquire();
            Units.u_Input.quitter =false;
            this._duree = 0;
	        Units.u_Input.screenshot = false;
        }

        //Determine les action en fonctionde la touche pressée
        public void DoKeyAction(ref byte Camera_type)
        {
            try
            {
                // Each GetKeyboardState call acquires and polls again, so KeyState comes from a
                // second read taken just after State.
                this.State = this.GetKeyboardState();
                Units.u_Input.KeyState=this.GetKeyboardState();
            }
            catch (Exception)
            {
                // A failed read counts as no key held, so no action repeats from stale data.
                this.State = new KeyboardState();
                Units.u_Input.KeyState = this.State;
            }
            // The checks run in order without else, so when several function keys are held the
            // last one wins: F1 and F3 together leave Camera_type at 3.
            if (this.State[Key.F1])
            {
                Camera_type = 1;
            } // if
            if (this.State[Key.F2])
            {
                Camera_type = 2;
            } // if
            if (this.State[Key.F3])
            {
                Camera_type = 3;
            } // if
            if (this.State[Key.F4])
            {
                Camera_type = 4;
            } // if
            if (this.State[Key.Escape])
            {
                Units.u_Input.menu = true;
            } // if
            if (this.State[Key.F12])
            {
                Units.u_Input.screenshot = true;
            } // if

            if (this.State[Key.Delete])
                Units.u_Input.recommencer = true;

            // Tab is true only while held, whereas the flags above are only ever set to true in
            // this class.
            if (this.State[Key.Tab])
                Units.u_Input.tab = true;
            else
                Units.u_Input.tab = false;
        }


        //Récuperer les touches appuyées a l'instant 
        public KeyboardState GetKeyboardState()
        {
            KeyboardState Result = default(KeyboardState);
            this._Fdevice.Acquire();
            this._Fdevice.Poll();
            Result = this._Fdevice.GetCurrentKeyboardState();
            this.State = Result;
            return Result;
        }

        public void Free()
        {
        }
    }
}
