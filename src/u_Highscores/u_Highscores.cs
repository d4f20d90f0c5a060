/*
 * Keeps a five-entry best-times table for each map, lowest time first, stored at
 * Media/HighScore/<mapname> as five records. Each record is a length-prefixed UTF-8 name followed
 * by an Int32 time. The constructor loads the table, or falls back to placeholder entries, and
 * then closes the file. AddScore inserts the current user's time in order, and ShowUI draws a
 * translucent panel with the formatted list. Free rewrites the file and releases the font, texture
 * and vertex buffer, so scores reach disk only through Free or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace u_Highscores
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	public struct InHighScore
	{
		/// <summary>
		/// Packed as minutes*10000 + seconds*100 + hundredths, so 1:05:42 is stored as 10542.
		/// </summary>
		public int time;

		public string name;
	}

	// *****************
	// * THighScore
	// *****************
	public partial class THighScore : System.IDisposable
	{
		/// <summary>
		/// Set when AddScore places a time, and also when the string overload receives a negative
		/// time.
		/// </summary>
		public bool added;
		internal string _mapname;
		internal string _username;
		internal InHighScore[] _AllHigh = new InHighScore[5];
		internal System.IO.FileStream _F;
		internal System.IO.BinaryReader _BinaryReader;
		internal System.IO.BinaryWriter _BinaryWriter;
		internal u_UI.TUI _UIHigh;
		internal Microsoft.DirectX.Direct3D.Texture _Alpha;
		internal Microsoft.DirectX.Direct3D.VertexBuffer _Rectangle;
		internal Microsoft.DirectX.Direct3D.Device _FDevice;
		internal System.Windows.Forms.Form _window;
		internal string _path;
		internal string _EndMessage;
		protected internal bool Disposed_;
		public enum InitTag : byte
		{
			Default
		}

		public THighScore()
		{
		}
		public THighScore(string mapname, string username, Microsoft.DirectX.Direct3D.Device FDevice, System.Windows.Forms.Form window, InitTag selector = InitTag.Default)
		{
			_FDevice =FDevice;
			_window =window;
			_mapname =mapname;
			_username =username;
			_EndMessage ="HighScore : ";
			int i;
			string path ="Media/HighScore/" + mapname;
			_path =path;
			// A missing file gets default entries and an empty new file. For an existing file, any
			// exception while reading, such as from a short file, resets all five entries and
			// changes _EndMessage.
			if( !System.IO.File.Exists(path) )
			{
				_InitHighScore();
				_F =new System.IO.FileStream(path, System.IO.FileMode.CreateNew);
				_BinaryReader =new System.IO.BinaryReader(_F, System.Text.Encoding.UTF8);
				_BinaryWriter =new System.IO.BinaryWriter(_F, System.Text.Encoding.UTF8);
			}
			else
			{
				_F =new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate);
				_BinaryReader =new System.IO.BinaryReader(_F, System.Text.Encoding.UTF8);
				_BinaryWriter =new System.IO.BinaryWriter(_F, System.Text.Encoding.UTF8);
				try
				{
					for( i=0; i<=4; i++ )
					{
						_AllHigh[i].name =_BinaryReader.ReadString();
						_AllHigh[i].time =_BinaryReader.ReadInt32();
					}
				}
				catch( Exception )
				{
					_EndMessage ="Score corrompu, remplacé :";
					_InitHighScore();
				}
			}
			_F.Close();
			_F.Dispose();
			_BinaryReader.Dispose();
			_BinaryWriter.Dispose();
			_UIHigh =new u_UI.TUI(_FDevice, _window, 30, "Cloister Black", Microsoft.DirectX.Direct3D.DrawTextFormat.Center | Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter, System.Drawing.Color.FromArgb(20, 255, 50));
			_SetRectangle();
		}
		public int AddScore(string time)
		{
			// A leading '-' marks a negative time: nothing is placed, but added is still set.
			if( time[0]!='-' )
			{
				// Removing the colons at indexes 1 and 3 turns "1:05:42" into "10542", the packed
				// form. This layout needs a single-digit minute.
				time =time.Remove(1, 1);
				time =time.Remove(3, 1);
				int j;
				int value =Borland.Vcl.Units.SysUtils.StrToInt(time);
				// Only a time strictly below the fifth entry gets in. Larger entries shift down
				// one slot until the insertion point is reached, and the old fifth entry drops
				// off. The result is the 0-based rank, but 0 is also returned when nothing was
				// placed.
				j=4;
				if( _AllHigh[j].time <= value )
					return 0;
				while( j > 0 && _AllHigh[j - 1].time > value )
				{
					this._AllHigh[j]=this._AllHigh[j - 1];
					j=checked(j - 1);
				}
				this._AllHigh[j].time=value;
				this._AllHigh[j].name =_username;
				added =true;
				return j;
			}
			added =true;
			return 0;
		}
		public int AddScore(int time)
		{
			int i;
			int result;
			int value =time;
			i=4;
			// Same ordered insertion as the string overload, for an already packed value. A tie
			// with the fifth entry is rejected, and added is left unchanged.
			if( _AllHigh[i].time > value )
			{
				while( i > 0 && _AllHigh[i - 1].time > value )
				{
					this._AllHigh[i]=this._AllHigh[i - 1];
					i=checked(i - 1);
				}
				this._AllHigh[i].time=value;
				this._AllHigh[i].name =_username;
				result=i;
				added =true;
			}
			else
			{
				result=0;
			}
			return result;
		}
		public void ShowUI()
		{
			int i;
			string text=_EndMessage + "\n";
			for( i=0; i<=4; i++ )
			{
				text =text + _AllHigh[i].name +" : ";
				string timeText =Borland.Vcl.Units.SysUtils.IntToStr(_AllHigh[i].time);
				int time =_AllHigh[i].time;
				// Colons are inserted by digit count to rebuild m:ss:hh. For example, 10542
				// becomes "1:05:42" and 999999 becomes "99:99:99"; values under 100 are shown as
				// plain numbers.
				if( time >= 100 && time <= 999 )
				{
					timeText =timeText.Insert(1, ":");
				}
				else if( time >= 1000 && time <= 9999 )
				{
					timeText =timeText.Insert(2, ":");
				}
				else if( time >= 10000 && time <= 99999 )
				{
					timeText =timeText.Insert(1, ":");
					timeText =timeText.Insert(4, ":");
				}
				else if( time >= 100000 && time <= 999999 )
				{
					timeText =timeText.Insert(2, ":");
					timeText =timeText.Insert(5, ":");
				}
				text =text + timeText +"\n";
			}
			// The panel is drawn first so the text lands on top of it.
			_DrawRectangle();
			_UIHigh.Draw(text);
		}
		internal void _InitHighScore()
		{
			int i;
			for( i=0; i<=4; i++ )
			{
				// Placeholders use the largest six-digit packed value, so any smaller time pushes
				// them out.
				_AllHigh[i].time=999999;
				_AllHigh[i].name="Roi Heenok";
			}
		}
		internal void _SetRectangle()
		{
			Microsoft.DirectX.GraphicsStream stream;
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[] vertices
				=new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[]{
				new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(),
				new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(),
				new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(),
				new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured()
			};
			_Alpha =Microsoft.DirectX.Direct3D.TextureLoader.FromFile(_FDevice, "Media/Textures/Alpha.png");
			// Vertex positions are taken from the window size at this moment, so a later resize
			// does not move the panel.
			_Rectangle =new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured), 4, _FDevice, 0, Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured.Format, Microsoft.DirectX.Direct3D.Pool.Default);
			stream =_Rectangle.Lock(0, 0, Microsoft.DirectX.Direct3D.LockFlags.None);
			// Pre-transformed screen pixels: a 500 by 320 quad running 250 left and right of the
			// window center, and from 170 above to 150 below it. The texture coordinates span the
			// whole image.
			vertices[0]=new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)(_window.Width / 2d - 250d), (float)(_window.Height / 2d - 170d), 0f, 0f, 0f, 0f);
			vertices[1]=new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)(_window.Width / 2d + 250d), (float)(_window.Height / 2d - 170d), 0f, 0f, 1f, 0f);
			vertices[2]=new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)(_window.Width / 2d - 250d), (float)(_window.Height / 2d + 150d), 0f, 0f, 0f, 1f);
			vertices[3]=new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)(_window.Width / 2d + 250d), (float)(_window.Height / 2d + 150d), 0f, 0f, 1f, 1f);
			stream.Write(vertices);
			_Rectangle.Unlock();
		}
		internal void _DrawRectangle()
		{
			_FDevice.SetStreamSource(0, _Rectangle, 0);
			_FDevice.SetTexture(0, _Alpha);
			_FDevice.VertexFormat =Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured.Format;
			_FDevice.RenderState.DestinationBlend =Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
			_FDevice.RenderState.SourceBlend =Microsoft.DirectX.Direct3D.Blend.SourceAlpha;
			_FDevice.RenderState.AlphaBlendEnable =true;
			// The vertex order top-left, top-right, bottom-left, bottom-right lets two strip
			// triangles cover the quad. Blending is switched off afterwards so it does not carry
			// over to later draws.
			_FDevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);
			_FDevice.RenderState.AlphaBlendEnable =false;
		}
		internal void _WriteScore()
		{
			int i;
			for( i=0; i<=4; i++ )
			{
				_BinaryWriter.Write(_AllHigh[i].name);
				_BinaryWriter.Write(_AllHigh[i].time);
			}
		}
		internal virtual void Destroy()
		{
			if(!Disposed_ )
			{
				// Truncate empties the file so that the five records written next replace the old
				// contents.
				_F =new System.IO.FileStream(_path, System.IO.FileMode.Truncate);
				_BinaryReader =new System.IO.BinaryReader(_F, System.Text.Encoding.UTF8);
				_BinaryWriter =new System.IO.BinaryWriter(_F, System.Text.Encoding.UTF8);
				_WriteScore();
				_BinaryWriter.Dispose();
				_BinaryWriter.Dispose();
				_F.Close();
				_F.Dispose();
				_UIHigh.Free();
				_Alpha.Dispose();
				_Rectangle.Dispose();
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
