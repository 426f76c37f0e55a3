/*
 * Declares the contract for a model object shown in the plugin's UI. It covers release, display
 * switches such as visibility, lighting, depth and draw mode, the world matrix, per-bone and morph
 * settings, readback of transformed vertices and bones, material and bitmap texture updates, and
 * event listeners tied to a connector.
 */
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;

namespace PXCPlugin.UIModel
{
    using Event;

    public interface IPXUIModel
    {
        void Release();
        void SetAutoRelease(IPXCPlugin plugin);

        string Name { get; }
        bool Visible { get; set; }
        int DrawMode { get; set; }
        bool Light { get; set; }
        bool Depth { get; set; }
        bool TopMost { get; set; }
        bool FixedDrawScale { get; set; }

        void SetBillboard(int type);

        void SetWorld(PEPlugin.SDX.M m);
        PEPlugin.SDX.M GetWorld();
        /// <summary>
        /// Sets scale, rotation and translation of one bone in a single call, while the next three
        /// methods each set one of them.
        /// </summary>
        void SetBone(int bx, PEPlugin.SDX.V3 scale, PEPlugin.SDX.Q rotate, PEPlugin.SDX.V3 translate);
        void SetBoneScale(int bx, PEPlugin.SDX.V3 scale);
        void SetBoneRotate(int bx, PEPlugin.SDX.Q rotate);
        void SetBoneTranslate(int bx, PEPlugin.SDX.V3 translate);
        void ResetBone();
        void SetMorph(int mx, float val);
        void ResetMorph();
        void UpdateTransform();

        PEPlugin.SDX.V3 GetTransformedVertexPosition(int vx);
        PEPlugin.SDX.V3 GetTransformedVertexNormal(int vx);
        PEPlugin.SDX.V3 GetTransformedBonePosition(int bx);
        PEPlugin.SDX.M GetTransformedBoneMatrix(int bx);

        void UpdateMaterialColor(int mx, int type, PEPlugin.SDX.V4 col);
        void UpdateMaterialEdge(int mx, bool edge, float size);
        void UpdateMaterialFlags(int mx, int type, bool flag);
        /// <summary>
        /// When the caller omits mipmap, it is 1.
        /// </summary>
        void SetBitmapTexture(int mx, System.Drawing.Bitmap bmp, int mipmap = 1);
        void UpdateBitmapTexture(int mx, System.Drawing.Bitmap bmp);

        /// <summary>
        /// Because materials is a params array, callers may pass any number of material indices,
        /// including none.
        /// </summary>
        IPXUIModelEventListener CreateEventListener(IPXEventConnector c, params int[] materials);
        void ReleaseEventListener(IPXUIModelEventListener listener);
    }
}
