/*
 * Runs an in-game menu: a translucent full-window background and a list of TButton objects kept in
 * screen order, with one focused. AddButton inserts each button by position and can replace its
 * Clic action. Draw, called each frame, paints the background and buttons, then calls _DoKey,
 * which moves focus through _GetButtonFocus and fires the focused button's callbacks. Key state
 * comes from u_Input and the repeat delay from u_Timer.fps. Destroy, reached through
 * IDisposable.Dispose, frees everything once.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;

using Borland.Delphi;

using u_Input;
using u_Button;
using u_Timer;

namespace u_MenuIG
{

	[Borland.Delphi.TUnitName("u_MenuIG")]
	public partial class TMenuIG : IDisposable
	{
		public enum InitMarker : byte
		{
			Default
		}
		internal Microsoft.DirectX.Direct3D.Device _Fdevice;
		internal Microsoft.DirectX.Direct3D.Texture _Back;
		internal Microsoft.DirectX.Direct3D.VertexBuffer _VBuffer;
		internal System.Windows.Forms.Form _window;
		/// <summary>
		/// The array is sorted by Y, with partial ordering by X, so index order matches
		/// top-to-bottom order for the arrow keys.
		/// </summary>
		internal u_Button.TButton[] _Buttons;
		/// <summary>
		/// This stays 0 until a focused button is added, and AddButton shifts it when an insert
		/// lands at or before it.
		/// </summary>
		internal int _ButtonFocused;
		internal int _NbButons;
		protected internal bool Disposed_;
		/// <summary>
		/// These are repeat counters, index 0 for Down and 1 for Up. A value of 0 means the next
		/// press moves at once; a negative value counts calls up to the next repeat.
		/// </summary>
		internal int[] _DirectionnalTimerArray = new int[2];

		[Borland.Delphi.TIdentifier("Init")]
		public TMenuIG(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form window, [In, DefaultParameterValue(default(TMenuIG.InitMarker))] TMenuIG.InitMarker selector)
		{
			 this._Fdevice = Fdevice;
			 this._window = window;
			this._SetBackground();
			this._NbButons = 0;
			this._DirectionnalTimerArray[0] = 0;
			this._DirectionnalTimerArray[1] = 0;
		}

		public TMenuIG()
		{
		}

		public void Draw()
		{
			this._Fdevice.SetStreamSource(0, this._VBuffer, 0);
			 this._Fdevice.SetTexture(0, this._Back);
			this._Fdevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;
			this._Fdevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
			this._Fdevice.RenderState.SourceBlend = Microsoft.DirectX.Direct3D.Blend.SourceAlpha;

			 this._Fdevice.RenderState.AlphaBlendEnable = true;

			 this._Fdevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);

			 this._Fdevice.RenderState.AlphaBlendEnable = false;

			for(int i = 0; i < this._NbButons; i++)
			{
				this._Buttons[i].Draw();
			}

			// Input is read after drawing, so a focus change shows on the next frame.
			this._DoKey();
		}

		public void AddButton(u_Button.TButton Button, bool Focused, TProc ActionOnCLic)
		{
			int i = 0;
			// This finds the first slot whose button is not above the new one. With buttons at Y
			// 100 and 200, a new one at Y 150 stops at i = 1.
			while(i < this._NbButons && Button.Position.Y > this._Buttons[i].Position.Y)
			{
				i = checked(i + 1);
			}
			if(i != this._NbButons)
			{
				// On a tie in Y, a larger X moves one slot right, so same-row buttons go left to
				// right; only this one neighbour is compared.
				if(Button.Position.Y == this._Buttons[i].Position.Y)
				{
					if(Button.Position.X > this._Buttons[i].Position.X)
					{
						i = checked(i + 1);
					}
				}
			}
			// The array grows by one, then entries from the end down to i shift right to open the
			// gap.
			Array.Resize(ref this._Buttons, checked(this._NbButons + 1));
			for(int j = checked(this._NbButons - 1); j >= i; j--)
			{
				this._Buttons[checked(j + 1)] = this._Buttons[j];
			}
			this._Buttons[i] = Button;
			// A null action keeps the button's own empty default, so Enter on it does nothing.
			this._Buttons[i].Clic = ActionOnCLic == null ? this._Buttons[i].Clic : new u_Button.TClicEvent(ActionOnCLic.Invoke);
			this._NbButons = checked(this._NbButons + 1);
			// The same button keeps focus after the shift: with focus on index 1 and an insert at
			// 1, focus moves to 2. A button added as focused takes focus outright.
			if(Focused)
			{
				this._ButtonFocused = i;
			}
			else
			{
				if(this._NbButons > 1 && this._ButtonFocused >= i)
				{
					this._ButtonFocused = checked(this._ButtonFocused + 1);
				}
			}
		}

		public int FindButton(string name)
		{
			int i = 0;
			while(i < this._NbButons && Borland.Delphi.Units.System.WStrCmp(name, this._Buttons[i].Name) != 0)
			{
				i = checked(i + 1);
			}
			// Returns the match's index, or _NbButons when no name matches, which is past the last
			// button.
			return i;
		}

		internal void _SetBackground()
		{
			Microsoft.DirectX.GraphicsStream stream = default(Microsoft.DirectX.GraphicsStream);
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[] vertices = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[4];
			// The quad is sized from the window at construction, so a later resize leaves the
			// background at the old size.
			this._Back = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(this._Fdevice, "Media/Textures/Alpha.png");

			 this._VBuffer = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured), 4, this._Fdevice, Microsoft.DirectX.Direct3D.Usage.None, Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1, Microsoft.DirectX.Direct3D.Pool.Default);

			 stream = this._VBuffer.Lock(0, 0, Microsoft.DirectX.Direct3D.LockFlags.None);

			vertices[0] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(0f, 0f, 0f, 1f, 0f, 0f);
			vertices[1] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)this._window.Width, 0f, 0f, 1f, 1f, 0f);
			vertices[2] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(0f, (float)this._window.Height, 0f, 1f, 0f, 1f);
			vertices[3] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)this._window.Width, (float)this._window.Height, 0f, 1f, 1f, 1f);

			 stream.Write(vertices);

			 this._VBuffer.Unlock();
		}

		internal void _DoKey()
		{
			// With no buttons there is nothing to focus, and the modulo in _GetButtonFocus would
			// divide by zero.
			if(this._NbButons > 0)
			{
				// The old button is unfocused first, so only one button shows the focus texture.
				this._Buttons[this._ButtonFocused].Focused = false;
				this._ButtonFocused = this._GetButtonFocus();

				this._Buttons[this._ButtonFocused].Focused = true;

				 this._Buttons[this._ButtonFocused].OnFocus();

				// Clic fires on every call while Return is held, with no repeat delay.
				if(u_Input.Units.u_Input.KeyState[Key.Return])
				{
					 this._Buttons[this._ButtonFocused].Clic();
				}
			}
		}

		internal int _GetButtonFocus()
		{
			// A held arrow moves focus at once, then waits before repeating. With fps 60 the
			// counter is set to -15 and rises by one per call, so the next move comes 16 calls
			// later. Releasing the key resets the counter to 0.
			if(u_Input.Units.u_Input.KeyState[Key.DownArrow])
			{
				if(this._DirectionnalTimerArray[0] >= 0)
				{
					// Adding _NbButons before the second modulo keeps the index non-negative,
					// since C# % keeps the dividend's sign. With 3 buttons, Down from index 2
					// gives 0.
					this._ButtonFocused = checked((this._ButtonFocused + 1) % this._NbButons + this._NbButons) % this._NbButons;

					this._DirectionnalTimerArray[0] = checked(0 - u_Timer.Units.u_Timer.fps) / 4;
				}
				else
				{
					this._DirectionnalTimerArray[0] = checked(this._DirectionnalTimerArray[0] + 1);
				}
			}
			else
			{
				this._DirectionnalTimerArray[0] = 0;
			}
			if(u_Input.Units.u_Input.KeyState[Key.UpArrow])
			{
				if(this._DirectionnalTimerArray[1] >= 0)
				{
					// With 3 buttons, Up from index 0 gives (-1 % 3 + 3) % 3 = 2. If both arrows
					// are held, the two moves cancel.
					this._ButtonFocused = checked((this._ButtonFocused - 1) % this._NbButons + this._NbButons) % this._NbButons;

					this._DirectionnalTimerArray[1] = checked(0 - u_Timer.Units.u_Timer.fps) / 4;
				}
				else
				{
					this._DirectionnalTimerArray[1] = checked(this._DirectionnalTimerArray[1] + 1);
				}
			}
			else
			{
				this._DirectionnalTimerArray[1] = 0;
			}
			return this._ButtonFocused;
		}

		internal virtual void Destroy()
		{
			if(this.Disposed_ == false)
			{
				// Buttons are released before the menu's own texture and buffer. Disposed_ makes a
				// repeat call do nothing.
				for(int i = 0; i < this._NbButons; i++)
				{
					this._Buttons[i].Free();
				}

				 this._Back.Dispose();
				 this._VBuffer.Dispose();

				this.Disposed_ = true;
			}
		}
		void IDisposable.Dispose()
		{
			this.Destroy();
		}

		/// <summary>
		/// Returns the internal array itself, which is null until the first AddButton.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public u_Button.TButton[] Buttons
		{
			get
			{
				return this._Buttons;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[Borland.Delphi.TMethod(4u)]
		public static string ClassName(TMenuIG.MetaTMenuIG Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool ClassNameIs(TMenuIG.MetaTMenuIG Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[Borland.Delphi.TMethod(4u)]
		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public static TClass ClassParent(TMenuIG.MetaTMenuIG Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static Type ClassInfo(TMenuIG.MetaTMenuIG Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool InheritsFrom(TMenuIG.MetaTMenuIG Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[Borland.Delphi.TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TMenuIG.MetaTMenuIG Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[Borland.Delphi.TMethod(4u)]
		public static string MethodName(TMenuIG.MetaTMenuIG Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
}
