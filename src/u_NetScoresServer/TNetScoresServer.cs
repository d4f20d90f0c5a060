using System;
using Borland.Delphi;
using OverByte.Ics;
using u_NetTypes;

namespace u_NetScoresServer
{

    //*************************************************************************
    //
    //   TNetScoresServer
    //   keeps the five best times of the game and shares them with the clients
    //
    //*************************************************************************
    [TUnitName("u_NetScoresServer")]
    public class TNetScoresServer
       : object, IDisposable
    {
        protected internal bool Disposed_ = false;

        internal TWSocket _ReceiveSocket = null;

        internal TWSocket[] _SendSockets = null;

        internal TNetScore[] _Scores = null;

        // The slots that entered the list since the last SendData; clients merge what they get
        // into their own table, so only these are sent.
        internal bool[] _New = new bool[5];

        public TNetScoresServer()
        {
            int i;

            _ReceiveSocket = new TWSocket(null);
            _ReceiveSocket.Addr = "0.0.0.0";
            // Scores use port 42693, apart from the join and game ports.
            _ReceiveSocket.Port = "42693";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();

            _SendSockets = new TWSocket[0];

            // An empty slot is an empty pseudo with the largest time, as on the clients.
            _Scores = new TNetScore[5];
            for (i = 0; i <= 4; i++)
            {
                _Scores[i].Pseudo = "";
                _Scores[i].Time = Int32.MaxValue;
            }
        }

        /// <summary>
        /// Opens a send socket to each client address not seen before, and sends it the list.
        /// </summary>
        public void UpdatePlayers(TNetPlayer[] Players)
        {
            int i, j;
            bool Found;

            for (j = 0; j <= (Players != null ? Players.Length : 0) - 1; j++)
            {
                Found = false;
                for (i = 0; i <= _SendSockets.Length - 1; i++)
                {
                    if (_SendSockets[i].Addr == Players[j].IP)
                    {
                        Found = true;
                        break;
                    }
                }

                if (Found == false)
                {
                    System.Array.Resize(ref _SendSockets, _SendSockets.Length + 1);
                    _SendSockets[_SendSockets.Length - 1] = new TWSocket(null);
                    _SendSockets[_SendSockets.Length - 1].Addr = Players[j].IP;
                    _SendSockets[_SendSockets.Length - 1].Port = "42693";
                    _SendSockets[_SendSockets.Length - 1].Proto = "udp";
                    _SendSockets[_SendSockets.Length - 1].Connect();
                    // A client that joins late gets the times already set.
                    if (_Records(false) != "")
                        _SendSockets[_SendSockets.Length - 1].SendStr(_Records(false));
                }
            }
        }

        /// <summary>
        /// Reads every score the clients sent; true when at least one entered the list.
        /// </summary>
        public bool ReceiveData()
        {
            bool result = false;
            string Buffer = _ReceiveSocket.ReceiveStr();

            while (Buffer != null && Buffer != "")
            {
                if (_AddRecords(Buffer))
                    result = true;
                Buffer = _ReceiveSocket.ReceiveStr();
            }
            return result;
        }

        /// <summary>
        /// Sends the new entries, best first, to every client.
        /// </summary>
        public void SendData()
        {
            int i, j;
            string Buffer = _Records(true);

            for (i = 0; i <= 4; i++)
                _New[i] = false;
            for (j = 0; j <= _SendSockets.Length - 1; j++)
                _SendSockets[j].SendStr(Buffer);
        }

        /// <summary>
        /// The filled slots, or only the new ones, best first, as TNetScoresClient reads them.
        /// </summary>
        internal string _Records(bool OnlyNew)
        {
            int i;
            string Buffer = "";

            for (i = 0; i <= 4; i++)
            {
                if (_Scores[i].Time != Int32.MaxValue && (_New[i] || !OnlyNew))
                    Buffer = Buffer + u_NetScoresClient.TNetScoresClient.ScoreRecord(_Scores[i].Time, _Scores[i].Pseudo);
            }
            return Buffer;
        }

        public TNetScore[] GetScores()
        {
            return (TNetScore[])_Scores.Clone();
        }

        /// <summary>
        /// The host's own time goes in as a client's would, and reaches the clients at once.
        /// </summary>
        public bool SubmitScore(int Score, string Pseudo)
        {
            bool result = _Insert(u_NetScoresClient.TNetScoresClient.BoardTime(Score), Pseudo);

            if (result)
                SendData();
            return result;
        }

        /// <summary>
        /// Reads records as TNetScoresClient.ReceiveScores does: 4 chars of big-endian time, a
        /// separator, the pseudo up to '#'.
        /// </summary>
        internal bool _AddRecords(string Buffer)
        {
            bool result = false;
            int Index = 0;
            int Stop, Time;

            while (Index + 5 <= Buffer.Length)
            {
                Time = (Buffer[Index] << 24) + (Buffer[Index + 1] << 16) + (Buffer[Index + 2] << 8) + Buffer[Index + 3];
                Stop = Buffer.IndexOf('#', Index + 5);
                if (Stop < 0)
                    Stop = Buffer.Length;
                if (_Insert(Time, Buffer.Substring(Index + 5, Stop - Index - 5)))
                    result = true;
                Index = Stop + 1;
            }
            return result;
        }

        /// <summary>
        /// Same rule as THighScoreMulti.AddScore: a time enters only if it beats the fifth, after
        /// any equal times, and the fifth drops out.
        /// </summary>
        internal bool _Insert(int Time, string Pseudo)
        {
            int position = 4;

            if (_Scores[position].Time <= Time)
                return false;
            while (position > 0 && _Scores[position - 1].Time > Time)
            {
                _Scores[position] = _Scores[position - 1];
                _New[position] = _New[position - 1];
                position--;
            }
            _Scores[position].Time = Time;
            _Scores[position].Pseudo = Pseudo;
            _New[position] = true;
            return true;
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                int i;

                for (i = 0; i <= _SendSockets.Length - 1; i++)
                {
                    _SendSockets[i].Close();
                    _SendSockets[i].Free();
                    _SendSockets[i] = null;
                }
                _SendSockets = new TWSocket[0];

                _ReceiveSocket.Close();
                _ReceiveSocket.Free();
                _ReceiveSocket = null;

                Disposed_ = true;
            }
        }

        public void Free()
        { TObjectHelper.Free(this);
        }
    }

}
