public class VehicleAroundEventsArg
{
}
