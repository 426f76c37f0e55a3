using System;
using PEPlugin.SDX;
using SlimDX.Direct3D9;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Adds simple shapes to a PMX model of plugins.
    /// </summary>
    internal class PXPrimitiveBuilder : IPXPrimitiveBuilder
    {
        /// <summary>
        /// The model the shapes are added to.
        /// </summary>
        public PXPmx Target { get; private set; }

        /// <summary>
        /// Direct3D device of the view; set by the main window before plugins are loaded.
        /// </summary>
        public static Device SDXDevice { get; set; }

        public PXPrimitiveBuilder(PXPmx pmx)
        {
            Target = pmx;
        }

        /// <summary>
        /// Adds a plate of uc by vc cells, 2*width by 2*height, centred on pos, to the given
        /// material. dir gives the plane: 0 XY (facing -Z), 1 ZX (facing +Y), 2 YZ (facing +X).
        /// With uv the texture coordinates run from 0 to 1 across the plate; a bone given binds
        /// every new vertex to it.
        /// </summary>
        public void AddPlane(int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone)
        {
            int us = uc + 1;
            int vs = vc + 1;
            var vtx = new IPXVertex[us * vs];

            int count = 0;
            for (int y = 0; y < vs; y++)
            {
                float py = height - height * 2 * y / vc;
                for (int x = 0; x < us; x++)
                {
                    // Columns run from -width to +width.
                    float px = -(width - width * 2 * x / uc);
                    IPXVertex v = new PXVertex();
                    switch (dir)
                    {
                        case 0:
                            v.Position = new V3(px, py, 0f);
                            v.Normal = new V3(0f, 0f, -1f);
                            break;
                        case 1:
                            v.Position = new V3(px, 0f, py);
                            v.Normal = new V3(0f, 1f, 0f);
                            break;
                        case 2:
                            v.Position = new V3(0f, py, px);
                            v.Normal = new V3(1f, 0f, 0f);
                            break;
                    }
                    v.Position = new V3(v.Position.X + pos.X, v.Position.Y + pos.Y, v.Position.Z + pos.Z);
                    if (uv)
                    {
                        v.UV = new V2(1f * x / uc, 1f * y / vc);
                    }
                    if (bone != null)
                    {
                        v.Bone1 = bone;
                        v.Weight1 = 1f;
                    }
                    Target.PXVertex.Add(v);
                    vtx[count++] = v;
                }
            }

            // Two triangles per cell, from its top-left point t.
            for (int y = 0; y < vc; y++)
            {
                for (int x = 0; x < uc; x++)
                {
                    int t = us * y + x;
                    var f1 = new PXFace();
                    f1.Vertex1 = vtx[t];
                    f1.Vertex2 = vtx[t + 1];
                    f1.Vertex3 = vtx[t + us];
                    Target.PXMaterial[material].Faces.Add(f1);
                    var f2 = new PXFace();
                    f2.Vertex1 = vtx[t + 1];
                    f2.Vertex2 = vtx[t + us + 1];
                    f2.Vertex3 = vtx[t + us];
                    Target.PXMaterial[material].Faces.Add(f2);
                }
            }
        }
    }
}
