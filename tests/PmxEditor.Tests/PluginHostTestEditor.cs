/*
 * Stands in for the editor's main window and model view on the plugin path, so tests can run
 * plugins against one held PmxS. The PMX connector hands plugins a PXPmx built over a new PmxS
 * made from the held model. Update converts that PXPmx back to base lists and clones the chosen
 * parts, or single entries, into the held model. The PMD connector does the same through PEPmd.
 * The form and view connectors keep selections in the public Selected* arrays, record list
 * refreshes in UpdatedLists and count model and view refreshes, so a test can read afterwards what
 * a plugin asked for. Most other members are plain auto-properties or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using PEPlugin.View;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The main window's part of the plugin path, which cannot be built under Mono (WPF): it holds
    /// the editor model (a PmxS) and answers the PMX, PMD and form connectors the way the main
    /// window does (copy out with GetCurrentState, copy back with Update; undo is left out), and
    /// stands for the model view with its selection.
    /// </summary>
    internal class PluginHostTestEditor : IPXPmxConnector, IPEPmdConnector, IPEFormConnector, IPXPmxViewConnector
    {
        /// <summary>
        /// The one model that every connector reads and writes. The Update methods and the PMD
        /// state getters lock on it while they use it.
        /// </summary>
        private PmxS m_pmx;
        /// <summary>
        /// Set by LockUndo and cleared by UnlockUndo of both the PMX and PMD connectors, so a call
        /// on either one changes this same flag.
        /// </summary>
        private bool m_lockUndo;

        /// <summary>
        /// Every selection starts as an empty array rather than null, so a plugin that reads a
        /// selection before any is set gets zero indices.
        /// </summary>
        public PluginHostTestEditor(PmxS pmx)
        {
            m_pmx = pmx;
            UpdatedLists = new List<UpdateObject>();
            SelectedVertices = new int[0];
            SelectedFaces = new int[0];
            SelectedBones = new int[0];
            SelectedBodies = new int[0];
            SelectedJoints = new int[0];
            SelectedMaterials = new int[0];
            SelectedMorphs = new int[0];
        }

        /// <summary>
        /// The held model itself, which tests check after a plugin run.
        /// </summary>
        public PmxS Model { get { return m_pmx; } }

        // The view's selection.
        public int[] SelectedVertices { get; set; }
        public int[] SelectedFaces { get; set; }
        public int[] SelectedBones { get; set; }
        public int[] SelectedBodies { get; set; }
        public int[] SelectedJoints { get; set; }
        public int[] SelectedMaterials { get; set; }
        public int[] SelectedMorphs { get; set; }

        // What plugins asked the window and the view to refresh.
        public List<UpdateObject> UpdatedLists { get; private set; }
        /// <summary>
        /// ModelUpdates goes up by one on each UpdateModel call or UpdateModel_ variant of the view
        /// connector; ViewUpdates goes up on each UpdateView.
        /// </summary>
        public int ModelUpdates { get; private set; }
        public int ViewUpdates { get; private set; }

        #region IPXPmxConnector (main window, PMX)
        /// <summary>
        /// Plugins edit the PXPmx built here, and their edits reach the held model only when they
        /// pass it back to Update.
        /// </summary>
        IPXPmx IPXPmxConnector.GetCurrentState()
        {
            PmxS pmx = new PmxS(m_pmx, false);
            lock (pmx)
            {
                return new PXPmx(pmx);
            }
        }

        /// <summary>
        /// Both connectors read and write the held model's FilePath, so they share one path.
        /// </summary>
        string IPXPmxConnector.CurrentPath
        {
            get { return m_pmx.FilePath; }
            set { m_pmx.FilePath = value; }
        }

        /// <summary>
        /// PmxUpdateObject.All together with index -1 makes the three-argument overload replace
        /// every part as a whole list.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px)
        {
            ((IPXPmxConnector)this).Update(px, PmxUpdateObject.All, -1);
        }

        /// <summary>
        /// The single index is wrapped in an array, and -1 still means the whole list.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px, PmxUpdateObject obj, int index)
        {
            ((IPXPmxConnector)this).Update(px, obj, new int[] { index });
        }

        /// <summary>
        /// Only a PXPmx can be written back. Any other IPXPmx is ignored, and no error is raised.
        /// </summary>
        void IPXPmxConnector.Update(IPXPmx px, PmxUpdateObject obj, int[] indices)
        {
            var input = px as PXPmx;
            if (input == null)
                return;
            // The lock order is the held model first and then the input, the same order the PMD
            // Update uses.
            lock (m_pmx)
            lock (input)
            {
                // A null index array is treated as {-1}, the whole-list case.
                if (indices == null)
                    indices = new int[] { -1 };
                // ConvertToBase brings the plugin's state into the input's base lists (Header,
                // VertexList and so on), which the copies below then read.
                input.ConvertToBase(obj, indices, true);
                // Whole lists are replaced when the only index is -1 or when obj is All. For
                // example, UpdateEx sends All with index 0, and that still replaces whole lists.
                // With obj Bones and indices {2}, only entry 2 is replaced.
                bool listAll = (indices.Length == 1 && indices[0] == -1) || obj == PmxUpdateObject.All;
                // When obj is All, every part below is written; otherwise only the part that
                // matches obj is written.
                bool all = obj == PmxUpdateObject.All;

                if (all || obj == PmxUpdateObject.Header)
                    m_pmx.Header.FromHeader(input.Header);
                if (all || obj == PmxUpdateObject.ModelInfo)
                    m_pmx.ModelInfo.FromModelInfo(input.ModelInfo);
                if (all || obj == PmxUpdateObject.Vertices)
                    Copy(m_pmx.VertexList, input.VertexList, listAll, indices);
                if (all || obj == PmxUpdateObject.Materials)
                    Copy(m_pmx.MaterialList, input.MaterialList, listAll, indices);
                // Faces are always replaced as a whole list, whatever the indices say. The face
                // list is a flat run of vertex indices, three per face, so a face index does not
                // match a list position.
                if (all || obj == PmxUpdateObject.Faces)
                {
                    m_pmx.FaceList.Clear();
                    m_pmx.FaceList.AddRange(input.FaceList);
                }
                if (all || obj == PmxUpdateObject.Bones)
                {
                    Copy(m_pmx.BoneList, input.BoneList, listAll, indices);
                    // UpdateBoneIKKind runs on the held model after the bone copy. BuildModel
                    // calls it in the same way once its bones are in place.
                    m_pmx.UpdateBoneIKKind();
                }
                if (all || obj == PmxUpdateObject.Morphs)
                    Copy(m_pmx.MorphList, input.MorphList, listAll, indices);
                if (all || obj == PmxUpdateObject.Nodes)
                {
                    Copy(m_pmx.NodeList, input.NodeList, listAll, indices);
                    // UpdateSystemNode runs on the held model after the node list has been copied.
                    m_pmx.UpdateSystemNode();
                }
                if (all || obj == PmxUpdateObject.Bodies)
                    Copy(m_pmx.BodyList, input.BodyList, listAll, indices);
                if (all || obj == PmxUpdateObject.Joints)
                    Copy(m_pmx.JointList, input.JointList, listAll, indices);
                if (all || obj == PmxUpdateObject.SoftBodies)
                    Copy(m_pmx.SoftBodyList, input.SoftBodyList, listAll, indices);
            }
        }

        /// <summary>
        /// With listAll, dst is emptied and then refilled with a Clone of each src element, so its
        /// length follows src and the plugin's added or removed elements show up. Otherwise only
        /// dst[i] is replaced by a clone of src[i], once for each given i. The length stays the
        /// same, and an index outside either list throws ArgumentOutOfRangeException.
        /// </summary>
        static void Copy<T>(List<T> dst, List<T> src, bool listAll, int[] indices) where T : ICloneable
        {
            if (listAll)
            {
                dst.Clear();
                foreach (var x in src)
                    dst.Add((T)x.Clone());
            }
            else
            {
                foreach (int i in indices)
                    dst[i] = (T)src[i].Clone();
            }
        }

        void IPXPmxConnector.LockUndo() { m_lockUndo = true; }
        void IPXPmxConnector.UnlockUndo() { m_lockUndo = false; }
        #endregion

        #region IPEPmdConnector (main window, PMD)
        /// <summary>
        /// PMD-interface plugins get the held model wrapped in a PEPmd, built under the model's
        /// lock, and write it back through Update.
        /// </summary>
        IPEPmd IPEPmdConnector.GetCurrentState()
        {
            lock (m_pmx)
                return new PEPmd(m_pmx);
        }

        string IPEPmdConnector.CurrentPath
        {
            get { return m_pmx.FilePath; }
            set { m_pmx.FilePath = value; }
        }

        void IPEPmdConnector.Update(IPEPmd pe)
        {
            ((IPEPmdConnector)this).Update(pe, UpdateObject.All, -1);
        }

        void IPEPmdConnector.Update(IPEPmd pe, UpdateObject obj, int index)
        {
            ((IPEPmdConnector)this).Update(pe, obj, new int[] { index });
        }

        /// <summary>
        /// Only a PEPmd is accepted. The PEPmd writes itself into the held model through UpdatePmx,
        /// using the given kind and indices, while the model and then the input are locked.
        /// </summary>
        void IPEPmdConnector.Update(IPEPmd pe, UpdateObject obj, int[] indices)
        {
            if (!(pe is PEPmd))
                return;
            lock (m_pmx)
            lock (pe)
                (pe as PEPmd).UpdatePmx(m_pmx, obj, indices);
        }

        /// <summary>
        /// The extended PMD state is a PEXPmd wrapped around a new PEPmd of the held model.
        /// </summary>
        IPEXPmd IPEPmdConnector.GetCurrentStateEx()
        {
            lock (m_pmx)
                return new PEXPmd(new PEPmd(m_pmx));
        }

        /// <summary>
        /// The extended state is turned back into a base PMD and written with UpdateObject.All.
        /// </summary>
        void IPEPmdConnector.UpdateEx(IPEXPmd pex)
        {
            ((IPEPmdConnector)this).Update(pex.ConvertToBasePmd(), UpdateObject.All, 0);
        }

        void IPEPmdConnector.LockUndo() { m_lockUndo = true; }
        void IPEPmdConnector.UnlockUndo() { m_lockUndo = false; }
        #endregion

        #region IPEFormConnector (main window)
        /// <summary>
        /// Close and SaveMaterialName do nothing.
        /// </summary>
        void IPEFormConnector.Close() { }
        /// <summary>
        /// Both initialize calls reset the one PmxS, because the editor holds no separate PMD
        /// model.
        /// </summary>
        void IPEFormConnector.InitializePMD() { m_pmx.Initialize(); }
        void IPEFormConnector.InitializePMX() { m_pmx.Initialize(); }
        /// <summary>
        /// Either file kind is loaded through PmxS.FromFile, and success is reported. Nothing is
        /// caught here, so an exception from FromFile reaches the caller instead of a false result.
        /// </summary>
        bool IPEFormConnector.OpenPMDFile(string path) { m_pmx.FromFile(path); return true; }
        bool IPEFormConnector.OpenPMXFile(string path) { m_pmx.FromFile(path); return true; }
        /// <summary>
        /// Import and append requests are refused by returning false.
        /// </summary>
        bool IPEFormConnector.ImportXFile(string path) { return false; }
        bool IPEFormConnector.AppendPMDFile(string path) { return false; }
        bool IPEFormConnector.AppendXFile(string path) { return false; }
        /// <summary>
        /// Saving as PMD writes the result of PmxToPmd, and the held model stays PMX.
        /// </summary>
        void IPEFormConnector.SavePMDFile(string path) { PmxConvert.PmxToPmd(m_pmx).ToFile(path); }
        void IPEFormConnector.SaveMaterialName(string path) { }
        void IPEFormConnector.SavePMXFile(string path) { m_pmx.ToFile(path); }
        /// <summary>
        /// Each requested refresh is recorded in order, duplicates included. The first test looks
        /// here for UpdateObject.All.
        /// </summary>
        void IPEFormConnector.UpdateList(UpdateObject page) { UpdatedLists.Add(page); }

        int IPEFormConnector.VertexItemsCount { get { return m_pmx.VertexList.Count; } }
        /// <summary>
        /// FaceList holds three vertex indices per face, so six entries count as two faces. Integer
        /// division drops any leftover entries.
        /// </summary>
        int IPEFormConnector.FaceItemsCount { get { return m_pmx.FaceList.Count / 3; } }
        int IPEFormConnector.MaterialItemsCount { get { return m_pmx.MaterialList.Count; } }
        int IPEFormConnector.BoneItemsCount { get { return m_pmx.BoneList.Count; } }
        /// <summary>
        /// The IK, IK link, expression offset, frame and node element counts are fixed at 0.
        /// </summary>
        int IPEFormConnector.IKItemsCount { get { return 0; } }
        int IPEFormConnector.IKLinkItemsCount { get { return 0; } }
        /// <summary>
        /// The expression count and the morph count both give the morph list's length.
        /// </summary>
        int IPEFormConnector.ExpressionItemsCount { get { return m_pmx.MorphList.Count; } }
        int IPEFormConnector.ExpressionOffsetItemsCount { get { return 0; } }
        int IPEFormConnector.FrameExpressionItemsCount { get { return 0; } }
        int IPEFormConnector.FrameBoneItemsCount { get { return 0; } }
        int IPEFormConnector.FrameBone_BoneItemsCount { get { return 0; } }
        int IPEFormConnector.BodyItemsCount { get { return m_pmx.BodyList.Count; } }
        int IPEFormConnector.JointItemsCount { get { return m_pmx.JointList.Count; } }
        int IPEFormConnector.MorphItemsCount { get { return m_pmx.MorphList.Count; } }
        int IPEFormConnector.NodeItemsCount { get { return m_pmx.NodeList.Count; } }
        int IPEFormConnector.NodeElementItemsCount { get { return 0; } }

        /// <summary>
        /// The form's single-index selections are stored values of their own. Only the material
        /// indices share state with the Selected* arrays.
        /// </summary>
        int IPEFormConnector.SelectedTabPage { get; set; }
        int IPEFormConnector.SelectedVertexIndex { get; set; }
        int IPEFormConnector.SelectedFaceIndex { get; set; }
        int IPEFormConnector.SelectedMaterialIndex { get; set; }
        /// <summary>
        /// These read and write SelectedMaterials, so a plugin's choice here is what the test sees.
        /// </summary>
        int[] IPEFormConnector.GetSelectedMaterialIndices() { return SelectedMaterials; }
        void IPEFormConnector.SetSelectedMaterialIndices(int[] indices) { SelectedMaterials = indices; }
        int IPEFormConnector.SelectedBoneIndex { get; set; }
        int IPEFormConnector.SelectedIKIndex { get; set; }
        int IPEFormConnector.SelectedIKLinkIndex { get; set; }
        int IPEFormConnector.SelectedExpressionIndex { get; set; }
        int IPEFormConnector.SelectedExpressionOffsetIndex { get; set; }
        int IPEFormConnector.SelectedFrameExpressionIndex { get; set; }
        int IPEFormConnector.SelectedFrameBoneIndex { get; set; }
        int IPEFormConnector.SelectedFrameBone_BoneIndex { get; set; }
        int IPEFormConnector.SelectedBodyIndex { get; set; }
        int IPEFormConnector.SelectedJointIndex { get; set; }
        /// <summary>
        /// Undo and redo do nothing, and both counts stay at 0.
        /// </summary>
        void IPEFormConnector.Undo() { }
        int IPEFormConnector.UndoCount { get { return 0; } }
        void IPEFormConnector.Redo() { }
        int IPEFormConnector.RedoCount { get { return 0; } }
        Point IPEFormConnector.Location { get; set; }
        bool IPEFormConnector.TopMost { get; set; }
        bool IPEFormConnector.EnableFacePage { get; set; }
        /// <summary>
        /// Each colour table is an empty array.
        /// </summary>
        Color[] IPEFormConnector.GetBoneKindColors() { return new Color[0]; }
        Color[] IPEFormConnector.GetExpressionCategoryColors() { return new Color[0]; }
        Color[] IPEFormConnector.GetBodyModeColors() { return new Color[0]; }
        Color[] IPEFormConnector.GetBodyGroupColors() { return new Color[0]; }
        bool IPEFormConnector.EnableTexUpdateWatch { get; set; }
        bool IPEFormConnector.PmxFormActivate { get; set; }
        #endregion

        #region IPXPmxViewConnector (model view)
        /// <summary>
        /// The view's selections read and write the public Selected* arrays. A test sets, for
        /// example, ed.SelectedBones before a run, and the plugin sees that selection. Arrays
        /// passed in are stored as given.
        /// </summary>
        int[] IPEPMDViewConnector.GetSelectedVertexIndices() { return SelectedVertices; }
        void IPEPMDViewConnector.SetSelectedVertexIndices(int[] indices) { SelectedVertices = indices; }
        int[] IPEPMDViewConnector.GetVertexIndices() { return SelectedMaterials; }
        void IPEPMDViewConnector.SetVertexIndices(int[] indices) { SelectedMaterials = indices; }
        int[] IPEPMDViewConnector.GetSelectedFaceIndices() { return SelectedFaces; }
        void IPEPMDViewConnector.SetSelectedFaceIndices(int[] indices) { SelectedFaces = indices; }
        int[] IPEPMDViewConnector.GetSelectedBoneIndices() { return SelectedBones; }
        void IPEPMDViewConnector.SetSelectedBoneIndices(int[] indices) { SelectedBones = indices; }
        int[] IPEPMDViewConnector.GetSelectedBodyIndices() { return SelectedBodies; }
        void IPEPMDViewConnector.SetSelectedBodyIndices(int[] indices) { SelectedBodies = indices; }
        int[] IPEPMDViewConnector.GetSelectedJointIndices() { return SelectedJoints; }
        void IPEPMDViewConnector.SetSelectedJointIndices(int[] indices) { SelectedJoints = indices; }
        int IPEPMDViewConnector.SelectedBodyIndex { get; set; }
        int IPEPMDViewConnector.SelectedJointIndex { get; set; }
        /// <summary>
        /// Each read returns a new array of 16 false values, so writing into it has no effect on
        /// later reads.
        /// </summary>
        bool[] IPEPMDViewConnector.BodyVisible { get { return new bool[16]; } }
        IPEVector3 IPEPMDViewConnector.CameraRotateCenter { get; set; }
        IPEVector3 IPEPMDViewConnector.CameraTarget { get; set; }
        /// <summary>
        /// Each model refresh adds one to ModelUpdates. The two UpdateModelSize overloads are not
        /// counted.
        /// </summary>
        void IPEPMDViewConnector.UpdateModel() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModelSize(float scale) { }
        void IPEPMDViewConnector.UpdateModelSize(float scale, bool edge) { }
        void IPEPMDViewConnector.UpdateModel_Vertex() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModel_Weight() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModel_Material(int index) { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModel_Bone() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModel_Body() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateModel_Joint() { ModelUpdates++; }
        void IPEPMDViewConnector.UpdateView() { ViewUpdates++; }
        /// <summary>
        /// The motion-view calls do nothing.
        /// </summary>
        void IPEPMDViewConnector.BootupVmdView(IPEPmd pmd, IPEVmd vmd) { }
        void IPEPMDViewConnector.BootupVmdView(IPXPmx pmx, IPEVmd vmd) { }
        void IPEPMDViewConnector.SetVmeEvent(IPEVme vme, int begin, int end) { }
        bool IPEPMDViewConnector.ShowBoneVmdView { get; set; }
        void IPEPMDViewConnector.PlayVmdView() { }
        Size IPESizableWindowConnector.Size { get; set; }
        FormWindowState IPESizableWindowConnector.WindowState { get; set; }
        Point IPEBaseWindowConnector.Location { get; set; }
        bool IPEBaseWindowConnector.Visible { get; set; }
        /// <summary>
        /// Focus always reports success.
        /// </summary>
        bool IPEBaseWindowConnector.Focus() { return true; }
        /// <summary>
        /// Each read gives a new default V3.
        /// </summary>
        V3 IPXPmxViewConnector.CameraPosition { get { return new V3(); } }
        void IPXPmxViewConnector.SetCameraView(V3 target, V3 position, V3 up) { }
        #endregion
    }
}
