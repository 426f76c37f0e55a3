/*
 * Answers numbered requests from C plugins for the PmxForm editor window through a single event
 * handler that switches on the connector ID, reads its arguments from e.Data and writes the result
 * back into the same property. Arguments with several values arrive as an object[] read by fixed
 * slot position, and vectors and matrices cross the boundary as byte arrays decoded or encoded
 * through BitConverterAp and GetBytes. The requests cover replacing or exporting the edited model
 * as a serialized PMX stream, view selection, camera and VFrame state, the plugin registry, a
 * keyed store of shared objects, PMX models built from Direct3D primitive meshes, and extra
 * display models addressed by a uint handle in UIModel. Two local lambdas turn a Direct3D mesh
 * into a PmxS and a Pmx into bytes, and the mesh cases chain them. Any exception is caught and
 * discarded, so a failed request leaves e.Data holding whatever it held at that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SDXLib;
using PmxEditor;
using PmxLib;
using PXCPlugin;
using PEPlugin;
using PEPlugin.Pmx;

using SlimDX;
using SlimDX.Direct3D9;
using System.Linq.Expressions;

namespace PmxEditor
{
    /// <summary>
    /// プラグイン用コネクタで、このフォームに依存する部分
    /// </summary>
    partial class PmxForm : IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        #region CoreConnector event

        /// <summary>
        /// The caller fills e.ID and e.Data, and the handler replaces e.Data with the reply. An ID
        /// with no matching case falls out of the switch and leaves e.Data untouched, so the caller
        /// gets back its own argument.
        /// </summary>
        void CPluginConnector_Event(object sender, PXCPluginConnectorEventArgs e)
        {
            // Every request runs inside this try. A wrong argument type or a missing array slot
            // throws an InvalidCastException, NullReferenceException or IndexOutOfRangeException,
            // and the empty catch below discards it without any reply being written.
            try
            {
                // The raw ID is cast to the enum without validation. A number that matches no enum
                // member simply matches no case.
                var id = (PXCPluginConnectorID)e.ID;

                //object[]を受け取る必要のある引数を予め定義しておく
                object[] ary = null;

                // Xファイルからモデルを作る
                Func<SlimDX.Direct3D9.Mesh, PmxS> fromMesh = mesh =>
                {
                    PmxS pmx = null;
                    // The XModel is created on the viewer's current Direct3D device and disposed
                    // at the end of the using block. Both loading the mesh and converting it to
                    // PMX must therefore happen inside the block, while the XModel is still alive.
                    using (var mmd = new SDXLib.XModel(this.PmxView.PmxDraw.Manager.Direct3DDevice))
                    {
                        // Loads the primitive mesh into the XModel, after which DXPmxConvert.FromX
                        // reads the model from that object to build a new PmxS.
                        mmd.Create(mesh);
                        pmx = DXPmxConvert.FromX(mmd);
                    }
                    return pmx;
                };
                // モデルをバイト列に変換する
                Func<Pmx, byte[]> pmxToBuffer = srcPmx =>
                {
                    // Counterpart of FromStreamEx, which SetModelData and CreateModel_FromBuffer
                    // use to parse the same kind of buffer. The model is written into a memory
                    // stream, and ToArray copies out exactly the bytes that were written.
                    byte[] ret = null;
                    using (var ms = new MemoryStream())
                    {
                        srcPmx.ToStreamEx(ms);
                        ret = ms.ToArray();
                    }
                    return ret;
                };

                // Each case documents its input shape in e.Data and the reply it leaves there.
                // Getters mostly return byte arrays, and setters mostly return nothing.
                switch (id)
                {
                    case PXCPluginConnectorID.SendMessage:
                        // Passes the plugin's message object to CommandProc unchanged, and
                        // whatever CommandProc returns becomes the reply.
                        e.Data = CommandProc((object)e.Data);
                        break;
                    case PXCPluginConnectorID.IsDefineValid:
                        // Replies true only when e.Data is a string equal to this literal under an
                        // ordinal, case-sensitive comparison. A null e.Data makes the call throw,
                        // the catch discards the exception, and the reply stays null.
                        e.Data = ((string)e.Data).Equals("PXCBridge_BuilderInitialize_");
                        break;

                    // モデルデータの取り出し・更新
                    // モデルデータアクセス用ロックオブジェクトを取得して実行
                    case PXCPluginConnectorID.GetModelData:
                        // The model is serialized under a lock on this.Pmx, so other code that
                        // locks the same object cannot change the model while it is being written
                        // out.
                        lock (this.Pmx)
                        {
                            using (var msPmx = new MemoryStream())
                            {
                                this.Pmx.ToStreamEx(msPmx);
                                // The reply is an object[2] holding the serialized PMX bytes in
                                // slot 0 and the model's FilePath in slot 1.
                                ary = new object[2];
                                ary[0] = msPmx.ToArray();
                                ary[1] = this.Pmx.FilePath;
                                e.Data = ary;
                            }
                        }
                        break;
                    case PXCPluginConnectorID.SetModelData:
                        lock (this.Pmx)
                        {
                            // Expects an object[3]: the PMX bytes, the file path and a bool that
                            // suppresses undo recording.
                            ary = (object[])e.Data;
                            // The bytes are parsed into a separate PmxS first. A stream that fails
                            // to parse therefore throws before m_pmx has been touched.
                            PmxS pmx = new PmxS();
                            using (var msPmx = new MemoryStream((byte[])ary[0]))
                            {
                                pmx.FromStreamEx(msPmx);
                            }
                            pmx.FilePath = (string)ary[1];
                            // When slot 2 is false, a full-model undo step is recorded before the
                            // current model is overwritten. When it is true, the replacement
                            // cannot be undone through UndoManager.
                            if (!(bool)ary[2])
                            {
                                UndoManager.SetUndo(LegacyUndoType.All, -1);
                            }

                            // The header and model info are copied into the existing objects
                            // rather than assigned. m_pmx remains the same instance, so any
                            // reference held elsewhere still points at the live model.
                            m_pmx.Header.FromHeader(pmx.Header);
                            m_pmx.ModelInfo.FromModelInfo(pmx.ModelInfo);
                            // Each list follows the same three steps: clear it, size its capacity
                            // to the incoming count, then append Clone() of every source element.
                            // After the copy, m_pmx holds no element objects that belong to the
                            // parsed pmx.
                            m_pmx.VertexList.Clear();
                            m_pmx.VertexList.Capacity = pmx.VertexList.Count;
                            for (int i = 0; i < pmx.VertexList.Count; i++)
                            {
                                m_pmx.VertexList.Add(pmx.VertexList[i].Clone());
                            }

                            m_pmx.MaterialList.Clear();
                            m_pmx.MaterialList.Capacity = pmx.MaterialList.Count;
                            for (int i = 0; i < pmx.MaterialList.Count; i++)
                            {
                                m_pmx.MaterialList.Add(pmx.MaterialList[i].Clone());
                            }

                            m_pmx.FaceList.Clear();
                            m_pmx.FaceList.Capacity = pmx.FaceList.Count;
                            for (int i = 0; i < pmx.FaceList.Count; i++)
                            {
                                // Faces are added as they are, without Clone, unlike every other
                                // list here.
                                m_pmx.FaceList.Add(pmx.FaceList[i]);
                            }

                            m_pmx.BoneList.Clear();
                            m_pmx.BoneList.Capacity = pmx.BoneList.Count;
                            for (int i = 0; i < pmx.BoneList.Count; i++)
                            {
                                m_pmx.BoneList.Add(pmx.BoneList[i].Clone());
                            }

                            m_pmx.MorphList.Clear();
                            m_pmx.MorphList.Capacity = pmx.MorphList.Count;
                            for (int i = 0; i < pmx.MorphList.Count; i++)
                            {
                                m_pmx.MorphList.Add(pmx.MorphList[i].Clone());
                            }

                            m_pmx.NodeList.Clear();
                            m_pmx.NodeList.Capacity = pmx.NodeList.Count;
                            for (int i = 0; i < pmx.NodeList.Count; i++)
                            {
                                m_pmx.NodeList.Add(pmx.NodeList[i].Clone());
                            }
                            // Runs on the freshly copied node list, before the bodies, joints and
                            // soft bodies are replaced.
                            m_pmx.UpdateSystemNode();

                            m_pmx.BodyList.Clear();
                            m_pmx.BodyList.Capacity = pmx.BodyList.Count;
                            for (int i = 0; i < pmx.BodyList.Count; i++)
                            {
                                m_pmx.BodyList.Add(pmx.BodyList[i].Clone());
                            }

                            m_pmx.JointList.Clear();
                            m_pmx.JointList.Capacity = pmx.JointList.Count;
                            for (int i = 0; i < pmx.JointList.Count; i++)
                            {
                                m_pmx.JointList.Add(pmx.JointList[i].Clone());
                            }

                            m_pmx.SoftBodyList.Clear();
                            m_pmx.SoftBodyList.Capacity = pmx.SoftBodyList.Count;
                            for (int i = 0; i < pmx.SoftBodyList.Count; i++)
                            {
                                m_pmx.SoftBodyList.Add(pmx.SoftBodyList[i].Clone());
                            }

                        }
                        // These refreshes happen after the lock has been released. The form's
                        // lists are rebuilt first, then the view reloads the model data, and only
                        // then does it redraw.
                        UpdateList_All();
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateModel();
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;

                    // 選択している頂点の取得
                    case PXCPluginConnectorID.PmxViewForm_GetSelectedVertices:
                        // Replies with the selected vertex indices, in whatever collection type
                        // GetSelectedIndices returns.
                        e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                        break;
                    // 頂点の選択
                    case PXCPluginConnectorID.PmxViewForm_SetSelectedVertices:
                        // e.Data must be an int[] of vertex indices. The view is redrawn
                        // immediately afterwards so the new selection is shown.
                        this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, (int[])e.Data, true);
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;

                    // 選択している面の取得
                    case PXCPluginConnectorID.PmxViewForm_GetSelectedFaces:
                        // Same as the vertex getter, but for the face selection.
                        e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, true);
                        break;
                    // 面の選択
                    case PXCPluginConnectorID.PmxViewForm_SetSelectedFaces:
                        // Sets the face selection from an int[] and redraws the view.
                        this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, (int[])e.Data, true);
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;
                    // 選択しているボーンの取得
                    case PXCPluginConnectorID.PmxViewForm_GetSelectedBones:
                        // Replies with the selected bone indices.
                        e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, true);
                        break;
                    // ボーンの選択
                    case PXCPluginConnectorID.PmxViewForm_SetSelectedBones:
                        // Sets the bone selection from an int[] and redraws the view.
                        this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, (int[])e.Data, true);
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;
                    // 選択している剛体の取得
                    case PXCPluginConnectorID.PmxViewForm_GetSelectedBodies:
                        // Replies with the selected rigid body indices.
                        e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, true);
                        break;
                    // 剛体の選択
                    case PXCPluginConnectorID.PmxViewForm_SetSelectedBodies:
                        // Sets the rigid body selection from an int[] and redraws the view.
                        this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, (int[])e.Data, true);
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;
                    // 選択しているジョイントの取得
                    case PXCPluginConnectorID.PmxViewForm_GetSelectedJoints:
                        // Replies with the selected joint indices.
                        e.Data = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, true);
                        break;
                    // ジョイントの選択
                    case PXCPluginConnectorID.PmxViewForm_SetSelectedJoints:
                        // Sets the joint selection from an int[] and redraws the view.
                        this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, (int[])e.Data, true);
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;
                    // パーツ一覧表示でチェックされている材質の取得
                    case PXCPluginConnectorID.PmxViewForm_GetPartsCheckedMaterial:
                        // Replies with the indices of the materials checked in the parts selection
                        // view.
                        e.Data = ((PEPlugin.View.IPEPartsSelectConnector)PmxView.SelectView).GetCheckedMaterialIndices();
                        break;
                    // PxCommandで使用しているカメラ軸を取得
                    case PXCPluginConnectorID.PmxViewForm_GetPXCameraVector:
                    {
                        Vector3 pos, lookAt, up;
                        // This value comes from the CC camera controller, while the camera matrix
                        // and vector getters further down read from PrimaryCC.Camera.
                        this.PmxView.PmxDraw.CC.GetImaginaryAxis(out pos, out lookAt, out up);
                        using (var ms = new MemoryStream())
                        {
                            // The reply is a single byte array holding the position, the look-at
                            // point and the up vector, written in that order. A reader must decode
                            // them in the same sequence.
                            PmxStreamHelper.WriteElement_Vector3(ms, pos);
                            PmxStreamHelper.WriteElement_Vector3(ms, lookAt);
                            PmxStreamHelper.WriteElement_Vector3(ms, up);
                            e.Data = ms.ToArray();
                        }
                    }
                        break;


                    // 画面更新
                    case PXCPluginConnectorID.PmxViewForm_UpdateView:
                        ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        break;
                    // クライアント領域の取得
                    case PXCPluginConnectorID.PmxViewForm_GetClientSize:
                        // Defaults to client 0. While IsPXEventCalled is true, the size is taken
                        // for the client given by MultiEditTarget instead.
                        int clientIndex = 0;
                        if (this.PmxView.PmxDraw.IsPXEventCalled)
                        {
                            clientIndex = this.PmxView.PmxDraw.MultiEditTarget;
                        }
                        // The reply is whatever GetClientSize returns for the chosen client index,
                        // not a byte array.
                        e.Data = this.PmxView.GetClientSize(clientIndex);
                        break;
                    // GetScreenPosition呼出
                    case PXCPluginConnectorID.PmxViewForm_GetScreenPosition:
                        // Chooses the client index with the same rule as GetClientSize.
                        int screenIndex = 0;
                        if (this.PmxView.PmxDraw.IsPXEventCalled)
                        {
                            screenIndex = this.PmxView.PmxDraw.MultiEditTarget;
                        }
                        e.Data = this.PmxView.GetScreenPosition(screenIndex);
                        break;
                    // ViewFrameが有効か
                    case PXCPluginConnectorID.PmxViewForm_IsEnableVFrame:
                        // Replies with the VFrame enabled flag as a bool.
                        e.Data = this.PmxView.PmxDraw.EnableVFrame;
                        break;
                    // ViewFrameが有効か変更
                    case PXCPluginConnectorID.PmxViewForm_ChangeEnableVFrame:
                        // Sets the VFrame enabled flag from a bool. No redraw is requested here.
                        this.PmxView.PmxDraw.EnableVFrame = (bool)e.Data;
                        break;
                    // ベクトルの取得
                    case PXCPluginConnectorID.PmxViewForm_GetVFrameVector:
                        // The reply is an object[3] holding the X, Y and Z axes of VFrameAxis,
                        // each encoded separately as a byte array.
                        ary = new object[3];
                        ary[0] = BitConverterAp.GetBytes(this.PmxView.PmxDraw.VFrameAxis.X).ToArray();
                        ary[1] = BitConverterAp.GetBytes(this.PmxView.PmxDraw.VFrameAxis.Y).ToArray();
                        ary[2] = BitConverterAp.GetBytes(this.PmxView.PmxDraw.VFrameAxis.Z).ToArray();
                        e.Data = ary;
                        break;
                    // ベクトルの設定
                    case PXCPluginConnectorID.PmxViewForm_SetVFrameVector:
                    {
                        // Expects an object[3] of byte arrays for the X, Y and Z axes, each
                        // decoded from offset 0.
                        ary = (object[])e.Data;
                        var axisX = BitConverterAp.ToVector3((byte[])ary[0], 0);
                        var axisY = BitConverterAp.ToVector3((byte[])ary[1], 0);
                        var axisZ = BitConverterAp.ToVector3((byte[])ary[2], 0);
                        this.PmxView.PmxDraw.VFrameAxis.SetAxis(ref axisX, ref axisY, ref axisZ);
                        // The axes are normalized after they are set, so vectors of any nonzero
                        // length are accepted and stored at unit length before the axis update is
                        // applied.
                        this.PmxView.PmxDraw.VFrameAxis.Normalize();
                        this.PmxView.PmxDraw.UpdateVFrameAxis(true);
                    }
                        break;
                    // ベクトル原点の取得
                    case PXCPluginConnectorID.PmxViewForm_GetVFrameOrigin:
                        // Replies with the VFrame origin as a byte array.
                        e.Data = this.PmxView.PmxDraw.VFrameOrg.GetBytes().ToArray();
                        break;
                    // ベクトル原点の設定
                    case PXCPluginConnectorID.PmxViewForm_SetVFrameOrigin:
                        // Decodes the new origin from offset 0 and then applies it with
                        // UpdateVFrameOrg.
                        this.PmxView.PmxDraw.VFrameOrg = BitConverterAp.ToVector3((byte[])e.Data, 0);
                        this.PmxView.PmxDraw.UpdateVFrameOrg(true);
                        break;

                    // 実カメラのビュー行列を取得
                    case PXCPluginConnectorID.PmxViewForm_GetViewMatrix:
                        // Replies with the view matrix of the primary camera, encoded through
                        // GetBytes.
                        e.Data = this.PmxView.PmxDraw.PrimaryCC.Camera.ViewMatrix.GetBytes().ToArray();
                        break;
                    // 実カメラの射影行列を取得
                    case PXCPluginConnectorID.PmxViewForm_GetProjectionMatrix:
                        Matrix pj;
                        // The projection matrix is fetched through an out parameter and then
                        // encoded as a byte array.
                        this.PmxView.PmxDraw.PrimaryCC.Camera.GetProjectionMatrix(out pj);
                        e.Data = pj.GetBytes().ToArray();
                        break;
                    // ビューポートを取得
                    case PXCPluginConnectorID.PmxViewForm_GetViewport:
                        // The reply is the device viewport's width and height as a
                        // System.Drawing.Size, not a byte array.
                        var viewport = this.PmxView.PmxDraw.Manager.Direct3DDevice.Viewport;
                        e.Data = new Size(viewport.Width, viewport.Height);
                        break;
                    // カメラ回転の原点（ピボット）を取得
                    case PXCPluginConnectorID.PmxViewForm_GetCameraRotateOrigin:
                        // v3 is declared in this case, and the later camera getters assign to it
                        // without declaring it again. All sections of a switch share one scope, so
                        // moving or removing this case would break those later cases.
                        var v3 = this.PmxView.PmxDraw.CC.RotateOrg;
                        e.Data = v3.GetBytes().ToArray();
                        break;
                    // カメラ回転の原点（ピボット）を設定
                    case PXCPluginConnectorID.PmxViewForm_SetCameraRotateOrigin:
                        // Decodes a Vector3 from offset 0 and hands it to SetCameraOrigin to
                        // become the new rotation pivot.
                        this.PmxView.PmxDraw.SetCameraOrigin(BitConverterAp.ToVector3((byte[])e.Data, 0));
                        break;
                    // カメラのターゲット座標を取得
                    case PXCPluginConnectorID.PmxViewForm_GetCameraTarget:
                        // Replies with the primary camera's target point as bytes.
                        v3 = this.PmxView.PmxDraw.PrimaryCC.Camera.CameraTarget;
                        e.Data = v3.GetBytes().ToArray();
                        break;
                    // カメラの座標を取得
                    case PXCPluginConnectorID.PmxViewForm_GetCameraPosition:
                        // Replies with the primary camera's position as bytes.
                        v3 = this.PmxView.PmxDraw.PrimaryCC.Camera.CameraPosition;
                        e.Data = v3.GetBytes().ToArray();
                        break;
                    // カメラの上ベクトルを取得
                    case PXCPluginConnectorID.PmxViewForm_GetCameraUpVector:
                        // Replies with the primary camera's up vector as bytes.
                        v3 = this.PmxView.PmxDraw.PrimaryCC.Camera.CameraUpVector;
                        e.Data = v3.GetBytes().ToArray();
                        break;
                    // カメラのビューを設定
                    case PXCPluginConnectorID.PmxViewForm_SetCameraView:
                    {
                        // Slot order is target in slot 0, position in slot 1 and up vector in slot
                        // 2. SetView takes position first, which is why slots 1 and 0 are read in
                        // that order.
                        ary = (object[])e.Data;
                        var camPos = BitConverterAp.ToVector3((byte[])ary[1], 0);
                        var camTarget = BitConverterAp.ToVector3((byte[])ary[0], 0);
                        var camUp = BitConverterAp.ToVector3((byte[])ary[2], 0);
                        this.PmxView.PmxDraw.PrimaryCC.Camera.SetView(camPos, camTarget, camUp);
                    }
                        break;

                    // VCursor原点を取得
                    case PXCPluginConnectorID.PmxViewForm_GetVCursorOrigin:
                        // Replies with the VCursor origin as bytes.
                        e.Data = this.PmxView.PmxDraw.VCursorOrigin.GetBytes().ToArray();
                        break;
                    // VCursor原点を設定
                    case PXCPluginConnectorID.PmxViewForm_SetVCursorOrigin:
                        // Sets the VCursor origin from bytes. No redraw is requested here.
                        this.PmxView.PmxDraw.VCursorOrigin = BitConverterAp.ToVector3((byte[])e.Data, 0);
                        break;

                    // 剛体表示取得
                    case PXCPluginConnectorID.PmxViewForm_GetBodyVisibles:
                        // Replies with the rigid body visibility flags from the view.
                        e.Data = ((PEPlugin.View.IPXBodyJointVisibleChange)this.PmxView).GetBodyVisibles();
                        break;
                    // 剛体表示設定
                    case PXCPluginConnectorID.PmxViewForm_SetBodyVisibles:
                        ((PEPlugin.View.IPXBodyJointVisibleChange)this.PmxView).SetBodyVisibles((bool[])e.Data);
                        break;
                    // ジョイント表示取得
                    case PXCPluginConnectorID.PmxViewForm_GetJointVisibles:
                        // Replies with the joint visibility flags from the view.
                        e.Data = ((PEPlugin.View.IPXBodyJointVisibleChange)this.PmxView).GetJointVisibles();
                        break;
                    // ジョイント表示設定
                    case PXCPluginConnectorID.PmxViewForm_SetJointVisibles:
                        ((PEPlugin.View.IPXBodyJointVisibleChange)this.PmxView).SetJointVisibles((bool[])e.Data);
                        break;

                    case PXCPluginConnectorID.RunPlugin_RegisteredPluginCount:
                        // Replies with the number of ordinary registered plugins. The CPlugin
                        // variants below query the second registry.
                        e.Data = this.PluginManager.PluginCount;
                        break;
                    case PXCPluginConnectorID.RunPlugin_FindRegisteredPluginIndex:
                        ary = (object[])e.Data;
                        // Expects an object[2] holding a name and a bool. The false argument
                        // directs the search to ordinary plugins. Using "as string" means a
                        // non-string name becomes null instead of throwing.
                        e.Data = this.PluginManager.FindRegisteredPluginIndex(ary[0] as string, false, (bool)ary[1]);
                        break;
                    case PXCPluginConnectorID.RunPlugin_RunRegisteredPlugin:
                        // e.Data must be an int plugin index. No reply is written, so e.Data keeps
                        // the index.
                        this.PluginManager.RunPlugin((int)e.Data, false);
                        break;
                    case PXCPluginConnectorID.RunPlugin_RegisteredCPluginCount:
                        // Replies with the number of registered C plugins.
                        e.Data = this.PluginManager.CPluginCount;
                        break;
                    case PXCPluginConnectorID.RunPlugin_FindRegisteredCPluginIndex:
                        ary = (object[])e.Data;
                        // Same search as above, but the true argument directs it to the C plugin
                        // registry.
                        e.Data = this.PluginManager.FindRegisteredPluginIndex(ary[0] as string, true, (bool)ary[1]);
                        break;
                    case PXCPluginConnectorID.RunPlugin_RunRegisteredCPlugin:
                        // e.Data must be an int C plugin index. No reply is written.
                        this.PluginManager.RunCPlugin((int)e.Data);
                        break;
                    case PXCPluginConnectorID.RunPlugin_GetPluginInfo:
                        {
                            // The reply is an object[6]: name, menu text, version, description,
                            // assembly path and class name, or null when no plugin matches the
                            // index. For ordinary plugins the menu text comes from
                            // Option.RegisterMenuText.
                            var info = this.PluginManager.GetPluginInfo((int)e.Data);
                            var list = new object[6];
                            if (info != null)
                            {
                                list[0] = info.Module.Name;
                                list[1] = info.Module.Option.RegisterMenuText;
                                list[2] = info.Module.Version;
                                list[3] = info.Module.Description;
                                list[4] = info.AssemblyPath;
                                list[5] = info.ClassName;
                                e.Data = list;
                            }
                            else
                            {
                                e.Data = null;
                            }
                        }
                        break;
                    case PXCPluginConnectorID.RunPlugin_GetCPluginInfo:
                        {
                            // Uses the same six-slot layout as the plugin info reply, but looks up
                            // a C plugin by index and reads the menu text from Module.MenuText.
                            var info = this.PluginManager.GetCPluginInfo((int)e.Data);
                            var list = new object[6];
                            if (info != null)
                            {
                                list[0] = info.Module.Name;
                                list[1] = info.Module.MenuText;
                                list[2] = info.Module.Version;
                                list[3] = info.Module.Description;
                                list[4] = info.AssemblyPath;
                                list[5] = info.ClassName;
                                e.Data = list;
                            }
                            else
                            {
                                e.Data = null;
                            }
                        }
                        break;
                    case PXCPluginConnectorID.RunPlugin_GetCPluginInfo2:
                        {
                            // Looks up the C plugin by the plugin instance passed in e.Data
                            // instead of by index. The reply layout is the same.
                            var info = this.PluginManager.GetCPluginInfo((IPXCPlugin)e.Data);
                            var list = new object[6];
                            if (info != null)
                            {
                                list[0] = info.Module.Name;
                                list[1] = info.Module.MenuText;
                                list[2] = info.Module.Version;
                                list[3] = info.Module.Description;
                                list[4] = info.AssemblyPath;
                                list[5] = info.ClassName;
                                e.Data = list;
                            }
                            else
                            {
                                e.Data = null;
                            }
                        }
                        break;

                    case PXCPluginConnectorID.ShareObject_RemoveInt:
                        // e.Data is the key string, and the reply is whatever RemoveShareObject
                        // returns.
                        e.Data = this.PluginManager.SystemConnector.RemoveShareObject((string)e.Data);
                        break;
                    case PXCPluginConnectorID.ShareObject_SetInt:
                        ary = (object[])e.Data;
                        // Expects an object[2] of a key string and an int value. The reply is the
                        // result of SetShareObject.
                        e.Data = this.PluginManager.SystemConnector.SetShareObject((string)ary[0], (int)ary[1]);
                        break;
                    case PXCPluginConnectorID.ShareObject_GetInt:
                        ary = (object[])e.Data;
                        string getIntKey = (string)ary[0];
                        bool getIntRemove = (bool)ary[1];
                        // Expects an object[2] of a key and a remove flag. The stored value is
                        // fetched without removal, and it is removed afterwards only if it really
                        // is an int. For example, if a string is stored under the key, the reply
                        // is null and the entry stays.
                        var shareInt = this.PluginManager.SystemConnector.GetShareObject(getIntKey, false);
                        if (shareInt != null && shareInt is int)
                        {
                            e.Data = (int)shareInt;
                            if (getIntRemove)
                            {
                                this.PluginManager.SystemConnector.RemoveShareObject(getIntKey);
                            }
                        }
                        else
                        {
                            e.Data = null;
                        }
                        break;
                    case PXCPluginConnectorID.ShareObject_SetString:
                        ary = (object[])e.Data;
                        // A null string value is stored as an empty string, so the string getter
                        // never receives null for a key that was set this way.
                        string setStr = (string)ary[1] ?? "";
                        e.Data = this.PluginManager.SystemConnector.SetShareObject((string)ary[0], setStr);
                        break;
                    case PXCPluginConnectorID.ShareObject_GetString:
                        ary = (object[])e.Data;
                        string getStringKey = (string)ary[0];
                        bool getStringRemove = (bool)ary[1];
                        var shareString = this.PluginManager.SystemConnector.GetShareObject(getStringKey, false);
                        if (shareString != null && shareString is string)
                        {
                            e.Data = (string)shareString;
                            if (getStringRemove)
                            {
                                this.PluginManager.SystemConnector.RemoveShareObject(getStringKey);
                            }
                        }
                        else
                        {
                            e.Data = null;
                        }
                        break;
                    case PXCPluginConnectorID.ShareObject_SetBytes:
                        ary = (object[])e.Data;
                        // The caller's array is cloned before it is stored, so later writes to the
                        // plugin's buffer do not change the shared value. If slot 1 is null or not
                        // a byte[], "as" yields null and Clone throws, which the catch discards.
                        byte[] setBytes = (byte[])(ary[1] as byte[]).Clone();
                        e.Data = this.PluginManager.SystemConnector.SetShareObject((string)ary[0], setBytes);
                        break;
                    case PXCPluginConnectorID.ShareObject_GetBytes:
                        ary = (object[])e.Data;
                        string getBytesKey = (string)ary[0];
                        bool getBytesRemove = (bool)ary[1];
                        // Uses the same get-then-maybe-remove rule as the int and string getters.
                        // The reply is the stored array object itself, because the cast does not
                        // copy it.
                        var shareBytes = this.PluginManager.SystemConnector.GetShareObject(getBytesKey, false);
                        if (shareBytes != null && shareBytes is byte[])
                        {
                            e.Data = (byte[])shareBytes;
                            if (getBytesRemove)
                            {
                                this.PluginManager.SystemConnector.RemoveShareObject(getBytesKey);
                            }
                        }
                        else
                        {
                            e.Data = null;
                        }
                        break;

                    // Meshオブジェクトから生成した各種形状のモデルを返す
                    case PXCPluginConnectorID.CreateMeshObject_Box:
                        {
                            // Expects width, height and depth as floats. The mesh is converted to
                            // a PMX model and returned as a serialized byte buffer; nothing is
                            // added to the scene.
                            ary = (object[])e.Data;
                            var mesh = SlimDX.Direct3D9.Mesh.CreateBox(
                                this.PmxView.PmxDraw.Manager.Direct3DDevice,
                                (float)ary[0], (float)ary[1], (float)ary[2]);
                            e.Data = pmxToBuffer(fromMesh(mesh));
                        }
                        break;
                    case PXCPluginConnectorID.CreateMeshObject_Sphere:
                        {
                            ary = (object[])e.Data;
                            // Expects a float radius followed by int slice and stack counts.
                            var mesh = SlimDX.Direct3D9.Mesh.CreateSphere(
                                this.PmxView.PmxDraw.Manager.Direct3DDevice,
                                (float)ary[0], (int)ary[1], (int)ary[2]);
                            e.Data = pmxToBuffer(fromMesh(mesh));
                        }
                        break;
                    case PXCPluginConnectorID.CreateMeshObject_Cylinder:
                        {
                            ary = (object[])e.Data;
                            // Expects two float radii and a float length, followed by int slice
                            // and stack counts.
                            var mesh = SlimDX.Direct3D9.Mesh.CreateCylinder(
                                this.PmxView.PmxDraw.Manager.Direct3DDevice,
                                (float)ary[0], (float)ary[1], (float)ary[2], (int)ary[3], (int)ary[4]);
                            e.Data = pmxToBuffer(fromMesh(mesh));
                        }
                        break;
                    case PXCPluginConnectorID.CreateMeshObject_Torus:
                        {
                            ary = (object[])e.Data;
                            // Expects float inner and outer radii followed by int side and ring
                            // counts.
                            var mesh = SlimDX.Direct3D9.Mesh.CreateTorus(
                                this.PmxView.PmxDraw.Manager.Direct3DDevice,
                                (float)ary[0], (float)ary[1], (int)ary[2], (int)ary[3]);
                            e.Data = pmxToBuffer(fromMesh(mesh));
                        }
                        break;
                    case PXCPluginConnectorID.CreateMeshObject_Text:
                        {
                            ary = (object[])e.Data;
                            // Expects an object[4]: a System.Drawing.Font, the text, and float
                            // deviation and extrusion values.
                            var font = (System.Drawing.Font)ary[0];
                            var mesh = SlimDX.Direct3D9.Mesh.CreateText(
                                this.PmxView.PmxDraw.Manager.Direct3DDevice,
                                font, (string)ary[1], (float)ary[2], (float)ary[3]);
                            PmxS pmx = fromMesh(mesh);

                            // フォントサイズで倍率調整する
                            // おおざっぱに9で割る
                            float scale = font.Size / 9f;
                            var mat = Matrix.Scaling(scale, scale, 1.0f);
                            for (int i = 0; i < pmx.VertexList.Count; i++)
                            {
                                // Each vertex position is transformed by the scaling matrix and
                                // written back into the model before serialization.
                                var pos = Vector3.TransformCoordinate(pmx.VertexList[i].Position, mat);
                                pmx.VertexList[i].Position = pos;
                            }
                            e.Data = pmxToBuffer(pmx);
                        }
                        break;

                    // モデルを作成
                    case PXCPluginConnectorID.CreateModel_FromBuffer:
                        {
                            // Expects an object[6]: PMX bytes, file path, display name, world
                            // matrix bytes, visible flag and read-only flag.
                            ary = (object[])e.Data;
                            var pmx = new PmxS();
                            using (var ms = new MemoryStream((byte[])ary[0]))
                            {
                                pmx.FromStreamEx(ms);
                            }
                            pmx.FilePath = (string)ary[1];
                            string name = (string)ary[2];
                            var world = (PEPlugin.SDX.M)BitConverterAp.ToMatrix((byte[])ary[3], 0);
                            bool visible = (bool)ary[4];
                            bool readonlyModel = (bool)ary[5];

                            // The handle is written into e.Data before it is checked. A handle of
                            // 0 means registration failed, and returning here leaves the caller
                            // with a reply of 0.
                            uint handle = UIModel.RegisterModel(name, pmx, readonlyModel);
                            e.Data = handle;
                            if (handle == 0)
                            {
                                return;
                            }
                            // Visibility and the world matrix are applied only after a successful
                            // registration, and the view is redrawn only if the new model is
                            // visible.
                            UIModel[handle].Visible = visible;
                            UIModel[handle].PmxModelEf.WorldMatrix = world;
                            if (visible)
                            {
                                ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                            }
                        }
                        break;
                    // モデルを削除
                    case PXCPluginConnectorID.CreateModel_Remove:
                        {
                            // The reply is preset to 0, so a handle that matches nothing replies
                            // 0. After a successful release, the reply is the released handle.
                            uint handle = (uint)e.Data;
                            e.Data = 0;
                            var item = UIModel[handle];
                            bool wasVisible = false;
                            // Visibility is read before the model is released, because the item
                            // cannot be queried afterwards. The view is redrawn only when a
                            // visible model was actually removed.
                            if (item != null)
                            {
                                if (item.Visible)
                                {
                                    wasVisible = true;
                                }
                                UIModel.ReleaseModel(handle);
                                e.Data = handle;
                                if (wasVisible && this.PmxView.PmxDraw != null)
                                {
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;

                    // モデルを管理するオブジェクトを指定して
                    // イベントを通知するコールバック関数を登録する
                    case PXCPluginConnectorID.CreateModel_RegisterEvent:
                        {
                            // Expects an object[2] of a model handle and the owning C plugin
                            // instance. When that plugin's info raises Released, the handle is
                            // released. Each call adds one more handler, and an unknown plugin
                            // adds none.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            var plugin = (PXCPlugin.IPXCPlugin)ary[1];
                            var info = PluginManager.GetCPluginInfo(plugin);
                            if (info != null)
                            {
                                info.Released += (_s, _e) =>
                                {
                                    UIModel.ReleaseModel(handle);
                                };
                            }
                        }
                        break;
                    // モデルの情報を取得
                    case PXCPluginConnectorID.CreateModel_EnumHandleFromName:
                        {
                            ary = (object[])e.Data;
                            string key = (string)ary[0];
                            bool hasExt = (bool)ary[1];
                            // Expects a name key and a bool that is passed to EnumIDFromName. The
                            // reply is an array of the matching handles.
                            e.Data = UIModel.EnumIDFromName(key, hasExt).ToArray();
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetName:
                        // Unlike the setters, the getters do not check for a null item. If the
                        // indexer yields null, the exception is discarded and e.Data still holds
                        // the handle that was passed in.
                        e.Data = this.UIModel[(uint)e.Data].Name;
                        break;

                    // モデルの表示非表示切り替え
                    case PXCPluginConnectorID.CreateModel_SetVisible:
                        {
                            // Expects an object[2] of a handle and a bool. The view is redrawn
                            // only when the value actually changes, so repeated calls with the
                            // same value cost nothing.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            bool visible = (bool)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.Visible != visible)
                                {
                                    item.Visible = visible;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetVisible:
                        e.Data = this.UIModel[(uint)e.Data].Visible;
                        break;
                    // モデルの描画方式
                    case PXCPluginConnectorID.CreateModel_SetDrawMode:
                        {
                            // Expects an object[2] of a handle and an int draw mode. The view is
                            // redrawn only on a change.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            int mode = (int)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.DrawMode != mode)
                                {
                                    item.DrawMode = mode;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetDrawMode:
                        e.Data = this.UIModel[(uint)e.Data].DrawMode;
                        break;
                    // 固定表示倍率を使う
                    case PXCPluginConnectorID.CreateModel_SetFixedScale:
                        {
                            // Toggles the model's fixed display scale and redraws only on a
                            // change.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            bool fixedScale = (bool)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.FixedDrawScale != fixedScale)
                                {
                                    item.FixedDrawScale = fixedScale;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetFixedScale:
                        e.Data = this.UIModel[(uint)e.Data].FixedDrawScale;
                        break;
                    // 光に照らされるかどうか
                    case PXCPluginConnectorID.CreateModel_SetLight:
                        {
                            // Toggles whether lighting affects the model and redraws only on a
                            // change.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            bool light = (bool)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.Light != light)
                                {
                                    item.Light = light;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetLight:
                        e.Data = this.UIModel[(uint)e.Data].Light;
                        break;
                    // 深度が有効かどうか
                    case PXCPluginConnectorID.CreateModel_SetDepth:
                        {
                            // Toggles depth use for the model and redraws only on a change.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            bool depth = (bool)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.Depth != depth)
                                {
                                    item.Depth = depth;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetDepth:
                        e.Data = this.UIModel[(uint)e.Data].Depth;
                        break;
                    // 前面にあるかどうか
                    case PXCPluginConnectorID.CreateModel_SetTopMost:
                        {
                            // Toggles the model's top-most drawing and redraws only on a change.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            bool topMost = (bool)ary[1];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                if (item.TopMost != topMost)
                                {
                                    item.TopMost = topMost;
                                    ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                                }
                            }
                        }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetTopMost:
                        e.Data = this.UIModel[(uint)e.Data].TopMost;
                        break;
                    // モデルのワールド変換
                    case PXCPluginConnectorID.CreateModel_SetMatrix:
                    {
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        // Expects an object[2] of a handle and matrix bytes. For an existing item
                        // the world matrix is replaced and the view redrawn, with no check for
                        // whether the value changed.
                        var mat = (PEPlugin.SDX.M)BitConverterAp.ToMatrix((byte[])ary[1], 0);
                        var item = UIModel[handle];
                        if (item != null)
                        {
                            item.PmxModelEf.WorldMatrix = mat;
                            ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        }
                    }
                        break;
                    case PXCPluginConnectorID.CreateModel_GetMatrix:
                        // Replies with the model's world matrix as bytes.
                        e.Data = this.UIModel[(uint)e.Data].PmxModelEf.WorldMatrix.GetBytes().ToArray();
                        break;
                    // モデルのボーン姿勢
                    case PXCPluginConnectorID.CreateModel_SetBoneTransform:
                    {
                        // Expects an object[5]: a handle, a bone index, position bytes, quaternion
                        // bytes and scale bytes. The pose is applied only to models whose
                        // IsTransform is true, and no redraw happens here. CreateModel_UpdateBone
                        // applies the transform and redraws.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int boneIndex = (int)ary[1];
                        var pos = (PEPlugin.SDX.V3)BitConverterAp.ToVector3((byte[])ary[2], 0);
                        var rot = (PEPlugin.SDX.Q)BitConverterAp.ToQuaternion((byte[])ary[3], 0);
                        var sca = (PEPlugin.SDX.V3)BitConverterAp.ToVector3((byte[])ary[4], 0);
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.SetBoneTransform(boneIndex, pos, rot, sca);
                        }
                    }
                        break;
                   case PXCPluginConnectorID.CreateModel_SetBoneScale:
                    {
                        // Expects an object[3] of a handle, a bone index and scale bytes. It has
                        // the same IsTransform guard and does not redraw.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int boneIndex = (int)ary[1];
                        var sca = (PEPlugin.SDX.V3)BitConverterAp.ToVector3((byte[])ary[2], 0);
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.SetBoneScale(boneIndex, sca);
                        }
                    }
                        break;
                   case PXCPluginConnectorID.CreateModel_SetBoneRotate:
                    {
                        // Expects an object[3] of a handle, a bone index and quaternion bytes. It
                        // has the same guard and does not redraw.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int boneIndex = (int)ary[1];
                        var rot = (PEPlugin.SDX.Q)BitConverterAp.ToQuaternion((byte[])ary[2], 0);
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.SetBoneRotate(boneIndex, rot);
                        }
                    }
                        break;
                   case PXCPluginConnectorID.CreateModel_SetBoneTranslate:
                    {
                        // Expects an object[3] of a handle, a bone index and translation bytes. It
                        // has the same guard and does not redraw.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int boneIndex = (int)ary[1];
                        var pos = (PEPlugin.SDX.V3)BitConverterAp.ToVector3((byte[])ary[2], 0);
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.SetBoneTranslate(boneIndex, pos);
                        }
                    }
                        break;
                    case PXCPluginConnectorID.CreateModel_ResetBone:
                    {
                        // e.Data is the handle alone. The bone pose is reset only on transformable
                        // models.
                        uint handle = (uint)e.Data;
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.ResetBone();
                        }
                    }
                        break;
                    // モデルの表情
                    case PXCPluginConnectorID.CreateModel_SetMorph:
                    {
                        // Expects an object[3] of a handle, a morph index and a float weight. Like
                        // the bone setters, it does not redraw.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int index = (int)ary[1];
                        float value = (float)ary[2];
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.SetMorph(index, value);
                        }
                    }
                        break;
                    case PXCPluginConnectorID.CreateModel_ResetMorph:
                    {
                        // e.Data is the handle alone. Morphs are reset only on transformable
                        // models.
                        uint handle = (uint)e.Data;
                        var item = UIModel[handle];
                        if (item != null && item.IsTransform)
                        {
                            item.ResetMorph();
                        }
                    }
                        break;
                    // モデルのボーン表示を更新
                    case PXCPluginConnectorID.CreateModel_UpdateBone:
                    {
                        // This is the step that follows a batch of bone or morph setters.
                        // UpdateTransform runs only for transformable models, but any existing
                        // model is redrawn.
                        uint handle = (uint)e.Data;
                        var item = UIModel[handle];
                        if (item != null)
                        {
                            if (item.IsTransform)
                            {
                                item.UpdateTransform();
                            }
                            ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        }
                    }
                        break;
                    // モデルの材質にユーザーキーを加えて材質を有効化
                    case PXCPluginConnectorID.CreateModel_AddMaterialKey:
                        {
                            // Expects an object[2] of a handle and an int[]. The reply is the uint
                            // returned by AddMaterialKey.
                            ary = (object[])e.Data;
                            uint ret = UIModel.AddMaterialKey((uint)ary[0], (int[])ary[1]);
                            e.Data = ret;
                        }
                        break;
                    // モデルの材質に加えたユーザーキーを削除
                    case PXCPluginConnectorID.CreateModel_RemoveMaterialKey:
                        {
                            ary = (object[])e.Data;
                            // The reply is the bool returned by RemoveMaterialKey, which is called
                            // with the uint in slot 1.
                            bool ret = UIModel.RemoveMaterialKey((uint)ary[1]);
                            e.Data = ret;
                        }
                        break;
                    // 頂点の座標を取得
                    case PXCPluginConnectorID.Model_GetVertexPosition:
                    {
                        // Expects an object[2] of a handle and a vertex index. InRange guards the
                        // index, so an unknown handle or an out-of-range index replies null
                        // instead of throwing.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int index = (int)ary[1];
                        var item = UIModel[handle];
                        if (item != null && item.Pmx.VertexList.InRange(index))
                        {
                            e.Data = item.Pmx.VertexList[index].Position.GetBytes().ToArray();
                        }
                        else
                        {
                            e.Data = null;
                        }
                    }
                        break;
                    // 頂点の法線を取得
                    case PXCPluginConnectorID.Model_GetVertexNormal:
                    {
                        // Same guard as the position getter, but the reply is the vertex normal's
                        // bytes.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int index = (int)ary[1];
                        var item = UIModel[handle];
                        if (item != null && item.Pmx.VertexList.InRange(index))
                        {
                            e.Data = item.Pmx.VertexList[index].Normal.GetBytes().ToArray();
                        }
                        else
                        {
                            e.Data = null;
                        }
                    }
                        break;
                    // ボーンの変形後座標を取得
                    case PXCPluginConnectorID.Model_GetBonePosition:
                    {
                        // Replies with the bone's position after the model's current pose has been
                        // applied, not the rest position stored in the bone list. The index is
                        // checked against the bone list.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int index = (int)ary[1];
                        var item = UIModel[handle];
                        if (item != null && item.Pmx.BoneList.InRange(index))
                        {
                            e.Data = item.GetTransformedBonePosition(index).GetBytes().ToArray();
                        }
                        else
                        {
                            e.Data = null;
                        }
                    }
                        break;
                    // ボーンの姿勢行列を取得
                    case PXCPluginConnectorID.Model_GetBoneTransformMatrix:
                    {
                        // Replies with the bone's transform matrix as bytes, using the same handle
                        // and index guards.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int index = (int)ary[1];
                        var item = UIModel[handle];
                        if (item != null && item.Pmx.BoneList.InRange(index))
                        {
                            e.Data = item.GetBoneTransformMatrix(index).GetBytes().ToArray();
                        }
                        else
                        {
                            e.Data = null;
                        }
                    }
                        break;
                    // モデルのビルボード表示を切り替え
                    case PXCPluginConnectorID.Model_SetBillboard:
                    {
                        // Expects an object[2] of a handle and an int billboard type. The type is
                        // stored as given, and the view is redrawn for any existing item.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int type = (int)ary[1];
                        var item = UIModel[handle];
                        if (item != null)
                        {
                            item.Billboard = type;
                            ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                        }
                    }
                        break;
                    // 材質を強制的に変化させる
                    case PXCPluginConnectorID.Model_UpdateMaterialColor:
                        {
                            // Expects an object[4]: a handle, a material index, an int key and
                            // Vector4 bytes. The value is passed by reference, and no redraw
                            // happens here.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            int materialIndex = (int)ary[1];
                            int key = (int)ary[2];
                            var val = BitConverterAp.ToVector4((byte[])ary[3], 0);
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                item.UpdateMaterialColor(materialIndex, key, ref val);
                            }
                        }
                        break;
                    case PXCPluginConnectorID.Model_UpdateMaterialEdge:
                        {
                            // Expects an object[4]: a handle, a material index, a bool chosen by
                            // the caller and a float, all handed straight to UpdateMaterialEdge.
                            // No redraw is requested.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            int materialIndex = (int)ary[1];
                            bool sizeOrColor = (bool)ary[2];
                            float num = (float)ary[3];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                item.UpdateMaterialEdge(materialIndex, sizeOrColor, num);
                            }
                        }
                        break;
                    case PXCPluginConnectorID.Model_UpdateMaterialFlags:
                        {
                            // Expects an object[4]: a handle, a material index, an int type and a
                            // bool flag. No redraw is requested.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            int materialIndex = (int)ary[1];
                            int type = (int)ary[2];
                            bool flag = (bool)ary[3];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                item.UpdateMaterialFlags(materialIndex, type, flag);
                            }
                        }
                        break;
                    // 表示用テクスチャを作成する
                    case PXCPluginConnectorID.Model_InitializeBitmapTexture:
                    {
                        // Expects an object[5]: a handle, a material index, an int key, and a
                        // width and height. The texture is created, but no redraw is requested.
                        ary = (object[])e.Data;
                        uint handle = (uint)ary[0];
                        int materialIndex = (int)ary[1];
                        int key = (int)ary[2];
                        int w = (int)ary[3];
                        int h = (int)ary[4];
                        var item = UIModel[handle];
                        if (item != null)
                        {
                            item.InitializeBitmapTexture(materialIndex, key, w, h);
                        }
                    }
                        break;
                    // 表示用テクスチャを書き換える（ソフト処理）
                    case PXCPluginConnectorID.Model_UpdateBitmapTexture:
                        {
                            // Expects an object[3] of a handle, an int key and a pixel byte
                            // buffer. Unlike the other material updates, a successful update
                            // redraws the view.
                            ary = (object[])e.Data;
                            uint handle = (uint)ary[0];
                            int key = (int)ary[1];
                            var buf = (byte[])ary[2];
                            var item = UIModel[handle];
                            if (item != null)
                            {
                                item.UpdateBitmapTexture(key, buf);
                                ((PEPlugin.View.IPEPMDViewConnector)this.PmxView).UpdateView();
                            }
                        }
                        break;


                    // イベント通知オブジェクトを追加
                    case PXCPluginConnectorID.PluginEventNotify_SetConnector:
                        // e.Data must be an IPXConnector. It is registered with PluginEvent so it
                        // can receive event notifications.
                        PluginEvent.SetConnector((PXCPlugin.IPXConnector)e.Data);
                        break;
                    case PXCPluginConnectorID.PluginEventNotify_RemoveConnector:
                        // Unregisters the given IPXConnector from PluginEvent.
                        PluginEvent.RemoveConnector((PXCPlugin.IPXConnector)e.Data);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
