namespace TellaDor.Services.Orchestrator.Game
{
    /// <summary>
    /// The input actions the game reads by id: the two lane buttons, which turn a backhoe
    /// loader's front-facing seat to the left and to the right.
    /// </summary>
    public enum AcionEnum
    {
        LANEONE_P = 650,
        LANETWO_P = 651
    }
}
