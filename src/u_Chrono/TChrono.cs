/*
 * Keeps a game clock in milliseconds and publishes it through the static Units.u_Chrono fields as
 * both a raw value and a formatted string. Each AddTime call advances the clock, formats it as a
 * signed minutes:seconds:hundredths text, and draws that text bottom-right through a TUI. Free
 * releases the TUI once.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace u_Chrono
{
	// *************
	// * TChrono
	// *************
	public partial class TChrono : System.IDisposable
	{
		internal u_UI.TUI _Affichage;
		internal int _Time;
		protected internal bool Disposed_;

		public TChrono(Microsoft.DirectX.Direct3D.Device FDevice, System.Windows.Forms.Form window, int fontsize)
		{
			_Affichage =new u_UI.TUI(FDevice, window, fontsize, "David", Microsoft.DirectX.Direct3D.DrawTextFormat.Right | Microsoft.DirectX.Direct3D.DrawTextFormat.Bottom, System.Drawing.Color.Black);
			// Starts at -8000 ms, so AddTime must run for eight seconds of game time before the
			// clock reaches zero.
			_Time =-8000;
			Units.u_Chrono.texteaafficher ="- 00:08:00";
			Units.u_Chrono.endgame =false;
		}
		public void Reset()
		{
			_Time =-2500;
			_Affichage.Draw(Borland.Vcl.Units.SysUtils.IntToStr(_Time / 1000));
		}
		public void AddTime(int time)
		{
			_Time =checked(_Time + time);
			int t =_Time;
			Units.u_Chrono.tempsaafficher =t;
			// Example: t = 65430 gives 1 minute, 65 % 60 = 5 seconds and 6543 % 100 = 43
			// hundredths, so "1:05:43". Abs keeps the parts positive for negative times, so -8000
			// shows as "- 0:08:00".
			int minutes =Math.Abs(t / 60000);
			int seconds =Math.Abs(t / 1000 % 60);
			int hundredths =Math.Abs(t / 10 % 100);
			string s ="";
			if( t < 0 )
				s =s + "- ";
			s =s + Borland.Vcl.Units.SysUtils.IntToStr(minutes) + ":";
			if( seconds < 10 )
				s =s + "0";
			s =s + Borland.Vcl.Units.SysUtils.IntToStr(seconds) + ":";
			if( hundredths < 10 )
				s =s + "0";
			s =s + Borland.Vcl.Units.SysUtils.IntToStr(hundredths);
			Units.u_Chrono.texteaafficher =s;
			_Affichage.Draw(Units.u_Chrono.texteaafficher);
		}
		internal virtual void Destroy()
		{
			if(!Disposed_ )
			{
				_Affichage.Free();
				Disposed_ =true;
			}
		}
		void System.IDisposable.Dispose()
		{
			Destroy();
		}
		public int time
		{
			get
			{
				return _Time;
			}
		}
		public void Free()
		{
			((System.IDisposable)this).Dispose();
		}
	}
}
