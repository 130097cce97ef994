// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime): the one local player in a room, no server.
// RPCs reach the [PunRPC] methods on this client; offline mode is only a flag the scripts read.
using System;
using System.Linq;
using UnityEngine;

namespace Photon.Realtime
{
    public class Player
    {
        public string UserId;
    }

    public class AppSettings
    {
        public string AppIdChat;
    }
}

namespace Photon.Pun
{
    using Photon.Realtime;

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public enum RpcTarget { All }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public static class PhotonNetwork
    {
        public static bool OfflineMode;
        public static readonly Player LocalPlayer = new Player { UserId = Guid.NewGuid().ToString() };
        public static readonly ServerSettings PhotonServerSettings = new ServerSettings();

        /// <summary>Loads the prefab by name from Resources and copies it, owned by the local player.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
            go.GetComponent<PhotonView>().Owner = LocalPlayer;
            return go;
        }

        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
    }

    public class PhotonView : MonoBehaviour
    {
        public Player Owner;
        public bool IsMine => Owner == PhotonNetwork.LocalPlayer;

        /// <summary>Runs every [PunRPC] method of that name on this GameObject; the one client is in every target.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            var found = Scene.Methods(gameObject, methodName, parameters.Length).ToList();
            if (found.Count == 0 || found.Any(f => !Attribute.IsDefined(f.Item2, typeof(PunRPC))))
                throw new InvalidOperationException("RPC method '" + methodName + "' not found or not marked [PunRPC].");
            foreach (var (behaviour, method) in found) method.Invoke(behaviour, System.Reflection.BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun { }

    public static class PhotonViewExtensions
    {
        public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
    }
}

namespace Photon.Chat.UtilityScripts
{
    // Only a using names this namespace; an assembly shows a namespace to others only through a type in it.
    internal static class NamespaceMarker { }
}
