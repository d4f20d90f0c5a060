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
	public class TListBox : TButton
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

		public override void Draw()
		{
			 this.DrawButton();
			// Only the focused box reads left/right, so one key press never changes several boxes.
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

		/// <summary>
		/// Subclass resources go first, then base.Dispose; the flag is set after the base call.
		/// </summary>
		public override void Dispose()
		{
			if(this.Disposed_ == false)
			{
				for(int i = 0, _ = checked(this._sizeelmts - 1); i <= _; i++)
				{
					TObjectHelper.Free(this._elmts[i]);
				}

				this._label.Free();
				TObjectHelper.Free(this._labeltext);
				this._text.Free();

				 base.Dispose();

				this.Disposed_ = true;
			}
		}
	}
}
