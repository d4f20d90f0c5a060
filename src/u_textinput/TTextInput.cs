using System;
using Microsoft.DirectX.DirectInput;
using u_UI;

namespace u_textinput
{
    /// <summary>
    /// Holds a text value and draws it through a TUI; RefreshText types into it from the keyboard.
    /// </summary>
    public class TTextInput : IDisposable
    {
        internal int _latency;
        internal TUI _TextUI;
        internal int[] _TimerArray = new int[39];
        internal int[] _DirectionnalTimerArray = new int[2];
        internal string _Text;
        protected internal bool Disposed_;

        public TTextInput(TUI UI, string InitialText)
        {
            this._Text = InitialText;
            for (int i = 0; i != 39; i++)
            {
                this._TimerArray[i] = 0;
            } // for
            for (int i = 0; i != 2; i++)
            {
                this._DirectionnalTimerArray[i] = 0;
            } // for
            this._latency = 4;
            this._TextUI = UI;
        }

        /// <summary>
        /// One timer per key of _Keys, as TCheckInput does for its two: a key with its timer at
        /// zero or above types its character (Back erases the last one), then waits fps/_latency
        /// frames before it repeats while held.
        /// </summary>
        public void RefreshText()
        {
            for (int i = 0; i != _Keys.Length; i++)
            {
                if (u_Input.Units.u_Input.KeyState[_Keys[i]])
                {
                    if (this._TimerArray[i] >= 0)
                    {
                        if (_Keys[i] != Key.Back)
                        {
                            this._Text = this._Text + _Chars[i];
                        }
                        else if (this._Text.Length > 0)
                        {
                            this._Text = this._Text.Remove(this._Text.Length - 1);
                        } // if
                        this._TimerArray[i] = (0 - u_Timer.Units.u_Timer.fps) / this._latency;
                    } // if
                    else
                    {
                        this._TimerArray[i] += 1;
                    } // if
                }
                else
                {
                    this._TimerArray[i] = 0;
                } // if
            } // for
        }

        internal static readonly Key[] _Keys = {
            Key.A, Key.B, Key.C, Key.D, Key.E, Key.F, Key.G, Key.H, Key.I, Key.J, Key.K, Key.L, Key.M,
            Key.N, Key.O, Key.P, Key.Q, Key.R, Key.S, Key.T, Key.U, Key.V, Key.W, Key.X, Key.Y, Key.Z,
            Key.D0, Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9,
            Key.Period, Key.Space, Key.Back };
        internal const string _Chars = "abcdefghijklmnopqrstuvwxyz0123456789. ";

        public string GetText()
        {
            return this._Text;
        }

        public void DrawText()
        {
            this._TextUI.Draw(this._Text);
        }

        /// <summary>
        /// Guarded by Disposed_, so a second Free releases the TUI only once.
        /// </summary>
        internal virtual void Destroy()
        {
            if (!this.Disposed_)
            {
                // After this GetText returns null.
                this._Text = null;
                this._TextUI.Free();
                this.Disposed_ = true;
            } // if
        }

        void IDisposable.Dispose()
        {
            this.Destroy();
        }

        public void Free()
        {
            ((IDisposable)this).Dispose();
        }
    }
}
