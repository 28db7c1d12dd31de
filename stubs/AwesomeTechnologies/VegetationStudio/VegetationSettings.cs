// Stand-in for Vegetation Studio's vegetation settings: the distances and densities a vegetation system draws with.
namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationSettings
    {
        public float PlantDistance = 75;
        public float AdditionalTreeMeshDistance = 300;
        public float AdditionalBillboardDistance = 20000;
        public float PlantDensity = 1;
        public float TreeDensity = 1;
        public float GrassDensity = 1;
    }
}
