/// <summary>
/// Names the editor gives to the objects it creates.
/// </summary>
public static class NameTemplates
{
    public const string tm_string_halo = "halo";
}
