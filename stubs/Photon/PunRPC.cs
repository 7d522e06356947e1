// Stand-in for Photon PUN classic: the [PunRPC] mark on methods that PhotonView.RPC may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
