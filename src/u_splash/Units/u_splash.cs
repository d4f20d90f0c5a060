/*
 * Prints a fixed ASCII-art banner through the Delphi runtime's text output. DisplaySplash writes
 * fifteen lines in order, each by WriteWideString followed by WriteLn. They form a five-line
 * block, a line of spaces, a six-line block and three more lines of spaces. Nothing is read or
 * computed, so the output depends only on the literals.
 */
using Borland.Delphi;


namespace u_splash.Units
{
  public sealed class u_splash
  {
    static u_splash()
    {
      // Only the Delphi System unit's class constructor runs before the empty Initialize; the
      // class has no fields to set.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      u_splash.Initialize();
      return;
    }

    /// <summary>
    /// Takes no input and returns nothing; each call prints the whole banner again, so calling it
    /// twice prints it twice.
    /// </summary>
    public static void DisplaySplash()
    {
      // Backslashes in the art are doubled in the literals because \\ is the C# escape for a
      // single backslash, so the printed art shows single ones.
      Borland.Delphi.TextOutput.Output.WriteWideString("     __                                                               __     ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("    / /   ____ _     _________  __  _______________       ____ _     / /___ _",
      0).WriteLn();

      Borland.Delphi.TextOutput.Output.WriteWideString("   / /   / __ `/    / ___/ __ \\/ / / / ___/ ___/ _ \\     / __ `/    / / __ `/",
      0).WriteLn();

      Borland.Delphi.TextOutput.Output.WriteWideString("  / /___/ /_/ /    / /__/ /_/ / /_/ / /  (__  )  __/    / /_/ /    / / /_/ / ",
      0).WriteLn();

      Borland.Delphi.TextOutput.Output.WriteWideString(" /_____/\\__,_/     \\___/\\____/\\__,_/_/  /____/\\___/     \\__,_/    /_/\\__,_/  ",
      0).WriteLn();

      // A line of spaces rather than an empty string separates the two art blocks.
      Borland.Delphi.TextOutput.Output.WriteWideString("                                                                             ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                                               ___                           ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                      ____ _____ _____  ____  / (_)___  ___                  ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                     / __ `/ __ `/_  / / __ \\/ / / __ \\/ _ \\                 ",
      0).WriteLn();

      Borland.Delphi.TextOutput.Output.WriteWideString("                    / /_/ / /_/ / / /_/ /_/ / / / / / /  __/                 ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                    \\__, /\\__,_/ /___/\\____/_/_/_/ /_/\\___/                  ",
      0).WriteLn();

      Borland.Delphi.TextOutput.Output.WriteWideString("                   /____/                                                    ",
      0).WriteLn();

      // Three lines of spaces end the banner and leave a gap before whatever is printed next.
      Borland.Delphi.TextOutput.Output.WriteWideString("                                                                             ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                                                                             ", 0).WriteLn();
      Borland.Delphi.TextOutput.Output.WriteWideString("                                                                             ", 0).WriteLn();
    }
    public static void Initialize()
    {
      return;
    }
  }
}
