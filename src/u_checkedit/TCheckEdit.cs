/*
 * A labelled yes/no option: a base button centred horizontally at the given height, a caption
 * drawn to its left, and a TCheckInput value between them that can be flipped only while the
 * button has focus.
 */
using System;
using u_UI;
using u_checkinput;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace u_checkedit
{
    public class TCheckEdit : u_Button.TButton
    {
        public enum InitTag : byte { Default }
        internal TCheckInput _Edit;
        internal Vector2 _Position;
        internal Device _Fdevice;
        internal Form _window;
        internal TUI _Label;
        internal String _LabelText;

        /// <summary>
        /// The caption is the base button's name, so FindButton finds the box by its label.
        /// </summary>
        public TCheckEdit(Device Fdevice, Form window, int Position, int WWidth, string name, bool InitialState, InitTag selector = InitTag.Default)
            : base(Fdevice, window, name, new Vector2(WWidth / 2, Position), default(u_Button.TButton.InitMarker))
        {
            this._Fdevice = Fdevice;
            this._window = window;
            this._Position = new Vector2(WWidth / 2, Position);
            this._LabelText = name;
            // The caption starts 260 pixels left of the centre and the value 80 pixels left of it,
            // both 10 pixels above the button's y.
            this._Label = new TUI(Fdevice, window, 20, "Cloister Black", new Vector2(WWidth / 2 - 260, Position - 10), System.Drawing.Color.White);
            this._Edit = new TCheckInput(new TUI(Fdevice, window, 20, "Cloister Black", new Vector2(WWidth / 2 - 80, Position - 10), System.Drawing.Color.White), InitialState);
        }

        public override void Draw()
        {
            this.DrawButton();
            // Only the focused box reads the keyboard, so Space or Return flips one option rather
            // than every box on screen.
            if (this.Focused)
            {
                this._Edit.RefreshState();
            }
            // The value is drawn after the refresh, so a toggle shows in the same frame.
            this._Edit.DrawText();
            this._Label.Draw(this._LabelText + " :");
        }

        public bool GetState()
        {
            return this._Edit.GetState();
        }

        public override void Dispose()
        {
            if (!this.Disposed_)
            {
                this._Edit.Free();
                this._Label.Free();
                this._LabelText = null;
                base.Dispose();
                this.Disposed_ = true;
            } // if
        }
    }
}
