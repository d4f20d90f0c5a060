/*
 * Runs the hosting side of a networked session by driving three servers, for connections, game
 * state and scores, from one Play call per frame. Play checks connections, passing the stored map
 * and environment strings, and hands the client list to the game and scores servers only when that
 * check returns true. It then exchanges game data and calls SendData on the scores server whenever
 * that server's ReceiveData returns true. The host's vehicle and pseudo are fixed at construction.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using MetaTNetServer = Borland.Delphi.TClass;
using Borland.Delphi;
using OverByte.Ics;


namespace u_NetServer
{
    [TUnitName("u_NetServer")]
    public partial class TNetServer : IDisposable
    {
        protected internal bool Disposed_;
        internal u_NetConnectServer.TNetConnectServer _Connect;
        internal u_NetGameServer.TNetGameServer _Game;
        internal u_NetScoresServer.TNetScoresServer _Scores;
        /// <summary>
        /// Vehicle number sent with every game update from Play.
        /// </summary>
        internal int _Vehicle;
        internal string _Map;
        internal string _Env;
        internal string _Pseudo;

        public TNetServer(int Vehicle, string Map, string Env, string Pseudo)
            : base()
        {

            _Connect = new u_NetConnectServer.TNetConnectServer();
            _Game = new u_NetGameServer.TNetGameServer();
            _Scores = new u_NetScoresServer.TNetScoresServer();
            _Vehicle = Vehicle;
            _Map = Map;
            _Env = Env;
            _Pseudo = Pseudo;
        }

        /// <summary>
        /// Each call runs in a fixed order: connection check, client list update, game receive then
        /// game send, then scores. Returns true only when the scores server reported received data
        /// during this call.
        /// </summary>
        public bool Play(Microsoft.DirectX.Vector3 Position, Microsoft.DirectX.Quaternion Angle)
        {
            bool Scores = false;
            // Check new connections
            // Update informations with server
            if (_Connect.CheckConnections(_Map, _Env)) {
                // We update only if there are any changes
                _Game.UpdatePlayers(_Connect.GetClientList());
                _Scores.UpdatePlayers(_Connect.GetClientList());
            }
            // Receive data from other players
            _Game.ReceiveData();
            // Send our data to other players
            _Game.SendData(Position, Angle, _Vehicle);
            // Receive/Send Scores
            if (_Scores.ReceiveData()) {
                _Scores.SendData();
                Scores = true;
            }

            return Scores;
        }

        public u_NetTypes.TNetPlayer[] GetPlayers()
        {
            // Returns players
            return _Game.GetPlayers();
        }

        public u_NetTypes.TNetScore[] GetScores()
        {
            // Returns scores
            u_NetTypes.TNetScore[] Scores = new u_NetTypes.TNetScore[5];
            // The scores server must supply at least five entries, or Array.Copy throws. The
            // caller gets a new array, so replacing its slots does not change the server's table.
            Array.Copy(_Scores.GetScores(), Scores, 5);
            return Scores;
        }


        public bool SubmitScore(int Score)
        {
            // Submits under the pseudo given at construction and returns the scores server's
            // result.
            return _Scores.SubmitScore(Score, _Pseudo);
        }



        public virtual void Dispose()
        {
            if (!Disposed_) {
                // Free used objects
                _Connect.Free();
                _Game.Free();
                _Scores.Free();
                _Connect = null;
                _Game = null;
                _Scores = null;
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
        public static string ClassName(MetaTNetServer Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(MetaTNetServer Self, [In()]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(MetaTNetServer Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(MetaTNetServer Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(MetaTNetServer Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTNetServer Self, [In()]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(MetaTNetServer Self, System.Reflection.MemberInfo ACode)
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
