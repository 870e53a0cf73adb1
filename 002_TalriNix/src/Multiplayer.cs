using UnityEngine;

using System;
using System.Net;
using System.IO;
using PRIREREN;

/// <summary>
/// Multiplayer logic wrapper around Unity's networking.
/// </summary>
public class MultiPlayer {
    /// <summary>
    /// The state of a multiplayer session
    /// </summary>
    public enum State
    {
        None,
        ServerInitializing,
        ClientConnecting,
        ServerAdvertizing,
        InLobby,
        Loading,
        InGame,
        GameOver,
        Error,
        MasterError
    }

    /// <summary>
    /// Milliseconds, as HttpWebRequest.Timeout expects them.
    /// </summary>
    const int _timeoutForRequest = 5000;

    /// <summary>
    /// Maximum players in a PvE game
    /// </summary>
    const int _maxPlayersWhithBot = 5;

    State _state;
    string _errorMessage;

    bool _hasClient;
    bool _testRetreat;
    bool _validRetreat;
    bool _stopGame;

    bool _playVSBot;

    bool _isRunning;
    bool _wasClient;
    bool _wasServer;

    /// <summary>
    /// By default we declare the game on the server
    /// </summary>
    bool _advertize = true;

    /// <summary>
    /// Fake host entry that ListGames appends. ConnectClient checks for its "BOT" comment to start
    /// a PvE game. Init fills it in only after the config has been read.
    /// </summary>
    readonly HostData _bot = new HostData();

    /// <summary>
    /// name of the PRIREREN game
    /// </summary>
    const string GAME_TYPE_NAME = "PRIREREN";

    MultiPlayer()
    {
    }

    private static MultiPlayer _instance = null;

    /// <summary>
    /// Get a copy of the singleton instance
    /// </summary>
    public static MultiPlayer Instance
    {
        // Created on first access; every caller shares this one object.
        get { return _instance ?? (_instance = new MultiPlayer()); }
    }

    /// <summary>
    /// Gets or sets current state
    /// </summary>
    public State CurrentState
    {
        get { return _state; }
        set
        {
            _state = value;
        }
    }

    /// <summary>
    /// Is the player sharing the game on the server
    /// </summary>
    public bool Advertize
    {
        get
        {
            return _advertize;
        }
    }

    /// <summary>
    /// Gets the error message, if any
    /// </summary>
    public string ErrorMessage
    {
        get { return _errorMessage; }
    }

    /// <summary>
    /// Get a list of games from the Master Server
    /// </summary>
    public HostData[] ListGames
    {
        get
        {
            var lg = MasterServer.PollHostList();
            // The bot entry is added only while fewer than _maxPlayersWhithBot hosts are listed. 3
            // hosts give an array of 4 with the bot last; 5 or more give only the hosts.
            HostData[] hds = new HostData[lg.Length + (lg.Length < _maxPlayersWhithBot ? 1 : 0)];
            int i = 0;
            for (; i < lg.Length; ++i) hds[i] = lg[i];
            if (i < _maxPlayersWhithBot) hds[i] = _bot;
            
            return hds;
        }
    }

    /// <summary>
    /// Has someone joined the server?
    /// </summary>
    public bool HasClient
    {
        get { return _hasClient; }
        set { _hasClient = value; }
    }

    /// <summary>
    /// Is the player negociating a retreat?
    /// </summary>
    public bool TestRetreat
    {
        get { return _testRetreat; }
        set { _testRetreat = value; }
    }

    /// <summary>
    /// Is the current retreat valid?
    /// </summary>
    public bool ValidRetreat
    {
        get { return _validRetreat; }
        set { _validRetreat = value; }
    }

    /// <summary>
    /// Did someone quits the game?
    /// </summary>
    public bool StopGame
    {
        get { return _stopGame; }
        set { _stopGame = value; }
    }


    public bool PlayVSBot
    {
        get { return _playVSBot; }
        set { _playVSBot = value; }
    }

    public bool IsRunning
    {
        get { return _isRunning; }
        set { _isRunning = value; }
    }

    public bool WasClient
    {
        get { return _wasClient; }
    }

    public bool WasServer
    {
        get { return _wasServer; }
    }

    /// <summary>
    /// Initializing the object, which includes contacting the master server
    /// </summary>
    public void Init()
    {
        // All session flags are reset before the config request, so they are cleared even when the
        // request fails.
        CurrentState = State.None;
        _testRetreat = false;
        _hasClient = false;
        _advertize = true;
        _validRetreat = false;
        _playVSBot = false;
        _wasServer = false;
        _wasClient = false;

        try
        {
            // Any running server or client session is closed before the master server is
            // reconfigured.
            Network.Disconnect();
            // The environment variable PRIREREN_MASTER_CONFIG, when set, names the config's URL instead.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(Environment.GetEnvironmentVariable("PRIREREN_MASTER_CONFIG") ?? "http://www.masterconfig.example/PRIRERENMasterServer3.txt");
            // A timeout, an HTTP failure, a missing line or a bad port all end in the catch and
            // leave the state MasterError.
            httpWebRequest.Timeout = _timeoutForRequest;
            var response = (HttpWebResponse)httpWebRequest.GetResponse();
            var stream = response.GetResponseStream();

            var reader = new StreamReader(stream);

            // Point to master server
            string txt = reader.ReadLine();
            // The first line is "host" or "host:port" for the master server, with 23466 when no
            // port is given.
            string[] p = txt.Split(':');
            MasterServer.dedicatedServer = false;
            MasterServer.ipAddress = p[0];
            MasterServer.port = p.Length > 1 ? int.Parse(p[1]) : 23466;


            txt = reader.ReadLine();
            // The second line has the same form for the NAT facilitator, defaulting to port 50005.
            p = txt.Split(':');
            Network.natFacilitatorIP = p[0];
            Network.natFacilitatorPort = p.Length > 1 ? int.Parse(p[1]) : 50005;
            // Closed, so that a later Init finds a free connection to the host.
            response.Close();

            // Reached only after both lines parse, so a failed Init leaves the bot entry as it
            // was.
            _bot.comment = "BOT_b0t0";
            _bot.connectedPlayers = 1;
            _bot.gameName = "Marcellus";
        }
        catch (Exception)
        {
            CurrentState = State.MasterError;
        }
    }

    /// <summary>
    /// Disconnect from the current game.
    /// </summary>
    public void Disconnect()
    {
        // Cleared so a PvE session does not carry over into the next connection.
        _playVSBot = false;
        Network.Disconnect();
    }

    /// <summary>
    /// Ask the master server for a list of games
    /// </summary>
    public void Refresh()
    {
        MasterServer.RequestHostList(GAME_TYPE_NAME);
    }

    /// <summary>
    /// Connect to the local multiplayer game as server
    /// </summary>
    public void ConnectServer()
    {
        CurrentState = State.ServerInitializing;

        // NAT punch-through is used only when the machine has no public address.
        bool useNat = !Network.HavePublicAddress();
        // One incoming connection, a single opponent, on port 23672.
        Network.InitializeServer(1, 23672, useNat);

        _wasClient = false;
        _wasServer = true;
    }

    /// <summary>
    /// Connect to a multiplayer game as client
    /// </summary>
    /// <param name="game"></param>
    public void ConnectClient(HostData game)
    {
        // A "BOT" host such as the entry from ListGames starts a local game against the bot. No
        // connection is made, the state is kept, and neither the client nor the server flag is
        // set.
        if (game.comment.Substring(0, 3) == "BOT")
        {
            _playVSBot = true;
            _wasClient = false;
            _wasServer = false;
        }
        else
        {
            CurrentState = State.ClientConnecting;
            Network.Connect(game.guid);
            _wasClient = true;
            _wasServer = false;
        }
    }

    /// <summary>
    /// Callback when something happens on the Master server.
    /// </summary>
    public void OnMasterServerEvent(MasterServerEvent e)
    {
        switch (e)
        {
            case MasterServerEvent.RegistrationFailedGameName:
                _errorMessage = e.GetType().Name;
                CurrentState = State.Error;
                break;

            case MasterServerEvent.RegistrationFailedGameType:
                _errorMessage = e.GetType().Name;
                CurrentState = State.Error;
                break;

            case MasterServerEvent.RegistrationFailedNoServer:
                _errorMessage = e.GetType().Name;
                CurrentState = State.Error;
                break;

            case MasterServerEvent.RegistrationSucceeded:
                // Success moves to the lobby only when CreateGame started the registration;
                // otherwise the state is kept.
                if (CurrentState == State.ServerAdvertizing)
                {
                    CurrentState = State.InLobby;
                }
                break;

            case MasterServerEvent.HostListReceived:
                break;
        }
    }

    /// <summary>
    /// Create a new multiplayer game with a profile name
    /// </summary>
    /// <param name="comment"></param>
    public void CreateGame(string comment)
    {
        // Registered under "NetworkDebug" when no profile is selected.
        string profileName = SaveManager.Instance.GetProfileName() ?? "NetworkDebug";
        MasterServer.RegisterHost(GAME_TYPE_NAME, profileName, comment);
        // The answer arrives through OnMasterServerEvent, which turns this state into InLobby on
        // success.
        CurrentState = State.ServerAdvertizing;
    }


    /// <summary>
    /// Reset the values concerning the server & client registration
    /// </summary>
    public void ResetServerClientRegistrations()
    {
        _wasServer = false;
        _wasClient = false;
    }

}
