// Stand-in for PlayMaker's UIHint: the editor hints the code names (stand-in, not the vendor's code).
namespace HutongGames.PlayMaker
{
    public enum UIHint
    {
        Variable,
        FsmBool,
        FsmEnum
    }
}
