/*
 * Connects the editor form to the plugin interfaces for PMX data, PMD data and the form itself. A
 * plugin reads the model as a wrapper built from m_pmx, edits it, and passes it back through
 * Update. Update locks both models, records an undo entry unless undo is locked, and then copies
 * the named section, or only the listed indices, into m_pmx. The form connector forwards file,
 * list-refresh, selection, undo and window requests to the form's own methods and controls. The
 * EnableTexUpdate property sets up a texture-file watcher that reloads changed textures and
 * redraws the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;

using IPmd = PEPlugin.Pmd;
using IPmx = PEPlugin.Pmx;

namespace PmxEditor
{
    partial class PmxForm : IPmx.IPXPmxConnector, IPmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region PmxForm:Pmx Plugin

        #region PmxForm:Pmx Plugin [IPmx]
        /// <summary>
        /// Writes a plugin's edited PMX model back into m_pmx, one section or all of them, after
        /// recording undo. Example: obj Bones with indices {3,5} records a group of two Bone undo
        /// entries, replaces BoneList[3] and BoneList[5] with clones, then calls UpdateBoneIKKind.
        /// </summary>
        void IPmx.IPXPmxConnector.Update(IPmx.IPXPmx px, IPmx.PmxUpdateObject obj, int[] indices)
        {
            // Only the concrete PXPmx carries the data copied below, so any other IPXPmx
            // implementation is ignored and nothing happens.
            var Input = px as IPmx.PXPmx;
            if(Input == null)
                return;

            // Locks m_pmx before the input; the PMD Update takes its locks in the same order.
            lock(m_pmx)
            lock(Input)
            {
                // A null index list is treated as {-1}, the marker for the whole list.
                if(indices == null)
                    indices = new int[] { -1 };

                // ConvertToBase receives the same array reference, and indices_back is used for
                // every later step, both the undo indices and the copy loops.
                var indices_back = indices;

                Input.ConvertToBase(obj, indices, true);

                // listAll is true for the single marker {-1}, or whenever obj is All. With All, an
                // index list such as {2} is ignored and every list is replaced in full.
                bool listAll = false;
                if(indices_back.Length == 1 && indices_back[0] == -1)
                    listAll = true;

                if(obj == IPmx.PmxUpdateObject.All)
                    listAll = true;

                #region アンドゥ用バッファ作成部分
                // While a plugin holds LockUndo, no undo entry is recorded for its updates. The
                // model data is still copied.
                if(!m_lockUndo)
                {
                    // Builds either one whole-list buffer (tlist, index -1) or a group holding one
                    // single-item buffer (t) for each given index. It reads listAll from the
                    // enclosing method.
                    Func<LegacyUndoType,LegacyUndoType,int[],LegacyUndoBuffer> UndoFunc = delegate(LegacyUndoType tlist,LegacyUndoType t,int[] undoIx)
                    {
                        LegacyUndoBuffer UndoBuf = null;
                        if(listAll)
                            UndoBuf = UndoManager.ConvertUndoBuffer(tlist,-1,true);
                        else
                        {
                            List<LegacyUndoBuffer> buflist = new List<LegacyUndoBuffer>(undoIx.Length);
                            for(int i=0; i<undoIx.Length; i++)
                                buflist.Add(UndoManager.ConvertUndoBuffer(t,undoIx[i],true));
                            UndoBuf = UndoManager.CreateGroupBuffer(buflist.ToArray());
                        }
                        return UndoBuf;
                    };

                    // Undo buffers are built here, before any list of m_pmx is replaced below.
                    if(obj == IPmx.PmxUpdateObject.All)
                        UndoManager.SetUndo(LegacyUndoType.All, -1);
                    else
                    {
                        LegacyUndoBuffer UndoBuf = null;

                        // Header and ModelInfo always use index 0. Faces always take a whole-list
                        // buffer, because the face copy below ignores indices. A kind with no case
                        // leaves UndoBuf null, so SetUndo is skipped.
                        switch(obj)
                        {
                        case IPmx.PmxUpdateObject.Header:
                            UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.Header,0,true);
                            break;
                        case IPmx.PmxUpdateObject.ModelInfo:
                            UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.ModelInfo,0,true);
                            break;
                        case IPmx.PmxUpdateObject.Vertices:
                            // Vertices use the dedicated CreateVertexsBuffer for partial updates
                            // rather than the grouping delegate.
                            if(listAll)
                                UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.VertexList,-1,true);
                            else
                                UndoBuf = UndoManager.CreateVertexsBuffer(indices_back,true);
                            break;
                        case IPmx.PmxUpdateObject.Materials:
                            UndoBuf = UndoFunc(LegacyUndoType.MaterialList,LegacyUndoType.Material,indices_back);
                            break;
                        case IPmx.PmxUpdateObject.Faces:
                            UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.FaceList,-1,true);
                            break;
                        case IPmx.PmxUpdateObject.Bones:
                            UndoBuf = UndoFunc(LegacyUndoType.BoneList,LegacyUndoType.Bone,indices_back);
                            break;
                        case IPmx.PmxUpdateObject.Morphs:
                            UndoBuf = UndoFunc(LegacyUndoType.MorphList,LegacyUndoType.Morph,indices_back);
                            break;
                        case IPmx.PmxUpdateObject.Nodes:
                            UndoBuf = UndoFunc(LegacyUndoType.NodeList,LegacyUndoType.Node,indices_back);
                            break;
                        case IPmx.PmxUpdateObject.Bodies:
                            UndoBuf = UndoFunc(LegacyUndoType.BodyList,LegacyUndoType.Body,indices_back);
                            break;
                        case IPmx.PmxUpdateObject.Joints:
                            UndoBuf = UndoFunc(LegacyUndoType.JointList,LegacyUndoType.Joint,indices_back);
                            break;
                        }

                        // Only a non-null buffer is pushed. With All, the SetUndo call above has
                        // already recorded the whole model.
                        if(UndoBuf != null)
                            UndoManager.SetUndo(UndoBuf);
                    }
                }
                #endregion

                // Each section below is copied only when obj is All or names that section.
                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Header)
                   m_pmx.Header.FromHeader(Input.Header);

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.ModelInfo)
                    m_pmx.ModelInfo.FromModelInfo(Input.ModelInfo);

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Vertices)
                {
                    // A whole-list copy can change the item count. A partial copy only overwrites
                    // existing slots, so each index must be valid in both lists or the List
                    // indexer throws ArgumentOutOfRangeException.
                    if(listAll)
                    {
                        m_pmx.VertexList.Clear();
                        // Presizing to the source count avoids repeated growth while the clones
                        // are added.
                        m_pmx.VertexList.Capacity = Input.VertexList.Count;
                        for(int i=0; i<Input.VertexList.Count; i++)
                            m_pmx.VertexList.Add(Input.VertexList[i].Clone());
                    }
                    else
                    {
                        // Each listed index is cloned from the input into the same slot of m_pmx.
                        // Duplicate indices just copy the same item twice.
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.VertexList[indices_back[i]] = Input.VertexList[indices_back[i]].Clone();
                    }
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Materials)
                {
                    if(listAll)
                    {
                        m_pmx.MaterialList.Clear();
                        m_pmx.MaterialList.Capacity = Input.MaterialList.Count;
                        for(int i=0; i<Input.MaterialList.Count; i++)
                            m_pmx.MaterialList.Add(Input.MaterialList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.MaterialList[indices_back[i]] = Input.MaterialList[indices_back[i]].Clone();
                    }
                }

                // Faces are always replaced as a whole list, whatever indices say. The entries are
                // added as they are, without Clone.
                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Faces)
                {
                    m_pmx.FaceList.Clear();
                    m_pmx.FaceList.Capacity = Input.FaceList.Count;
                    for(int i=0; i<Input.FaceList.Count; i++)
                        m_pmx.FaceList.Add(Input.FaceList[i]);
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Bones)
                {
                    if(listAll)
                    {
                        m_pmx.BoneList.Clear();
                        m_pmx.BoneList.Capacity = Input.BoneList.Count;
                        for(int i=0; i<Input.BoneList.Count; i++)
                            m_pmx.BoneList.Add(Input.BoneList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.BoneList[indices_back[i]] = Input.BoneList[indices_back[i]].Clone();
                    }

                    // Runs after every bone copy, full or partial, so the model's IK-related bone
                    // data is recomputed from the new bones.
                    m_pmx.UpdateBoneIKKind();
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Morphs)
                {
                    if(listAll)
                    {
                        m_pmx.MorphList.Clear();
                        m_pmx.MorphList.Capacity = Input.MorphList.Count;
                        for(int i=0; i<Input.MorphList.Count; i++)
                            m_pmx.MorphList.Add(Input.MorphList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.MorphList[indices_back[i]] = Input.MorphList[indices_back[i]].Clone();
                    }
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Nodes)
                {
                    if(listAll)
                    {
                        m_pmx.NodeList.Clear();
                        m_pmx.NodeList.Capacity = Input.NodeList.Count;
                        for(int i=0; i<Input.NodeList.Count; i++)
                            m_pmx.NodeList.Add(Input.NodeList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.NodeList[indices_back[i]] = Input.NodeList[indices_back[i]].Clone();
                    }

                    // Runs after every node copy, full or partial, so the system nodes are
                    // refreshed from the new node list.
                    m_pmx.UpdateSystemNode();
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Bodies)
                {
                    if(listAll)
                    {
                        m_pmx.BodyList.Clear();
                        m_pmx.BodyList.Capacity = Input.BodyList.Count;
                        for(int i=0; i<Input.BodyList.Count; i++)
                            m_pmx.BodyList.Add(Input.BodyList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.BodyList[indices_back[i]] = Input.BodyList[indices_back[i]].Clone();
                    }
                }

                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.Joints)
                {
                    if(listAll)
                    {
                        m_pmx.JointList.Clear();
                        m_pmx.JointList.Capacity = Input.JointList.Count;
                        for(int i=0; i<Input.JointList.Count; i++)
                            m_pmx.JointList.Add(Input.JointList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.JointList[indices_back[i]] = Input.JointList[indices_back[i]].Clone();
                    }
                }
                // The undo switch above has no SoftBodies case, so a SoftBodies-only update
                // records no undo entry.
                if(obj == IPmx.PmxUpdateObject.All || obj == IPmx.PmxUpdateObject.SoftBodies)
                {
                    if(listAll)
                    {
                        m_pmx.SoftBodyList.Clear();
                        m_pmx.SoftBodyList.Capacity = Input.SoftBodyList.Count;
                        for(int i=0; i<Input.SoftBodyList.Count; i++)
                            m_pmx.SoftBodyList.Add(Input.SoftBodyList[i].Clone());
                    }
                    else
                    {
                        for(int i=0; i<indices_back.Length; i++)
                            m_pmx.SoftBodyList[indices_back[i]] = Input.SoftBodyList[indices_back[i]].Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag that makes both Update paths skip undo recording until UnlockUndo clears
        /// it. The flag is shared with the PMD connector's LockUndo and UnlockUndo.
        /// </summary>
        void IPmx.IPXPmxConnector.LockUndo()
        {
            m_lockUndo = true;
        }

        void IPmx.IPXPmxConnector.UnlockUndo()
        {
            m_lockUndo = false;
        }

        #endregion

        #region PmxForm:Pmx Plugin [IPmd]
        /// <summary>
        /// Builds a PEPmd wrapper from m_pmx while holding the model lock, so no Update can run
        /// during construction.
        /// </summary>
        IPmd.IPEPmd IPmd.IPEPmdConnector.GetCurrentState()
        {
            lock(m_pmx)
                return new IPmd.PEPmd(m_pmx);
        }
        /// <summary>
        /// Reads and writes m_pmx.FilePath directly. EnableTexUpdate will not start watching while
        /// this path is null or empty.
        /// </summary>
        string IPmd.IPEPmdConnector.CurrentPath
        {
            get { return m_pmx.FilePath; }
            set { m_pmx.FilePath = value; }
        }


        /// <summary>
        /// Whole-model update: obj All with index -1 becomes the {-1} marker in the array overload.
        /// </summary>
        void IPmd.IPEPmdConnector.Update(IPmd.IPEPmd pe)
        {
            ((IPmd.IPEPmdConnector)this).Update(pe, IPmd.UpdateObject.All, -1);
        }

        /// <summary>
        /// Wraps a single index into a one-element array. Passing -1 selects the whole list.
        /// </summary>
        void IPmd.IPEPmdConnector.Update(IPmd.IPEPmd pe, IPmd.UpdateObject obj, int index)
        {
            ((IPmd.IPEPmdConnector)this).Update(pe, obj, new int[]{ index});
        }
        /// <summary>
        /// PMD counterpart of the PMX Update: it records undo the same way, then hands the data
        /// transfer to PEPmd.UpdatePmx with the same object kind and indices. Indices must not be
        /// null here, because Length is read before any check.
        /// </summary>
        void IPmd.IPEPmdConnector.Update(IPmd.IPEPmd pe, IPmd.UpdateObject obj, int[] indices)
        {
            // Only the concrete PEPmd can perform UpdatePmx; other implementations are ignored.
            if(!(pe is IPmd.PEPmd))
                return;

            lock(m_pmx)
            lock(pe)
            {
                // No null-to-{-1} substitution happens on this path.
                var undoIx_back = indices;

                // Same rule as the PMX path: {-1}, or obj All, marks a whole-list update.
                bool listAll = false;
                if(undoIx_back.Length == 1 && undoIx_back[0] == -1)
                    listAll = true;

                if(obj == IPmd.UpdateObject.All)
                    listAll = true;

                #region アンドゥ用バッファ作成部分
                // Same delegate and m_lockUndo rule as the PMX path, but mapped from PMD object
                // kinds to the PMX undo types.
                if(!m_lockUndo)
                {
                    Func<LegacyUndoType,LegacyUndoType,int[],LegacyUndoBuffer> UndoFunc = delegate(LegacyUndoType tlist,LegacyUndoType t,int[] undoIx)
                    {
                        LegacyUndoBuffer UndoBuf = null;
                        if(listAll)
                            UndoBuf = UndoManager.ConvertUndoBuffer(tlist,-1,true);
                        else
                        {
                            var buflist = new List<LegacyUndoBuffer>(undoIx.Length);
                            for(int i=0; i<undoIx.Length; i++)
                                buflist.Add(UndoManager.ConvertUndoBuffer(t,undoIx[i],true));
                            UndoBuf = UndoManager.CreateGroupBuffer(buflist.ToArray());
                        }
                        return UndoBuf;
                    };

                    if(obj == IPmd.UpdateObject.All)
                        UndoManager.SetUndo(LegacyUndoType.All, -1);
                    else
                    {
                        LegacyUndoBuffer UndoBuf = null;

                        switch(obj)
                        {
                        // The PMD header maps to the PMX ModelInfo undo entry.
                        case IPmd.UpdateObject.Header:
                            UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.ModelInfo,0,true);
                            break;
                        case IPmd.UpdateObject.Vertices:
                            if(listAll)
                                UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.VertexList,-1,true);
                            else
                                UndoBuf = UndoManager.CreateVertexsBuffer(undoIx_back,true);
                            break;
                        case IPmd.UpdateObject.Materials:
                            UndoBuf = UndoFunc(LegacyUndoType.MaterialList,LegacyUndoType.Material,undoIx_back);
                            break;
                        case IPmd.UpdateObject.Faces:
                            UndoBuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.FaceList,-1,true);
                            break;
                        case IPmd.UpdateObject.Bones:
                            UndoBuf = UndoFunc(LegacyUndoType.BoneList,LegacyUndoType.Bone,undoIx_back);
                            break;
                        case IPmd.UpdateObject.Morphs:
                            UndoBuf = UndoFunc(LegacyUndoType.MorphList,LegacyUndoType.Morph,undoIx_back);
                            break;
                        // The enum's zero value, BoneGroups and BoneGroupBoneList all record
                        // node-list undo entries.
                        case default(IPmd.UpdateObject):
                        case IPmd.UpdateObject.BoneGroups:
                        case IPmd.UpdateObject.BoneGroupBoneList:
                            UndoBuf = UndoFunc(LegacyUndoType.NodeList,LegacyUndoType.Node,undoIx_back);
                            break;
                        case IPmd.UpdateObject.RigidBodies:
                            UndoBuf = UndoFunc(LegacyUndoType.BodyList,LegacyUndoType.Body,undoIx_back);
                            break;
                        case IPmd.UpdateObject.Joints:
                            UndoBuf = UndoFunc(LegacyUndoType.JointList,LegacyUndoType.Joint,undoIx_back);
                            break;
                        }

                        if(UndoBuf != null)
                            UndoManager.SetUndo(UndoBuf);
                    }
                }
                #endregion

                (pe as IPmd.PEPmd).UpdatePmx(m_pmx, obj, undoIx_back);
            }
        }

        /// <summary>
        /// Wraps a fresh PEPmd in a PEXPmd, built under the model lock like GetCurrentState.
        /// </summary>
        IPmd.IPEXPmd IPmd.IPEPmdConnector.GetCurrentStateEx()
        {
            lock(m_pmx)
                return new IPmd.PEXPmd(new IPmd.PEPmd(m_pmx));
        }

        /// <summary>
        /// Always a full update: obj is All, so listAll becomes true and the index 0 has no effect.
        /// </summary>
        void IPmd.IPEPmdConnector.UpdateEx(IPmd.IPEXPmd pex)
        {
            ((IPmd.IPEPmdConnector)this).Update(pex.ConvertToBasePmd(),IPmd.UpdateObject.All, 0);
        }

        /// <summary>
        /// Uses the same m_lockUndo flag as the PMX connector, so locking from either interface
        /// blocks undo for both Update paths.
        /// </summary>
        void IPmd.IPEPmdConnector.LockUndo()
        {
            m_lockUndo = true;
        }

        void IPmd.IPEPmdConnector.UnlockUndo()
        {
            m_lockUndo = false;
        }

        #endregion

        #region PmxForm:Pmx Plugin [IPEFormConnector]
        void PEPlugin.Form.IPEFormConnector.Close()
        {
            Close();
        }

        void PEPlugin.Form.IPEFormConnector.InitializePMD()
        {
            Initialize();
        }
        /// <summary>
        /// Opens the file through the same OpenFile call as OpenPMXFile, with identical arguments.
        /// </summary>
        bool PEPlugin.Form.IPEFormConnector.OpenPMDFile(string path)
        {
            return OpenFile(path, -1.0f, false, true, true);
        }

        /// <summary>
        /// Loads an X file into a PMX model through PmxDraw and opens it with that path.
        /// </summary>
        bool PEPlugin.Form.IPEFormConnector.ImportXFile(string path)
        {
            // Sets a static conversion option before loading. It is not reset afterwards, so later
            // conversions also see it set.
            DXPmxConvert.IsEmissiveAsAmbient = true;
            var pmx = PmxView.PmxDraw.FromXFile(path);
            return OpenPMX(pmx, path);
        }

        /// <summary>
        /// Shared by AppendPMDFile and AppendXFile. A whole-model undo entry is recorded first, so
        /// the join can be undone as one step.
        /// </summary>
        private bool AppendFromFile(string path)
        {
            UndoManager.SetUndo(LegacyUndoType.All, -1);
            JoinFile(path, 1.0f, false, false, false, false, false);
            // Returns true whatever JoinFile does.
            return true;
        }
        bool PEPlugin.Form.IPEFormConnector.AppendPMDFile(string path)
        {
            return AppendFromFile(path);
        }
        bool PEPlugin.Form.IPEFormConnector.AppendXFile(string path)
        {
            return AppendFromFile(path);
        }

        /// <summary>
        /// Converts the current model to PMD and writes it to the path; m_pmx itself is not
        /// changed.
        /// </summary>
        void PEPlugin.Form.IPEFormConnector.SavePMDFile(string path)
        {
            PmxConvert.PmxToPmd(m_pmx).ToFile(path);
        }

        void PEPlugin.Form.IPEFormConnector.SaveMaterialName(string path)
        {

        }

        void PEPlugin.Form.IPEFormConnector.InitializePMX()
        {
            Initialize();
        }
        /// <summary>
        /// Same call as OpenPMDFile; OpenFile receives the path unchanged.
        /// </summary>
        bool PEPlugin.Form.IPEFormConnector.OpenPMXFile(string path)
        {
            return OpenFile(path, -1.0f, false, true, true);
        }
        void PEPlugin.Form.IPEFormConnector.SavePMXFile(string path)
        {
            m_pmx.ToFile(path);
        }

        /// <summary>
        /// Refreshes the UI list for a PMD page kind. Kinds without a PMX list of their own are
        /// routed to the nearest PMX list. Unlisted values do nothing.
        /// </summary>
        void PEPlugin.Form.IPEFormConnector.UpdateList(IPmd.UpdateObject page)
        {
            switch(page)
            {
            case IPmd.UpdateObject.All:
                UpdateList_All();
                break;
            case IPmd.UpdateObject.Header:
                SetCtrl_Header();
                SetCtrl_ModelInfo();
                break;
            case IPmd.UpdateObject.Vertices:
                UpdateList_Vertex();
                break;
            case IPmd.UpdateObject.Faces:
                UpdateList_Face();
                break;
            case IPmd.UpdateObject.Materials:
                UpdateList_Material();
                break;
            case IPmd.UpdateObject.Bones:
                UpdateList_Bone();
                break;
            case IPmd.UpdateObject.RigidBodies:
                UpdateList_Body();
                break;
            case IPmd.UpdateObject.Joints:
                UpdateList_Joint();
                break;

            // IKs refresh the bone list; IKItemsCount below is fixed at 0.
            case IPmd.UpdateObject.IKs:
                UpdateList_Bone();
                break;
            case IPmd.UpdateObject.Morphs:
                UpdateList_Morph();
                break;
            case IPmd.UpdateObject.BoneGroups:
                UpdateList_Node();
                break;
            case IPmd.UpdateObject.BoneGroupBoneList:
                UpdateList_Node();
                break;

            // Material surfaces refresh the material list, frame expressions the morph list, and
            // frame bones the node list.
            case IPmd.UpdateObject.SurfaceOfMaterial:
                UpdateList_Material();
                break;
            case IPmd.UpdateObject.FrameExpressions:
                UpdateList_Morph();
                break;
            case IPmd.UpdateObject.FrameBones:
                UpdateList_Node();
                break;
            }
        }

        int PEPlugin.Form.IPEFormConnector.VertexItemsCount { get { return lstVertex.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.FaceItemsCount { get { return lstFace.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.MaterialItemsCount { get { return lstMaterial.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.BoneItemsCount { get { return lstBone.Items.Count; } }
        /// <summary>
        /// Always 0, since there is no separate IK list.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.IKItemsCount { get { return 0; } }
        int PEPlugin.Form.IPEFormConnector.IKLinkItemsCount { get { return lstIKLink.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.ExpressionItemsCount { get { return lstMorph.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.ExpressionOffsetItemsCount { get { return lstMorphOffset.Items.Count; } }
        /// <summary>
        /// Counts the elements of the expression node, or returns -1 when the model has no ExpNode.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.FrameExpressionItemsCount { get { return m_pmx.ExpNode != null ? m_pmx.ExpNode.ElementList.Count : -1; } }
        int PEPlugin.Form.IPEFormConnector.FrameBoneItemsCount { get { return lstNode.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.FrameBone_BoneItemsCount { get { return lstNodeElement.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.BodyItemsCount { get { return lstBody.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.JointItemsCount { get { return lstJoint.Items.Count; } }
        /// <summary>
        /// Expression and Morph counts both read lstMorph; FrameBone and Node counts both read
        /// lstNode.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.MorphItemsCount { get { return lstMorph.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.NodeItemsCount { get { return lstNode.Items.Count; } }
        int PEPlugin.Form.IPEFormConnector.NodeElementItemsCount { get { return lstNodeElement.Items.Count; } }

        /// <summary>
        /// Exposes the tab control's selected page index directly.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.SelectedTabPage
        {
            get { return tabPmxData.SelectedIndex; }
            set { tabPmxData.SelectedIndex = value; }
        }
        /// <summary>
        /// Each selection setter clears the current selection first, so only the given index stays
        /// selected; -1 leaves nothing selected.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.SelectedVertexIndex
        {
            get { return lstVertex.SelectedIndex; }
            set { lstVertex.SelectedItems.Clear(); lstVertex.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFaceIndex
        {
            get { return lstFace.SelectedIndex; }
            set { lstFace.SelectedItems.Clear(); lstFace.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedMaterialIndex
        {
            get { return lstMaterial.SelectedIndex; }
            set { lstMaterial.SelectedItems.Clear(); lstMaterial.SelectedIndex = value; }
        }
        /// <summary>
        /// Returns the indices that GetSelectedIndices yields for the material list.
        /// </summary>
        int[] PEPlugin.Form.IPEFormConnector.GetSelectedMaterialIndices()
        {
            return GetSelectedIndices(lstMaterial, true);
        }
        /// <summary>
        /// Replaces the material selection with the given indices. A null array throws at Length,
        /// after the selection has already been cleared.
        /// </summary>
        void PEPlugin.Form.IPEFormConnector.SetSelectedMaterialIndices(int[] indices)
        {
            lstMaterial.SelectedIndices.Clear();
            for(int i=0,c=indices.Length; i<c; i++)
                lstMaterial.SelectedIndices.Add(indices[i]);
        }
        int PEPlugin.Form.IPEFormConnector.SelectedBoneIndex
        {
            get { return lstBone.SelectedIndex; }
            set { lstBone.SelectedItems.Clear(); lstBone.SelectedIndex = value; }
        }

        /// <summary>
        /// Fixed at -1, and the setter does nothing, since there is no IK list.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.SelectedIKIndex
        {
            get { return -1; }
            set { ; }
        }

        int PEPlugin.Form.IPEFormConnector.SelectedIKLinkIndex
        {
            get { return lstIKLink.SelectedIndex; }
            set { lstIKLink.SelectedItems.Clear(); lstIKLink.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedExpressionIndex
        {
            get { return lstMorph.SelectedIndex; }
            set { lstMorph.SelectedItems.Clear(); lstMorph.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedExpressionOffsetIndex
        {
            get { return lstMorphOffset.SelectedIndex; }
            set { lstMorphOffset.SelectedItems.Clear(); lstMorphOffset.SelectedIndex = value; }
        }
        /// <summary>
        /// The frame-expression selection reads and writes lstNode, the same control as
        /// SelectedFrameBoneIndex.
        /// </summary>
        int PEPlugin.Form.IPEFormConnector.SelectedFrameExpressionIndex
        {
            get { return lstNode.SelectedIndex; }
            set { lstNode.SelectedItems.Clear(); lstNode.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFrameBoneIndex
        {
            get { return lstNode.SelectedIndex; }
            set { lstNode.SelectedItems.Clear(); lstNode.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedFrameBone_BoneIndex
        {
            get { return lstNodeElement.SelectedIndex; }
            set { lstNodeElement.SelectedItems.Clear(); lstNodeElement.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedBodyIndex
        {
            get { return lstBody.SelectedIndex; }
            set { lstBody.SelectedItems.Clear(); lstBody.SelectedIndex = value; }
        }
        int PEPlugin.Form.IPEFormConnector.SelectedJointIndex
        {
            get { return lstJoint.SelectedIndex; }
            set { lstJoint.SelectedItems.Clear(); lstJoint.SelectedIndex = value; }
        }

        /// <summary>
        /// Undo, Redo and their counts go straight to UndoManager.
        /// </summary>
        void PEPlugin.Form.IPEFormConnector.Undo()
        {
            UndoManager.Undo();
        }
        int PEPlugin.Form.IPEFormConnector.UndoCount { get { return UndoManager.UndoCount; } }
        void PEPlugin.Form.IPEFormConnector.Redo()
        {
            UndoManager.Redo();
        }
        int PEPlugin.Form.IPEFormConnector.RedoCount { get { return UndoManager.RedoCount; } }

        Point PEPlugin.Form.IPEFormConnector.Location
        {
            get { return Location; }
            set { Location = value; }
        }
        bool PEPlugin.Form.IPEFormConnector.TopMost
        {
            get { return TopMost; }
            set { TopMost = value; }
        }

        /// <summary>
        /// Fixed at false; the setter does nothing.
        /// </summary>
        bool PEPlugin.Form.IPEFormConnector.EnableFacePage
        {
            get { return false; }
            set { ;}
        }

        /// <summary>
        /// Each color getter returns the Col value of the matching list-item color class.
        /// </summary>
        Color[] PEPlugin.Form.IPEFormConnector.GetBoneKindColors()
        {
            return ListItemColor_Bone.Col;
        }
        Color[] PEPlugin.Form.IPEFormConnector.GetExpressionCategoryColors()
        {
            return ListItemColor_MorphPanel.Col;
        }
        Color[] PEPlugin.Form.IPEFormConnector.GetBodyModeColors()
        {
            return ListItemColor_BodyMode.Col;
        }
        Color[] PEPlugin.Form.IPEFormConnector.GetBodyGroupColors()
        {
            return ListItemColor_BodyGroup.Col;
        }
        /// <summary>
        /// Forwards to EnableTexUpdate, so plugin changes also update the menu check.
        /// </summary>
        bool PEPlugin.Form.IPEFormConnector.EnableTexUpdateWatch
        {
            get { return EnableTexUpdate; }
            set { EnableTexUpdate = value; }
        }
        bool PEPlugin.Form.IPEFormConnector.PmxFormActivate
        {
            get { return true; }
            set { ;}
        }
        #endregion

        #endregion

        #region PmxForm:Private Methods
            #region Pmx関連
            /// <summary>
            /// Holds the current texture-file watcher. It is replaced on each enable and kept, but
            /// disabled, on disable.
            /// </summary>
            public TexFileUpdateManager TexFileUpdate { get; private set; }
            /// <summary>
            /// The menu item's check state is the stored on/off value. The setter keeps it in sync
            /// after acting on the request.
            /// </summary>
            public bool EnableTexUpdate
            {
                get
                {
                    return MenuItem_Material_WatchTexFile.Checked;
                }
                set
                {
                    if(value)
                    {
                        // Without a model or a file path the request is dropped, and the menu
                        // check is not changed.
                        if(m_pmx == null || string.IsNullOrEmpty(m_pmx.FilePath))
                            return;

                        // Any earlier watcher is disposed before a new one is made, so repeated
                        // enables never leave two watchers running.
                        if(TexFileUpdate != null)
                        {
                            TexFileUpdate.Dispose();
                            TexFileUpdate = null;
                        }
                        TexFileUpdate = new TexFileUpdateManager();
                        // The watcher may raise Updated on another thread; the handler marshals
                        // its work onto the form's UI thread with Invoke.
                        TexFileUpdate.Updated += delegate(object sender,TexFileUpdateManager.TexUpdateEventArgs e)
                        {
                            try
                            {
                                // Any exception from Invoke or from the handler body, for example
                                // when the form is being closed, is caught and dropped.
                                this.Invoke(new Action((Action)delegate()
                                {
                                    //読み込み対象マテリアルがあれば更新
                                    if(e.MaterialIndices.Length != 0)
                                    {
                                        // The changed texture is reloaded by path only when at
                                        // least one material uses it.
                                        PmxView.PmxDraw.Manager.TextureManager.Reload(e.TexPath);

                                        // Tab page 3 with a selected material is the only case
                                        // that re-selects; any other tab or no selection skips it.
                                        if(tabPmxData.SelectedIndex == 3 && lstMaterial.SelectedIndex >= 0)
                                        {
                                            //ビューに反映させるために一旦空で更新
                                            int c = lstMaterial.SelectedIndex;
                                            lstMaterial.SelectedIndex = -1;
                                            lstMaterial.SelectedIndex = c;
                                        }
                                    }
                                    // The view is redrawn on every event, even when no material
                                    // uses the texture.
                                    PmxView.PmxDraw.UpdateDraw();
                                }));
                            }
                            catch(Exception)
                            {

                            }
                        };
                        // The handler is attached and the model set before Enable is turned on.
                        TexFileUpdate.SetPMX(m_pmx);

                        TexFileUpdate.Enable = true;
                    }
                    else
                    {
                        // Disabling stops the watcher without disposing it; the next enable
                        // disposes it and creates a new one.
                        if(TexFileUpdate != null)
                        {
                            TexFileUpdate.Enable = false;
                        }
                    }
                    // Reached only when the request was carried out, so the check tracks the real
                    // watcher state.
                    MenuItem_Material_WatchTexFile.Checked = value;
                }
            }

            #endregion
        #endregion
    }
}
