public class DeformableSurfaceTraffic
{
}
