/*
 * Keeps a five-entry table of best times exchanged with a server over UDP port 42693, receiving on
 * a local listener bound to all interfaces. ReceiveScores parses one packet of records into a
 * fresh array and merges each record into the persistent table _Scores, which holds the five
 * smallest distinct times. SubmitScore turns a millisecond count into the boards' time form with
 * BoardTime and frames it with ScoreRecord, whose layout matches what ReceiveScores reads. Times
 * travel as four chars holding one byte each.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using MetaTNetScoresClient = Borland.Delphi.TClass;
using Borland.Delphi;
using OverByte.Ics;


namespace u_NetScoresClient
{
    [TUnitName("u_NetScoresClient")]
    public partial class TNetScoresClient : IDisposable
    {
        protected internal bool Disposed_;
        /// <summary>
        /// The best five records seen. Int32.MaxValue with an empty pseudo marks a free slot; any
        /// real time is smaller, so free slots fill first.
        /// </summary>
        internal u_NetTypes.TNetScore[] _Scores;
        internal TWSocket _SendSocket;
        internal TWSocket _ReceiveSocket;
        internal string _SendBuffer;
        internal string _ReceiveBuffer;
        internal char[] _Splitters;



        public TNetScoresClient(string IP)
            :base()
        {

            short Index;
            _Scores = new u_NetTypes.TNetScore[5];
            for (Index = 1; Index <= 5; Index++) {
                _Scores[Index - 1].Pseudo = "";
                _Scores[Index - 1].Time = Int32.MaxValue;
            }
            _SendSocket = new TWSocket(null);
            _SendSocket.Addr = IP;
            _SendSocket.Port = "42693";
            _SendSocket.Proto = "udp";
            _SendSocket.Connect();
            _ReceiveSocket = new TWSocket(null);
            _ReceiveSocket.Addr = "0.0.0.0";
            _ReceiveSocket.Port = "42693";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();

            _Splitters = new char[1];

            _Splitters[0] = '#';

            // Receive Scores from server
            _ReceiveSocket.ReceiveStr();

        }

        public u_NetTypes.TNetScore[] ReceiveScores()
        {
            short Index;
            short Player;
            u_NetTypes.TNetScore[] Scores = new u_NetTypes.TNetScore[5];
            short I;
            short J;
            int Time;
            int MaxTime;
            int BufferLength;
            bool Known;
            Player = 1;
            for (Index = 1; Index <= 5; Index++) {
                Scores[Index - 1].Pseudo = "";
                Scores[Index - 1].Time = Int32.MaxValue;
            }
            // On a null or empty read the loop never runs, and the method returns five empty
            // entries.
            _ReceiveBuffer = _ReceiveSocket.ReceiveStr();
            Index = 1;
            BufferLength = _ReceiveBuffer == null ? 0 : _ReceiveBuffer.Length;
            // Index is 1-based. Index + 2 < BufferLength ensures the four time chars at 0-based
            // Index - 1 to Index + 2 exist, and at most five records are read.
            while (Player <= Scores.Length && Index + 2 < BufferLength)
            {
                // Read time
                Time = System.Convert.ToInt32(_ReceiveBuffer[Index - 1]);
                Time = (Time << 8) + _ReceiveBuffer[Index];
                Time = (Time << 8) + _ReceiveBuffer[Index + 1];
                Time = (Time << 8) + _ReceiveBuffer[Index + 2];
                Scores[Player - 1].Time = Time / 10;
                // Skips the four time chars and the separator after them without checking that
                // separator.
                Index += 5;

                // Read pseudo
                while (Index <= BufferLength && _ReceiveBuffer[Index - 1] != '#') {
                    Scores[Player - 1].Pseudo = Scores[Player - 1].Pseudo + _ReceiveBuffer[Index - 1];
                    Index++;
                }

                // Update score if needed; a score the table already holds is not added again
                I = 1;
                // Finds the slot with the largest time. On ties the first such slot is kept, and a
                // free slot wins over any real time.
                MaxTime = _Scores[0].Time;
                Known = false;
                for (J = 1; J <= 5; J++) {
                    if (_Scores[J - 1].Time > MaxTime) {
                        I = J;
                        MaxTime = _Scores[J - 1].Time;
                    }
                    Known = Known || (_Scores[J - 1].Time == Time && _Scores[J - 1].Pseudo == Scores[Player - 1].Pseudo);
                }
                // Only a new and smaller time replaces the worst slot. A record already held with
                // the same time and pseudo is skipped, so repeated packets do not fill the table
                // with copies.
                if (!Known && Time < _Scores[I - 1].Time) {
                    _Scores[I - 1].Time = Time;
                    _Scores[I - 1].Pseudo = Scores[Player - 1].Pseudo;
                }

                // Skip the separator
                Index++;

                // Increment player number
                Player++;
            }
            return Scores;

        }

        public void SubmitScore(int Score, string Pseudo)
        {
            _SendBuffer = ScoreRecord(BoardTime(Score), Pseudo);
            _SendSocket.SendStr(_SendBuffer);
        }

        /// <summary>
        /// The chrono's milliseconds as scores travel: the boards' M SS hh form times 10, since
        /// both boards divide by 10. 1:23:45 goes as 123450.
        /// </summary>
        internal static int BoardTime(int Score)
        {
            // Example: 83450 ms gives 1 * 10000 + 23 * 100 + 45 = 12345, then 123450. With
            // checked, results past Int32 throw OverflowException instead of wrapping.
            return checked((Score / 60000 * 10000 + Score / 1000 % 60 * 100 + Score / 10 % 100) * 10);
        }

        /// <summary>
        /// One record as ReceiveScores reads it: the time as 4 big-endian chars, a separator, the
        /// pseudo and '#'.
        /// </summary>
        internal static string ScoreRecord(int Time, string Pseudo)
        {
            // Each char holds one byte of Time, high byte first. The fifth char fills the position
            // that ReceiveScores skips with Index += 5.
            return new string(new char[] { (char)(Time >> 24 & 255), (char)(Time >> 16 & 255), (char)(Time >> 8 & 255), (char)(Time & 255), '#' }) + Pseudo + "#";
        }

        public virtual void Dispose()
        {
            // Once the flag is set, further calls do nothing.
            if (!Disposed_) {
                _SendSocket.Close();
                _SendSocket.Free();
                _SendSocket = null;
                _ReceiveSocket.Close();
                _ReceiveSocket.Free();
                _ReceiveSocket = null;
                Disposed_ = true;
            }
        }

        #region TObject Methods
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(MetaTNetScoresClient Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(MetaTNetScoresClient Self, [In()]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(MetaTNetScoresClient Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(MetaTNetScoresClient Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(MetaTNetScoresClient Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTNetScoresClient Self, [In()]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(MetaTNetScoresClient Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In()]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        #endregion

    }
}
