/*
 * Reading either property stamps this Routes as the Owner of the routes it returns, so routes set
 * by assignment or deserialization get their back-reference on first read rather than on set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using RouteCreator;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The routes section of an exercise document: the user vehicle's route and the traffic routes.
    /// </summary>
    [System.Serializable]
    public class Routes : RouteCreator.Routes
    {
        [XmlElement("userVehicle")]
        public Route UserVehicle
        {
            get => Own(userVehicle);
            set => userVehicle = value;
        }

        [XmlArray("traffic"), XmlArrayItem("route")]
        public List<Route> TrafficRoutes
        {
            get
            {
                trafficRoutes.ForEach(route => Own(route));
                return trafficRoutes;
            }
            set => trafficRoutes = value;
        }

        public void Clear()
        {
            // The user vehicle route object is kept and only emptied of points, while the traffic
            // list is emptied outright.
            userVehicle.Points.Clear();
            trafficRoutes.Clear();
        }

        private Route Own(Route route)
        {
            route.Owner = this;
            return route;
        }
    }
}
