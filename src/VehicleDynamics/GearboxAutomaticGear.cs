namespace VehicleDynamics
{
    /// <summary>
    /// Positions of the automatic gearbox selector; N_ is the neutral passed between R and D.
    /// </summary>
    public enum GearboxAutomaticGear
    {
        M,
        P,
        R,
        N,
        D,
        N_
    }
}
