namespace TellaDor
{
    public interface IStudent
    {
        string ID { get; }
        string Name { get; }
        int Age { get; }
        int Gender { get; }
        string CPF { get; }
        string CIP { get; }
        string ZIP { get; }
        string Email { get; }
        /// <summary>
        /// The photo as Base64 image data.
        /// </summary>
        string Photo { get; }
        /// <summary>
        /// The decoded photo, cached by the first screen that shows it.
        /// </summary>
        UnityEngine.Texture2D PhotoTexture { get; set; }
        void Reset();
    }
}
