namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// One value per terrain sample, stored row by row (index z * width + x).
    /// </summary>
    public class SampleData<T>
    {
        public T[] Data { get; }
        public int Width { get; }

        public SampleData(int width, int depth)
        {
            Width = width;
            Data = new T[width * depth];
        }

        public T this[int x, int z]
        {
            get => Data[z * Width + x];
            set => Data[z * Width + x] = value;
        }
    }
}
