/*
 * Keeps a five-slot table of best times, lowest first, and draws it as centred text over a
 * translucent textured panel with Direct3D. The constructor stores the device and window, creates
 * the text renderer, builds the panel's vertex buffer and fills every slot with an empty marker,
 * in that order, because the panel geometry reads the window size. The AddScore overloads and
 * ReplaceAllScore all insert by shifting worse entries down one slot. ShowUI formats the filled
 * slots and draws panel then text, and AddMyScoreToLocalScore copies the player's own entries into
 * a per-map THighScore.
 */
namespace u_Highscores
{
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using u_gameoptions.Units;
    using u_NetTypes;
    using u_UI;
    using Borland.Delphi;
    using u_gameoptions;
    using u_UI.Units;
    using Borland.Vcl;
    using Borland.Vcl.Units;
    using System.Windows.Forms;
    
    
    [TUnitNameAttribute("u_Highscores")]
    public partial class THighScoreMulti : System.IDisposable
    {
        
        internal Microsoft.DirectX.Direct3D.Device _Fdevice;
        
        internal System.Windows.Forms.Form _window;
        
        internal string _playername;
        
        /// <summary>
        /// Sorted ascending by time; a slot whose time is 214748364 is empty and is skipped by
        /// ShowUI.
        /// </summary>
        internal InHighScore[] _AllHigh = new InHighScore[5];
        
        internal Texture _Alpha;
        
        internal VertexBuffer _Rectangle;
        
        internal TUI _UIHigh;
        
        public enum InitMarker : byte
        {
            Default = 0,
        }
        
        /// <summary>
        /// Builds a THighScore for the current map and player, and hands it the time of each slot
        /// whose name matches the player name by ordinal comparison. The local object is freed at
        /// the end, so it exists only for this call.
        /// </summary>
        public void AddMyScoreToLocalScore()
        {
            int index;
            THighScore localScore;
            localScore = new THighScore(global::u_gameoptions.Units.u_gameoptions.GameOptions.Map, _playername, _Fdevice, _window, THighScore.InitTag.Default);
            for (index = 0; index <= 4; index++)
            {
                if ((string.CompareOrdinal(_AllHigh[index].name, _playername) == 0))
                {
                    localScore.AddScore(_AllHigh[index].time);
                }
            }
            localScore.Free();
        }
        
        public void ShowUI()
        {
            int index;
            string text;
            text = "Highscores\n";
            for (index = 0; index <= 4; index++)
            {
                // 214748364 is the empty-slot marker written by _InitHighScore, so unfilled slots
                // produce no line.
                if ((_AllHigh[index].time != 214748364))
                {
                    text = (text + (_AllHigh[index].name + " : "));
                    string timeText;
                    int time;
                    timeText = SysUtils.IntToStr(_AllHigh[index].time);
                    time = _AllHigh[index].time;
                    // Inserts colons by digit count: 123 gives "1:23", 1234 gives "12:34", 12345
                    // gives "1:23:45" (second insert counts the first colon), 123456 gives
                    // "12:34:56". Values below 100 or above 999999 are shown without colons.
                    if ((time >= 100) && (time <= 999))
                    {
                        timeText = timeText.Insert(1, ":");
                    }
                    else if ((time >= 1000) && (time <= 9999))
                    {
                        timeText = timeText.Insert(2, ":");
                    }
                    else if ((time >= 10000) && (time <= 99999))
                    {
                        timeText = timeText.Insert(1, ":");
                        timeText = timeText.Insert(4, ":");
                    }
                    else if ((time >= 100000) && (time <= 999999))
                    {
                        timeText = timeText.Insert(2, ":");
                        timeText = timeText.Insert(5, ":");
                    }
                    text = (text + (timeText + "\n"));
                }
            }
            // The panel is drawn first so the text lands on top of it.
            _DrawRectangle();
            _UIHigh.Draw(text);
        }
        
        [TIdentifierAttribute("Init")]
        public THighScoreMulti(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form window, string playername, [System.Runtime.InteropServices.In(), System.Runtime.InteropServices.DefaultParameterValue(THighScoreMulti.InitMarker.Default)] InitMarker marker)
        {
            _Fdevice = Fdevice;
            _window = window;
            _playername = playername;
            // Text renderer: size 30, centred both ways, green; it must exist before ShowUI is
            // called.
            _UIHigh = new TUI(_Fdevice, _window, 30, "Cloister Black", (Microsoft.DirectX.Direct3D.DrawTextFormat.Center | Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter), System.Drawing.Color.FromArgb(20, 255, 50), TUI.TextFormatTag.Default);
            // Needs _Fdevice and _window already assigned, since it loads a texture and sizes the
            // panel from the window.
            _SetRectangle();
            _InitHighScore();
        }
        
        /// <summary>
        /// Leaves every field at its default, so nothing here may be drawn or disposed until the
        /// fields are set.
        /// </summary>
        public THighScoreMulti()
        {
        }
        
        /// <summary>
        /// Parses a colon-formatted time and inserts it into the table. Returns the slot it landed
        /// in, or 0 when it was not inserted, which is the same value as a first-place insert.
        /// </summary>
        public int AddScore(string name, string time)
        {
            int Result;
            int position;
            int value;
            Result = 0;
            // A leading '-' makes the whole call a no-op that returns 0.
            if ((time[0] != '-'))
            {
                // Strips the two colons: "1:23:45" becomes "123:45" after the first removal, then
                // "12345", which StrToInt turns into 12345.
                time = time.Remove(1, 1);
                time = time.Remove(3, 1);
                value = SysUtils.StrToInt(time);
                position = 4;
                // Only a time strictly better than the last slot gets in; the loop then shifts
                // each worse entry down one slot, dropping the old slot 4. With slot times 10, 20,
                // 30, 40, 50 and value 25, entries 30 and 40 move down and 25 lands at slot 2; a
                // tie with an existing time is placed after it.
                if ((_AllHigh[position].time > value))
                {
                    while (((position > 0) 
                                && (_AllHigh[(position - 1)].time > value)))
                    {
                        _AllHigh[position] = _AllHigh[(position - 1)];
                        position = (position - 1);
                    }
                    _AllHigh[position].time = value;
                    _AllHigh[position].name = name;
                    Result = position;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Same insertion as the string overload but takes the time already as an integer; returns
        /// the landing slot or 0 when not inserted.
        /// </summary>
        public int AddScore(string name, int time)
        {
            int Result;
            int position;
            int value;
            Result = 0;
            position = 4;
            value = time;
            if ((_AllHigh[position].time > value))
            {
                while (((position > 0) 
                            && (_AllHigh[(position - 1)].time > value)))
                {
                    _AllHigh[position] = _AllHigh[(position - 1)];
                    position = (position - 1);
                }
                _AllHigh[position].time = value;
                _AllHigh[position].name = name;
                Result = position;
            }
            return Result;
        }
        
        /// <summary>
        /// Inserts the first five entries of a network score list, reading Time and Pseudo from
        /// each, and returns the slot of the last one inserted. The array must hold at least five
        /// entries.
        /// </summary>
        public int AddScore(TNetScore[] score)
        {
            int Result;
            int position;
            int rank;
            Result = 0;
            score = (TNetScore[])(score.Clone());
            for (rank = 1; rank <= 5; rank++)
            {
                position = 4;
                if ((_AllHigh[position].time > score[(rank - 1)].Time))
                {
                    while (((position > 0) 
                                && (_AllHigh[(position - 1)].time > score[(rank - 1)].Time)))
                    {
                        _AllHigh[position] = _AllHigh[(position - 1)];
                        position = (position - 1);
                    }
                    _AllHigh[position].time = score[(rank - 1)].Time;
                    _AllHigh[position].name = score[(rank - 1)].Pseudo;
                    Result = position;
                }
                else
                {
                    // Stops at the first entry that does not beat the current last slot, so later
                    // entries are never tried; with input sorted best first none of them could
                    // qualify anyway.
                    break;
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Empties the table, then reloads it from the given list after dividing each time by 10
        /// with integer division (123456 becomes 12345).
        /// </summary>
        public void ReplaceAllScore(TNetScore[] scores)
        {
            int index;
            scores = (TNetScore[])(scores.Clone());
            _InitHighScore();
            for (index = 1; index <= 5; index++)
            {
                scores[(index - 1)].Time = (scores[(index - 1)].Time / 10);
            }
            AddScore(scores);
        }
        
        /// <summary>
        /// Loads the panel texture and writes four pre-transformed, textured vertices: a 500 by 320
        /// pixel rectangle centred horizontally and running from 170 pixels above to 150 below the
        /// window's centre. Vertex order top-left, top-right, bottom-left, bottom-right forms the
        /// two-triangle strip drawn by _DrawRectangle, with texture coordinates covering the whole
        /// image.
        /// </summary>
        internal void _SetRectangle()
        {
            Microsoft.DirectX.GraphicsStream stream;
            Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[] vertices = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[4];
            _Alpha = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(_Fdevice, "Media/Textures/Alpha.png");
            _Rectangle = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(CustomVertex.TransformedTextured), 4, _Fdevice, Microsoft.DirectX.Direct3D.Usage.None, (Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1), Microsoft.DirectX.Direct3D.Pool.Default);
            // Lock with offset and size 0 maps the whole buffer; it must be unlocked before the
            // buffer can be drawn.
            stream = _Rectangle.Lock(0, 0, Microsoft.DirectX.Direct3D.LockFlags.None);
            vertices[0] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)((_window.Width / 2.0) - 250), (float)((_window.Height / 2.0) - 170), 0, 1, 0, 0);
            vertices[1] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)((_window.Width / 2.0) + 250), (float)((_window.Height / 2.0) - 170), 0, 1, 1, 0);
            vertices[2] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)((_window.Width / 2.0) - 250), (float)((_window.Height / 2.0) + 150), 0, 1, 0, 1);
            vertices[3] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured((float)((_window.Width / 2.0) + 250), (float)((_window.Height / 2.0) + 150), 0, 1, 1, 1);
            stream.Write(vertices);
            _Rectangle.Unlock();
        }
        
        /// <summary>
        /// Resets every slot to the empty marker and an empty name; used at construction and before
        /// a full replace.
        /// </summary>
        internal void _InitHighScore()
        {
            int index;
            for (index = 0; index <= 4; index++)
            {
                _AllHigh[index].time = 214748364;
                _AllHigh[index].name = "";
            }
        }
        
        /// <summary>
        /// Draws the panel with standard alpha blending (source alpha against inverse source
        /// alpha), so transparent parts of the texture show the scene behind.
        /// </summary>
        internal void _DrawRectangle()
        {
            _Fdevice.SetStreamSource(0, _Rectangle, 0);
            _Fdevice.SetTexture(0, _Alpha);
            _Fdevice.VertexFormat = (Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1);
            _Fdevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
            _Fdevice.RenderState.SourceBlend = Microsoft.DirectX.Direct3D.Blend.SourceAlpha;
            _Fdevice.RenderState.AlphaBlendEnable = true;
            _Fdevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);
            // Blending is switched off again so later draws on the shared device are not blended;
            // the blend factors themselves stay set.
            _Fdevice.RenderState.AlphaBlendEnable = false;
        }
        
        protected internal bool Disposed_;
        
        /// <summary>
        /// Releases the texture, vertex buffer and text renderer; the Disposed_ flag makes repeated
        /// calls do nothing.
        /// </summary>
        internal virtual void Destroy()
        {
            if ((Disposed_ == false))
            {
                TObjectHelper.Free(_playername);
                _Alpha.Dispose();
                _Rectangle.Dispose();
                _UIHigh.Free();
                Disposed_ = true;
            }
        }
        
        void System.IDisposable.Dispose()
        {
            Destroy();
        }
        
        /// <summary>
        /// Delegates to the runtime helper, which disposes the object through its IDisposable
        /// implementation.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasTypeAttribute(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        
        [TMethodAttribute(4u)]
        public static string ClassName(MetaTHighScoreMulti Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool ClassNameIs(MetaTHighScoreMulti Self, [In()] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [TMethodAttribute(4u)]
        [return: TAliasTypeAttribute(typeof(TClass))]
        public static TClass ClassParent(MetaTHighScoreMulti Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        
        [TMethodAttribute(4u)]
        public static System.Type ClassInfo(MetaTHighScoreMulti Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool InheritsFrom(MetaTHighScoreMulti Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTHighScoreMulti Self, [In()] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [TMethodAttribute(4u)]
        public static string MethodName(MetaTHighScoreMulti Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([In()] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        /// <summary>
        /// Runs the unit class's static initialisation before this class is first used.
        /// </summary>
        static THighScoreMulti()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_Highscores).TypeHandle);
        }
    }
}
