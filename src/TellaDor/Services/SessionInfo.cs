/*
 * Holds a recorded session's five descriptive strings, fixed once constructed, plus an id and a
 * row index that callers set afterwards.
 */
namespace TellaDor.Services
{
    /// <summary>
    /// Who recorded a session, when, where and with which vehicle; "-" marks an unknown value.
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// Chains to the full constructor with the same placeholder for all five values; SessionId
        /// stays null and RowIndex zero until set.
        /// </summary>
        public SessionInfo() : this("-", "-", "-", "-", "-")
        {
        }

        public SessionInfo(string date, string hour, string studentName, string scenery, string vehicle)
        {
            Date = date;
            Hour = hour;
            StudentName = studentName;
            Scenery = scenery;
            Vehicle = vehicle;
        }

        public string SessionId { get; set; }
        public string Date { get; private set; }
        public string Hour { get; private set; }
        public string StudentName { get; private set; }
        public string Scenery { get; private set; }
        public string Vehicle { get; private set; }
        public int RowIndex { get; set; }
    }
}
