// Stand-in for the inspector property package's NotNull attribute (editor-only check; it does nothing at run time).
namespace PropertyModPackages
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class NotNullAttribute : System.Attribute
    {
    }
}
