namespace RouteCreator
{
    /// <summary>
    /// A circuit line of the exercise editor; the exercise document keeps a list of them.
    /// </summary>
    public class CircuitLineController
    {
    }
}
