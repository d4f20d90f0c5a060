/*
 * Keeps TMenuIG menus in last-in, first-out order on a System.Collections.Stack that the
 * constructor creates. Pop and Top return the default TMenuIG instead of throwing when the stack
 * is empty. Purge pops and frees every remaining menu. Destroy is reached through
 * IDisposable.Dispose and purges before it frees the stack. The static class-query methods forward
 * to TObjectHelper.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;
using u_MenuIG;
namespace u_MenuStack
{
	[TUnitName("u_MenuStack")]
	public partial class TMenuStack : IDisposable
	{
		internal System.Collections.Stack _Stack;
		
		[TMethod(4)]
		public static string ClassName(MetaTMenuStack Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[TMethod(4)]
		public static bool ClassNameIs(MetaTMenuStack Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(4)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaTMenuStack Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(4)]
		public static System.Type ClassInfo(MetaTMenuStack Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(4)]
		public static bool InheritsFrom(MetaTMenuStack Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(4)]
		public static System.Reflection.MemberInfo MethodAddress(MetaTMenuStack Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(4)]
		public static string MethodName(MetaTMenuStack Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		/// <summary>
		/// The selector only tells this overload apart. The parameterless constructor chains here,
		/// so _Stack exists after either constructor.
		/// </summary>
		[TIdentifier("Init")]
		public TMenuStack([In, DefaultParameterValue(TInitMarker.Default)] TInitMarker selector)
		{
			_Stack = new System.Collections.Stack();
		}
		
		public TMenuIG Pop()
		{
			TMenuIG result = default;
			// Checking Count first keeps Stack.Pop from throwing InvalidOperationException; an
			// empty stack yields the default value.
			if (_Stack.Count > 0)
			{
				result = (TMenuIG) _Stack.Pop();
			}
			return result;
		}

		public void  Push(TMenuIG Menu)
		{
			_Stack.Push(Menu);
		}
		
		public TMenuIG Top()
		{
			TMenuIG result = default;
			if (_Stack.Count > 0)
			{
				result = (TMenuIG) _Stack.Peek();
			}
			return result;
		}
		
		public int Count()
		{
			return _Stack.Count;
		}
		
		public void  Purge()
		{
			// Each Pop removes one entry, so the loop ends. Every menu still stacked is freed
			// here, so a pushed menu must not also be freed by its caller after Purge or Destroy.
			while (_Stack.Count != 0)
			{
				Pop().Free();
			}
		}
		#region IDisposable Members
		internal virtual void  Destroy()
		{
			if (! Disposed_)
			{
				// Purge reads _Stack, so it must run before the stack itself is freed.
				Purge();
				TObjectHelper.Free(_Stack);
				Disposed_ = true;
			}
		}
		
		void  System.IDisposable.Dispose()
		{
			Destroy();
		}
		#endregion
		
		public void  Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void  Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		/// <summary>
		/// Set by Destroy, so a repeated Dispose does nothing.
		/// </summary>
		protected internal bool Disposed_;
		public enum TInitMarker:byte
		{
			Default = 0
		}
		static TMenuStack()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_MenuStack.Units.u_MenuStack).TypeHandle);
		}
		
		public TMenuStack() : this(TInitMarker.Default)
		{
		}
	}
}
