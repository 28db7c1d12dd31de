namespace TellaDor
{
    /// <summary>
    /// The trainee logged in on this simulator; empty until a login sets it.
    /// </summary>
    public class Student : IStudent
    {
        public string ID { get; set; } = string.Empty;
        public string Name { get; set; }
        public int Age { get; set; }
        public int Gender { get; set; }
        public string CPF { get; set; }
        public string CIP { get; set; }
        public string ZIP { get; set; }
        public string Email { get; set; }
        public string Photo { get; set; }
        public UnityEngine.Texture2D PhotoTexture { get; set; }

        public void Reset()
        {
            ID = string.Empty;
            Name = CPF = CIP = ZIP = Email = Photo = null;
            Age = Gender = 0;
            PhotoTexture = null;
        }
    }
}
