// Stand-in for Photon PUN (the Photon multiplayer client, with its ExitGames.Client.Photon library): an offline
// client that never connects, so it is always Disconnected and never in a room, and its RPCs reach no one.
namespace Photon
{
	// H_profile imports Photon and ExitGames.Client.Photon and uses nothing from them; another assembly
	// sees a namespace only through a type declared in it.
	static class Imported
	{
	}
}

namespace ExitGames.Client.Photon
{
	static class Imported
	{
	}
}

public enum ConnectionState
{
	Disconnected,
	Connected
}

public enum PhotonTargets
{
	Others
}

// A client that is never in a room reaches no one: PUN only logs the call.
public class PhotonView : UnityEngine.Component
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		UnityEngine.Debug.Log("PhotonView.RPC " + methodName + " not sent: not in a room");
	}
}

public static class PhotonNetwork
{
	public static ConnectionState connectionState
	{
		get { return ConnectionState.Disconnected; }
	}

	public static bool inRoom
	{
		get { return false; }
	}
}
