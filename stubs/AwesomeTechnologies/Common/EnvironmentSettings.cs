// Stand-in for the vegetation package's environment settings: the global snow amount.
namespace AwesomeTechnologies.Common
{
    public class EnvironmentSettings
    {
        public float SnowAmount;
    }
}
