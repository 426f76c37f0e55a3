/*
 * Works on the shared PMX model and the editor views: it reorders morphs and rebuilds the
 * expression frame, copies or mirrors the selected bones, rigid bodies and joints, rewrites vertex
 * weights, finds elements by name, and sets bone tail links, append parents, local axes and fixed
 * axes. Reordering takes two steps: a method such as OrderMorph4Panel or MoveTop4Morph builds a
 * list of morph indices, and then OrderMorh or OrderMorphFrame applies that list. Each Get...Index
 * lookup returns the first exact name match, so when names repeat the lowest index wins. The
 * methods that read a selection from Form show a message box when the index is negative. The
 * methods that read a selection from PMDView or PMXView throw when nothing is selected.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PEPlugin.Form;
using PEPlugin.View;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;

namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        /// <summary>
        /// Removes each entry named in morphs from the expression frame, one name at a time,
        /// through DelMorphFrameItem.
        /// </summary>
        public void ClearMorphFrame()
        {
            for (int i = 0; i < morphs.Count; i++)
            {
                DelMorphFrameItem(morphs[i].Name);
            }
        }
        /// <summary>
        /// Builds morph indices in panel order 1, 2, 3, 4, keeping model order inside each panel.
        /// Panel 0 is never read, so the list covers only morphs on panels 1 to 4. If any morph
        /// sits on panel 0, passing this list to OrderMorh throws because the counts differ.
        /// </summary>
        public List<int> OrderMorphFrame4Panel()
        {
            List<int> list = new List<int>();
            List<IPXMorph> system = GetPanelMorphList(1);
            List<IPXMorph> eyebrow = GetPanelMorphList(2);
            List<IPXMorph> eye = GetPanelMorphList(3);
            List<IPXMorph> mouth = GetPanelMorphList(4);
            for (int i = 0; i < system.Count; i++) { list.Add(GetMorphIndex(system[i].Name)); }
            for (int i = 0; i < eyebrow.Count; i++) { list.Add(GetMorphIndex(eyebrow[i].Name)); }
            for (int i = 0; i < eye.Count; i++) { list.Add(GetMorphIndex(eye[i].Name)); }
            for (int i = 0; i < mouth.Count; i++) { list.Add(GetMorphIndex(mouth[i].Name)); }

            return list;
        }
        /// <summary>
        /// Builds a full permutation with the selected morph first and every other morph after it
        /// in its current order. For example, with 4 morphs and index 2 selected, the list is
        /// [2,0,1,3].
        /// </summary>
        public void MoveTop4Morph()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                List<int> list = new List<int>();
                list.Add(Form.SelectedExpressionIndex);
                for (int i = 0; i < PMX.Morph.Count; i++)
                {
                    // The selected index is skipped here because it has already been added at the
                    // front, so each index appears exactly once.
                    if (Form.SelectedExpressionIndex != i) { list.Add(i); }
                }
                OrderMorh(list);
            }
            else { MessageBox.Show("モーフが選択されていません。"); }
        }
        /// <summary>
        /// Mirrors MoveTop4Morph but moves the selection to the end. With 4 morphs and index 2
        /// selected, the list is [0,1,3,2].
        /// </summary>
        public void MoveBottom4Morph()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                List<int> list = new List<int>();
                for (int i = 0; i < PMX.Morph.Count; i++)
                {
                    if (Form.SelectedExpressionIndex != i) { list.Add(i); }
                }
                list.Add(Form.SelectedExpressionIndex);
                OrderMorh(list);
            }
            else { MessageBox.Show("モーフが選択されていません。"); }
        }
        /// <summary>
        /// Maps each morph item in the expression frame, in frame order, to its index in PMX.Morph.
        /// Non-morph items are skipped.
        /// </summary>
        public List<int> GetExpressionMorphList()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
            {
                if (PMX.ExpressionNode.Items[i].IsMorph)
                {
                    // Passing 1 makes GetMorphIndex throw when the name is missing, instead of
                    // returning -1.
                    int j = GetMorphIndex(PMX.ExpressionNode.Items[i].MorphItem.Morph.Name, 1);
                    // GetMorphIndex returns the first morph with a given name, so two morphs that
                    // share a name both map to the same index. The second one found then triggers
                    // this exception.
                    if (list.Contains(j))
                    {
                        throw new Exception("同一名称のモーフが存在する可能性があります。");
                    }
                    if (j == -1)
                    {
                        MessageBox.Show(PMX.ExpressionNode.Items[i].MorphItem.Morph.Name + "は存在しないモーフです。");
                    }
                    else
                    {
                        list.Add(j);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Reorders PMX.Morph in place so that slot i receives the morph that was at
        /// MorphOrderList[i]. The only check is that the counts match; the list is not checked for
        /// repeats. For example, with morphs A,B,C and the list [2,0,1], the result is C,A,B.
        /// </summary>
        public void OrderMorh(List<int> MorphOrderList)
        {
            if (MorphOrderList.Count == PMX.Morph.Count)
            {
                var NewOrderList = new List<IPXMorph>(PMX.Morph.Count);
                // All morphs are gathered before any slot is overwritten. Writing directly would
                // replace a morph that a later position still has to read.
                for (int i = 0; i < MorphOrderList.Count; i++) { NewOrderList.Add(PMX.Morph[MorphOrderList[i]]); }
                for (int i = 0; i < NewOrderList.Count; i++) { PMX.Morph[i] = NewOrderList[i]; }
            }
            else
            {
                throw new Exception("並び順リストが不正です。");
            }
        }
        /// <summary>
        /// Rebuilds the expression frame from scratch. After clearing it, the morph at each listed
        /// index is added by name in list order, so the frame order follows the list.
        /// </summary>
        public void OrderMorphFrame(List<int> MorphFrameOrderList)
        {
            ClearMorphFrame();
            for (int i = 0; i < MorphFrameOrderList.Count; i++)
            {
                AddMorphFrameItem(PMX.Morph[MorphFrameOrderList[i]].Name);
            }
        }
        public List<int> OrderMorphFrame4PanelType2()
        {
            // The capacity uses the expression frame's item count; this sets only the list's
            // starting size and does not limit how many items it can hold.
            List<int> list = new List<int>(PMX.ExpressionNode.Items.Count);
            // Mouth, eye, brow, then other (panels 3, 2, 1, 4), each in model order.
            foreach (int panel in new[] { 3, 2, 1, 4 }) { foreach (var m in GetPanelMorphList(panel)) { list.Add(GetMorphIndex(m.Name)); } }
            return list;
        }
        /// <summary>
        /// Builds morph indices panel by panel, 0 through 4, keeping model order inside each panel.
        /// The result equals PMX.Morph.Count only when every morph's Panel value is between 0 and
        /// 4. Only then does OrderMorh accept it.
        /// </summary>
        public List<int> OrderMorph4Panel()
        {
            List<int> list = new List<int>();
            List<IPXMorph> Morph = new List<IPXMorph>(PMX.Morph.Count);
            List<IPXMorph> Sys = GetPanelMorphList(0);
            List<IPXMorph> EyeBrow = GetPanelMorphList(1);
            List<IPXMorph> Eye = GetPanelMorphList(2);
            List<IPXMorph> Mouth = GetPanelMorphList(3);
            List<IPXMorph> Other = GetPanelMorphList(4);

            for (int i = 0; i < Sys.Count; i++) { list.Add(GetMorphIndex(Sys[i].Name)); }
            for (int i = 0; i < EyeBrow.Count; i++) { list.Add(GetMorphIndex(EyeBrow[i].Name)); }
            for (int i = 0; i < Eye.Count; i++) { list.Add(GetMorphIndex(Eye[i].Name)); }
            for (int i = 0; i < Mouth.Count; i++) { list.Add(GetMorphIndex(Mouth[i].Name)); }
            for (int i = 0; i < Other.Count; i++) { list.Add(GetMorphIndex(Other[i].Name)); }

            return list;
        }
        /// <summary>
        /// Same panel order as OrderMorph4Panel. A nonzero Sort passes through to
        /// GetPanelMorphList, which sorts names within each panel; panel grouping still comes
        /// first.
        /// </summary>
        public List<int> OrderMorph4PanelType2(int Sort = 0)
        {
            List<int> list = new List<int>();
            List<IPXMorph> Morph = new List<IPXMorph>();
            List<IPXMorph> Sys = GetPanelMorphList(0, Sort);
            List<IPXMorph> EyeBrow = GetPanelMorphList(1, Sort);
            List<IPXMorph> Eye = GetPanelMorphList(2, Sort);
            List<IPXMorph> Mouth = GetPanelMorphList(3, Sort);
            List<IPXMorph> Other = GetPanelMorphList(4, Sort);

            for (int i = 0; i < Sys.Count; i++) { list.Add(GetMorphIndex(Sys[i].Name)); }
            for (int i = 0; i < EyeBrow.Count; i++) { list.Add(GetMorphIndex(EyeBrow[i].Name)); }
            for (int i = 0; i < Eye.Count; i++) { list.Add(GetMorphIndex(Eye[i].Name)); }
            for (int i = 0; i < Mouth.Count; i++) { list.Add(GetMorphIndex(Mouth[i].Name)); }
            for (int i = 0; i < Other.Count; i++) { list.Add(GetMorphIndex(Other[i].Name)); }

            return list;
        }
        /// <summary>
        /// Collects the names of the morphs whose Panel equals PanelNo. It sorts them when Sort is
        /// nonzero, then maps each name back to a morph through GetMorphIndex.
        /// </summary>
        public List<IPXMorph> GetPanelMorphList(int PanelNo, int Sort = 0)
        {
            List<IPXMorph> list = new List<IPXMorph>();
            List<string> l = new List<string>();
            for (int i = 0; i < PMX.Morph.Count; i++) { if (PMX.Morph[i].Panel == PanelNo) { l.Add(PMX.Morph[i].Name); } }
            // List<string>.Sort uses the default string comparer, which is culture-sensitive
            // rather than a plain ordinal order.
            if (Sort != 0) { l.Sort(); }
            // Going through the name returns the first morph with that name. If two morphs on the
            // panel share a name, that first morph appears twice and the other is never returned.
            for (int i = 0; i < l.Count; i++) { list.Add(PMX.Morph[GetMorphIndex(l[i])]); }
            return list;
        }
        /// <summary>
        /// Returns, in model order, the indices of morphs whose name contains Name. String.IndexOf
        /// with an empty string returns 0, so an empty Name matches every morph.
        /// </summary>
        public List<int> GetMorphList(string Name)
        {
            List<int> list = new List<int>();
            // A match at any position counts, so a name that begins with the search text is
            // included.
            for (int i = 0; i < PMX.Morph.Count; i++) { if (PMX.Morph[i].Name.IndexOf(Name) >= 0) { list.Add(i); } }
            return list;
        }
        /// <summary>
        /// Passes only the name of the selected morph to CreateHalfMorph; the index itself is not
        /// handed on.
        /// </summary>
        public void CreateHalfMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                var morph = PMX.Morph[Form.SelectedExpressionIndex];
                CreateHalfMorph(morph.Name);
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }
        }
        /// <summary>
        /// Replaces the view's bone selection with the single bone chosen in Form, then redraws the
        /// view.
        /// </summary>
        public void SelectBoneFromForm()
        {
            if (Form.SelectedBoneIndex >= 0)
            {
                int[] SelectedBoneIndices = new int[] { Form.SelectedBoneIndex };
                PMDView.SetSelectedBoneIndices(SelectedBoneIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("Boneが選択されていません。");
            }
        }
        /// <summary>
        /// Same as SelectBoneFromForm, but for the rigid body chosen in Form.
        /// </summary>
        public void SelectBodyFromForm()
        {
            if (Form.SelectedBodyIndex >= 0)
            {
                int[] SelectedBodyIndices = new int[] { Form.SelectedBodyIndex };
                PMDView.SetSelectedBodyIndices(SelectedBodyIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("剛体が選択されていません。");
            }
        }
        /// <summary>
        /// Same as SelectBoneFromForm, but for the joint chosen in Form.
        /// </summary>
        public void SelectJointFromForm()
        {
            if (Form.SelectedJointIndex >= 0)
            {
                int[] SelectedJointIndices = new int[] { Form.SelectedJointIndex };
                PMDView.SetSelectedJointIndices(SelectedJointIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("Jointが選択されていません。");
            }
        }
        /// <summary>
        /// Group morphs are rejected with a message. Any other morph is passed by name to
        /// AddCloneMorph.
        /// </summary>
        public void CreateCloneMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                if (PMX.Morph[Form.SelectedExpressionIndex].IsGroup)
                {
                    MessageBox.Show("選択したモーフはグループモーフです。");
                }
                else
                {
                    var morph = PMX.Morph[Form.SelectedExpressionIndex];
                    AddCloneMorph(morph.Name);
                }
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }
        }
        /// <summary>
        /// Rejects group morphs, then calls AddNegativeMorph and AddPositiveMorph on the same morph
        /// name, in that order.
        /// </summary>
        public void CreateNegaPosiMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                if (PMX.Morph[Form.SelectedExpressionIndex].IsGroup)
                {
                    MessageBox.Show("選択したモーフはグループモーフです。");
                }
                else
                {
                    var morph = PMX.Morph[Form.SelectedExpressionIndex];
                    AddNegativeMorph(morph.Name);
                    AddPositiveMorph(morph.Name);
                }
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }
        }
        /// <summary>
        /// Selects in the view the vertices that the chosen morph moves. For a non-vertex morph,
        /// GetMorphVertexIndexList throws, and the exception is not caught here.
        /// </summary>
        public void SelectVertexFromVertexMorph()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                PMDView.SetSelectedVertexIndices(GetMorphVertexIndexList(PMX.Morph[Form.SelectedExpressionIndex]).ToArray());
                PMDView.UpdateView();
            }
            else { MessageBox.Show("モーフが選択されていません。"); }
        }
        /// <summary>
        /// Appends one copy of each selected bone to the end of PMX.Bone, adding "+" to both names;
        /// for example, "Arm" becomes "Arm+". Indices are read once before the loop, so the copies
        /// added during the loop are not copied again.
        /// </summary>
        public void CloneBone()
        {
            if (PMDView.GetSelectedBoneIndices().Length > 0)
            {
                var Indices = PMDView.GetSelectedBoneIndices();
                for (int i = 0; i < Indices.Length; i++)
                {
                    var org = PMX.Bone[Indices[i]];
                    var new_b = (IPXBone)org.Clone();
                    new_b.Name = org.Name + "+";
                    new_b.NameE = org.NameE + "+";
                    PMX.Bone.Add(new_b);
                }
            }
            else
            {
                throw new Exception("Boneが選択されていません。");
            }
        }
        /// <summary>
        /// Same as CloneBone, but for the rigid bodies selected in the view.
        /// </summary>
        public void CloneBody()
        {
            if (PMDView.GetSelectedBodyIndices().Length > 0)
            {
                var Indices = PMDView.GetSelectedBodyIndices();
                for (int i = 0; i < Indices.Length; i++)
                {
                    var org = PMX.Body[Indices[i]];
                    var new_b = (IPXBody)org.Clone();
                    new_b.Name = org.Name + "+";
                    new_b.NameE = org.NameE + "+";
                    PMX.Body.Add(new_b);
                }
            }
            else
            {
                throw new Exception("剛体が選択されていません。");
            }
        }

        /// <summary>
        /// Same as CloneBone, but for the joints selected in the view.
        /// </summary>
        public void CloneJoint()
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                var Indices = PMDView.GetSelectedJointIndices();
                for (int i = 0; i < Indices.Length; i++)
                {
                    var org = PMX.Joint[Indices[i]];
                    var new_j = (IPXJoint)org.Clone();
                    new_j.Name = org.Name + "+";
                    new_j.NameE = org.NameE + "+";
                    PMX.Joint.Add(new_j);
                }
            }
            else
            {
                throw new Exception("Jointが選択されていません。");
            }
        }
        /// <summary>
        /// Appends a reversed copy of each selected joint, with "-" added to its names and its two
        /// bodies swapped.
        /// </summary>
        public void AddReverseJoint(bool resetSpring = true)
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                var Indices = PMDView.GetSelectedJointIndices();
                for (int i = 0; i < Indices.Length; i++)
                {
                    var org = PMX.Joint[Indices[i]];
                    var new_j = (IPXJoint)org.Clone();
                    new_j.Name = org.Name + "-";
                    new_j.NameE = org.NameE + "-";
                    new_j.BodyA = org.BodyB;
                    new_j.BodyB = org.BodyA;
                    // Each limit pair is negated and swapped so the low bound stays at or below
                    // the high bound. For example, an angle range of low -10, high 30 becomes low
                    // -30, high 10.
                    new_j.Limit_AngleHigh = -org.Limit_AngleLow;
                    new_j.Limit_AngleLow = -org.Limit_AngleHigh;
                    new_j.Limit_MoveHigh = -org.Limit_MoveLow;
                    new_j.Limit_MoveLow = -org.Limit_MoveHigh;
                    // When resetSpring is true, the copy gets zero move and rotate spring
                    // constants. Otherwise the copy keeps the original joint's springs.
                    if (resetSpring)
                    {
                        new_j.SpringConst_Move = new V3(0.0f, 0.0f, 0.0f);
                        new_j.SpringConst_Rotate = new V3(0.0f, 0.0f, 0.0f);
                    }
                    PMX.Joint.Add(new_j);
                }
            }
            else
            {
                throw new Exception("Jointが選択されていません。");
            }
        }
        /// <summary>
        /// Like AddReverseJoint, but it only swaps the two bodies. Limits and springs stay as the
        /// clone copied them.
        /// </summary>
        public void AddReverseJoint2()
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                var Indices = PMDView.GetSelectedJointIndices();
                for (int i = 0; i < Indices.Length; i++)
                {
                    var org = PMX.Joint[Indices[i]];
                    var new_j = (IPXJoint)org.Clone();
                    new_j.Name = org.Name + "-";
                    new_j.NameE = org.NameE + "-";
                    new_j.BodyA = org.BodyB;
                    new_j.BodyB = org.BodyA;
                    PMX.Joint.Add(new_j);
                }
            }
            else
            {
                throw new Exception("Jointが選択されていません。");
            }
        }
        /// <summary>
        /// Binds each selected vertex fully to WeightBone, with weight 1 on the first slot, and
        /// clears slots 2 to 4. Update runs once after all the selected vertices have changed.
        /// </summary>
        public void ChangeWeight4BDEF1(IPXBone WeightBone)
        {
            if (PMXView.GetSelectedVertexIndices().Length > 0)
            {
                var Selected = PMXView.GetSelectedVertexIndices();
                for (int i = 0; i < Selected.Length; i++)
                {
                    var vertex = PMX.Vertex[Selected[i]];
                    vertex.Bone1 = WeightBone;
                    vertex.Weight1 = 1.0f;
                    vertex.Bone2 = null;
                    vertex.Weight2 = 0.0f;
                    vertex.Bone3 = null;
                    vertex.Weight3 = 0.0f;
                    vertex.Bone4 = null;
                    vertex.Weight4 = 0.0f;
                }
                Update();
            }
            else
            {
                throw new Exception("頂点が選択されていません。");
            }
        }
        /// <summary>
        /// Sets the first two bone and weight slots of each selected vertex and clears slots 3 and
        /// 4. The weights are stored as given and are not normalized; for example, 0.7 and 0.3 are
        /// kept as they are.
        /// </summary>
        public void ChangeWeight4BDEF2(IPXBone WeightBone, float Weight, IPXBone WeightBone2, float Weight2)
        {
            if (PMXView.GetSelectedVertexIndices().Length > 0)
            {
                var Selected = PMXView.GetSelectedVertexIndices();
                for (int i = 0; i < Selected.Length; i++)
                {
                    var vertex = PMX.Vertex[Selected[i]];
                    vertex.Bone1 = WeightBone;
                    vertex.Weight1 = Weight;
                    vertex.Bone2 = WeightBone2;
                    vertex.Weight2 = Weight2;
                    vertex.Bone3 = null;
                    vertex.Weight3 = 0.0f;
                    vertex.Bone4 = null;
                    vertex.Weight4 = 0.0f;
                }
                Update();
            }
            else
            {
                throw new Exception("頂点が選択されていません。");
            }
        }
        /// <summary>
        /// For each offset of a vertex morph, scans PMX.Vertex for the same vertex object and
        /// records its index, so the result follows offset order. The work grows with offsets times
        /// vertices.
        /// </summary>
        public List<int> GetMorphVertexIndexList(IPXMorph Morph)
        {
            List<int> list = new List<int>();
            if (Morph.IsVertex)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    var vertex = (IPXVertexMorphOffset)Morph.Offsets[i];
                    for (int j = 0; j < PMX.Vertex.Count; j++)
                    {
                        // The match compares object references, not positions. A vertex that
                        // appears in two offsets is listed twice.
                        if (vertex.Vertex == PMX.Vertex[j]) { list.Add(j); }
                    }
                }
            }
            else
            {
                throw new Exception(Morph.Name + "は頂点モーフではありません。");
            }
            return list;
        }
        /// <summary>
        /// Puts every material's faces into one flat list, in material order and then face order
        /// within each material.
        /// </summary>
        public List<IPXFace> GetFaceList()
        {
            var list = new List<IPXFace>();
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++)
                {
                    list.Add(PMX.Material[i].Faces[j]);
                }
            }
            return list;
        }
        /// <summary>
        /// Like GetMorphVertexIndexList, but it returns the vertex objects themselves, so no scan
        /// of PMX.Vertex is needed.
        /// </summary>
        public List<IPXVertex> GetMorphVertexList(IPXMorph Morph)
        {
            List<IPXVertex> list = new List<IPXVertex>();
            if (Morph.IsVertex)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    var vertex = (IPXVertexMorphOffset)Morph.Offsets[i];
                    list.Add(vertex.Vertex);
                }
            }
            else
            {
                throw new Exception(Morph.Name + "は頂点モーフではありません。");
            }
            return list;
        }
        /// <summary>
        /// Returns the index of the first material whose name matches exactly. When there is no
        /// match, e equal to 0 returns -1 and any other value throws. GetBoneIndex, GetMorphIndex
        /// and GetFrameIndex follow the same rule.
        /// </summary>
        public int GetMaterialIndex(string MaterialName, int e = 0)
        {
            for (int i = 0; i < PMX.Material.Count; i++) { if (PMX.Material[i].Name == MaterialName) { return i; } }
            if (e == 0) { return -1; } else { throw new Exception(MaterialName + "材質が存在しません。"); }
        }
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++) { if (PMX.Bone[i].Name == BoneName) { return i; } }
            if (e == 0) { return -1; } else { throw new Exception(BoneName + "ボーンが存在しません。"); }
        }
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            for (int i = 0; i < PMX.Morph.Count; i++) { if (PMX.Morph[i].Name == MorphName) { return i; } }
            if (e == 0) { return -1; } else { throw new Exception(MorphName + "表情が存在しません。"); }
        }
        public int GetFrameIndex(string Frame, int e = 0)
        {
            for (int i = 0; i < PMX.Node.Count; i++) { if (PMX.Node[i].Name == Frame) { return i; } }
            if (e == 0) { return -1; } else { throw new Exception(Frame + "表示枠が存在しません。"); }
        }
        /// <summary>
        /// Returns the position, within the named display frame, of the item whose bone is named
        /// BoneName. When the frame or the bone is missing, it shows a message and returns -1. It
        /// also returns -1 when the bone exists but is not in that frame.
        /// </summary>
        public int GetBoneFrameItemIndex(string Frame, string BoneName)
        {
            int f = GetFrameIndex(Frame);
            if (f >= 0)
            {
                IPXNode node = PMX.Node[f];
                int b = GetBoneIndex(BoneName);
                if (b >= 0)
                {
                    var bone = PMX.Bone[b];
                    for (int i = 0; i < node.Items.Count; i++)
                    {
                        // The comparison is by the item's bone name, not by the bone object looked
                        // up above.
                        if (node.Items[i].BoneItem.Bone.Name == BoneName) { return i; }
                    }
                    return -1;
                }
                else { MessageBox.Show(BoneName + "が存在しません。"); return -1; }

            }
            else { MessageBox.Show(Frame + "が存在しません。"); return -1; }
        }
        /// <summary>
        /// True only when ToBone is set and ToOffset is exactly zero. A bone that has both a ToBone
        /// and a nonzero offset counts as not linked.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if (Bone.ToBone == null) { return false; }
            if (Bone.ToOffset.X == 0.0f && Bone.ToOffset.Y == 0.0f && Bone.ToOffset.Z == 0.0f) { return true; }
            return false;
        }
        /// <summary>
        /// Zeroing the offset here makes IsToBone true for this bone.
        /// </summary>
        public void SetToBone(IPXBone Bone, IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0.0f, 0.0f, 0.0f);
        }
        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0.0f, 0.0f, 0.0f);
        }
        /// <summary>
        /// Clearing ToBone makes the offset the bone's only tail target, so IsToBone returns false
        /// afterwards.
        /// </summary>
        public void SetToOffset(IPXBone Bone, V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }
        /// <summary>
        /// Hides the bone and also makes it not controllable. SetSeen turns both flags back on.
        /// </summary>
        public void SetUnseen(IPXBone Bone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
        }
        public void SetSeen(IPXBone Bone)
        {
            Bone.Visible = true;
            Bone.Controllable = true;
        }
        public void SetTranslation(IPXBone Bone)
        {
            Bone.IsTranslation = true;
            Bone.IsRotation = true;
        }
        /// <summary>
        /// Rotation-only. SetTranslation and SetRT both turn on movement and rotation together.
        /// </summary>
        public void SetRotation(IPXBone Bone)
        {
            Bone.IsTranslation = false;
            Bone.IsRotation = true;
        }
        public void SetRT(IPXBone Bone)
        {
            Bone.IsTranslation = true;
            Bone.IsRotation = true;
        }
        /// <summary>
        /// Looks up both bones by name and applies an append of the given type: 0 for rotation and
        /// translation, 1 for rotation only, 2 for translation only. Any other type, or a missing
        /// bone, leaves the model unchanged without a message.
        /// </summary>
        public void AddAppendByName(string BoneName, string appendBoneName, float ratio, int AppendType)
        {
            int i = GetBoneIndex(BoneName);
            if (i >= 0)
            {
                var bone = PMX.Bone[i];
                var j = GetBoneIndex(appendBoneName);
                if (j >= 0)
                {
                    var append_bone = PMX.Bone[j];
                    switch (AppendType)
                    {
                        case 0:
                            SetAppend(bone, append_bone, ratio);
                            break;
                        case 1:
                            SetAppendRotation(bone, append_bone, ratio);
                            break;
                        case 2:
                            SetAppendTranslation(bone, append_bone, ratio);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// Clears the append parent, sets the ratio to zero and turns off both append flags.
        /// </summary>
        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0.0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }
        public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }
        public void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// Builds a hidden, rotation-only child of the named bone placed at its tail point. A
        /// missing base bone throws. The new bone is only returned; nothing here adds it to
        /// PMX.Bone.
        /// </summary>
        public IPXBone CreateTargetBone(string BoneName, string TargetBoneName)
        {
            int i = GetBoneIndex(BoneName, 1);
            V3 vec, pos;
            IPXBone baseBone = PMX.Bone[i];
            IPXBone b = (IPXBone)baseBone.Clone();
            pos = baseBone.Position;
            vec = PMX.Bone[i].ToOffset;
            b.Name = TargetBoneName;
            b.Parent = baseBone;
            // The tail point is position plus ToOffset, even when the base bone links to a ToBone.
            // For example, position (0,10,0) with offset (0,2,0) gives (0,12,0).
            b.Position.X = pos.X + vec.X;
            b.Position.Y = pos.Y + vec.Y;
            b.Position.Z = pos.Z + vec.Z;
            b.ToBone = null;
            b.ToOffset = new V3(0.0f, 0.0f, 0.0f);
            b.Visible = false;
            b.Controllable = true;
            b.IsRotation = true;
            b.IsTranslation = false;
            b.Level = baseBone.Level;
            b.IsLocalFrame = false;
            b.IsIK = false;
            b.IsFixAxis = false;
            b.IsAppendRotation = false;
            b.IsAppendTranslation = false;
            b.IsAfterPhysics = false;
            return b;
        }
        public void RemoveTargetBone(string BoneName)
        {
        }
        /// <summary>
        /// Renames only when the target name is free. If ToName equals BoneName, the lookup finds
        /// the bone itself, so the rename is refused with a message.
        /// </summary>
        public void RenameBone(string BoneName, string ToName)
        {
            int i = GetBoneIndex(BoneName), j = GetBoneIndex(ToName);
            if (i >= 0)
            {
                if (j == -1)
                {
                    IPXBone bone = PMX.Bone[i];
                    bone.Name = ToName;
                }
                else
                {
                    MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }
        /// <summary>
        /// Refuses the name with a message if any bone already has it, including Bone itself.
        /// </summary>
        public void SetName(IPXBone Bone, string ToName)
        {
            int i = GetBoneIndex(ToName);
            if (i == -1)
            {
                Bone.Name = ToName;
            }
            else
            {
                MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
            }
        }
        /// <summary>
        /// Sets the local X axis to the unit vector from the bone toward its ToBone, or along
        /// ToOffset when ToBone is null, and passes UnitZ as the second axis. For example, offset
        /// (3,0,4) gives distance 5 and x (0.6,0,0.8).
        /// </summary>
        public void SetLocalAxis(IPXBone Bone)
        {
            if (Bone.ToBone != null)
            {
                var ToBone = Bone.ToBone;
                var xx = ToBone.Position.X - Bone.Position.X;
                var yy = ToBone.Position.Y - Bone.Position.Y;
                var zz = ToBone.Position.Z - Bone.Position.Z;
                // When the two points coincide, the distance is 0 and the float division yields
                // NaN components.
                var dist = (float)Math.Sqrt(xx * xx + yy * yy + zz * zz);
                var x = new V3((xx / dist), (yy / dist), (zz / dist));
                var z = Vector3.UnitZ;
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
            else
            {
                var xx = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
                var yy = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
                var zz = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
                var dist = (float)Math.Sqrt(xx * xx + yy * yy + zz * zz);
                var x = new V3((xx / dist), (yy / dist), (zz / dist));
                var z = Vector3.UnitZ;
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
        }
        /// <summary>
        /// Computes the same X axis as SetLocalAxis, but into out parameters without changing the
        /// bone. The target comes from IsToBone, so a ToBone with a nonzero offset uses position
        /// plus offset.
        /// </summary>
        public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 Target;
            if (IsToBone(Bone)) { Target = Bone.ToBone.Position; } else { GetTargetBonePosition(Bone, out Target); }
            var xx = Target.X - Bone.Position.X;
            var yy = Target.Y - Bone.Position.Y;
            var zz = Target.Z - Bone.Position.Z;
            var dist = (float)Math.Sqrt(xx * xx + yy * yy + zz * zz);
            x = new V3((xx / dist), (yy / dist), (zz / dist));
            z = Vector3.UnitZ;
        }
        /// <summary>
        /// For bones that already have a local frame, keeps the X axis and negates Z. Bones without
        /// a local frame are left unchanged.
        /// </summary>
        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            V3 x = default(V3), y = default(V3), z = default(V3);
            if (Bone.IsLocalFrame)
            {
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
        }
        /// <summary>
        /// Returns the ToBone position when IsToBone holds. Otherwise it returns position plus
        /// ToOffset; for example, (1,2,3) plus (0,1,0) gives (1,3,3).
        /// </summary>
        public void GetTargetBonePosition(IPXBone Bone, out V3 p)
        {
            V3 b = Bone.Position;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                var offset = Bone.ToOffset;
                p = new V3(b.X + offset.X, b.Y + offset.Y, b.Z + offset.Z);
            }
        }
        /// <summary>
        /// Looks up the bone by name and applies SetFixAxis to it. A missing name shows a message
        /// and changes nothing.
        /// </summary>
        public void ChangeFixAxis(string BoneName, string type)
        {
            int i = GetBoneIndex(BoneName);
            if (i >= 0)
            {
                var Bone = PMX.Bone[i];
                SetFixAxis(Bone, type);
            }
            else { MessageBox.Show(BoneName + "が存在しません。"); }

        }
        /// <summary>
        /// GX, GY and GZ set a world axis; LX, LY and LZ copy an axis from the bone's local frame.
        /// IsFixAxis is set before the switch, so an unknown type still turns fixing on and leaves
        /// FixAxis as it was.
        /// </summary>
        public void SetFixAxis(IPXBone Bone, string type)
        {
            V3 x = default(V3), y = default(V3), z = default(V3);
            Bone.IsFixAxis = true;
            switch (type)
            {
                case "GX":
                    Bone.FixAxis = Vector3.UnitX;
                    break;
                case "GY":
                    Bone.FixAxis = Vector3.UnitY;
                    break;
                case "GZ":
                    Bone.FixAxis = Vector3.UnitZ;
                    break;
                case "LX":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = x;
                    break;
                case "LY":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = y;
                    break;
                case "LZ":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = z;
                    break;
                default:
                    break;
            }
        }
    }
}
