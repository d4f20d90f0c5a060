/*
 * Holds a list of strings and the index of the chosen one, cycles that index with the right and
 * left arrows, and draws the choice through a TUI. RefreshText reads u_Input key state and delays
 * auto-repeat with per-arrow counters tied to u_Timer.fps, so the owner calls it once per frame
 * while the control is active. DrawText then shows the result. Destroy, reached through
 * IDisposable.Dispose, frees the strings and the TUI once.
 */
using System;
using System.Runtime.InteropServices;

using Borland.Delphi;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

using u_UI;
using u_Input;
using u_Timer;

namespace u_listinput
{

	[Borland.Delphi.TUnitName("u_listinput")]
	public partial class TListInput : IDisposable
	{
		public enum InitMarker : byte
		{
			Default
		}
		internal string[] _elmts;
		internal int _nbelmts;
		/// <summary>
		/// RefreshText keeps this index in 0 to _nbelmts - 1 by wrapping.
		/// </summary>
		internal int _position;
		internal u_UI.TUI _UI;
		/// <summary>
		/// This is the divisor of the repeat delay: a held arrow waits fps / _latency calls, plus
		/// one, between moves.
		/// </summary>
		internal int _latency;
		protected internal bool Disposed_;
		/// <summary>
		/// Index 0 counts for Right and 1 for Left. A value of 0 means ready to move; negative
		/// values count up toward the next repeat.
		/// </summary>
		internal int[] _TimerArray = new int[2];

		[Borland.Delphi.TIdentifier("Init")]
		public TListInput(u_UI.TUI UI, string[] elmts, int size, string initial, [In, DefaultParameterValue(default(TListInput.InitMarker))] TListInput.InitMarker selector)
		{
			 // The array is cloned so later changes to the caller's array slots do not alter this
			 // list; the strings themselves are shared.
			 elmts = (string[])elmts.Clone();

			 this._TimerArray = new int[2];
			 this._elmts = elmts;
			 // size is the modulus when wrapping, so it must be at least 1 and no larger than the
			 // array length.
			 this._nbelmts = size;
			 this._position = Units.u_listinput.GetPosition(elmts, initial);
			 this._UI = UI;
			 for(int i = 1; i <= 2; i++)
			{
				this._TimerArray[i - 1] = 0;
			}
			 this._latency = 4;
		}

		public TListInput()
		{
		}

		public string GetText()
		{
			return this._elmts[this._position];
		}

		public void RefreshText()
		{
			if(u_Input.Units.u_Input.KeyState[Key.RightArrow])
			{
				if(this._TimerArray[0] >= 0)
				{
					// With 3 elements, Right from index 2 gives ((2 + 1) % 3 + 3) % 3 = 0,
					// wrapping to the first.
					this._position = checked((this._position + 1) % this._nbelmts + this._nbelmts) % this._nbelmts;

					// With fps 60 and latency 4, the counter becomes -15, so the next move comes
					// 16 calls later while Right stays held. The division truncates toward zero.
					this._TimerArray[0] = checked(0 - u_Timer.Units.u_Timer.fps) / this._latency;
				}
				else
				{
					this._TimerArray[0] = checked(this._TimerArray[0] + 1);
				}
			}
			else
			{
				// Releasing the key clears the counter, so the next press moves at once.
				this._TimerArray[0] = 0;
			}
			if(u_Input.Units.u_Input.KeyState[Key.LeftArrow])
			{
				if(this._TimerArray[1] >= 0)
				{
					// Left from 0 gives (-1 % 3 + 3) % 3 = 2, since C# % keeps the dividend's
					// sign. If both arrows are held in one call, the moves cancel.
					this._position = checked((this._position - 1) % this._nbelmts + this._nbelmts) % this._nbelmts;

					this._TimerArray[1] = checked(0 - u_Timer.Units.u_Timer.fps) / this._latency;
				}
				else
				{
					this._TimerArray[1] = checked(this._TimerArray[1] + 1);
				}
			}
			else
			{
				this._TimerArray[1] = 0;
			}
		}

		public void DrawText()
		{
			 // Draw is a delegate field on TUI, invoked with the chosen string.
			 this._UI.Draw.Invoke(this._elmts[this._position]);
		}

		internal virtual void Destroy()
		{
			if(this.Disposed_ == false)
			{
				for(int i = 0; i < this._nbelmts; i++)
				{
					TObjectHelper.Free(this._elmts[i]);
				}

				this._UI.Free();

				this.Disposed_ = true;
			}
		}
		void IDisposable.Dispose()
		{
			this.Destroy();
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
		public static string ClassName(TListInput.MetaTListInput Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool ClassNameIs(TListInput.MetaTListInput Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[Borland.Delphi.TMethod(4u)]
		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public static TClass ClassParent(TListInput.MetaTListInput Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static Type ClassInfo(TListInput.MetaTListInput Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool InheritsFrom(TListInput.MetaTListInput Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[Borland.Delphi.TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TListInput.MetaTListInput Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[Borland.Delphi.TMethod(4u)]
		public static string MethodName(TListInput.MetaTListInput Self, System.Reflection.MemberInfo ACode)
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
