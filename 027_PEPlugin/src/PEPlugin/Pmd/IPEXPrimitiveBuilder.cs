using System.Drawing;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Adds primitive meshes to the model it was made for, with the given material index, at pos,
    /// bound to bone.
    /// </summary>
    public interface IPEXPrimitiveBuilder
    {
        /// <summary>
        /// uc and vc are segment counts; dir and uv control orientation and texture coordinates.
        /// </summary>
        void AddPlane(int material, IPEVector3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPEXBone bone);
        void AddBox(int material, IPEVector3 pos, float width, float height, float depth, IPEXBone bone);
        void AddSphere(int material, IPEVector3 pos, float r, int slices, int stacks, IPEXBone bone);
        void AddCylinder(int material, IPEVector3 pos, float r1, float r2, float length, int slices, int stacks, IPEXBone bone);
        void AddTorus(int material, IPEVector3 pos, float r1, float r2, int sides, int rings, IPEXBone bone);
        void AddText(int material, IPEVector3 pos, Font font, string text, float d, float ex, IPEXBone bone);
    }
}
