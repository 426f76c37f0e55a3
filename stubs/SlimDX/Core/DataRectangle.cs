// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
namespace SlimDX
{
    // A locked rectangle of a texture or surface: Data starts at its first pixel, rows follow
    // one another at the full row length of the surface.
    public class DataRectangle
    {
        internal DataRectangle(DataStream data, int pitch)
        {
            Data = data;
            Pitch = pitch;
        }

        public DataStream Data { get; private set; }

        public int Pitch { get; private set; }
    }
}
