/*
 * A TButton that shows a caption and a value chosen from a fixed list of strings. It lays out like
 * TTextEdit, with the button centred at half the window width and the caption and value drawn to
 * its left. A TListInput changes the choice with the left and right arrows, but only while the box
 * is focused. GetText returns the chosen string.
 */
using Borland.Delphi;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Windows.Forms;

using u_Button;
using u_UI;
using u_listinput;

namespace u_listbox
{
	[Borland.Delphi.TUnitName("u_listbox")]
	public partial class TListBox : TButton
	{
		public new enum InitMarker : byte
		{
			Default
		}
		internal string[] _elmts;
		internal int _sizeelmts;
		internal Microsoft.DirectX.Direct3D.Device _Fdevice;
		internal System.Windows.Forms.Form _window;
		internal u_UI.TUI _label;
		internal string _labeltext;
		internal u_listinput.TListInput _text;

		public TListBox()
		{
		}

		/// <summary>
		/// The caption is the base button's name, so FindButton finds the box by its label.
		/// </summary>
		[Borland.Delphi.TIdentifier("Init")]
		public TListBox(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form window, int Position, int WWidth, string name, string[] elmts, string initial, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(default(TListBox.InitMarker))] TListBox.InitMarker selector)
			: base(Fdevice, window, name, new Microsoft.DirectX.Vector2(WWidth / 2, Position), default(TButton.InitMarker))
		{
			this._Fdevice = Fdevice;
			this._window = window;
			this._elmts = elmts;
			// The count is kept for Dispose, and elmts must not be null.
			this._sizeelmts = elmts.Length;
			this._labeltext = name;
			this._label = new u_UI.TUI(Fdevice, window, 20, "Cloister Black", new Microsoft.DirectX.Vector2(WWidth / 2 - 260, Position - 10), System.Drawing.Color.White);
			// The full array length is passed as the size, so every element can be chosen.
			this._text = new u_listinput.TListInput(new u_UI.TUI(Fdevice, window, 20, "Cloister Black", new Microsoft.DirectX.Vector2(WWidth / 2 - 80, Position - 10), System.Drawing.Color.White), elmts, elmts.Length, initial, default(u_listinput.TListInput.InitMarker));
		}

		public override void Draw()
		{
			 this.DrawButton();
			if(this.Focused)
			{
				 this._text.RefreshText();
			}
			 this._text.DrawText();
			 this._label.Draw.Invoke(this._labeltext + " : ");
		}

		public string GetText()
		{
			return this._text.GetText();
		}

		public override void Dispose()
		{
			if(this.Disposed_ == false)
			{
				for(int i = 0; i < this._sizeelmts; i++)
				{
					TObjectHelper.Free(this._elmts[i]);
				}

				this._label.Free();
				TObjectHelper.Free(this._labeltext);
				this._text.Free();

				 // The subclass objects go first. base.Dispose still runs because Disposed_ is set
				 // only after it returns.
				 base.Dispose();

				this.Disposed_ = true;
			}
		}
	}
}
