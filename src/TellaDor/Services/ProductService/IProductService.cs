namespace TellaDor.Services.ProductService
{
    /// <summary>
    /// The product the simulator runs as.
    /// </summary>
    public interface IProductService
    {
    }
}
