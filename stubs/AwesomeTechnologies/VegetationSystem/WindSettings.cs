// Stand-in for the vegetation package's wind settings, handed to the shader controllers.
namespace AwesomeTechnologies.VegetationSystem
{
    public class WindSettings
    {
    }
}
