// Stand-in for the vegetation package's shader controller contract: the package finds the
// controllers for its materials' shaders and lets them set the materials up.
namespace AwesomeTechnologies.Shaders
{
    public interface IShaderController
    {
    }
}
