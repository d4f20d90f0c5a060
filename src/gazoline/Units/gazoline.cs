/*
 * Starts the program and gives its units shared callback, event and factory types. Main calls Run,
 * which shows a splash screen and then constructs the main object. Before that, the static
 * constructor of gazoline forces the class constructors of the program's units in a fixed order.
 * The rest declares delegates and byte-backed enums for socket events, button, menu and UI
 * callbacks, plus one metaclass per game class. Each metaclass keeps one shared object in a static
 * Instance field, records its class's type handle, and builds objects by forwarding its arguments
 * to that class's constructors.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
namespace gazoline.Units
{
 /// <summary>
 /// Sealed holder for the entry point and startup order. It has no instance members, and nothing
 /// here constructs it.
 /// </summary>
 public sealed class gazoline
 {
  /// <summary>
  /// Runs two static steps in sequence and then returns. The new TMain is not stored, so Run
  /// returns as soon as that constructor returns, and Main ends right after.
  /// </summary>
  static public void Run()
  {
   // Runs before the main object is constructed, as a plain static call, so the splash code
   // finishes its call before TMain's constructor starts.
   u_splash.Units.u_splash.DisplaySplash();
   // default(TMain.InitParam) is the selector argument. Its type picks the TMain constructor
   // overload, the same one MetaTMain.Init forwards to.
   new u_Main.TMain(default(u_Main.TMain.InitParam));
  }
  /// <summary>
  /// Windows Forms needs the main thread in a single-threaded apartment, so the attribute sits on
  /// the entry point, where it takes effect.
  /// </summary>
  [STAThread]
  static void Main() { Run(); }
  /// <summary>
  /// Because Main is a static member of this class, this constructor runs before Main's body. It
  /// forces each listed unit's class constructor in the order written: the runtime units first,
  /// then u_Main and u_splash, the game units, the socket library units, and last the menu, input
  /// and network units. RunClassConstructor does nothing for a type whose constructor has already
  /// run, so a unit already set up through earlier use is not set up twice. Moving an entry changes
  /// which unit's setup finishes first.
  /// </summary>
  static gazoline() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.SysUtils).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Main.Units.u_Main).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_splash.Units.u_splash).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Menu.Units.u_Menu).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Cam.Units.u_Cam).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Car.Units.u_Car).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Chrono.Units.u_Chrono).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Frustum.Units.u_Frustum).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Graphique.Units.u_Graphique).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Highscores.Units.u_Highscores).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Input.Units.u_Input).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Joystick.Units.u_Joystick).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Map.Units.u_Map).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_mesh.Units.u_mesh).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Networking.Units.u_Networking).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Physique.Units.u_Physique).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_QuadTree.Units.u_QuadTree).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Sound.Units.u_Sound).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Timer.Units.u_Timer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_UI.Units.u_UI).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Overbyte.Ics.Units.Component).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OverByte.Ics.Units.WinSock).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OverByte.Ics.Units.WSockBuf).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OverByte.Ics.Units.WSocket).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OverByte.Ics.Units.WSocketServer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_MenuIG.Units.u_MenuIG).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_Button.Units.u_Button).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_textinput.Units.u_textinput).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_TextEdit.Units.u_TextEdit).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_gameoptions.Units.u_gameoptions).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_MenuStack.Units.u_MenuStack).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_checkinput.Units.u_checkinput).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_checkedit.Units.u_checkedit).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetGameClient.Units.u_NetGameClient).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetGameServer.Units.u_NetGameServer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetScoresClient.Units.u_NetScoresClient).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetScoresServer.Units.u_NetScoresServer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetConnectClient.Units.u_NetConnectClient).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetConnectServer.Units.u_NetConnectServer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetClient.Units.u_NetClient).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetServer.Units.u_NetServer).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_listbox.Units.u_listbox).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_listinput.Units.u_listinput).TypeHandle); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(u_NetTypes.Units.u_NetTypes).TypeHandle); }
 }
}
namespace OverByte.Ics
{
 /// <summary>
 /// Socket callback that passes the raising object and a text message to the handler.
 /// </summary>
 public delegate void TSocketMessageEvent(object Sender, string Msg);
 /// <summary>
 /// TUnitName records the unit each type belongs to. Most socket types below carry the same unit
 /// name.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TChangeState(object Sender, TSocketState OldState, TSocketState NewState);
 /// <summary>
 /// Same shape as TDataSent, TDnsLookupDone and the three session delegates: the raising object
 /// plus a 16-bit unsigned error code, so a code is limited to 0..65535.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TDataAvailable(object Sender, ushort ErrCode);
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TDataSent(object Sender, ushort ErrCode);
 /// <summary>
 /// Msg is passed by ref, so a handler can rewrite the text, and the code that raised the event
 /// sees the changed string after the call.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TDebugDisplay(object Sender, ref string Msg);
 /// <summary>
 /// Reports completion of a lookup with the same ushort error code form as the data delegates.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TDnsLookupDone(object Sender, ushort ErrCode);
 /// <summary>
 /// RcvdLength reports a received length. ClearData is by ref, so the handler sets it and the
 /// caller reads the handler's choice back after the call.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TLineLimitEvent(object Sender, int RcvdLength, ref bool ClearData);
 /// <summary>
 /// Carries a byte count as a signed int, unlike the ushort error codes of its neighbours.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSendData(object Sender, int BytesSent);
 /// <summary>
 /// Session delegates for available, closed and connected all share the sender-plus-ushort shape,
 /// so one handler method can be attached to any of them.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSessionAvailable(object Sender, ushort ErrCode);
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSessionClosed(object Sender, ushort ErrCode);
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSessionConnected(object Sender, ushort ErrCode);
 /// <summary>
 /// Byte-backed with values 0..2. A zero-filled field of this type reads as wsLingerOff.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocketLingerOnOff : byte
 {
  wsLingerOff = 0, wsLingerOn = 1, wsLingerNoSet = 2
 }
 /// <summary>
 /// Byte-backed with two values; a default value of this type is wsSendNormal.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocketSendFlags : byte
 {
  wsSendNormal = 0, wsSendUrgent = 1
 }
 /// <summary>
 /// Nine byte-backed values, 0..8. A default or zero-filled field of this type holds
 /// wsInvalidState, not wsClosed.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocketState : byte
 {
  wsInvalidState = 0, wsOpened = 1, wsBound = 2, wsConnecting = 3, wsSocksConnected = 4, wsConnected = 5, wsAccepting = 6, wsListening = 7, wsClosed = 8
 }
 /// <summary>
 /// Four byte-backed values, 0..3. socksAuthStart is the default, value 0.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocksAuthState : byte
 {
  socksAuthStart = 0, socksAuthSuccess = 1, socksAuthFailure = 2, socksAuthNotRequired = 3
 }
 /// <summary>
 /// Handler receives one TSocksAuthState value along with the raising object.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSocksAuthStateEvent(object Sender, TSocksAuthState AuthState);
 /// <summary>
 /// Two byte-backed values; the default is socksNoAuthentication.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocksAuthentication : byte
 {
  socksNoAuthentication = 0, socksAuthenticateUsercode = 1
 }
 /// <summary>
 /// Takes a full int error code plus text, unlike the ushort codes of the data and session
 /// delegates.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TSocksErrorEvent(object Sender, int ErrCode, string Msg);
 /// <summary>
 /// Four byte-backed values, 0..3. The default, value 0, is socksData.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TSocksState : byte
 {
  socksData = 0, socksNegociateMethods = 1, socksAuthenticate = 2, socksConnect = 3
 }
 /// <summary>
 /// Single-option element type. Its ordinals, 0 and 1, are the bit positions used by
 /// TWSocketOptions below.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TWSocketOption : byte
 {
  wsoNoReceiveLoop = 0, wsoTcpNoDelay = 1
 }
 /// <summary>
 /// Flags set whose element type TSetElementType links to TWSocketOption. Each member's value is 1
 /// shifted left by that element's ordinal: wsoNoReceiveLoop is ordinal 0 and becomes 1, and
 /// wsoTcpNoDelay is ordinal 1 and becomes 2. A set holding both is 3, and the empty set is 0.
 /// </summary>
 [Serializable, Borland.Delphi.TSetElementType(typeof(TWSocketOption)), Flags, Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public enum TWSocketOptions : byte
 {
  wsoNoReceiveLoop = 1, wsoTcpNoDelay = 2
 }
 /// <summary>
 /// Parameterless callback with no result.
 /// </summary>
 [Borland.Delphi.TUnitName("OverByte.Ics.WSocket")]
 public delegate void TWSocketSyncNextProc();
}
namespace Overbyte.Ics
{
 /// <summary>
 /// E carries the exception. CanClose is by ref, so the handler's choice is visible to the caller
 /// after the call.
 /// </summary>
 [Borland.Delphi.TUnitName("Overbyte.Ics.Component")]
 public delegate void TIcsBgExceptionEvent(object Sender, System.Exception E, ref bool CanClose);
}
namespace u_Button
{
 /// <summary>
 /// TButtonProc and TButtonActionProc have identical signatures but are distinct delegate types, so
 /// a value of one cannot be assigned to the other without wrapping it.
 /// </summary>
 public delegate void TButtonProc();
 public delegate void TButtonActionProc();
}
namespace u_Car
{
 /// <summary>
 /// Parameterless callback type in the u_Car namespace.
 /// </summary>
 public delegate void TCarProc();
}
namespace u_Frustum
{
 /// <summary>
 /// Three-way byte-backed result, 0..2. A default value of this type is IN_FRUST.
 /// </summary>
 [Borland.Delphi.TUnitName("u_Frustum")]
 public enum PosInFrust : byte
 {
  IN_FRUST = 0, OUT_FRUST = 1, INTERSECT = 2
 }
}
namespace u_Graphique
{
 /// <summary>
 /// Parameterless callback with no result.
 /// </summary>
 public delegate void TGraphiqueProc();
 /// <summary>
 /// Callback that receives an array of TNetPlayer values in one call.
 /// </summary>
 public delegate void TOpponentsProc(u_NetTypes.TNetPlayer[] Opponents);
}
namespace u_MenuIG
{
 /// <summary>
 /// Parameterless procedure type. It also carries the u_MenuIG unit name.
 /// </summary>
 [Borland.Delphi.TUnitName("u_MenuIG")]
 public delegate void TProc();
}
namespace u_UI
{
 /// <summary>
 /// Callback that receives one string and returns nothing.
 /// </summary>
 public delegate void TMessageProc(string msg);
}
namespace u_Main
{
 [Borland.Delphi.TUnitName("u_Main")]
 public partial class TMain {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTMain : Borland.Delphi.TClass {
   /// <summary>
   /// Set only by the static constructor below. Objects made through the public constructor are not
   /// stored here.
   /// </summary>
   internal static MetaTMain Instance;
   /// <summary>
   /// The first touch of this metaclass creates its single instance into Instance and then makes sure
   /// TMain's own static setup has run, so the metaclass never hands out instances of a class that
   /// is not yet initialized.
   /// </summary>
   static MetaTMain() { Instance = new MetaTMain(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMain).TypeHandle); }
   /// <summary>
   /// Records TMain's type handle in the inherited FInstanceTypeHandle field, so this metaclass
   /// names the class it builds.
   /// </summary>
   public MetaTMain() { FInstanceTypeHandle = typeof(TMain).TypeHandle; }
   /// <summary>
   /// DefaultParameterValue lets callers omit the selector. Its type, not its value, picks the
   /// TMain constructor that runs.
   /// </summary>
   public virtual object Init([In, DefaultParameterValue(default(TMain.InitParam))] TMain.InitParam selector) { return new TMain(selector); }
   /// <summary>
   /// Builds a TMain through its parameterless constructor. No selector is passed, so this is a
   /// different overload from Init's.
   /// </summary>
   public virtual object Create() { return new TMain(); }
  }
 }
}
namespace u_Graphique
{
 [Borland.Delphi.TUnitName("u_Graphique")]
 public partial class TGraphique : Form {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTGraphique : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTGraphique Instance;
   /// <summary>
   /// Same pattern as the other metaclasses: single instance in Instance, then TGraphique's static setup
   /// is forced.
   /// </summary>
   static MetaTGraphique() { Instance = new MetaTGraphique(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TGraphique).TypeHandle); }
   /// <summary>
   /// Stores TGraphique's type handle in the inherited field.
   /// </summary>
   public MetaTGraphique() { FInstanceTypeHandle = typeof(TGraphique).TypeHandle; }
   /// <summary>
   /// Forwards the TInitKind selector to the matching TGraphique constructor, which TGraphique, a
   /// Form, provides.
   /// </summary>
   public virtual object Init([In, DefaultParameterValue(default(TGraphique.TInitKind))] TGraphique.TInitKind selector) { return new TGraphique(selector); }
   /// <summary>
   /// Parameterless route to a TGraphique, separate from the selector overload.
   /// </summary>
   public virtual object Create() { return new TGraphique(); }
  }
 }
}
namespace u_Cam
{
 [Borland.Delphi.TUnitName("u_Cam")]
 public partial class TGCam {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTGCam : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTGCam Instance;
   /// <summary>
   /// Single instance goes into Instance; TGCam's static setup runs before any camera is created through
   /// it.
   /// </summary>
   static MetaTGCam() { Instance = new MetaTGCam(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TGCam).TypeHandle); }
   /// <summary>
   /// Stores TGCam's type handle in the inherited field.
   /// </summary>
   public MetaTGCam() { FInstanceTypeHandle = typeof(TGCam).TypeHandle; }
   /// <summary>
   /// The InitTag selector picks the TGCam constructor; callers may leave it out.
   /// </summary>
   public virtual object Init([In, DefaultParameterValue(default(TGCam.InitTag))] TGCam.InitTag selector) { return new TGCam(selector); }
   /// <summary>
   /// Builds a TGCam without a selector.
   /// </summary>
   public virtual object Create() { return new TGCam(); }
  }
 }
}
namespace u_Car
{
 [Borland.Delphi.TUnitName("u_Car")]
 public partial class TCar : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTCar : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTCar Instance;
   /// <summary>
   /// Single instance goes into Instance; TCar's static setup runs first.
   /// </summary>
   static MetaTCar() { Instance = new MetaTCar(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TCar).TypeHandle); }
   /// <summary>
   /// Stores TCar's type handle in the inherited field.
   /// </summary>
   public MetaTCar() { FInstanceTypeHandle = typeof(TCar).TypeHandle; }
   /// <summary>
   /// Passes the Direct3D device and the name to TCar's constructor unchanged, so the caller must
   /// already hold that device when it calls this.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, string name, [In, DefaultParameterValue(default(TCar.InitTag))] TCar.InitTag selector) { return new TCar(Fdevice, name, selector); }
   /// <summary>
   /// Builds a TCar through its parameterless constructor.
   /// </summary>
   public virtual object Create() { return new TCar(); }
  }
 }
}
namespace u_mesh
{
 [Borland.Delphi.TUnitName("u_mesh")]
 public partial class TMesh : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTMesh : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTMesh Instance;
   /// <summary>
   /// Single instance goes into Instance; TMesh's static setup runs first.
   /// </summary>
   static MetaTMesh() { Instance = new MetaTMesh(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMesh).TypeHandle); }
   /// <summary>
   /// Stores TMesh's type handle in the inherited field.
   /// </summary>
   public MetaTMesh() { FInstanceTypeHandle = typeof(TMesh).TypeHandle; }
   /// <summary>
   /// Forwards device, environement, name, rotation axis, rotation amount and translation, in that
   /// order, to TMesh's selector constructor.
   /// </summary>
   public virtual object init(Microsoft.DirectX.Direct3D.Device Fdevice, string environement, string name, Microsoft.DirectX.Vector3 rotationaxis, float rotation, Microsoft.DirectX.Vector3 translation, [In, DefaultParameterValue(default(TMesh.InitTag))] TMesh.InitTag selector) { return new TMesh(Fdevice, environement, name, rotationaxis, rotation, translation, selector); }
   /// <summary>
   /// Builds a TMesh without arguments.
   /// </summary>
   public virtual object Create() { return new TMesh(); }
  }
 }
}
namespace u_Chrono
{
 [Borland.Delphi.TUnitName("u_Chrono")]
 public partial class TChrono : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTChrono : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTChrono Instance;
   /// <summary>
   /// Single instance goes into Instance; TChrono's static setup runs first.
   /// </summary>
   static MetaTChrono() { Instance = new MetaTChrono(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TChrono).TypeHandle); }
   /// <summary>
   /// Stores TChrono's type handle in the inherited field.
   /// </summary>
   public MetaTChrono() { FInstanceTypeHandle = typeof(TChrono).TypeHandle; }
   /// <summary>
   /// The only factory on this metaclass. It needs a device, a Form and a font size, and it has no
   /// parameterless Create.
   /// </summary>
   public virtual object Create(Microsoft.DirectX.Direct3D.Device FDevice, Form window, int fontsize) { return new TChrono(FDevice, window, fontsize); }
  }
 }
}
namespace u_UI
{
 [Borland.Delphi.TUnitName("u_UI")]
 public partial class TUI : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTUI : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTUI Instance;
   /// <summary>
   /// Single instance goes into Instance; TUI's static setup runs first.
   /// </summary>
   static MetaTUI() { Instance = new MetaTUI(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TUI).TypeHandle); }
   /// <summary>
   /// Stores TUI's type handle in the inherited field.
   /// </summary>
   public MetaTUI() { FInstanceTypeHandle = typeof(TUI).TypeHandle; }
   /// <summary>
   /// Overload with a DrawTextFormat position; the selector type TextFormatTag keeps it apart from the Vector2
   /// overload below, which has the same name.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form Window, int sizefont, string font, DrawTextFormat position, Color couleur, [In, DefaultParameterValue(default(TUI.TextFormatTag))] TUI.TextFormatTag selector) { return new TUI(Fdevice, Window, sizefont, font, position, couleur, selector); }
   /// <summary>
   /// Overload with a Vector2 position, told apart by selector type PositionTag.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form Window, int sizefont, string font, Microsoft.DirectX.Vector2 position, Color couleur, [In, DefaultParameterValue(default(TUI.PositionTag))] TUI.PositionTag selector) { return new TUI(Fdevice, Window, sizefont, font, position, couleur, selector); }
   /// <summary>
   /// Builds a TUI without position, font or colour arguments.
   /// </summary>
   public virtual object Create() { return new TUI(); }
  }
 }
}
namespace u_Highscores
{
 [Borland.Delphi.TUnitName("u_Highscores")]
 public partial class THighScore : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTHighScore : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTHighScore Instance;
   /// <summary>
   /// Single instance goes into Instance; THighScore's static setup runs first.
   /// </summary>
   static MetaTHighScore() { Instance = new MetaTHighScore(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(THighScore).TypeHandle); }
   /// <summary>
   /// Stores THighScore's type handle in the inherited field.
   /// </summary>
   public MetaTHighScore() { FInstanceTypeHandle = typeof(THighScore).TypeHandle; }
   /// <summary>
   /// Its argument order, with the map and user names before the device and window, differs from
   /// most factories here, where the device comes first.
   /// </summary>
   public virtual object Init(string mapname, string username, Microsoft.DirectX.Direct3D.Device FDevice, Form window, [In, DefaultParameterValue(default(THighScore.InitTag))] THighScore.InitTag selector) { return new THighScore(mapname, username, FDevice, window, selector); }
   /// <summary>
   /// Builds a THighScore without arguments.
   /// </summary>
   public virtual object Create() { return new THighScore(); }
  }
 }
 [Borland.Delphi.TUnitName("u_Highscores")]
 public partial class THighScoreMulti : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTHighScoreMulti : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTHighScoreMulti Instance;
   /// <summary>
   /// Single instance goes into Instance; THighScoreMulti's static setup runs first.
   /// </summary>
   static MetaTHighScoreMulti() { Instance = new MetaTHighScoreMulti(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(THighScoreMulti).TypeHandle); }
   /// <summary>
   /// Stores THighScoreMulti's type handle in the inherited field.
   /// </summary>
   public MetaTHighScoreMulti() { FInstanceTypeHandle = typeof(THighScoreMulti).TypeHandle; }
   /// <summary>
   /// Device and window first, then the player name. The InitMarker selector picks the matching
   /// constructor.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form window, string playername, [In, DefaultParameterValue(default(THighScoreMulti.InitMarker))] THighScoreMulti.InitMarker selector) { return new THighScoreMulti(Fdevice, window, playername, selector); }
   /// <summary>
   /// Builds a THighScoreMulti without arguments.
   /// </summary>
   public virtual object Create() { return new THighScoreMulti(); }
  }
 }
}
namespace u_Frustum
{
 [Borland.Delphi.TUnitName("u_Frustum")]
 public partial class TGFrustum {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTGFrustum : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTGFrustum Instance;
   /// <summary>
   /// Single instance goes into Instance; TGFrustum's static setup runs first.
   /// </summary>
   static MetaTGFrustum() { Instance = new MetaTGFrustum(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TGFrustum).TypeHandle); }
   /// <summary>
   /// Stores TGFrustum's type handle in the inherited field.
   /// </summary>
   public MetaTGFrustum() { FInstanceTypeHandle = typeof(TGFrustum).TypeHandle; }
   /// <summary>
   /// Takes only the InitMarker selector, so its only difference from Create is which constructor
   /// overload runs.
   /// </summary>
   public virtual object Init([In, DefaultParameterValue(default(TGFrustum.InitMarker))] TGFrustum.InitMarker selector) { return new TGFrustum(selector); }
   /// <summary>
   /// Builds a TGFrustum without a selector.
   /// </summary>
   public virtual object Create() { return new TGFrustum(); }
  }
 }
}
namespace u_Map
{
 [Borland.Delphi.TUnitName("u_Map")]
 public partial class TGMap : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTGMap : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTGMap Instance;
   /// <summary>
   /// Single instance goes into Instance; TGMap's static setup runs first.
   /// </summary>
   static MetaTGMap() { Instance = new MetaTGMap(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TGMap).TypeHandle); }
   /// <summary>
   /// Stores TGMap's type handle in the inherited field.
   /// </summary>
   public MetaTGMap() { FInstanceTypeHandle = typeof(TGMap).TypeHandle; }
   /// <summary>
   /// Forwards device, map name and environement, in that order, with the InitTag selector.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, string MapName, string environement, [In, DefaultParameterValue(default(TGMap.InitTag))] TGMap.InitTag selector) { return new TGMap(Fdevice, MapName, environement, selector); }
   /// <summary>
   /// Builds a TGMap without arguments.
   /// </summary>
   public virtual object Create() { return new TGMap(); }
  }
 }
}
namespace u_QuadTree
{
 [Borland.Delphi.TUnitName("u_QuadTree")]
 public partial class TQuadTree : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTQuadTree : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTQuadTree Instance;
   /// <summary>
   /// Single instance goes into Instance; TQuadTree's static setup runs first.
   /// </summary>
   static MetaTQuadTree() { Instance = new MetaTQuadTree(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TQuadTree).TypeHandle); }
   /// <summary>
   /// Stores TQuadTree's type handle in the inherited field.
   /// </summary>
   public MetaTQuadTree() { FInstanceTypeHandle = typeof(TQuadTree).TypeHandle; }
   /// <summary>
   /// Public entry for building a tree from a height and a map side value. Its own marker type
   /// keeps it apart from the internal overload below.
   /// </summary>
   public virtual object CreateTree(int TreeHeight, float MapSqrSide, [In, DefaultParameterValue(default(TQuadTree.TCreateTreeMarker))] TQuadTree.TCreateTreeMarker selector) { return new TQuadTree(TreeHeight, MapSqrSide, selector); }
   /// <summary>
   /// Internal factory with a position, rayon and side value, for use inside the assembly only.
   /// TCreateTreeRecMarker picks the constructor overload that takes these extra arguments.
   /// </summary>
   internal virtual object _CreateTreeRec(int TreeHeight, Microsoft.DirectX.Vector3 Position, float rayon, float SqrSide, [In, DefaultParameterValue(default(TQuadTree.TCreateTreeRecMarker))] TQuadTree.TCreateTreeRecMarker selector) { return new TQuadTree(TreeHeight, Position, rayon, SqrSide, selector); }
   /// <summary>
   /// Builds a TQuadTree without arguments.
   /// </summary>
   public virtual object Create() { return new TQuadTree(); }
  }
 }
}
namespace u_MenuStack
{
 [Borland.Delphi.TUnitName("u_MenuStack")]
 public partial class TMenuStack : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTMenuStack : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTMenuStack Instance;
   /// <summary>
   /// Single instance goes into Instance; TMenuStack's static setup runs first.
   /// </summary>
   static MetaTMenuStack() { Instance = new MetaTMenuStack(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMenuStack).TypeHandle); }
   /// <summary>
   /// Stores TMenuStack's type handle in the inherited field.
   /// </summary>
   public MetaTMenuStack() { FInstanceTypeHandle = typeof(TMenuStack).TypeHandle; }
   /// <summary>
   /// Takes only the TInitMarker selector. Note the marker's name differs from the InitMarker used
   /// by the other menu classes.
   /// </summary>
   public virtual object Init([In, DefaultParameterValue(default(TMenuStack.TInitMarker))] TMenuStack.TInitMarker selector) { return new TMenuStack(selector); }
   /// <summary>
   /// Builds a TMenuStack without a selector.
   /// </summary>
   public virtual object Create() { return new TMenuStack(); }
  }
 }
}
namespace u_MenuIG
{
 [Borland.Delphi.TUnitName("u_MenuIG")]
 public partial class TMenuIG : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTMenuIG : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTMenuIG Instance;
   /// <summary>
   /// Single instance goes into Instance; TMenuIG's static setup runs first.
   /// </summary>
   static MetaTMenuIG() { Instance = new MetaTMenuIG(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMenuIG).TypeHandle); }
   /// <summary>
   /// Stores TMenuIG's type handle in the inherited field.
   /// </summary>
   public MetaTMenuIG() { FInstanceTypeHandle = typeof(TMenuIG).TypeHandle; }
   /// <summary>
   /// Forwards the device and window to the TMenuIG constructor chosen by InitMarker.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form window, [In, DefaultParameterValue(default(TMenuIG.InitMarker))] TMenuIG.InitMarker selector) { return new TMenuIG(Fdevice, window, selector); }
   /// <summary>
   /// Builds a TMenuIG without arguments.
   /// </summary>
   public virtual object Create() { return new TMenuIG(); }
  }
 }
}
namespace u_Button
{
 [Borland.Delphi.TUnitName("u_Button")]
 public partial class TButton : IDisposable {
  [System.CLSCompliant(false), ComVisible(false)]
  public partial class MetaTButton : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below. MetaTListBox reads this field when
   /// it is constructed.
   /// </summary>
   internal static MetaTButton Instance;
   /// <summary>
   /// Single instance goes into Instance; TButton's static setup runs first. TListBox's metaclass reads
   /// it as its parent.
   /// </summary>
   static MetaTButton() { Instance = new MetaTButton(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TButton).TypeHandle); }
   /// <summary>
   /// Stores TButton's type handle in the inherited field.
   /// </summary>
   public MetaTButton() { FInstanceTypeHandle = typeof(TButton).TypeHandle; }
   /// <summary>
   /// Forwards device, window, name and a Vector2 center to the TButton constructor chosen by
   /// InitMarker.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form window, string name, Microsoft.DirectX.Vector2 center, [In, DefaultParameterValue(default(TButton.InitMarker))] TButton.InitMarker selector) { return new TButton(Fdevice, window, name, center, selector); }
   /// <summary>
   /// Builds a TButton without arguments.
   /// </summary>
   public virtual object Create() { return new TButton(); }
  }
 }
}
namespace u_listbox
{
 [Borland.Delphi.TUnitName("u_listbox")]
 public partial class TListBox : u_Button.TButton {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTListBox : u_Button.TButton.MetaTButton {
   /// <summary>
   /// Hides the base metaclass's Instance field of the same name. Code typed as MetaTButton still
   /// reads the button's object, not this one.
   /// </summary>
   internal static MetaTListBox Instance;
   /// <summary>
   /// Single instance goes into Instance; TListBox's static setup runs first.
   /// </summary>
   static MetaTListBox() { Instance = new MetaTListBox(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TListBox).TypeHandle); }
   /// <summary>
   /// Reading MetaTButton.Instance runs MetaTButton's static constructor first if it has not run,
   /// so FClassParent gets an initialized parent rather than null.
   /// </summary>
   public MetaTListBox() { FInstanceTypeHandle = typeof(TListBox).TypeHandle; FClassParent = u_Button.TButton.MetaTButton.Instance; }
   /// <summary>
   /// Adds list arguments (position, width, element array and initial text) to the device, window
   /// and name. It is an overload alongside the inherited button Init, not a replacement for it.
   /// </summary>
   public virtual object Init(Microsoft.DirectX.Direct3D.Device Fdevice, Form window, int Position, int WWidth, string name, string[] elmts, string initial, [In, DefaultParameterValue(default(TListBox.InitMarker))] TListBox.InitMarker selector) { return new TListBox(Fdevice, window, Position, WWidth, name, elmts, initial, selector); }
   /// <summary>
   /// Same signature as the base Create but declared again, so which one runs depends on the static
   /// type the caller holds.
   /// </summary>
   public virtual object Create() { return new TListBox(); }
  }
 }
}
namespace u_listinput
{
 [Borland.Delphi.TUnitName("u_listinput")]
 public partial class TListInput : IDisposable {
  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  public partial class MetaTListInput : Borland.Delphi.TClass {
   /// <summary>
   /// Holds the one object made by the static constructor below.
   /// </summary>
   internal static MetaTListInput Instance;
   /// <summary>
   /// Single instance goes into Instance; TListInput's static setup runs first.
   /// </summary>
   static MetaTListInput() { Instance = new MetaTListInput(); System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TListInput).TypeHandle); }
   /// <summary>
   /// Stores TListInput's type handle in the inherited field.
   /// </summary>
   public MetaTListInput() { FInstanceTypeHandle = typeof(TListInput).TypeHandle; }
   /// <summary>
   /// Takes an existing TUI instead of a device and window, so a TUI must be built before a
   /// TListInput can be made here.
   /// </summary>
   public virtual object Init(u_UI.TUI UI, string[] elmts, int size, string initial, [In, DefaultParameterValue(default(TListInput.InitMarker))] TListInput.InitMarker selector) { return new TListInput(UI, elmts, size, initial, selector); }
   /// <summary>
   /// Builds a TListInput without arguments.
   /// </summary>
   public virtual object Create() { return new TListInput(); }
  }
 }
}
