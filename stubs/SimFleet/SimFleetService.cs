// Stand-in for the fleet (SimFleet) licence service: its licence server is not reachable, so it hands out no
// AGX licence ("false" is the code's word for none).
namespace TellaDor.Services.Simfleet
{
    public class SimFleetService : ISimFleetService
    {
        public string AGXLicense => "false";
    }
}
