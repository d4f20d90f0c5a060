/*
 * Readies System, u_Button, u_UI and u_textinput in that order before the empty Initialize;
 * u_Button and u_UI also run System themselves, and the CLR runs each static constructor only
 * once, so repeated requests do nothing.
 */
namespace u_TextEdit.Units
{
  public sealed class u_TextEdit
  {
    /// <summary>
    /// Runs the System, u_Button, u_UI and u_textinput units before Initialize.
    /// </summary>
    static u_TextEdit()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Button.Units.u_Button).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_textinput.Units.u_textinput).TypeHandle);
      u_TextEdit.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
