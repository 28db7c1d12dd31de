namespace TellaDor.Configuration
{
    /// <summary>
    /// The keys of the product settings.
    /// </summary>
    public static class ConfigurationConstants
    {
        public const string Product_Has_ArmyEvents = "Product_Has_ArmyEvents";
        public const string Product_Has_BreathalyzerLevel = "Product_Has_BreathalyzerLevel";
        public const string Product_Has_TirednessLevel = "Product_Has_TirednessLevel";
    }
}
