using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PRIREREN.RuleManagers;
using UnityEngine;
using Xunit;

/// <summary>
/// The multiplayer lobby: it reads the master config from the URL of the setting, lists the bot game,
/// and joining that game sets up a fight against the bot, marked running until its end.
/// </summary>
[Collection("Engine")]
public class MultiplayerTests
{
	[Fact]
	public void LobbyListsTheBotGameAndJoiningItSetsUpAFightAgainstTheBot()
	{
		// The master config served by this test on this machine, as stubs/UnityNetworking's.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		new Thread(() =>
		{
			try
			{
				HttpListenerContext request = server.GetContext();
				byte[] config = Encoding.ASCII.GetBytes("127.0.0.1:23466\n127.0.0.1:50005\n");
				request.Response.OutputStream.Write(config, 0, config.Length);
				request.Response.Close();
			}
			catch (Exception) { /* closed before the lobby asked */ }
		}).Start();
		Environment.SetEnvironmentVariable("PRIREREN_MASTER_CONFIG", url + "PRIRERENMasterServer3.txt");
		try
		{
			EngineHost.Reset();
			new GameObject("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer));
			new GameObject("GeneralSkin", typeof(GeneralSkin));
			new GameObject("MenuMultiManager").AddComponent<MenuMultiManager>()._skin = new GUISkin();
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.Equal(MultiPlayer.State.None, MultiPlayer.Instance.CurrentState);
			Assert.Contains("Marcellus (1)", GUIRecorder.Texts);

			GUIRecorder.Click(0);
			EngineHost.Frame();
			EngineHost.Frame();
			Assert.True(MultiPlayer.Instance.PlayVSBot);
			FightingRuleManager fight = Assert.IsType<FightingRuleManager>(GameSingleton.Instance.PuzzleRuleManager);
			Assert.False(fight.AttackerIsCPU);
			Assert.True(fight.DefenderIsCPU);
			Assert.Equal("HUB", Application.loadedLevelName);
			Assert.Equal("PuzzleGame", HUBTransition.Instance.Destination);
			Assert.True(MultiPlayer.Instance.IsRunning);

			// The fight's end shuts the session down (the config is no longer served): the game is over.
			server.Close();
			MultiPlayer.Instance.Disconnect();
			EngineHost.Frame();
			Assert.False(MultiPlayer.Instance.IsRunning);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PRIREREN_MASTER_CONFIG", null);
			server.Close();
			MultiPlayer.Instance.Disconnect();
			EngineHost.Reset();
		}
	}
}
