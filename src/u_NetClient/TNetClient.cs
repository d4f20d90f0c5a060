/*
 * Wraps three network sub-clients that all talk to one server address: a connect client for
 * joining and fetching the map and environment strings, a game client for exchanging positions,
 * and a scores client. The constructor builds the scores and connect clients, tries to connect at
 * once with the chosen vehicle, and then builds the game client. Connected keeps retrying that
 * attempt until it succeeds. Play sends the local position and angle, then receives, and score
 * submission attaches the stored pseudo. Dispose frees all three sub-clients and sets them to
 * null, so no other member may be used afterwards.
 */
using System;
using System.Reflection;
using Borland.Delphi;
using Microsoft;
using Microsoft.DirectX;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace u_NetClient
{
	[TUnitNameAttribute("u_NetClient")]
	public class TNetClient : IDisposable
	{
		protected internal bool Disposed_;
		internal u_NetConnectClient.TNetConnectClient _Connect;
		internal u_NetGameClient.TNetGameClient _Game;
		internal u_NetScoresClient.TNetScoresClient _Scores;
		internal bool _IsConnected;
		internal int _Vehicle;
		internal string _ServerIP;
		internal string _Pseudo;

		public TNetClient(string IP, int Vehicle, string Pseudo)
		{
			this._ServerIP = IP;
			this._Scores = new u_NetScoresClient.TNetScoresClient(this._ServerIP);
			this._Connect = new u_NetConnectClient.TNetConnectClient(this._ServerIP);
			this._IsConnected = false;
			this._Vehicle = Vehicle;
			// The connection is tried here with the vehicle number. A false result is not an
			// error, because Connected tries again later.
			this._IsConnected = this._Connect.Connect(this._Vehicle);
			this._Pseudo = Pseudo;

			this._Game = new u_NetGameClient.TNetGameClient(this._ServerIP);
		}

		public bool Connected()
		{
			// Connected retries only while not yet connected. After one success it returns true
			// without calling Connect again.
			if (!this._IsConnected)
			{
				this._IsConnected = this._Connect.Connect(this._Vehicle);
			}

			return this._IsConnected;
		}

		public string GetMap()
		{
			return this._Connect.GetMap();
		}

		public string GetEnv()
		{
			return this._Connect.GetEnv();
		}

		public void Play(Vector3 Position, Quaternion Angle)
		{
			// Send comes before receive, so each call pushes this frame's state and then reads
			// data back.
			this._Game.SendData(Position, Angle);
			this._Game.ReceiveData();
		}

		public u_NetTypes.TNetPlayer[] GetPlayers()
		{
			return this._Game.GetPlayers();
		}

		public void SubmitScore(int Score)
		{
			this._Scores.SubmitScore(Score, this._Pseudo);
		}

		public u_NetTypes.TNetScore[] GetNewScores()
		{
			u_NetTypes.TNetScore[] GetNewScores = new u_NetTypes.TNetScore[5];

			// Only the first five scores are kept. ReceiveScores must return at least five
			// entries, or Array.Copy throws ArgumentException.
			Array.Copy(this._Scores.ReceiveScores(), GetNewScores, 5);

			return GetNewScores;
		}

		public virtual void Dispose()
		{
			// Disposed_ makes a second call do nothing.
			if (!Disposed_)
			{
				this._Connect.Free();
				this._Game.Free();
				this._Scores.Free();

				this._Connect = null;
				this._Game = null;
				this._Scores = null;

				Disposed_ = true;
			}
		}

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
		public static string ClassName(TClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(TClass))]
		public static TClass ClassParent(TClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(TClass Self, System.Reflection.MemberInfo ACode)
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
