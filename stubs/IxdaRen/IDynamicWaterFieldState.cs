// Stand-in for the dynamic water package's water level query interface.
namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterFieldState
    {
    }
}
