/*
 * Holds three boolean flags kept on an exercise, each true by default until changed.
 */
using System.Xml.Serialization;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace TrainingManager
{
    public class Options
    {
        public bool ShowGoalsAtStart { get; set; } = true;
        public bool ShowInfractionCounter { get; set; } = true;
        public bool ShowInfractionPopups { get; set; } = true;
    }
}
