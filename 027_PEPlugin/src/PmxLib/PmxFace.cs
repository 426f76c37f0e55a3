namespace PmxLib
{
    /// <summary>
    /// A triangle of a material, by its three vertex objects.
    /// </summary>
    public class PmxFace
    {
        public PmxVertex V0;
        public PmxVertex V1;
        public PmxVertex V2;

        public PmxFace()
        {
        }

        internal PmxFace(PmxFace f)
        {
            V0 = f.V0;
            V1 = f.V1;
            V2 = f.V2;
        }
    }
}
