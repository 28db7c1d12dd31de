using System.Collections.Generic;
using System.Xml.Serialization;

namespace RouteCreator
{
    /// <summary>
    /// The routes of an exercise as the route creator and the exercise's route step read them: the
    /// user vehicle's route, which every exercise has, and the traffic routes. Its XML type name
    /// is set apart from the exercise document's routes, which derive from it.
    /// </summary>
    [XmlType("RouteCreatorRoutes")]
    public class Routes
    {
        [XmlIgnore]
        public Route userVehicle = new Route { Name = "UserRoute" };

        protected List<Route> trafficRoutes = new List<Route>();

        public bool HasTrafficRoutes => trafficRoutes.Count > 0;

        public IList<Route> GetTrafficRoutes()
        {
            return trafficRoutes;
        }
    }
}
