/*
 * A TButton that also shows a caption and an editable text line. The constructor centres the
 * button horizontally at the given height and places the caption and text drawers to its left.
 * Draw paints the button, lets the text input read keys only while focused, then draws the text
 * and caption.
 */
using Borland.Delphi;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using u_UI;
using u_textinput;
using u_Button;

namespace u_TextEdit
{
	[Borland.Delphi.TUnitName("u_TextEdit")]
	public class TTextEdit : TButton
	{
		public new enum InitMarker : byte
		{
			Default
		}
		internal u_textinput.TTextInput _Text;
		internal Microsoft.DirectX.Vector2 _Position;
		internal Microsoft.DirectX.Direct3D.Device _Fdevice;
		internal System.Windows.Forms.Form _window;
		internal u_UI.TUI _Label;
		internal string _LabelText;

		public TTextEdit()
		{
		}

		/// <summary>
		/// The caption is the base button's name, so FindButton finds the field by its label.
		/// </summary>
		[Borland.Delphi.TIdentifier("Init")]
		public TTextEdit(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form window, int Position, int WWidth, string name, string InitialText, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(default(TTextEdit.InitMarker))] TTextEdit.InitMarker selector)
			: base(Fdevice, window, name, new Microsoft.DirectX.Vector2(WWidth / 2, Position), default(TButton.InitMarker))
		{
			this._Fdevice = Fdevice;
			this._window = window;
			// With WWidth 800 and Position 300, the centre is (400, 300), the caption draws at
			// (140, 290) and the text at (320, 290). WWidth / 2 is integer division.
			this._Position = new Microsoft.DirectX.Vector2(WWidth / 2, Position);
			this._LabelText = name;
			this._Label = new u_UI.TUI(Fdevice, window, 20, "Cloister Black", new Microsoft.DirectX.Vector2(WWidth / 2 - 260, Position - 10), System.Drawing.Color.White);
			this._Text = new u_textinput.TTextInput(new u_UI.TUI(Fdevice, window, 20, "Cloister Black", new Microsoft.DirectX.Vector2(WWidth / 2 - 80, Position - 10), System.Drawing.Color.White), InitialText);
		}

		public override void Draw()
		{
			 this.DrawButton();

			if(this.Focused)
			{
				 // Only the focused field consumes keyboard input, so typing goes to one field at
				 // a time.
				 this._Text.RefreshText();
			}

			 this._Text.DrawText();
			 this._Label.Draw.Invoke(this._LabelText + " :");
		}

		public string GetText()
		{
			return this._Text.GetText();
		}

		public override void Dispose()
		{
			if(this.Disposed_ == false)
			{
				 this._Text.Free();
				 this._Label.Free();
				 TObjectHelper.Free(this._LabelText);

				 // The subclass objects are freed first. base.Dispose still runs because Disposed_
				 // is set only after it returns.
				 base.Dispose();

				this.Disposed_ = true;
			}
		}
	}
}
