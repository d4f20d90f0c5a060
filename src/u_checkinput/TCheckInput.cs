/*
 * Keeps a boolean that Space or Return flips, reading the shared key snapshot in Units.u_Input,
 * and draws it as Oui when true or Non when false. Each key has its own repeat timer, so holding
 * it flips the value at a fixed pace rather than every frame.
 */
using System;
using u_UI;

namespace u_checkinput
{
    public class TCheckInput : IDisposable
    {
        internal bool _State;
        internal int _latency;
        internal TUI _TextUI;
        protected internal bool Disposed_;
        /// <summary>
        /// Index 0 times Space and index 1 times Return; zero or above means the key may act now.
        /// </summary>
        internal int[] _TimerArray = new int[2];
        internal int[] _DirectionnalTimerArray = new int[2];

        public TCheckInput(TUI UI, bool InitialState)
        {
            this._State = InitialState;
            for (int i = 0; i != 2; i++)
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

        public bool GetState()
        {
            return this._State;
        }

        public void RefreshState()
        {
            if (u_Input.Units.u_Input.KeyState[Microsoft.DirectX.DirectInput.Key.Space])
            {
                if (this._TimerArray[0] >= 0)
                {
                    this._State = !this._State;
                    // A negative wait of fps/_latency frames starts: at 60 fps with _latency 4 the
                    // timer becomes -15, climbs one per held frame, and the value flips again on
                    // the sixteenth frame after the press.
                    this._TimerArray[0] = (0 - u_Timer.Units.u_Timer.fps) / this._latency;
                } // if
                else
                {
                    this._TimerArray[0] += 1;
                } // if
            }
            else
            {
                // Releasing the key resets the wait, so a fresh press always flips at once.
                this._TimerArray[0] = 0;
            } // if
            // Pressing both keys in the same frame flips the value twice, leaving it unchanged.
            if (u_Input.Units.u_Input.KeyState[Microsoft.DirectX.DirectInput.Key.Return])
            {
                if (this._TimerArray[1] >= 0)
                {
                    this._State = !this._State;
                    this._TimerArray[1] = (0 - u_Timer.Units.u_Timer.fps) / this._latency;
                } // if
                else
                {
                    this._TimerArray[1] += 1;
                } // if
            }
            else
            {
                this._TimerArray[1] = 0;
            } // if
        }

        public void DrawText()
        {
            if (this._State)
            {
                this._TextUI.Draw("Oui");
            }
            else
            {
                this._TextUI.Draw("Non");
            } // if
        }

        internal virtual void Destroy()
        {
            if (!this.Disposed_)
            {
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
