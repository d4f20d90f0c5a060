/*
 * Groups the TListInput type and provides GetPosition, which finds the index of a string in an
 * array, ignoring case. Loading runs the Delphi System unit, SysUtils, u_Input, u_Timer and u_UI
 * class constructors, in that order, then the empty Initialize.
 */
using System;

using Borland.Delphi;
using Borland.Vcl.Units;
using Borland.Vcl;
using u_Input.Units;
using u_Timer.Units;
using u_TextEdit.Units;
using u_UI.Units;

namespace u_listinput.Units
{
  public sealed class u_listinput
  {
    private sealed class UnitTypes
    {
      internal TListInput TListInput;

      public UnitTypes()
      {
      }
    }


    static u_listinput()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      u_listinput.Initialize();
      return;
    }

    internal static int GetPosition(string[] elmts, string initial)
    {
      int Result;
      // The search works on a copy of the array and only reads it.
      elmts = elmts == null ? null : (string[])elmts.Clone();

      int longueur = elmts == null ? 0 : elmts.Length;
      int indice = 0;
      // Both sides are upper-cased with the current culture before an ordinal compare, so "blue"
      // matches "Blue". A null initial, or a null element reached by the scan, throws
      // NullReferenceException.
      while (indice < longueur &&
             string.CompareOrdinal(elmts[indice].ToUpper(), initial.ToUpper()) != 0)
      {
        indice = checked(indice + 1);
      }

      // Running off the end gives 0, the same as a match at index 0. For {"Red", "Blue"}, "blue"
      // yields 1 while "green" and "red" both yield 0, and a null or empty array also yields 0.
      if (indice == longueur)
      {
        Result = 0;
      }
      else
      {
        Result = indice;
      }

      return Result;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
