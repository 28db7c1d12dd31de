namespace NetClientEvents
{
    /// <summary>
    /// An infraction as a client reports it to the server.
    /// </summary>
    public class InfractionNetData
    {
        public int infractionId;
        public int categoryId;
        public string locution;
        public float time;
        public int points;
    }
}
