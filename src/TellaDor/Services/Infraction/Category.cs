namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Whether a driving fault counts against safety or against efficiency.
    /// </summary>
    public enum Category
    {
        Security,
        Efficiency
    }
}
