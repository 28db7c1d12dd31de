namespace TellaDor.Services.ProductService
{
    /// <summary>
    /// The product the simulator runs as.
    /// </summary>
    public class ProductService : IProductService
    {
    }
}
