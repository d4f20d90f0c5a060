/*
 * Exercises the game's UDP code over loopback through the TWSocket replacement: a peer link that
 * sends to itself, game-state packets passing from client to host and back, the score server's
 * ranking and the lists it sends, and the peer link opened at start-up. Socket reads do not block,
 * so tests poll with Await or pause briefly before reading.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.DirectX;
using OverByte.Ics;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        // Polls until the datagram is there: loopback delivery is quick but not instant.
        static T Await<T>(Func<T> read, Func<T, bool> arrived)
        {
            // After two seconds the last value read is returned as it is, so a datagram that never
            // comes fails the assertions that follow instead of hanging the test.
            Stopwatch clock = Stopwatch.StartNew();
            T value = read();
            while (!arrived(value) && clock.ElapsedMilliseconds < 2000)
                value = read();
            return value;
        }

        [Fact]
        public void TheJouerReseauLinkSendsACarStateAndReadsItBack()
        {
            // Sent to this machine, the link's own port receives what it sends.
            u_Networking.TNetwork link = new u_Networking.TNetwork("127.0.0.1", u_Networking.TNetwork.InitTag.Init);
            try
            {
                u_Networking.TDataToSend state = new u_Networking.TDataToSend();
                state.Position = new Vector3(-12.5f, 0f, 701.25f);
                state.Angle = Quaternion.RotationAxis(new Vector3(0, 1, 0), -2.0f);
                link.SendData(state);
                u_Networking.TDataToSend back = Await(link.ReceiveData, d => d.Position.X != 0);
                Assert.Equal(-12.5f, back.Position.X);
                Assert.Equal(701.25f, back.Position.Z);
                // Angles are compared to one decimal place only, so the quaternion need not come
                // back exactly.
                Assert.Equal(state.Angle.Y, back.Angle.Y, 1);
                Assert.Equal(state.Angle.W, back.Angle.W, 1);
            }
            finally
            {
                link.Free();
            }
        }

        [Fact]
        public void AGameStateCrossesClientServerAndClientEncodings()
        {
            Vector3 position = new Vector3(-640.25f, 3f, 17.5f);
            Quaternion angle = Quaternion.RotationAxis(new Vector3(0, 1, 0), 4.0f);
            u_NetGameClient.TNetGameClient client = new u_NetGameClient.TNetGameClient("127.0.0.1");
            byte[] sent = client.PrepareToSend(position, angle);
            client.Free();

            u_NetGameServer.TNetGameServer server = new u_NetGameServer.TNetGameServer();
            Vector3 atHost = new Vector3();
            Quaternion angleAtHost = new Quaternion();
            server.ParseReceived(sent, ref atHost, ref angleAtHost);
            // The host relays the parsed state with 5 and 2. The checks at the end find 5 as the
            // vehicle at the peer and 2 in byte 8.
            byte[] relayed = server.PrepareToSend(atHost, angleAtHost, 5, 2);
            // A state from an address that is no player's moves no one.
            server._Players = new[] { new u_NetTypes.TNetPlayer { IP = "10.77.0.9" } };
            TWSocket stranger = new TWSocket(null) { Addr = "127.0.0.1", Port = "42692", Proto = "udp" };
            stranger.Connect();
            stranger.Send(client.PrepareToSend(position, angle), 7);
            Thread.Sleep(100);
            server.ReceiveData();
            stranger.Free();
            server.Free();
            Assert.Equal(0f, server._Players[0].Position.X);

            client = new u_NetGameClient.TNetGameClient("127.0.0.1");
            Vector3 atPeer = new Vector3();
            Quaternion angleAtPeer = new Quaternion();
            int vehicle = 0;
            client.ParseReceived(relayed, ref atPeer, ref angleAtPeer, ref vehicle);
            client.Free();

            Assert.Equal(2, relayed[8]);
            Assert.Equal(5, vehicle);
            Assert.Equal(-640.25f, atPeer.X);
            Assert.Equal(17.5f, atPeer.Z);
            Assert.Equal(angle.Y, angleAtPeer.Y, 1);
            Assert.Equal(angle.W, angleAtPeer.W, 1);
        }

        [Fact]
        public void TheScoreServerKeepsTheFiveBestAndClientsReadWhatItSends()
        {
            u_NetScoresServer.TNetScoresServer server = new u_NetScoresServer.TNetScoresServer();
            TWSocket player = new TWSocket(null) { Addr = "127.0.0.1", Port = "42693", Proto = "udp" };
            player.Connect();
            string onJoin, afterwards;
            try
            {
                // Finish times in milliseconds, as clients submit them; the last is a tie, which
                // goes after the time it equals.
                int[] times = { 83450, 61000, 95000, 70000, 99000, 120000, 100000, 61000 };
                // Ranked by time, the five best are p1 and p7 (both 61000, the tie after p1), then
                // p3, p0 and p2. The host's 60990 later goes first and pushes p2 out.
                for (int i = 0; i < times.Length; i++)
                    player.SendStr(u_NetScoresClient.TNetScoresClient.ScoreRecord(u_NetScoresClient.TNetScoresClient.BoardTime(times[i]), "p" + i));
                // The first call that reports a change ends the wait. The call after the pause
                // takes in anything still waiting, so the false result below concerns the late
                // record alone.
                Assert.True(Await(server.ReceiveData, changed => changed));
                Thread.Sleep(100);
                server.ReceiveData();
                // Slower than the fifth: nothing changes.
                player.SendStr(u_NetScoresClient.TNetScoresClient.ScoreRecord(u_NetScoresClient.TNetScoresClient.BoardTime(130000), "late"));
                Thread.Sleep(100);
                Assert.False(server.ReceiveData());
                Assert.True(server.SubmitScore(60990, "host"));
                Assert.Equal(new[] { "host", "p1", "p7", "p3", "p0" }, server.GetScores().Select(s => s.Pseudo));
                // Server times read as minutes, seconds and milliseconds written one after
                // another. For example, 60990 ms is 1:00.990, so 100990, and 83450 ms gives
                // 123450.
                Assert.Equal(new[] { 100990, 101000, 101000, 110000, 123450 }, server.GetScores().Select(s => s.Time));

                // What the host sends its clients, here sent back to itself: the whole list to a
                // client that joins, then only what enters it.
                server.UpdatePlayers(new[] { new u_NetTypes.TNetPlayer { IP = "127.0.0.1" } });
                Assert.True(server.SubmitScore(45000, "host"));
                onJoin = Await(server._ReceiveSocket.ReceiveStr, s => s != "");
                afterwards = Await(server._ReceiveSocket.ReceiveStr, s => s != "");
            }
            finally
            {
                server.Free();
            }
            u_NetScoresClient.TNetScoresClient client = new u_NetScoresClient.TNetScoresClient("127.0.0.1");
            try
            {
                player.SendStr(onJoin);
                u_NetTypes.TNetScore[] read = Await(client.ReceiveScores, s => s[0].Pseudo != "");
                Assert.Equal(new[] { "host", "p1", "p7", "p3", "p0" }, read.Select(s => s.Pseudo));
                // Clients read minutes, seconds and hundredths: 1:00.990 becomes 10099 and
                // 1:23.450 becomes 12345.
                Assert.Equal(new[] { 10099, 10100, 10100, 11000, 12345 }, read.Select(s => s.Time));
                // The same list again adds nothing to the client's table.
                player.SendStr(onJoin);
                Await(client.ReceiveScores, s => s[0].Pseudo != "");
                // The names are sorted so the table's contents can be compared whatever their
                // order. There are still five names, with no duplicates from the repeated list.
                Assert.Equal(new[] { "host", "p0", "p1", "p3", "p7" }, client._Scores.Select(s => s.Pseudo).OrderBy(s => s));
                player.SendStr(afterwards);
                read = Await(client.ReceiveScores, s => s[0].Pseudo != "");
                // 0:45:00 on the boards.
                Assert.Equal(new[] { "host", "", "", "", "" }, read.Select(s => s.Pseudo));
                // The second message carries only the new entry, so the other four come back
                // empty.
                Assert.Equal(4500, read[0].Time);
            }
            finally
            {
                client.Free();
                player.Free();
            }
        }

        [Fact]
        public void JouerReseauAtStartOpensThePeerLink()
        {
            GameRun.InFreshFolder();
            System.IO.File.WriteAllText("Option.ini", System.IO.File.ReadAllText("Option.ini").Replace("JouerReseau=0", "JouerReseau=1"));
            u_Main.TMain main = GameRun.Play(m =>
            {
                TWSocket probe = new TWSocket(null) { Addr = "0.0.0.0", Port = "42666", Proto = "udp" };
                // Listen throws when the port is in use, so the failed bind shows the game holds
                // this port while its loop runs. The link is freed afterwards so the port can be
                // bound again.
                Assert.ThrowsAny<System.Net.Sockets.SocketException>(() => probe.Listen());
            });
            Assert.NotNull(main._VNetwork);
            main._VNetwork.Free();
        }
    }
}
