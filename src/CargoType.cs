/// <summary>
/// Material carried as cargo.
/// </summary>
public enum CargoType
{
    SAND,
    ROCK
}
