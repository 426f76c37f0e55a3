/*
 * Defines a serializable bag of viewer display settings and a label that opens its context menu on
 * a left click. The settings class only holds values: visibility flags, sizes, camera and light
 * parameters, and colors as packed ARGB ints. Defaults come from the field initializers, some of
 * them taken from DrawVertexEffect and CameraParameter constants.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;
using SDXLib;

using PEPlugin.Pmx;

using VmdViewLib;


namespace PmxViewForm
{
    /// <summary>
    /// Serializable lets formatter-based serializers store every public field; a newly constructed
    /// instance starts from the initializers below.
    /// </summary>
    [Serializable]
    public class ViewSettingData
    {
        public bool ShowVertex;
        public bool ShowBoneUV;
        public bool ShowFaceS;
        public bool ShowNormal;
        public bool ShowNormalS;
        public bool ShowBody;
        public bool ShowSolidBody;
        public bool ShowJoint;
        public bool WeightMapEnable;
        public bool WeightMapVertex;
        public bool FrontVertex;
        public bool PerseOff;
        public bool BackShowGridAxis;
        public bool SelfShadow;
        public int MaterialType;
        public bool WirePlus;
        public int UVAObject;

        /// <summary>
        /// Colors are kept as packed ARGB ints, the form Color.ToArgb returns and Color.FromArgb
        /// accepts.
        /// </summary>
        public int BackColor = -1;
        public int AmbientColor = -1;
        public int LightColor = -8421505;
        public float LightDirX = -0.5f;
        public float LightDirY = -1f;
        public float LightDirZ = 0.5f;
        public bool ShowBone = true;
        public bool ShowVertexS = true;

        /// <summary>
        /// These defaults copy the current DrawVertexEffect colors through ToArgb when an instance
        /// is created.
        /// </summary>
        public int WeightMapOutColor = DrawVertexEffect.DefaultWeightColorNone.ToArgb();
        public int WeightMapColorHigh = DrawVertexEffect.DefaultWeightColorHigh.ToArgb();
        public int WeightMapColorLow = DrawVertexEffect.DefaultWeightColorLow.ToArgb();

        public bool FrontVertexOnFace = true;

        public float ViewSize = 1;
        /// <summary>
        /// The default vertical field of view is in degrees, taken from CameraParameter.
        /// </summary>
        public float ViewY = CameraParameter.DefaultFieldOfViewY_Degree;
        public float ZNear = 1;
        /// <summary>
        /// 100*1000 gives a far plane of 100000.
        /// </summary>
        public float ZFar = 100*1000;
        public bool PerseChangeZFar = true;

        public bool ShowAxis = true;
        public float GridSize = 5;
        public bool FloorShadow = true;
        /// <summary>
        /// The default is the Direct3D9 four-sample multisample mode.
        /// </summary>
        public MultisampleType MultiSamples = MultisampleType.FourSamples;

        public int ShowState = 1;
        public bool UVTex = true;
        public bool UVAWFix1 = true;

        public float PointSize = 3f;
        public int PointColor = DrawVertexEffect.DefaultVertexColor.ToArgb();
        public int PointSColor = DrawVertexEffect.DefaultSelectedVertexColor.ToArgb();

        public int FaceSColor = -335597006;

        public float NormalLength = DrawVertexEffect.DefaultNormalLength;
        public int NormalColor = DrawVertexEffect.DefaultNormalColor.ToArgb();
        public int NormalSColor = DrawVertexEffect.DefaultSelectedNormalColor.ToArgb();

        public int BodyColor = -5374161;
        public int Body2Color = -29696;
        public int Body3Color = -256;
        public int BodySColor = -65536;
        public float BodyAxisSize = 2.0f;

        public int JointSColor = -5111553;
        public float JointSize = 0.3f;

        public int ToonMode = 1;
        public bool Sphere = true;
        public bool EdgeEnable = true;
        public float EdgeSize = 1.0f;
        public int EdgeColor = Color.Black.ToArgb();
        public int WireColor = -15132378;
    }


    class LContextLabel : Label
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The base call runs first, so any attached MouseDown handlers still fire before the
            // menu opens.
            base.OnMouseDown(e);
            // If no ContextMenuStrip is assigned, the exception is caught and ignored, so the
            // click then does nothing.
            try
            {
                // e.X and e.Y are relative to the label, so the menu opens at the click point.
                if (e.Button == MouseButtons.Left) { this.ContextMenuStrip.Show(this, e.X, e.Y); }
            }
            catch (Exception) { }
        }
    }
}
