// Stand-in for the Photon PUN client's PhotonView: RPCs reach the [PunRPC] methods on this object when the
// target includes the one local client; not the real SDK. As in PUN, a call that includes this client runs
// here at once, except one routed through the server (AllViaServer) online, which arrives on the next frame.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!Sendable(methodName) || target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered
            || (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)) return;
        if ((target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer) && !PhotonNetwork.offlineMode)
            Engine.Later(() => { if (this) Execute(methodName, parameters); });
        else Execute(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (Sendable(methodName) && targetPlayer == PhotonNetwork.player) Execute(methodName, parameters);
    }

    static bool Sendable(string methodName)
    {
        if (PhotonNetwork.offlineMode || PhotonNetwork.inRoom) return true;
        Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is dropped.");
        return false;
    }

    void Execute(string methodName, object[] parameters)
    {
        object[] args = parameters ?? new object[0];
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true)) continue;
                ParameterInfo[] ps = method.GetParameters();
                object[] call = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)
                    ? args.Append(new PhotonMessageInfo(PhotonNetwork.player)).ToArray() : args;
                if (ps.Length != call.Length) continue;
                try { method.Invoke(behaviour, call); }
                catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                return;
            }
        Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + args.Length + " arguments.");
    }
}
