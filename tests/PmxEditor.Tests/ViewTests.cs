using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.View;
using PmxLib;
using PmxViewForm;
using SlimDX;
using SlimDX.Direct3D9;
using Xunit;

namespace PmxEditor.Tests
{
    /// <summary>
    /// The model view (PMXView with its PMXDrawEdit) opened under the test display with a model,
    /// driven by the mouse events of its first view and by the plugin view connector.
    /// </summary>
    public class ViewTests
    {
        static ViewTests()
        {
            ProgramStart.Unlock();
        }

        /// <summary>
        /// Bones center(0) at the origin, L(1) at (1,1,0), R(2) at (-1,1,0), top(3) at (0,2,0);
        /// vertices (1,0,0), (-1,0,0), (0,2,0) with one face.
        /// </summary>
        static PmxS BuildModel()
        {
            var pmx = new PmxS();
            pmx.Initialize();
            var bones = new[] { new Vector3(1, 1, 0), new Vector3(-1, 1, 0), new Vector3(0, 2, 0) };
            string[] names = { "左", "右", "上" };
            for (int i = 0; i < bones.Length; i++)
            {
                var b = new PmxBone();
                b.Name = names[i];
                b.Parent = 0;
                b.Position = bones[i];
                pmx.BoneList.Add(b);
            }
            var vertices = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 2, 0) };
            foreach (var p in vertices)
            {
                var v = new PmxVertex();
                v.Position = p;
                v.Weight[0].Bone = 0;
                v.Weight[0].Value = 1f;
                pmx.VertexList.Add(v);
            }
            pmx.FaceList.AddRange(new[] { 0, 1, 2 });
            var m = new PmxMaterial();
            m.Name = "mat";
            m.FaceCount = 3;
            pmx.MaterialList.Add(m);
            return pmx;
        }

        /// <summary>
        /// The view as the main form sets it up: undo manager, then the model.
        /// </summary>
        static PMXView Open(PmxS pmx, LegacyUndoManager undo)
        {
            var view = new PMXView();
            view.SetUndoManager(undo);
            view.PmxDraw.SetPMX(pmx);
            // Inside the 640x480 screen of the test display, where the cursor can be put.
            view.StartPosition = FormStartPosition.Manual;
            view.Bounds = new Rectangle(0, 0, 640, 480);
            view.Show();
            Application.DoEvents();
            return view;
        }

        static void Close(PMXView view)
        {
            view.CloseHide.Enable = false;
            view.Close();
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static void Mouse(Control c, string ev, Point p)
        {
            var b = ev == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left;
            typeof(Control).GetMethod(ev, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(b, 1, p.X, p.Y, 0) });
        }

        /// <summary>
        /// Where p shows in the first view, by the device's current transforms.
        /// </summary>
        static Point Screen(PMXDraw d, Vector3 p)
        {
            var dev = d.Manager.Direct3DDevice;
            var vp = dev.Viewport;
            var wvp = dev.GetTransform(TransformState.World) * dev.GetTransform(TransformState.View) * dev.GetTransform(TransformState.Projection);
            var s = Vector3.Project(p, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
            return new Point((int)Math.Round(s.X), (int)Math.Round(s.Y));
        }

        /// <summary>
        /// Box-drags over the first view from a to b, in the box region mode with bones
        /// selectable, as the tool bar sets it.
        /// </summary>
        static void BoxSelectBones(PMXView view, Point a, Point b)
        {
            Field<ToolStripButton>(view, "tbRegion2_Box").PerformClick();
            if (!view.PmxDraw.EnableSelect_Bone) Field<ToolStripButton>(view, "tbObj3_Bone").PerformClick();
            var pict = Field<Control>(view, "pict1");
            Mouse(pict, "OnMouseDown", a);
            Mouse(pict, "OnMouseMove", b);
            Mouse(pict, "OnMouseUp", b);
        }

        /// <summary>
        /// Selects bones L and top with a box over them; the handle then stands at their centre.
        /// </summary>
        static void SelectLAndTop(PMXView view, PmxS pmx)
        {
            var l = Screen(view.PmxDraw, pmx.BoneList[1].Position);
            var top = Screen(view.PmxDraw, pmx.BoneList[3].Position);
            BoxSelectBones(view, new Point(top.X - 5, top.Y - 5), new Point(l.X + 5, l.Y + 5));
        }

        /// <summary>
        /// Hover, press, move by (dx, dy) and release on the first view; moving reads the mouse
        /// events and turning reads the cursor, so both are given.
        /// </summary>
        static void DragHandle(PMXView view, Point from, int dx, int dy)
        {
            var pict = Field<Control>(view, "pict1");
            var to = new Point(from.X + dx, from.Y + dy);
            Cursor.Position = pict.PointToScreen(from);
            Mouse(pict, "OnMouseMove", from);
            Mouse(pict, "OnMouseDown", from);
            Cursor.Position = pict.PointToScreen(to);
            Mouse(pict, "OnMouseMove", to);
            Mouse(pict, "OnMouseUp", to);
        }

        /// <summary>
        /// The first point around the handle centre where hovering picks the given handle part.
        /// </summary>
        static Point FindHandlePart(PMXView view, DrawHandleObject.SelectType part)
        {
            var pict = Field<Control>(view, "pict1");
            var c = Screen(view.PmxDraw, view.PmxDraw.HandleObject.Position);
            for (int r = 0; r < 100; r += 3)
            {
                for (int dy = -r; dy <= r; dy += 3)
                {
                    foreach (var dx in new[] { -r, r })
                    {
                        var p = new Point(c.X + dx, c.Y + dy);
                        Mouse(pict, "OnMouseMove", p);
                        if (view.PmxDraw.HandleObject.GetSelectType() == part) return p;
                    }
                }
            }
            throw new Exception("no handle part " + part);
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-3f, "expected " + expected + " but was " + actual);
        }

        /// <summary>
        /// A box drag selects the bones whose projections fall inside it; the plugin view
        /// connector reads that selection, and a vertex selection set through it is the view's.
        /// </summary>
        [Fact]
        public void BoxSelection_PicksTheBonesInside_AndThePluginConnectorSharesTheSelection()
        {
            var pmx = BuildModel();
            var view = Open(pmx, new LegacyUndoManager(pmx));
            var d = view.PmxDraw;

            SelectLAndTop(view, pmx);

            Assert.Equal(new[] { 1, 3 }, d.GetSelectedIndices(PMXDraw.SelectObjectType.Bone));
            // As the main form joins the view to the plugins.
            var helper = new PXPmxViewHelper(view.EditView, view.SelectView, view.SubView, view.SubView.SettingView,
                view.GuideView, view.MappingView, view.ObjectSelect, view.EditExtensionView);
            var connector = new PEViewConnector(view, view.SettingView, helper, view.TransView, view.TransView.SettingView);
            Assert.Equal(new[] { 1, 3 }, connector.PmxView.GetSelectedBoneIndices());
            connector.PmxView.SetSelectedVertexIndices(new[] { 2, 0 });
            Assert.Equal(new[] { 0, 2 }, d.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex));
            Close(view);
        }

        /// <summary>
        /// Dragging the handle centre moves the selected bones by the handle's own move, and one
        /// undo puts them back; dragging the Z ring of the rotate handle 30 pixels to the right
        /// turns them 30 degrees clockwise about the handle.
        /// </summary>
        [Fact]
        public void HandleDrag_MovesAndTurnsTheSelectedBones_AsTheHandleSays()
        {
            var pmx = BuildModel();
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);
            var d = view.PmxDraw;
            SelectLAndTop(view, pmx);
            var h0 = d.HandleObject.Position;
            Near(new Vector3(0.5f, 1.5f, 0), h0);

            DragHandle(view, Screen(d, h0), 20, -10);

            var move = d.HandleObject.Position - h0;
            Assert.True(move.X > 0 && move.Y > 0, move.ToString());
            Near(new Vector3(1, 1, 0) + move, pmx.BoneList[1].Position);
            Near(new Vector3(0, 2, 0) + move, pmx.BoneList[3].Position);
            Near(new Vector3(-1, 1, 0), pmx.BoneList[2].Position);
            undo.Undo();
            Near(new Vector3(1, 1, 0), pmx.BoneList[1].Position);
            Near(new Vector3(0, 2, 0), pmx.BoneList[3].Position);

            d.HandleMode = PMXDrawEdit.HandleModeType.Rotate;
            DragHandle(view, FindHandlePart(view, DrawHandleObject.SelectType.RotateZ), 30, 0);

            var rot = Matrix.RotationZ(-(float)Math.PI / 6);
            Near(h0 + Vector3.TransformCoordinate(new Vector3(1, 1, 0) - h0, rot), pmx.BoneList[1].Position);
            Near(h0 + Vector3.TransformCoordinate(new Vector3(0, 2, 0) - h0, rot), pmx.BoneList[3].Position);
            Near(new Vector3(-1, 1, 0), pmx.BoneList[2].Position);
            Close(view);
        }

        /// <summary>
        /// With the mirror-region edit on, moving a selected vertex with the handle moves the
        /// vertex at its X-mirrored place the mirrored way.
        /// </summary>
        [Fact]
        public void MirrorRegionEdit_MovesTheMirroredVertex()
        {
            var pmx = BuildModel();
            var view = Open(pmx, new LegacyUndoManager(pmx));
            var d = view.PmxDraw;
            d.EnableMirrorSequence = true;
            d.RegionMirrorMode = true;
            ((IPEPMDViewConnector)view).SetSelectedVertexIndices(new[] { 0 });
            // What the object-select window's handle switch does for a selection made elsewhere.
            d.ShowHandle(false);
            var h0 = d.HandleObject.Position;
            Near(new Vector3(1, 0, 0), h0);

            DragHandle(view, Screen(d, h0), 20, -10);

            var move = d.HandleObject.Position - h0;
            Assert.True(move.X > 0 && move.Y > 0, move.ToString());
            Near(new Vector3(1, 0, 0) + move, pmx.VertexList[0].Position);
            Near(new Vector3(-1 - move.X, move.Y, move.Z), pmx.VertexList[1].Position);
            Near(new Vector3(0, 2, 0), pmx.VertexList[2].Position);
            Close(view);
        }

        /// <summary>
        /// The mirror-object command copies the selected bone and vertex off the centre line to
        /// their X-mirrored places, and one undo takes the copies back.
        /// </summary>
        [Fact]
        public void MirrorObjectCommand_AddsMirroredCopies_AndUndoRemovesThem()
        {
            var pmx = BuildModel();
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);
            var d = view.PmxDraw;
            d.EnableSelect_Vertex = true;
            d.EnableSelect_Bone = true;
            ((IPEPMDViewConnector)view).SetSelectedVertexIndices(new[] { 0 });
            ((IPEPMDViewConnector)view).SetSelectedBoneIndices(new[] { 1 });

            PluginHostTests.AnswerDialogs(() => Field<ToolStripMenuItem>(view, "MenuItem_CreateMirrorObject").PerformClick(), DialogResult.Yes);

            Assert.Equal(4, pmx.VertexList.Count);
            Near(new Vector3(-1, 0, 0), pmx.VertexList[3].Position);
            Assert.Equal(5, pmx.BoneList.Count);
            Near(new Vector3(-1, 1, 0), pmx.BoneList[4].Position);
            undo.Undo();
            Assert.Equal(3, pmx.VertexList.Count);
            Assert.Equal(4, pmx.BoneList.Count);
            Close(view);
        }

        /// <summary>
        /// The mirror-model command mirrors the model (a left-arm vertex lands at the mirrored X,
        /// the left bone takes the right name), and one undo puts the model back.
        /// </summary>
        [Fact]
        public void MirrorModelCommand_MirrorsTheModel_AndUndoPutsItBack()
        {
            var pmx = BuildModel();
            pmx.BoneList[1].Name = "左腕";
            pmx.VertexList[0].Position = new Vector3(2, 1, 0);
            pmx.VertexList[0].Weight[0].Bone = 1;
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);

            PluginHostTests.AnswerDialogs(() => Field<ToolStripMenuItem>(view, "MenuItem_MirrorModel").PerformClick(), DialogResult.Yes);

            Near(new Vector3(-2, 1, 0), pmx.VertexList[0].Position);
            Assert.Equal("右腕", pmx.BoneList[1].Name);
            Near(new Vector3(-1, 1, 0), pmx.BoneList[1].Position);
            undo.Undo();
            Near(new Vector3(2, 1, 0), pmx.VertexList[0].Position);
            Assert.Equal("左腕", pmx.BoneList[1].Name);
            Close(view);
        }

        /// <summary>
        /// The face commands: reversing turns the selected face over, deleting takes it out of the
        /// list and its material; one undo gives back what each changed.
        /// </summary>
        [Fact]
        public void ReverseAndDeleteFaceCommands_ChangeTheSelectedFace_AndUndoPutsItBack()
        {
            var pmx = BuildModel();
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);
            view.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, new[] { 0, 1, 2 }, true);

            Field<ToolStripMenuItem>(view, "MenuItem_SelectFace_Reverse").PerformClick();
            Assert.Equal(new[] { 0, 2, 1 }, pmx.FaceList);
            undo.Undo();
            Assert.Equal(new[] { 0, 1, 2 }, pmx.FaceList);

            PluginHostTests.AnswerDialogs(() => Field<ToolStripMenuItem>(view, "MenuItem_SelectFace_Delete").PerformClick(), DialogResult.Yes);

            Assert.Empty(pmx.FaceList);
            Assert.Equal(0, pmx.MaterialList[0].FaceCount);
            undo.Undo();
            Assert.Equal(new[] { 0, 1, 2 }, pmx.FaceList);
            Assert.Equal(3, pmx.MaterialList[0].FaceCount);
            Close(view);
        }

        /// <summary>
        /// Adds a box rigid body around (0,1,0), below the top bone and between L and R.
        /// </summary>
        static void AddBody(PmxS pmx)
        {
            var b = new PmxBody();
            b.Name = "body";
            b.BoxType = PmxBody.BoxKind.Box;
            b.BoxSize = new Vector3(0.3f, 0.3f, 0.3f);
            b.Position = new Vector3(0, 1, 0);
            pmx.BodyList.Add(b);
        }

        static void Click(PMXView view, Point p)
        {
            var pict = Field<Control>(view, "pict1");
            Mouse(pict, "OnMouseDown", p);
            Mouse(pict, "OnMouseUp", p);
        }

        /// <summary>
        /// In the point region mode with bodies selectable, a click on a rigid body selects it.
        /// </summary>
        [Fact]
        public void PointClickOnABody_SelectsThatBody()
        {
            var pmx = BuildModel();
            AddBody(pmx);
            var view = Open(pmx, new LegacyUndoManager(pmx));
            var d = view.PmxDraw;
            Field<ToolStripButton>(view, "tbRegion1_Point").PerformClick();
            d.EnableSelect_Bone = false;
            d.EnableSelect_Body = true;

            Click(view, Screen(d, pmx.BodyList[0].Position));

            Assert.Equal(new[] { 0 }, d.GetSelectedIndices(PMXDraw.SelectObjectType.Body));
            Close(view);
        }

        /// <summary>
        /// In the body-to-bone extension mode, a click on a body and then on a bone gives the body
        /// that bone as one undo step, which undo takes back.
        /// </summary>
        [Fact]
        public void BodyToBoneExtensionEdit_SetsTheBodysBone_AsOneUndoStep()
        {
            var pmx = BuildModel();
            AddBody(pmx);
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);
            var d = view.PmxDraw;
            d.OperateMode = PMXDrawEdit.OperateModeType.EditExtension;
            d.ExtensionMode = PMXDrawEdit.ExtensionModeType.BodyToBone;
            int undoCount = undo.UndoCount;
            int bone = pmx.BodyList[0].Bone;

            Click(view, Screen(d, pmx.BodyList[0].Position));
            Click(view, Screen(d, pmx.BoneList[3].Position));

            Assert.Equal(3, pmx.BodyList[0].Bone);
            Assert.Equal(undoCount + 1, undo.UndoCount);
            undo.Undo();
            Assert.Equal(bone, pmx.BodyList[0].Bone);
            Close(view);
        }

        /// <summary>
        /// The extension edit window's bone kind menu gives the selected bones the kind in its
        /// list (rotate and move: they become movable), and one undo takes it back.
        /// </summary>
        [Fact]
        public void ExtensionEditBoneKindMenu_SetsTheKindOnTheSelectedBones_AndUndoes()
        {
            var pmx = BuildModel();
            var undo = new LegacyUndoManager(pmx);
            var view = Open(pmx, undo);
            ((IPEPMDViewConnector)view).SetSelectedBoneIndices(new[] { 1, 3 });
            var ex = view.EditExtensionView;
            Field<ComboBox>(ex, "cmbBoneType").SelectedIndex = (int)PMD_Bone.KindType.RotateMove;

            Field<ToolStripMenuItem>(ex, "MenuItem_Bone_SetType").PerformClick();

            Assert.True(pmx.BoneList[1].GetFlag(PmxBone.BoneFlags.CanTranslate));
            Assert.True(pmx.BoneList[3].GetFlag(PmxBone.BoneFlags.CanTranslate));
            Assert.False(pmx.BoneList[2].GetFlag(PmxBone.BoneFlags.CanTranslate));
            undo.Undo();
            Assert.False(pmx.BoneList[1].GetFlag(PmxBone.BoneFlags.CanTranslate));
            Assert.False(pmx.BoneList[3].GetFlag(PmxBone.BoneFlags.CanTranslate));
            Close(view);
        }

        /// <summary>
        /// Cancelling the near-vertex distance dialog of the near normal average command leaves
        /// the normals as they were.
        /// </summary>
        [Fact]
        public void NearNormalAverageCommand_CancelledInItsDialog_LeavesTheNormals()
        {
            var pmx = BuildModel();
            pmx.VertexList[1].Position = pmx.VertexList[0].Position;
            pmx.VertexList[0].Normal = new Vector3(1, 0, 0);
            pmx.VertexList[1].Normal = new Vector3(0, 1, 0);
            var view = Open(pmx, new LegacyUndoManager(pmx));
            view.PmxDraw.EnableSelect_Vertex = true;
            ((IPEPMDViewConnector)view).SetSelectedVertexIndices(new[] { 0, 1 });

            PluginHostTests.AnswerDialogs(() => Field<ToolStripMenuItem>(view, "MenuItem_Normal_NearAvg").PerformClick(), DialogResult.Cancel);

            Near(new Vector3(1, 0, 0), pmx.VertexList[0].Normal);
            Near(new Vector3(0, 1, 0), pmx.VertexList[1].Normal);
            Close(view);
        }

        /// <summary>
        /// Making an IK of the IK bone and one other visible bone, which becomes the target and
        /// leaves no link, gives no IK with an endless angle.
        /// </summary>
        [Fact]
        public void CreateIKCommand_WithNoBoneLeftForALink_GivesNoEndlessAngle()
        {
            var pmx = BuildModel();
            pmx.BoneList[3].SetFlag(PmxBone.BoneFlags.IK, true);
            var view = Open(pmx, new LegacyUndoManager(pmx));
            view.PmxDraw.EnableSelect_Bone = true;
            ((IPEPMDViewConnector)view).SetSelectedBoneIndices(new[] { 1, 3 });

            PluginHostTests.AnswerDialogs(() => Field<ToolStripMenuItem>(view, "MenuItem_Bone_CreateIK").PerformClick(), DialogResult.Yes);

            Assert.False(float.IsInfinity(pmx.BoneList[3].IK.Angle));
            Close(view);
        }

        /// <summary>
        /// The vertex guide, after taking the view's selected vertices, gives their indices to a
        /// plugin.
        /// </summary>
        [Fact]
        public void VertexGuide_TakesTheSelectedVertices_AndGivesTheirIndicesToAPlugin()
        {
            var pmx = BuildModel();
            var view = Open(pmx, new LegacyUndoManager(pmx));
            view.PmxDraw.EnableSelect_Vertex = true;
            ((IPEPMDViewConnector)view).SetSelectedVertexIndices(new[] { 2, 0 });
            IPEVertexGuideConnector guide = view.GuideView;

            guide.GetSelectedCurrentVertex();

            Assert.Equal(new[] { 0, 2 }, guide.GetVertexIndices());
            Close(view);
        }

        /// <summary>
        /// With the orthographic view and the Z range change on, a view setting saved and loaded
        /// again gives the far plane it had, loaded in the orthographic view or in the perspective
        /// one.
        /// </summary>
        [Fact]
        public void ViewSetting_SavedInTheOrthographicView_LoadsTheSameFarPlane()
        {
            var pmx = BuildModel();
            var view = Open(pmx, new LegacyUndoManager(pmx));
            var setting = view.SettingView;
            var camera = view.PmxDraw.PrimaryCC.Camera;
            Field<CheckBox>(setting, "chkPerseZSizeChange").Checked = true;
            Field<CheckBox>(setting, "chkPerseOff").Checked = true;
            float far = camera.ZFarPlane;
            var path = PluginHostTests.TempFile(".xml");
            try
            {
                ((IPEViewSettingConnector)setting).SaveViewSetting(path);

                Assert.True(((IPEViewSettingConnector)setting).LoadViewSetting(path));
                Assert.Equal(far, camera.ZFarPlane);
                Field<CheckBox>(setting, "chkPerseOff").Checked = false;
                Assert.True(((IPEViewSettingConnector)setting).LoadViewSetting(path));
                Assert.Equal(far, camera.ZFarPlane);
            }
            finally
            {
                System.IO.File.Delete(path);
                Close(view);
            }
        }
    }
}
