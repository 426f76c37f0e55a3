/*
 * Gives plugins read and write access to a view's display settings: render modes, colours and
 * light, point and normal markers, and flags for each part. The same interface serves the main,
 * sub and transform views.
 */
using System.Drawing;
using PEPlugin.Pmd;

namespace PEPlugin.View
{
    /// <summary>
    /// Display settings of a view: colours, sizes, light and which parts are drawn.
    /// </summary>
    public interface IPEViewSettingConnector : IPEBaseWindowConnector
    {
        int SelectedTabPage { get; set; }

        /// <summary>
        /// AAType, FillMode and ToonType take values of the View enums of the same names.
        /// </summary>
        AntiAliasingType AAType { get; set; }
        FillMode FillMode { get; set; }
        ToonType ToonType { get; set; }
        bool Edge { get; set; }
        float EdgeSize { get; set; }
        bool ColorBlending { get; set; }
        bool OnlyWeighting { get; set; }
        float ModelSize { get; set; }
        float Perspective { get; set; }

        /// <summary>
        /// Colours are System.Drawing.Color values, while the light direction is an IPEVector3.
        /// </summary>
        Color BackColor { get; set; }
        Color AmbientColor { get; set; }
        Color LightColor { get; set; }
        IPEVector3 LightDirection { get; set; }
        void InitializeLight();

        Color VertexPointColor { get; set; }
        Color SelectedVertexPointColor { get; set; }
        Color NonWeightingVertexColor { get; set; }
        float VertexPointSize { get; set; }
        float JointPointSize { get; set; }
        Color NormalColor { get; set; }
        Color SelectedNormalColor { get; set; }
        float NormalLength { get; set; }

        /// <summary>
        /// Each Visible_ flag turns one kind of marker or part on or off in the view.
        /// </summary>
        bool Visible_Vertex { get; set; }
        bool Visible_SelectedVertex { get; set; }
        bool Visible_UnvisibleVertex { get; set; }
        bool Visible_Normal { get; set; }
        bool Visible_SelectedNormal { get; set; }
        bool Visible_SelectedFace { get; set; }
        bool Visible_WeightMap { get; set; }
        bool Visible_Bone { get; set; }
        bool Visible_Body { get; set; }
        bool Visible_SolidBody { get; set; }
        bool Visible_Joint { get; set; }

        /// <summary>
        /// LoadViewSetting reports its outcome as a bool, while SaveViewSetting returns nothing.
        /// </summary>
        void InitializeViewSetting();
        bool LoadViewSetting(string path);
        void SaveViewSetting(string path);
    }
}
