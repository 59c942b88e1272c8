// Stand-in for the internet reachability verifier plug-in: verified online on its first frame,
// unless the program was started offline (the host's --offline switch sets startOffline).
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status
	{
		Offline,
		PendingVerification,
		NetVerified
	}

	public static bool startOffline;

	public Status status = Status.PendingVerification;

	void Update()
	{
		if (status == Status.PendingVerification)
		{
			status = startOffline ? Status.Offline : Status.NetVerified;
			Debug.Log("[network] " + status);
		}
	}
}
