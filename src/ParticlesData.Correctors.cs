public partial class ParticlesData
{
    /// <summary>
    /// An array of TransformDataCompressor position correctors for the particles data.
    /// </summary>
    public TransformDataCompressor.PositionTransformDataCorrector[] positionCorrector;
}
