/// <summary>
/// The error group reported to the crash log; groups without a name are reported by number.
/// </summary>
public enum GROUP_TAGS
{
}
