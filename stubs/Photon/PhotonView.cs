// Stand-in for Photon PUN classic (no server): PhotonView (ownership, RPCs by name, serialization), streams and Photon.MonoBehaviour
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public enum PhotonTargets { All }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : UnityEngine.MonoBehaviour {
	public int viewID;
	public int ownerId;   // the actor number of the player who instantiated it; 0 for a view placed in the scene
	internal object[] pending;

	// a scene view (or one whose owner is gone) belongs to the master client
	public PhotonPlayer owner => PhotonPlayer.Find(ownerId);
	public bool isMine => ownerId == PhotonNetwork.player.ID || owner == null && PhotonNetwork.isMasterClient;

	void Awake () => PhotonNetwork.Handler();

	// All runs here at once (the sender included) and goes to the others (PhotonRemote.Sent)
	public void RPC (string methodName, PhotonTargets target, params object[] parameters) {
		PhotonRemote.Sent.Add((this, methodName, parameters, target));
		Execute(methodName, parameters);
	}

	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static IEnumerable<MethodInfo> Methods (Type type, string name) {
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (var m in t.GetMethods(Flags)) if (m.Name == name) yield return m;
	}

	static void Call (object target, MethodInfo m, object[] args) {
		try { m.Invoke(target, args); } catch (Exception x) { Debug.LogException(x is TargetInvocationException t ? t.InnerException : x); }
	}

	// the [PunRPC] method of that name on each behaviour of this object
	internal void Execute (string name, object[] args) {
		args ??= new object[0];
		bool found = false;
		foreach (var b in GetComponents<UnityEngine.MonoBehaviour>()) {
			foreach (var m in Methods(b.GetType(), name)) {
				if (!m.IsDefined(typeof(PunRPC)) || m.GetParameters().Length != args.Length) continue;
				found = true;
				Call(b, m, args);
				break;
			}
		}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + name + "\" marked with the [PunRPC] attribute that takes " + args.Length + " parameters.");
	}

	// one serialize tick: written when mine, read when another player's update waits
	internal void Serialize () {
		bool mine = isMine;
		if (!mine && pending == null) return;
		var stream = new PhotonStream(mine, pending);
		pending = null;
		foreach (var c in GetComponents<Component>()) {
			var m = c == null ? null : Methods(c.GetType(), "OnPhotonSerializeView").FirstOrDefault(x => x.GetParameters().Length == 2);
			if (m != null) Call(c, m, new object[] { stream, new PhotonMessageInfo() });
		}
	}
}

public class PhotonStream {
	internal readonly List<object> data;
	int next;
	public bool isWriting { get; }
	public bool isReading => !isWriting;

	internal PhotonStream (bool write, object[] incoming) { isWriting = write; data = new List<object>(incoming ?? new object[0]); }

	public void SendNext (object obj) {
		if (isWriting) data.Add(obj);
		else Debug.LogError("Error: you cannot write/send to a stream that is in reading mode");
	}

	public object ReceiveNext () {
		if (isReading) return data[next++];
		Debug.LogError("Error: you cannot read this stream that you are writing!");
		return null;
	}
}

public struct PhotonMessageInfo { }
