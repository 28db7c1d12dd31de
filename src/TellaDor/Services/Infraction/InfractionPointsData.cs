/*
 * Carries current security and efficiency point totals; it is the payload type of the infraction
 * service's points subscriptions.
 */
using System;

namespace TellaDor.Services.Infraction
{
    [Serializable]
    public class InfractionPointsData
    {
        private int currentSecurityPoints;
        private int currentEfficiencyPoints;
        /// <summary>
        /// Leaves both totals at 0.
        /// </summary>
        public InfractionPointsData(){}
        public InfractionPointsData(int currentSecurityPoints,int currentEfficiencyPoints)
        {
            this.currentSecurityPoints = currentSecurityPoints;
            this.currentEfficiencyPoints = currentEfficiencyPoints;
        }

        public override string ToString()
        {
            return string.Format("currentSecurityPoints: {0}, CurrentEfficiencyPoints: {1}",
                                 currentSecurityPoints, currentEfficiencyPoints);
        }
        /// <summary>
        /// Returns the Points.
        /// </summary>
        /// <returns>The Points.</returns>
        public int CurrentSecurityPoints { get{ return this.currentSecurityPoints; }}
        /// <summary>
        /// Security points are fixed at construction, while efficiency points can also be changed
        /// afterwards through this setter.
        /// </summary>
        public int CurrentEfficiencyPoints
        {
            get
            {
                return currentEfficiencyPoints;
            }
            set
            {
                currentEfficiencyPoints = value;
            }
        }
    }
}
