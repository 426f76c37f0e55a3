using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Vme;

namespace PEPlugin.View
{
    /// <summary>
    /// The host's main model view: selections as index arrays, camera, redraw requests and the
    /// motion preview window.
    /// </summary>
    public interface IPEPMDViewConnector : IPESizableWindowConnector
    {
        int[] GetSelectedVertexIndices();
        void SetSelectedVertexIndices(int[] indices);
        int[] GetVertexIndices();
        void SetVertexIndices(int[] indices);
        int[] GetSelectedFaceIndices();
        void SetSelectedFaceIndices(int[] indices);
        int[] GetSelectedBoneIndices();
        void SetSelectedBoneIndices(int[] indices);
        int[] GetSelectedBodyIndices();
        void SetSelectedBodyIndices(int[] indices);
        int[] GetSelectedJointIndices();
        void SetSelectedJointIndices(int[] indices);

        int SelectedBodyIndex { get; set; }
        int SelectedJointIndex { get; set; }
        bool[] BodyVisible { get; }

        IPEVector3 CameraRotateCenter { get; set; }
        IPEVector3 CameraTarget { get; set; }

        void UpdateModel();
        void UpdateModelSize(float scale);
        void UpdateModelSize(float scale, bool edge);
        void UpdateModel_Vertex();
        void UpdateModel_Weight();
        void UpdateModel_Material(int index);
        void UpdateModel_Bone();
        void UpdateModel_Body();
        void UpdateModel_Joint();
        void UpdateView();

        /// <summary>
        /// Opens the motion preview window for the model; vmd may be null.
        /// </summary>
        void BootupVmdView(IPEPmd pmd, IPEVmd vmd);
        void BootupVmdView(IPXPmx pmx, IPEVmd vmd);
        /// <summary>
        /// Runs the frames begin..end of vme in the preview window.
        /// </summary>
        void SetVmeEvent(IPEVme vme, int begin, int end);
        bool ShowBoneVmdView { get; set; }
        void PlayVmdView();
    }
}
