// Stand-in for PlayMaker's OwnerDefaultOption (stand-in, not the vendor's code).
namespace HutongGames.PlayMaker
{
    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }
}
