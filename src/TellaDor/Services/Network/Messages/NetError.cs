namespace TellaDor.Services
{
	/// <summary>
	/// Errors that a client reports to the server.
	/// </summary>
	public enum NetError
	{
		ENVIRONMENT,
		SPAWN,
		TRAFFIC,
		TRAFFIC_ENTITIES,
		BREAKDOWN,
		NETPHYSICS
	}
}
