// Stand-in of the game engine (Unity): its networking, UNet in host mode, plainly. One process runs the
// server and its local client, so a [Command] or [ClientRpc] method is a plain call. NetworkManager.StartHost
// listens on TCP networkPort, StartClient connects over TCP; past the connect itself nothing is exchanged.
// Also Network.player (the legacy API), whose ipAddress is this machine, 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}

namespace UnityEngine.Networking.Types
{
    /// <summary>Id of a match on the engine's matchmaking service (unused here: no matchmaking).</summary>
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}

namespace UnityEngine.Networking
{
    /// <summary>Runs on the server; called from a client in the engine. In one process, a plain call.</summary>
    [AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
    /// <summary>Runs on every client; called by the server. In one process, a plain call.</summary>
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }
    /// <summary>A field the server syncs to the clients (through OnSerialize/OnDeserialize).</summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SyncVarAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>Identity of a networked object: its net id, and whether it is this side's player.</summary>
    public sealed class NetworkIdentity : MonoBehaviour
    {
        [NonSerialized] internal uint m_uNetId;
        [NonSerialized] internal bool m_bLocalPlayer, m_bStartedOnServer;

        public NetworkInstanceId netId { get { return new NetworkInstanceId(m_uNetId); } }
        public bool isLocalPlayer { get { return m_bLocalPlayer; } }

        // Scene objects are spawned on the server once their scene is loaded, before their Start.
        void OnLevelWasLoaded(int level) { if (NetworkServer.active && !m_bStartedOnServer) NetworkServer.SpawnObjects(); }

        internal void OnSpawn()
        {
            if (m_uNetId == 0) m_uNetId = NetworkServer.NextNetId();
            if (m_bStartedOnServer || !NetworkServer.active) return;
            m_bStartedOnServer = true;
            foreach (NetworkBehaviour nb in GetComponents<NetworkBehaviour>()) EngineHost.SendMessageTo(nb, "OnStartServer");
        }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        const float SendInterval = 0.1f;
        [NonSerialized] uint m_uDirtyBits;
        [NonSerialized] float m_fLastSend;

        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }
        /// <summary>This process runs the server (host mode: every object in it is on the server).</summary>
        public bool isServer { get { return NetworkServer.active; } }
        /// <summary>This process runs a connected client.</summary>
        public bool isClient { get { return NetworkClient.active; } }
        public bool isLocalPlayer { get { var id = identity; return id != null && id.m_bLocalPlayer; } }
        /// <summary>The server owns the objects it spawns; a client, its own player.</summary>
        public bool hasAuthority { get { return isServer || isLocalPlayer; } }
        public NetworkInstanceId netId { get { var id = identity; return new NetworkInstanceId(id == null ? 0 : id.m_uNetId); } }

        public uint syncVarDirtyBits { get { return m_uDirtyBits; } }
        public void SetDirtyBit(uint dirtyBit) { m_uDirtyBits |= dirtyBit; }
        /// <summary>Stores a new value in a synced field and marks its dirty bit, when the value changes.</summary>
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (value == null ? fieldValue == null : value.Equals(fieldValue)) return;
            fieldValue = value;
            SetDirtyBit(dirtyBit);
        }

        public virtual void OnStartServer() { }

        /// <summary>Writes the synced state: all of it when initialState, else the dirty part (by default an
        /// empty dirty mask). True when something was written.</summary>
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            if (!initialState) writer.WritePackedUInt32(0);
            return false;
        }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (!initialState) reader.ReadPackedUInt32();
        }

        // The server's sync: every send interval a dirty object is serialized for its observers (none
        // beyond this process) and its dirty bits are cleared.
        internal override void EngineUpdate(float dt)
        {
            if (m_uDirtyBits == 0 || !NetworkServer.active || Time.time - m_fLastSend < SendInterval) return;
            m_fLastSend = Time.time;
            try { OnSerialize(new NetworkWriter(), false); }
            catch (Exception e) { Debug.LogException(e); }
            m_uDirtyBits = 0;
        }
    }

    /// <summary>The server: its TCP listener, its connections and the objects it spawned.</summary>
    public static class NetworkServer
    {
        static TcpListener s_listener;
        static readonly List<TcpClient> s_connections = new List<TcpClient>();
        internal static readonly List<NetworkIdentity> s_spawned = new List<NetworkIdentity>();
        static uint s_uNextNetId = 1;

        static NetworkServer() { EngineHost.EngineReset += () => { Shutdown(); listenPort = 0; s_uNextNetId = 1; }; }

        public static bool active { get; private set; }
        /// <summary>The port the server listens (or last listened) on.</summary>
        public static int listenPort { get; private set; }

        internal static uint NextNetId() { return s_uNextNetId++; }

        internal static bool Listen(int port)
        {
            var listener = new TcpListener(IPAddress.Any, port);
            try { listener.Start(); }
            catch (SocketException e)
            {
                Debug.LogError("StartServer listen failed on port " + port + ": " + e.Message);
                return false;
            }
            s_listener = listener;
            listenPort = port;
            active = true;
            return true;
        }

        /// <summary>Accepts the clients waiting to connect.</summary>
        internal static void Update()
        {
            while (s_listener != null && s_listener.Pending()) s_connections.Add(s_listener.AcceptTcpClient());
        }

        internal static void Shutdown()
        {
            s_listener?.Stop();
            s_listener = null;
            foreach (TcpClient c in s_connections) c.Close();
            s_connections.Clear();
            active = false;
        }

        /// <summary>Spawns the active scene objects not spawned yet (OnStartServer).</summary>
        internal static void SpawnObjects()
        {
            foreach (NetworkIdentity id in Object.FindObjectsOfType<NetworkIdentity>()) id.OnSpawn();
        }

        /// <summary>Spawns an instantiated object on the server: it gets a net id and OnStartServer.</summary>
        public static void Spawn(GameObject obj)
        {
            if (!active) { Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server."); return; }
            if (obj == null) { Debug.LogError("SpawnObject object is null"); return; }
            var id = obj.GetComponent<NetworkIdentity>();
            if (id == null) { Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj); return; }
            if (!s_spawned.Contains(id)) s_spawned.Add(id);
            id.OnSpawn();
        }

        /// <summary>Destroys a networked object on the server and its clients.</summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null) { Debug.Log("NetworkServer DestroyObject is null"); return; }
            s_spawned.Remove(obj.GetComponent<NetworkIdentity>());
            Object.Destroy(obj);
        }

        /// <summary>What the client does when it stops: the spawned objects go.</summary>
        internal static void DestroySpawned()
        {
            foreach (NetworkIdentity id in s_spawned) if (id != null) Object.Destroy(id.gameObject);
            s_spawned.Clear();
        }
    }

    /// <summary>A client: the host's local one, or a TCP connection to a host.</summary>
    public class NetworkClient
    {
        static readonly List<NetworkClient> s_all = new List<NetworkClient>();
        internal TcpClient m_tcp;
        internal Task m_connect;

        static NetworkClient() { EngineHost.EngineReset += () => { foreach (var c in s_all.ToList()) c.Shutdown(); }; }
        internal NetworkClient() { s_all.Add(this); }

        /// <summary>A client of this process is connected.</summary>
        internal static bool active { get { return s_all.Any(c => c.isConnected); } }
        public bool isConnected { get; internal set; }

        internal void Connect(string address, int port)
        {
            m_tcp = new TcpClient();
            try { m_connect = m_tcp.ConnectAsync(address, port); }
            catch (Exception e) { m_connect = Task.FromException(e); }
            // The frame waits a moment for the connect, so that runs repeat whatever the machine's speed
            try { m_connect.Wait(1000); } catch (Exception) { }
        }

        /// <summary>The host closed the connection (it never sends anything, so readable means closed).</summary>
        internal bool HostClosed()
        {
            try { return m_tcp != null && m_tcp.Client.Poll(0, SelectMode.SelectRead) && m_tcp.Client.Available == 0; }
            catch (Exception) { return true; }
        }

        internal void Shutdown()
        {
            m_tcp?.Close();
            m_tcp = null;
            m_connect = null;
            isConnected = false;
            s_all.Remove(this);
        }
    }

    /// <summary>Starts and stops hosting or joining, changes to the online scene and spawns the local
    /// player after its load (at the player prefab's own position), and back to the offline scene when
    /// stopped. Kept across scene loads once started.</summary>
    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public string onlineScene = "";
        public string offlineScene = "";

        [NonSerialized] NetworkClient m_client;
        [NonSerialized] bool m_bSpawnAfterLoad;

        /// <summary>Starts the server and its local client; null when the port cannot be listened on.</summary>
        public NetworkClient StartHost()
        {
            DontDestroyOnLoad(gameObject);
            if (!NetworkServer.Listen(networkPort)) return null;
            Debug.Log("[net] hosting on port " + networkPort);
            m_client = new NetworkClient { isConnected = true };
            if (!ChangeToOnlineScene()) NetworkServer.SpawnObjects();
            return m_client;
        }

        /// <summary>Connects to networkAddress:networkPort; once connected, the online scene loads and the
        /// local player is spawned.</summary>
        public NetworkClient StartClient()
        {
            DontDestroyOnLoad(gameObject);
            m_client = new NetworkClient();
            m_client.Connect(networkAddress, networkPort);
            return m_client;
        }

        public void StopHost()
        {
            NetworkServer.Shutdown();
            StopClient();
        }

        public void StopClient()
        {
            if (m_client != null) m_client.Shutdown();
            m_client = null;
            m_bSpawnAfterLoad = false;
            NetworkServer.DestroySpawned();
            if (!string.IsNullOrEmpty(offlineScene) && offlineScene != LoadedSceneName()) SceneManager.LoadScene(offlineScene);
        }

        static string LoadedSceneName()
        {
            KeyValuePair<string, Action> scene;
            return EngineHost.s_scenes.TryGetValue(EngineHost.s_iLoadedScene, out scene) ? scene.Key : "";
        }

        bool ChangeToOnlineScene()
        {
            m_bSpawnAfterLoad = true;
            if (string.IsNullOrEmpty(onlineScene) || onlineScene == LoadedSceneName()) return false;
            SceneManager.LoadScene(onlineScene);
            return true;
        }

        void SpawnLocalPlayer()
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager."); return; }
            var player = Instantiate(playerPrefab);
            var id = player.GetComponent<NetworkIdentity>();
            if (id == null) { Debug.LogError("The PlayerPrefab does not have a NetworkIdentity."); return; }
            id.m_bLocalPlayer = true;
            NetworkServer.s_spawned.Add(id);
            id.OnSpawn();
        }

        internal override void EngineUpdate(float dt)
        {
            NetworkServer.Update();
            NetworkClient c = m_client;
            if (c != null && !c.isConnected && c.m_connect != null && c.m_connect.IsCompleted)
            {
                if (c.m_connect.Status == TaskStatus.RanToCompletion)
                {
                    c.isConnected = true;
                    Debug.Log("[net] connected to " + networkAddress + ":" + networkPort);
                    ChangeToOnlineScene();
                }
                else Debug.Log("[net] could not connect to " + networkAddress + ":" + networkPort);
                c.m_connect = null;
            }
            else if (c != null && c.isConnected && c.m_tcp != null && c.HostClosed())
            {
                Debug.Log("[net] disconnected from " + networkAddress + ":" + networkPort);
                StopClient();
                return;
            }
            if (m_bSpawnAfterLoad && EngineHost.s_iPendingScene < 0)
            {
                m_bSpawnAfterLoad = false;
                SpawnLocalPlayer();
            }
        }
    }

    /// <summary>Packs values into bytes as the engine does: little-endian, packed uints in its variable length.</summary>
    public class NetworkWriter
    {
        readonly List<byte> m_bytes = new List<byte>();

        public byte[] ToArray() { return m_bytes.ToArray(); }

        void WriteByte(byte b) { m_bytes.Add(b); }
        public void Write(uint value) { for (int i = 0; i < 4; i++) WriteByte((byte)(value >> (8 * i))); }
        public void Write(int value) { Write((uint)value); }
        public void Write(bool value) { WriteByte((byte)(value ? 1 : 0)); }
        public void Write(float value) { Write(BitConverter.ToUInt32(BitConverter.GetBytes(value), 0)); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        /// <summary>Its UTF-8 byte count as two bytes, then the bytes; null as "".</summary>
        public void Write(string value)
        {
            byte[] b = Encoding.UTF8.GetBytes(value ?? "");
            if (b.Length >= 32768) throw new IndexOutOfRangeException("Serialize(string) too long: " + b.Length);
            WriteByte((byte)b.Length); WriteByte((byte)(b.Length >> 8));
            m_bytes.AddRange(b);
        }

        /// <summary>1 byte up to 240, 2 up to 2287, 3 up to 67823, 4 up to 2^24-1, else 5.</summary>
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240) { WriteByte((byte)value); return; }
            if (value <= 2287) { WriteByte((byte)((value - 240) / 256 + 241)); WriteByte((byte)((value - 240) % 256)); return; }
            if (value <= 67823) { WriteByte(249); WriteByte((byte)((value - 2288) / 256)); WriteByte((byte)((value - 2288) % 256)); return; }
            if (value <= 16777215) { WriteByte(250); WriteByte((byte)value); WriteByte((byte)(value >> 8)); WriteByte((byte)(value >> 16)); return; }
            WriteByte(251); Write(value);
        }
    }

    /// <summary>Reads what a NetworkWriter packed, in the same order.</summary>
    public class NetworkReader
    {
        readonly byte[] m_bytes;
        int m_iPos;

        public NetworkReader(byte[] buffer) { m_bytes = buffer ?? new byte[0]; }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }

        byte ReadByte()
        {
            if (m_iPos >= m_bytes.Length) throw new IndexOutOfRangeException("ReadByte out of range: NetReader pos=" + m_iPos + " len=" + m_bytes.Length);
            return m_bytes[m_iPos++];
        }
        public uint ReadUInt32() { uint v = 0; for (int i = 0; i < 4; i++) v |= (uint)ReadByte() << (8 * i); return v; }
        public int ReadInt32() { return (int)ReadUInt32(); }
        public bool ReadBoolean() { return ReadByte() != 0; }
        public float ReadSingle() { return BitConverter.ToSingle(BitConverter.GetBytes(ReadUInt32()), 0); }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
        public Quaternion ReadQuaternion() { return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public string ReadString()
        {
            int n = ReadByte() | ReadByte() << 8;
            if (m_iPos + n > m_bytes.Length) throw new IndexOutOfRangeException("ReadString out of range: " + n);
            string s = Encoding.UTF8.GetString(m_bytes, m_iPos, n);
            m_iPos += n;
            return s;
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 < 241) return a0;
            byte a1 = ReadByte();
            if (a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + a1);
            byte a2 = ReadByte();
            if (a0 == 249) return (uint)(2288 + 256 * a1 + a2);
            byte a3 = ReadByte();
            if (a0 == 250) return a1 + ((uint)a2 << 8) + ((uint)a3 << 16);
            byte a4 = ReadByte();
            if (a0 == 251) return a1 + ((uint)a2 << 8) + ((uint)a3 << 16) + ((uint)a4 << 24);
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
        }
    }
}
