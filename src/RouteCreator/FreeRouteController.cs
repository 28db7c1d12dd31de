namespace RouteCreator
{
    /// <summary>
    /// A free route of the exercise editor; the exercise document keeps a list of them.
    /// </summary>
    public class FreeRouteController
    {
    }
}
