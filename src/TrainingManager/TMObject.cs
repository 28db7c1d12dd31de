/*
 * Empty base class that TMAsset and TMLogSimAsset both derive from.
 */
namespace TrainingManager
{
    [System.Serializable]
    public class TMObject
    {
    }
}
