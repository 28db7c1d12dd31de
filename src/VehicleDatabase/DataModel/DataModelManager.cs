using UnityEngine;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The vehicle database asset: the user vehicles the product offers.
    /// </summary>
    public class DataModelManager : ScriptableObject
    {
        public UserData userData = new UserData();
    }
}
