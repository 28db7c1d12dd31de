namespace TellaDor
{
    /// <summary>
    /// The trainee logged in on this simulator; empty until a login sets it.
    /// </summary>
    public class Student : IStudent
    {
        public string ID { get; set; } = string.Empty;

        public void Reset()
        {
            ID = string.Empty;
        }
    }
}
