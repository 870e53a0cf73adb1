// Stand-in for Unity's legacy networking (Network, MasterServer, HostData and their enums, namespace
// UnityEngine): a game server with no remote peer. Nothing is ever opened or called: starting a
// server or connecting answers an error, this machine is neither server nor client, and the master
// server lists no games.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError,
        CreateSocketOrThreadFailure,
        ConnectionFailed
    }

    public enum MasterServerEvent
    {
        RegistrationFailedGameName,
        RegistrationFailedGameType,
        RegistrationFailedNoServer,
        RegistrationSucceeded,
        HostListReceived
    }

    public class HostData
    {
        public string gameName;
        public string comment;
        public int connectedPlayers;
        public string guid;
    }

    public static class Network
    {
        public static string natFacilitatorIP;
        public static int natFacilitatorPort;

        public static bool isServer
        {
            get { return false; }
        }

        public static bool isClient
        {
            get { return false; }
        }

        public static bool HavePublicAddress()
        {
            return false;
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            Debug.Log("[Network] no game server here: server on port " + listenPort + " not started");
            return NetworkConnectionError.CreateSocketOrThreadFailure;
        }

        public static NetworkConnectionError Connect(string guid)
        {
            Debug.Log("[Network] no remote peer: cannot connect to " + guid);
            return NetworkConnectionError.ConnectionFailed;
        }

        public static void Disconnect()
        {
        }
    }

    public static class MasterServer
    {
        public static string ipAddress;
        public static int port;
        public static bool dedicatedServer;

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            Debug.Log("[MasterServer] no master server: game " + gameName + " not registered");
        }

        public static void RequestHostList(string gameTypeName)
        {
        }

        public static HostData[] PollHostList()
        {
            return new HostData[0];
        }
    }
}
