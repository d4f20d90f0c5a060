/*
 * Wraps a Direct3D font built from a GDI font of the given pixel size. The constructor used
 * decides how text is placed: the DrawTextFormat constructor aligns text inside the window's
 * client area, and the Vector2 constructor draws it at a fixed pixel point. Callers then just
 * invoke Draw.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace u_UI
{
	// *************
	// * TUI
	// *************
	public partial class TUI : System.IDisposable
	{
		public delegate void DrawHandler(string Msg);
		/// <summary>
		/// Bound by the chosen constructor to _DrawTextFormat or _DrawPosition; the parameterless
		/// constructor leaves it null.
		/// </summary>
		public DrawHandler Draw;
		internal Microsoft.DirectX.Direct3D.Font _Font;
		internal System.Drawing.Font _WinFont;
		internal Microsoft.DirectX.Direct3D.DrawTextFormat _PositionTextFormat;
		internal Microsoft.DirectX.Vector2 _Position;
		internal System.Drawing.Color _Couleur;
		internal System.Windows.Forms.Form _Window;
		protected internal bool Disposed_;
		public enum TextFormatTag : byte
		{
			Default
		}
		public enum PositionTag : byte
		{
			Default
		}

		public TUI()
		{
		}
		public TUI(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form Window, int sizefont, string font, Microsoft.DirectX.Direct3D.DrawTextFormat position, System.Drawing.Color couleur, TextFormatTag selector = TextFormatTag.Default)
		{
			_WinFont =new System.Drawing.Font(font, checked((float)sizefont), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			_Font =new Microsoft.DirectX.Direct3D.Font(Fdevice, _WinFont);
			_PositionTextFormat =position;
			_Couleur =couleur;
			_Window =Window;
			Draw =new DrawHandler(_DrawTextFormat);
		}
		public TUI(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form Window, int sizefont, string font, Microsoft.DirectX.Vector2 position, System.Drawing.Color couleur, PositionTag selector = PositionTag.Default)
		{
			_WinFont =new System.Drawing.Font(font, checked((float)sizefont), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			_Font =new Microsoft.DirectX.Direct3D.Font(Fdevice, _WinFont);
			_Position =position;
			_Couleur =couleur;
			_Window =Window;
			Draw =new DrawHandler(_DrawPosition);
		}
		internal void _DrawPosition(string msg)
		{
			// The position is floored to whole pixels, so (10.7, 5.2) draws at (10, 5).
			_Font.DrawText(null, msg, (int)Math.Floor((double)_Position.X), (int)Math.Floor((double)_Position.Y), _Couleur);
		}
		internal void _DrawTextFormat(string msg)
		{
			// ClientRectangle is read on every call, so the alignment follows the window's current
			// size.
			_Font.DrawText(null, msg, _Window.ClientRectangle, _PositionTextFormat, _Couleur);
		}
		internal virtual void Destroy()
		{
			// The Disposed_ flag makes repeated Free or Dispose calls do nothing. The Direct3D
			// font is released before the GDI font it was built from.
			if(!Disposed_ )
			{
				_Font.Dispose();
				_WinFont.Dispose();
				Disposed_ =true;
			}
		}
		void System.IDisposable.Dispose()
		{
			Destroy();
		}
		public void Free()
		{
			((System.IDisposable)this).Dispose();
		}
	}
}
