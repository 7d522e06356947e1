// Stand-in for Photon PUN classic: PhotonView, a networked object's id and owner; RPC calls the [PunRPC] methods of its scripts for the targets that include this client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField]
	int viewIdField;
	[SerializeField]
	int ownerIdField;

	/// <summary>
	/// This list is never read in this stub: Serialize calls every script on the object that has
	/// OnPhotonSerializeView, whereas PUN serialises only the observed components.
	/// </summary>
	public List<Component> ObservedComponents = new List<Component>();

	public int viewID
	{
		get { return viewIdField; }
		internal set { viewIdField = value; }
	}

	// The actor number of the owner; 0 for a scene object (owned by the master client).
	public int ownerId
	{
		get { return ownerIdField; }
		internal set { ownerIdField = value; }
	}

	public bool isOwnerActive
	{
		get { return ownerIdField != 0 && PhotonPlayer.Find(ownerIdField) != null; }
	}

	public PhotonPlayer owner
	{
		get { return PhotonPlayer.Find(ownerIdField); }
	}

	public bool isMine
	{
		get { return ownerIdField == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); }
	}

	void Awake()
	{
		if (viewIdField != 0)
			PhotonNetwork.RegisterView(this);
	}

	void OnDestroy()
	{
		PhotonNetwork.UnregisterView(this);
	}

	public static PhotonView Find(int viewID)
	{
		return PhotonNetwork.FindView(viewID);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!CanSend(methodName))
			return;
		// Whatever the target, SendToOther is called for every other player, whereas in PUN a
		// MasterClient target reaches the master client alone.
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered)
			Execute(methodName, parameters);
		foreach (PhotonPlayer other in PhotonNetwork.otherPlayers)
			PhotonNetwork.SendToOther(other, methodName, parameters);
		PhotonNetwork.SendRpc(this, methodName, parameters, 0, target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (!CanSend(methodName))
			return;
		if (targetPlayer == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" was sent to a null target player.");
			return;
		}
		if (targetPlayer == PhotonNetwork.player)
			Execute(methodName, parameters);
		else
		{
			PhotonNetwork.SendToOther(targetPlayer, methodName, parameters);
			PhotonNetwork.SendRpc(this, methodName, parameters, targetPlayer.ID, false);
		}
	}

	static bool CanSend(string methodName)
	{
		if (PhotonNetwork.connected)
			return true;
		Debug.LogError("Could not execute RPC " + methodName + ". Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
		return false;
	}

	// Calls the [PunRPC] method of that name on each script of this object whose parameters take the
	// arguments (a last PhotonMessageInfo parameter gets the message info).
	internal void Execute(string methodName, object[] parameters)
	{
		if (parameters == null)
			parameters = new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (script == null)
				continue;
			MethodInfo method;
			object[] args;
			if (!FindRpc(script.GetType(), methodName, parameters, out method, out args))
				continue;
			found = true;
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + parameters.Length + " argument(s).");
	}

	// Has the observed scripts (those of this object that have OnPhotonSerializeView) write or read their state; false if none has.
	internal bool Serialize(PhotonStream stream)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = script == null ? null : script.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				continue;
			found = true;
			try
			{
				method.Invoke(script, new object[] { stream, new PhotonMessageInfo(this) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
		return found;
	}

	bool FindRpc(Type type, string methodName, object[] parameters, out MethodInfo method, out object[] args)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true))
					continue;
				args = Arguments(m.GetParameters(), parameters);
				if (args != null)
				{
					method = m;
					return true;
				}
			}
		}
		method = null;
		args = null;
		return false;
	}

	object[] Arguments(ParameterInfo[] ps, object[] parameters)
	{
		int n = parameters.Length;
		bool withInfo = ps.Length == n + 1 && ps[n].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != n && !withInfo)
			return null;
		for (int i = 0; i < n; i++)
		{
			object value = parameters[i];
			Type p = ps[i].ParameterType;
			if (value == null ? p.IsValueType : !p.IsInstanceOfType(value))
				return null;
		}
		if (!withInfo)
			return parameters;
		object[] args = new object[n + 1];
		Array.Copy(parameters, args, n);
		args[n] = new PhotonMessageInfo(this);
		return args;
	}
}
