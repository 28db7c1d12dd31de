namespace RouteCreator
{
    /// <summary>
    /// A route as its edit panel sees it: its name, how many entities run it and how often, their
    /// speed and how the route repeats; it can be edited or deleted.
    /// </summary>
    public interface IRouteEditor
    {
        string Name { get; set; }
        int LoopType { get; set; }
        int Amount { get; set; }
        float Frecuency { get; set; }
        float Speed { get; set; }
        void Edit();
        void Delete();
    }
}
