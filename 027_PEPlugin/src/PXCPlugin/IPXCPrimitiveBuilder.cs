/*
 * Adds primitive shapes to an IPXPmx model: plane, box, sphere, cylinder, torus and text, each
 * placed at a V3 position with a material index and an IPXBone passed last. Sizes and radii are
 * floats, counts such as slices, stacks, sides and rings are ints, and text uses a System.Drawing
 * Font.
 */
using PEPlugin.Pmx;
using PEPlugin.SDX;
using System.Drawing;

namespace PXCPlugin
{
	public interface IPXCPrimitiveBuilder
	{
		void AddPlane(IPXPmx pmx, int material, V3 pos,
			float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone);
		void AddBox(IPXPmx pmx, int material, V3 pos,
			float width, float height, float depth, IPXBone bone);
		void AddSphere(IPXPmx pmx, int material, V3 pos,
			float r, int slices, int stacks, IPXBone bone);
		void AddCylinder(IPXPmx pmx, int material, V3 pos,
			float r1, float r2, float length, int slices, int stacks, IPXBone bone);
		void AddTorus(IPXPmx pmx, int material, V3 pos,
			float r1, float r2, int sides, int rings, IPXBone bone);
		void AddText(IPXPmx pmx, int material, V3 pos,
			Font font, string text, float d, float ex, IPXBone bone);
	}
}
