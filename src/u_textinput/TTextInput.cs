using System;
using u_UI;

namespace u_textinput
{
    /// <summary>
    /// Holds a text value and draws it through a TUI; the timer arrays and latency are set up here
    /// but not read by any shown method.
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

        public string GetText()
        {
            string Result = this._Text;
            return Result;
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
