/*
 * Converts a PMX model (PmxS) to and from comma-separated text rows whose first cell is a key from
 * Key, and merges edited rows back into the model. The *ToText methods each format one object and
 * write references to bones, bodies, materials and morphs as quoted names. ToLineList walks the
 * model lists; it can put a ';' label line from HeaderLine before each group, and it follows each
 * parent row with its child rows (faces, IK links, morph offsets, node items, anchors, pins). On
 * the way back, TextItem.CreateItemList tags each split row by its key, and UpdateToPmx runs the
 * Update* methods in a fixed order, so that names used as references resolve against objects
 * updated or appended earlier. Each Update* method matches rows to existing objects by name, or by
 * the index cell for vertices and faces. It replaces the matches, appends the rest, and then
 * resolves child rows through name-to-index tables in which new names already hold the index they
 * will get once appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using SlimDX;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// All members are static. The only state kept across calls is the key table that Key builds
    /// lazily; every other table is built per call from the model passed in.
    /// </summary>
    static class PmxTextConvert
    {
        /// <summary>
        /// Cell text for a cleared flag. Set flags are written as the literal "1", and every reader
        /// of an on/off cell treats it as set only when it parses to exactly 1.
        /// </summary>
        const string N0 = "0";
        const string N1 = "1";
        const string N2 = "2";
        const string N3 = "3";

        /// <summary>
        /// Writes a reference as the quoted NXName of the element at index, so the text can be
        /// edited without knowing list positions. An index outside the list, such as -1 for no
        /// bone, gives an empty quoted cell instead of throwing. The readers turn a name that is
        /// not in their table back into -1.
        /// </summary>
        static string getName<T>(List<T> list, int index) where T : INXName
        {
            var s = "";
            if (list.InRange(index))
            {
                s = list[index].NXName;
            }
            return bkText(s);
        }
        /// <summary>
        /// Quotes a cell CSV-style: it wraps the text in double quotes and doubles every quote
        /// inside, so a name that holds a comma or a quote stays in one cell. Example: a"b becomes
        /// "a""b".
        /// </summary>
        static string bkText(string text)
        {
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
        /// <summary>
        /// Holds the key strings written as the first cell of each row, and the map from those
        /// strings to the PmxObjectType that decides how a read row is handled. Lookups are exact,
        /// case-sensitive dictionary matches.
        /// </summary>
        public static class Key
        {
            public const string Header = "Header";
            public const string ModelInfo = "ModelInfo";
            public const string Vertex = "Vertex";
            public const string Face = "Face";
            public const string Material = "Material";
            public const string Bone = "Bone";
            public const string IKLink = "IKLink";
            public const string Morph = "Morph";
            public const string VertexMorph = "VertexMorph";
            public const string UVMorph = "UVMorph";
            public const string BoneMorph = "BoneMorph";
            public const string ImpulseMorph = "ImpulseMorph";
            public const string MaterialMorph = "MaterialMorph";
            public const string GroupMorph = "GroupMorph";
            public const string Node = "Node";
            /// <summary>
            /// The key text is NodeItem, not the member name. It matches the first cell of
            /// HeaderLine.NodeElement.
            /// </summary>
            public const string NodeElement = "NodeItem";
            public const string Body = "Body";
            public const string Joint = "Joint";
            public const string SoftBody = "SoftBody";
            public const string SoftBodyAnchor = "SoftBodyAnchor";
            public const string SoftBodyPin = "SoftBodyPin";
            /// <summary>
            /// Built on the first call to IsKey or GetKeyObject and kept from then on.
            /// </summary>
            static Dictionary<string, PmxObjectType> m_toObjectTable;
            /// <summary>
            /// Child rows map to the compound types: Face to Material_Face, IKLink to Bone_IKLink,
            /// the offset keys to the Morph_* types, NodeItem to Node_NodeItem, and the anchor and
            /// pin keys to the SoftBody_* types. This is how the updaters tell child rows from
            /// their parents. Dictionary.Add throws on a repeated key, so each key string here must
            /// stay distinct.
            /// </summary>
            static void InitializeTable()
            {
                var ta = new Dictionary<string, PmxObjectType>();
                ta.Add(Key.Header, PmxObjectType.Header);
                ta.Add(Key.ModelInfo, PmxObjectType.ModelInfo);
                ta.Add(Key.Vertex, PmxObjectType.Vertex);
                ta.Add(Key.Face, PmxObjectType.Material_Face);
                ta.Add(Key.Material, PmxObjectType.Material);
                ta.Add(Key.Bone, PmxObjectType.Bone);
                ta.Add(Key.IKLink, PmxObjectType.Bone_IKLink);
                ta.Add(Key.Morph, PmxObjectType.Morph);
                ta.Add(Key.VertexMorph, PmxObjectType.Morph_VertexMorph);
                ta.Add(Key.UVMorph, PmxObjectType.Morph_UVMorph);
                ta.Add(Key.BoneMorph, PmxObjectType.Morph_BoneMorph);
                ta.Add(Key.ImpulseMorph, PmxObjectType.Morph_ImpulseMorph);
                ta.Add(Key.MaterialMorph, PmxObjectType.Morph_MaterialMorph);
                ta.Add(Key.GroupMorph, PmxObjectType.Morph_GroupMorph);
                ta.Add(Key.Node, PmxObjectType.Node);
                ta.Add(Key.NodeElement, PmxObjectType.Node_NodeItem);
                ta.Add(Key.Body, PmxObjectType.Body);
                ta.Add(Key.Joint, PmxObjectType.Joint);
                ta.Add(Key.SoftBody, PmxObjectType.SoftBody);
                ta.Add(Key.SoftBodyAnchor, PmxObjectType.SoftBody_Anchor);
                ta.Add(Key.SoftBodyPin, PmxObjectType.SoftBody_Pin);
                // The field is assigned only after the table is full, so once it is non-null it
                // holds every key.
                m_toObjectTable = ta;
            }
            /// <summary>
            /// True when text is exactly one of the keys. Unlike GetKeyObject it has no null guard,
            /// and Dictionary.ContainsKey throws ArgumentNullException on a null key.
            /// </summary>
            public static bool IsKey(string text)
            {
                if (m_toObjectTable == null)
                {
                    InitializeTable();
                }
                return m_toObjectTable.ContainsKey(text);
            }
            /// <summary>
            /// Returns None for null, empty or unknown text. TextItem.CreateItemList relies on that
            /// None to drop label lines, blank first cells and rows from other formats.
            /// </summary>
            public static PmxObjectType GetKeyObject(string text)
            {
                if (m_toObjectTable == null)
                {
                    InitializeTable();
                }
                var to = PmxObjectType.None;
                if (!string.IsNullOrEmpty(text))
                {
                    if (m_toObjectTable.ContainsKey(text))
                    {
                        to = m_toObjectTable[text];
                    }
                }
                return to;
            }
        }

        #region Convert

        /// <summary>
        /// Writes the key, the version, the string encoding as an integer and the added-UV count.
        /// Example: version 2.1, encoding 0 and two added UVs give Header,2.1,0,2 under a culture
        /// that uses a dot as decimal separator. ToHeader reads the same three cells back with the
        /// same culture rules.
        /// </summary>
        public static string HeaderToText(PmxHeader h)
        {
            var s = Key.Header;
            s += ",";
            s += h.Ver.ToString();
            s += ",";
            s += ((int)h.ElementFormat.StringEnc).ToString();
            s += ",";
            s += h.ElementFormat.UVACount.ToString();
            return s;
        }
        /// <summary>
        /// The two names are quoted as they are. The two comments also go through Regex.Escape,
        /// which turns line breaks into \n and backslash-escapes spaces and regex metacharacters,
        /// so a multi-line comment still fits on one row. ToModelInfor reverses this with
        /// Regex.Unescape.
        /// </summary>
        public static string ModelInfoToText(PmxModelInfo info)
        {
            var s = Key.ModelInfo;
            s += "," + bkText(info.ModelName);
            s += "," + bkText(info.ModelNameE);
            s += "," + bkText(Regex.Escape(info.Comment));
            s += "," + bkText(Regex.Escape(info.CommentE));
            return s;
        }
        /// <summary>
        /// Writes one vertex as 45 cells. After the key and the vertex index vx come position,
        /// normal, edge scale, UV, all four added-UV slots whatever the header's UV count, the
        /// deform type, four pairs of bone name and weight, and then the C0, R0 and R1 vectors. The
        /// index cell lets UpdateVertex put the row back at the same position. ToVertex reads the
        /// remaining cells from cell 2 onward in the same order.
        /// </summary>
        public static string VertexToText(PmxVertex v, int vx, List<PmxBone> boneList)
        {
            var s = Key.Vertex;
            s += "," + vx.ToString();
            s += "," + v.Position.X.ToString();
            s += "," + v.Position.Y.ToString();
            s += "," + v.Position.Z.ToString();
            s += "," + v.Normal.X.ToString();
            s += "," + v.Normal.Y.ToString();
            s += "," + v.Normal.Z.ToString();
            s += "," + v.EdgeScale.ToString();
            s += "," + v.UV.X.ToString();
            s += "," + v.UV.Y.ToString();
            s += "," + v.UVA[0].X.ToString();
            s += "," + v.UVA[0].Y.ToString();
            s += "," + v.UVA[0].Z.ToString();
            s += "," + v.UVA[0].W.ToString();
            s += "," + v.UVA[1].X.ToString();
            s += "," + v.UVA[1].Y.ToString();
            s += "," + v.UVA[1].Z.ToString();
            s += "," + v.UVA[1].W.ToString();
            s += "," + v.UVA[2].X.ToString();
            s += "," + v.UVA[2].Y.ToString();
            s += "," + v.UVA[2].Z.ToString();
            s += "," + v.UVA[2].W.ToString();
            s += "," + v.UVA[3].X.ToString();
            s += "," + v.UVA[3].Y.ToString();
            s += "," + v.UVA[3].Z.ToString();
            s += "," + v.UVA[3].W.ToString();
            // Deform is written as its integer value, and ToVertex casts it back without a range
            // check.
            s += "," + ((int)v.Deform).ToString();
            // Weight bones are written by name through getName, so an unused slot that holds -1
            // gives an empty quoted cell.
            s += "," + getName(boneList, v.Weight[0].Bone);
            // Weight values are converted by string concatenation, which formats the float the
            // same way ToString() does.
            s += "," + v.Weight[0].Value;
            s += "," + getName(boneList, v.Weight[1].Bone);
            s += "," + v.Weight[1].Value;
            s += "," + getName(boneList, v.Weight[2].Bone);
            s += "," + v.Weight[2].Value;
            s += "," + getName(boneList, v.Weight[3].Bone);
            s += "," + v.Weight[3].Value;
            s += "," + v.C0.X.ToString();
            s += "," + v.C0.Y.ToString();
            s += "," + v.C0.Z.ToString();
            s += "," + v.R0.X.ToString();
            s += "," + v.R0.Y.ToString();
            s += "," + v.R0.Z.ToString();
            s += "," + v.R1.X.ToString();
            s += "," + v.R1.Y.ToString();
            s += "," + v.R1.Z.ToString();
            return s;
        }
        /// <summary>
        /// Writes a face as its parent material's name, its position fx in that material's
        /// FaceList, and its three vertex indices looked up in vxTable, which maps vertex objects
        /// to their index. A vertex that is not in the table is written as -1. A null parent leaves
        /// the name cell empty, and UpdateFace ignores rows with an empty parent name.
        /// </summary>
        public static string FaceToText(PmxFace face, int fx, PmxMaterial parent, Dictionary<PmxVertex, int> vxTable)
        {
            var s = Key.Face;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + fx.ToString();
            int ix;
            ix = vxTable.ContainsKey(face.V0) ? vxTable[face.V0] : -1;
            s += "," + ix.ToString();
            ix = vxTable.ContainsKey(face.V1) ? vxTable[face.V1] : -1;
            s += "," + ix.ToString();
            ix = vxTable.ContainsKey(face.V2) ? vxTable[face.V2] : -1;
            s += "," + ix.ToString();
            return s;
        }
        /// <summary>
        /// Writes the 31 cells that ToMaterial reads: names, colours, on/off flags, edge settings,
        /// texture paths, sphere mode and the escaped memo. The face count is not part of the row;
        /// faces go out as separate Face rows.
        /// </summary>
        public static string MaterialToText(PmxMaterial m)
        {
            var s = Key.Material;
            s += "," + bkText(m.Name);
            s += "," + bkText(m.NameE);
            s += "," + m.Diffuse.Red.ToString();
            s += "," + m.Diffuse.Green.ToString();
            s += "," + m.Diffuse.Blue.ToString();
            s += "," + m.Diffuse.Alpha.ToString();
            s += "," + m.Specular.Red.ToString();
            s += "," + m.Specular.Green.ToString();
            s += "," + m.Specular.Blue.ToString();
            s += "," + m.Power.ToString();
            s += "," + m.Ambient.Red.ToString();
            s += "," + m.Ambient.Green.ToString();
            s += "," + m.Ambient.Blue.ToString();
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.DrawBoth) ? "1" : N0);
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.Shadow) ? "1" : N0);
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.SelfShadowMap) ? "1" : N0);
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.SelfShadow) ? "1" : N0);
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.VertexColor) ? "1" : N0);
            // Point and line drawing share one cell: 1 when PointDraw is set, otherwise 2 when
            // LineDraw is set, otherwise 0. If both flags are set the cell is 1, so reading it
            // back leaves only PointDraw set.
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.PointDraw) ? "1" : (m.GetFlag(PmxMaterial.MaterialFlags.LineDraw) ? "2" : N0));
            s += "," + (m.GetFlag(PmxMaterial.MaterialFlags.Edge) ? "1" : N0);
            s += "," + m.EdgeSize.ToString();
            s += "," + m.EdgeColor.Red.ToString();
            s += "," + m.EdgeColor.Green.ToString();
            s += "," + m.EdgeColor.Blue.ToString();
            s += "," + m.EdgeColor.Alpha.ToString();
            // Texture, sphere and toon paths are quoted but not escaped; only the memo goes
            // through Regex.Escape.
            s += "," + bkText(m.Tex);
            s += "," + bkText(m.Sphere);
            s += "," + ((int)m.SphereMode).ToString();
            s += "," + bkText(m.Toon);
            s += "," + bkText(Regex.Escape(m.Memo));
            return s;
        }
        /// <summary>
        /// Writes the 40 cells that ToBone reads. The parent, the display-target bone, the append
        /// parent and the IK target are written as names, so an unset index gives an empty cell.
        /// The IK angle passes through Q.R2D here and through Q.D2R in ToBone, and its column label
        /// is in degrees.
        /// </summary>
        public static string BoneToText(PmxBone bone, List<PmxBone> boneList)
        {
            var s = Key.Bone;
			s += "," + bkText(bone.Name);
			s += "," + bkText(bone.NameE);
            s += "," + bone.Level.ToString();
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.AfterPhysics) ? "1" : N0);
            s += "," + bone.Position.X.ToString();
            s += "," + bone.Position.Y.ToString();
            s += "," + bone.Position.Z.ToString();
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.Rotation) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.Translation) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.IK) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.Visible) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.Enable) ? "1" : N0);
            s += "," + getName(boneList, bone.Parent);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.ToBone) ? "1" : N0);
            s += "," + getName(boneList, bone.To_Bone);
            s += "," + bone.To_Offset.X.ToString();
            s += "," + bone.To_Offset.Y.ToString();
            s += "," + bone.To_Offset.Z.ToString();
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.AppendLocal) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.AppendRotation) ? "1" : N0);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.AppendTranslation) ? "1" : N0);
            s += "," + bone.AddRatio.ToString();
            s += "," + getName(boneList, bone.AddParent);
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.FixAxis) ? "1" : N0);
            s += "," + bone.Axis.X.ToString();
            s += "," + bone.Axis.Y.ToString();
            s += "," + bone.Axis.Z.ToString();
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.LocalFrame) ? "1" : N0);
            s += "," + bone.LocalX.X.ToString();
            s += "," + bone.LocalX.Y.ToString();
            s += "," + bone.LocalX.Z.ToString();
            s += "," + bone.LocalZ.X.ToString();
            s += "," + bone.LocalZ.Y.ToString();
            s += "," + bone.LocalZ.Z.ToString();
            s += "," + (bone.GetFlag(PmxBone.BoneFlags.ExtParent) ? "1" : N0);
            s += "," + bone.ExtKey.ToString();
            // The IK target, loop count and angle are written for every bone, whether or not the
            // IK flag is set. IK links follow as rows of their own.
            s += "," + getName(boneList, bone.IK.Target);
            s += "," + bone.IK.LoopCount.ToString();
            s += "," + Q.R2D(bone.IK.Angle).ToString();
            return s;
        }
        /// <summary>
        /// Writes one IK link under the name of its owning bone, which UpdateIKLink uses to find
        /// that bone. Then come the link bone by name, the limit flag, and the low and high limits
        /// for X, Y and Z in interleaved order, each through Q.R2D, matching the order ToIKLink
        /// reads.
        /// </summary>
        public static string IKLinkToText(PmxIK.IKLink link, PmxBone parent, List<PmxBone> boneList)
        {
            var s = Key.IKLink;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(boneList, link.Bone);
            s += "," + (link.IsLimit ? "1" : N0);
            s += "," + Q.R2D(link.Low.X).ToString();
            s += "," + Q.R2D(link.High.X).ToString();
            s += "," + Q.R2D(link.Low.Y).ToString();
            s += "," + Q.R2D(link.High.Y).ToString();
            s += "," + Q.R2D(link.Low.Z).ToString();
            s += "," + Q.R2D(link.High.Z).ToString();
            return s;
        }
        /// <summary>
        /// Writes only the morph's names, panel and kind. ToLineList writes its offsets as separate
        /// rows right after it, picking the offset writer from the morph's kind.
        /// </summary>
        public static string MorphToText(PmxMorph m)
        {
            var s = Key.Morph;
            s += "," + bkText(m.Name);
            s += "," + bkText(m.NameE);
            s += "," + m.Panel.ToString();
            s += "," + ((int)m.Kind).ToString();
            return s;
        }
        /// <summary>
        /// The vertex is written as a plain index, not a name, so on reading the row refers to
        /// whatever vertex has that index at that time.
        /// </summary>
        public static string VertexMorphToText(PmxVertexMorph vm, PmxMorph parent)
        {
            var s = Key.VertexMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + vm.Index.ToString();
            s += "," + vm.Offset.X.ToString();
            s += "," + vm.Offset.Y.ToString();
            s += "," + vm.Offset.Z.ToString();
            return s;
        }
        /// <summary>
        /// Same layout as the vertex morph row, plus a fourth offset component W.
        /// </summary>
        public static string UVMorphToText(PmxUVMorph vm, PmxMorph parent)
        {
            var s = Key.UVMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + vm.Index.ToString();
            s += "," + vm.Offset.X.ToString();
            s += "," + vm.Offset.Y.ToString();
            s += "," + vm.Offset.Z.ToString();
            s += "," + vm.Offset.W.ToString();
            return s;
        }
        /// <summary>
        /// The bone is written by name. The rotation is taken through new Q(bm.Rotaion).ToDeg() and
        /// cast to Vector3, and ToBoneMorph hands the three read values to new Q(rot). The column
        /// label marks these cells as degrees.
        /// </summary>
        public static string BoneMorphToText(PmxBoneMorph bm, PmxMorph parent, List<PmxBone> boneList)
        {
            var s = Key.BoneMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(boneList, bm.Index);
            s += "," + bm.Translation.X.ToString();
            s += "," + bm.Translation.Y.ToString();
            s += "," + bm.Translation.Z.ToString();
            Vector3 rot = (Vector3)new Q(bm.Rotaion).ToDeg();
            s += "," + rot.X.ToString();
            s += "," + rot.Y.ToString();
            s += "," + rot.Z.ToString();
            return s;
        }
        /// <summary>
        /// The rigid body is written by name from bodyList. Local becomes a 0/1 cell, and velocity
        /// and torque are written raw.
        /// </summary>
        public static string ImpulseMorphToText(PmxImpulseMorph im, PmxMorph parent, List<PmxBody> bodyList)
        {
            var s = Key.ImpulseMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(bodyList, im.Index);
            s += "," + (im.Local ? "1" : N0);
            s += "," + im.Velocity.X.ToString();
            s += "," + im.Velocity.Y.ToString();
            s += "," + im.Velocity.Z.ToString();
            s += "," + im.Torque.X.ToString();
            s += "," + im.Torque.Y.ToString();
            s += "," + im.Torque.Z.ToString();
            return s;
        }
        /// <summary>
        /// Writes 32 cells: the target material by name, the operation as an integer, and each
        /// vector of the offset data in X, Y, Z, W order. Ambient has only X, Y and Z.
        /// ToMaterialMorph reads them in the same order.
        /// </summary>
        public static string MaterialMorphToText(PmxMaterialMorph dm, PmxMorph parent, List<PmxMaterial> materialList)
        {
            var s = Key.MaterialMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(materialList, dm.Index);
            s += "," + ((int)dm.Op).ToString();
            s += "," + dm.Data.Diffuse.X.ToString();
            s += "," + dm.Data.Diffuse.Y.ToString();
            s += "," + dm.Data.Diffuse.Z.ToString();
            s += "," + dm.Data.Diffuse.W.ToString();
            s += "," + dm.Data.Specular.X.ToString();
            s += "," + dm.Data.Specular.Y.ToString();
            s += "," + dm.Data.Specular.Z.ToString();
            s += "," + dm.Data.Specular.W.ToString();
            s += "," + dm.Data.Ambient.X.ToString();
            s += "," + dm.Data.Ambient.Y.ToString();
            s += "," + dm.Data.Ambient.Z.ToString();
            s += "," + dm.Data.EdgeSize.ToString();
            s += "," + dm.Data.EdgeColor.X.ToString();
            s += "," + dm.Data.EdgeColor.Y.ToString();
            s += "," + dm.Data.EdgeColor.Z.ToString();
            s += "," + dm.Data.EdgeColor.W.ToString();
            s += "," + dm.Data.Tex.X.ToString();
            s += "," + dm.Data.Tex.Y.ToString();
            s += "," + dm.Data.Tex.Z.ToString();
            s += "," + dm.Data.Tex.W.ToString();
            s += "," + dm.Data.Sphere.X.ToString();
            s += "," + dm.Data.Sphere.Y.ToString();
            s += "," + dm.Data.Sphere.Z.ToString();
            s += "," + dm.Data.Sphere.W.ToString();
            s += "," + dm.Data.Toon.X.ToString();
            s += "," + dm.Data.Toon.Y.ToString();
            s += "," + dm.Data.Toon.Z.ToString();
            s += "," + dm.Data.Toon.W.ToString();
            return s;
        }
        /// <summary>
        /// Also used for flip morphs. ToLineList sends both group and flip morphs here, so their
        /// offset rows share the GroupMorph key. The target morph is written by name and Ratio raw.
        /// </summary>
        public static string GroupMorphToText(PmxGroupMorph gm, PmxMorph parent, List<PmxMorph> morphList)
        {
            var s = Key.GroupMorph;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(morphList, gm.Index);
            s += "," + gm.Ratio.ToString();
            return s;
        }
        /// <summary>
        /// Writes only the names; the node's items follow as NodeItem rows.
        /// </summary>
        public static string NodeToText(PmxNode node)
        {
            var s = Key.Node;
            s += "," + bkText(node.Name);
            s += "," + bkText(node.NameE);
            return s;
        }
        /// <summary>
        /// The type cell is 0 for a bone item and 1 for anything else, and the name is looked up in
        /// BoneList or MorphList to match. ToNodeElement casts the cell back to ElementType.
        /// </summary>
        public static string NodeElementToText(PmxNode.NodeElement el, PmxNode parent, PmxS pmx)
        {
            var s = Key.NodeElement;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += ",";
            bool isBone = el.ElementType == PmxNode.ElementType.Bone;
            s += isBone ? "0" : "1";
            s += "," + (isBone ? getName(pmx.BoneList, el.Index) : getName(pmx.MorphList, el.Index));
            return s;
        }
        /// <summary>
        /// The related bone is written by name. PassGroup is written through its ToText and read
        /// back through FromText in ToBody. The three rotation angles pass through Q.R2D, while
        /// size and position are written raw.
        /// </summary>
        public static string BodyToText(PmxBody body, List<PmxBone> boneList)
        {
            var s = Key.Body;
            s += "," + bkText(body.Name);
            s += "," + bkText(body.NameE);
            s += "," + getName(boneList, body.Bone);
            s += "," + ((int)body.Mode).ToString();
            s += "," + body.Group.ToString();
            s += "," + body.PassGroup.ToText();
            s += "," + ((int)body.BoxType).ToString();
            s += "," + body.BoxSize.X.ToString();
            s += "," + body.BoxSize.Y.ToString();
            s += "," + body.BoxSize.Z.ToString();
            s += "," + body.Position.X.ToString();
            s += "," + body.Position.Y.ToString();
            s += "," + body.Position.Z.ToString();
            s += "," + Q.R2D(body.Rotation.X).ToString();
            s += "," + Q.R2D(body.Rotation.Y).ToString();
            s += "," + Q.R2D(body.Rotation.Z).ToString();
            s += "," + body.Mass.ToString();
            s += "," + body.PositionDamping.ToString();
            s += "," + body.RotationDamping.ToString();
            s += "," + body.Restitution.ToString();
            s += "," + body.Friction.ToString();
            return s;
        }
        /// <summary>
        /// Bodies A and B are written by name. Rotation and the angle limits pass through Q.R2D,
        /// while position, move limits and spring constants are written raw; these are the same
        /// cells that ToJoint does and does not pass through Q.D2R.
        /// </summary>
        public static string JointToText(PmxJoint joint, List<PmxBody> bodyList)
        {
            var s = Key.Joint;
            s += "," + bkText(joint.Name);
            s += "," + bkText(joint.NameE);
            s += "," + getName(bodyList, joint.BodyA);
            s += "," + getName(bodyList, joint.BodyB);
            s += "," + ((int)joint.Kind).ToString();
            s += "," + joint.Position.X.ToString();
            s += "," + joint.Position.Y.ToString();
            s += "," + joint.Position.Z.ToString();
            s += "," + Q.R2D(joint.Rotation.X).ToString();
            s += "," + Q.R2D(joint.Rotation.Y).ToString();
            s += "," + Q.R2D(joint.Rotation.Z).ToString();
            s += "," + (joint.Limit_MoveLow.X).ToString();
            s += "," + (joint.Limit_MoveLow.Y).ToString();
            s += "," + (joint.Limit_MoveLow.Z).ToString();
            s += "," + (joint.Limit_MoveHigh.X).ToString();
            s += "," + (joint.Limit_MoveHigh.Y).ToString();
            s += "," + (joint.Limit_MoveHigh.Z).ToString();
            s += "," + Q.R2D(joint.Limit_AngleLow.X).ToString();
            s += "," + Q.R2D(joint.Limit_AngleLow.Y).ToString();
            s += "," + Q.R2D(joint.Limit_AngleLow.Z).ToString();
            s += "," + Q.R2D(joint.Limit_AngleHigh.X).ToString();
            s += "," + Q.R2D(joint.Limit_AngleHigh.Y).ToString();
            s += "," + Q.R2D(joint.Limit_AngleHigh.Z).ToString();
            s += "," + (joint.SpConst_Move.X).ToString();
            s += "," + (joint.SpConst_Move.Y).ToString();
            s += "," + (joint.SpConst_Move.Z).ToString();
            s += "," + (joint.SpConst_Rotate.X).ToString();
            s += "," + (joint.SpConst_Rotate.Y).ToString();
            s += "," + (joint.SpConst_Rotate.Z).ToString();
            return s;
        }
        /// <summary>
        /// Writes the 40 cells that ToSoftBody reads, in HeaderLine.SoftBody order. The related
        /// material is written by name; the Config and MaterialConfig values are written raw.
        /// </summary>
        public static string SoftBodyToText(PmxSoftBody sbody, List<PmxMaterial> materialList)
        {
            var s = Key.SoftBody;
            s += "," + bkText(sbody.Name);
            s += "," + bkText(sbody.NameE);
            s += "," + ((int)sbody.Shape).ToString();
            s += "," + getName(materialList, sbody.Material);
            s += "," + sbody.Group.ToString();
            s += "," + sbody.PassGroup.ToText();
            s += "," + (sbody.IsGenerateBendingLinks ? "1" : N0);
            s += "," + sbody.BendingLinkDistance.ToString();
            s += "," + (sbody.IsGenerateClusters ? "1" : N0);
            s += "," + sbody.ClusterCount.ToString();
            s += "," + (sbody.IsRandomizeConstraints ? "1" : N0);
            s += "," + sbody.TotalMass.ToString();
            s += "," + sbody.Margin.ToString();
            s += "," + sbody.Config.AeroModel.ToString();
            s += "," + sbody.Config.VCF.ToString();
            s += "," + sbody.Config.DP.ToString();
            s += "," + sbody.Config.DG.ToString();
            s += "," + sbody.Config.LF.ToString();
            s += "," + sbody.Config.PR.ToString();
            s += "," + sbody.Config.VC.ToString();
            s += "," + sbody.Config.DF.ToString();
            s += "," + sbody.Config.MT.ToString();
            s += "," + sbody.Config.CHR.ToString();
            s += "," + sbody.Config.KHR.ToString();
            s += "," + sbody.Config.SHR.ToString();
            s += "," + sbody.Config.AHR.ToString();
            s += "," + sbody.Config.SRHR_CL.ToString();
            s += "," + sbody.Config.SKHR_CL.ToString();
            s += "," + sbody.Config.SSHR_CL.ToString();
            s += "," + sbody.Config.SR_SPLT_CL.ToString();
            s += "," + sbody.Config.SK_SPLT_CL.ToString();
            s += "," + sbody.Config.SS_SPLT_CL.ToString();
            s += "," + sbody.Config.V_IT.ToString();
            s += "," + sbody.Config.P_IT.ToString();
            s += "," + sbody.Config.D_IT.ToString();
            s += "," + sbody.Config.C_IT.ToString();
            s += "," + sbody.MaterialConfig.LST.ToString();
            s += "," + sbody.MaterialConfig.AST.ToString();
            s += "," + sbody.MaterialConfig.VST.ToString();
            return s;
        }
        /// <summary>
        /// Writes the parent soft body by name, the rigid body by name from pmx.BodyList, the
        /// vertex by index and the near flag as 0/1.
        /// </summary>
        public static string SoftBodyAnchorToText(PmxSoftBody.BodyAnchor ac, PmxSoftBody parent, PmxS pmx)
        {
            var s = Key.SoftBodyAnchor;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + getName(pmx.BodyList, ac.Body);
            s += "," + ac.Vertex.ToString();
            s += "," + (ac.IsNear ? "1" : "0");
            return s;
        }
        /// <summary>
        /// A pin row holds only the parent soft body's name and a vertex index.
        /// </summary>
        public static string SoftBodyPinVertexToText(PmxSoftBody.VertexPin pin, PmxSoftBody parent)
        {
            var s = Key.SoftBodyPin;
            s += "," + (parent == null ? "" : bkText(parent.Name));
            s += "," + pin.Vertex.ToString();
            return s;
        }
        /// <summary>
        /// Builds the text for one object kind, or for the whole model when obj is All. ix selects
        /// positions in that kind's list. When obj is a child kind, ix selects positions in the
        /// parent's child list, and element must be the parent (a PmxMaterial, PmxBone, PmxMorph,
        /// PmxNode or PmxSoftBody). A null ix means every entry. head adds a label line from
        /// HeaderLine before each group, and face controls whether face rows follow the materials.
        /// Entries of ix must be valid positions, because the list indexers throw for anything
        /// else.
        /// </summary>
        public static List<string> ToLineList(PmxObjectType obj, PmxS pmx, int[] ix = null, bool head = true, object element = null, bool face = true)
        {
            // An empty selection returns no lines at all, not even labels. A null ix, by contrast,
            // means everything.
            if (ix != null && ix.Length == 0)
            {
                return new List<string>();
            }
            var lineList = new List<string>();
            bool all = false;
            // With All the selection is dropped, so one ix array is not applied to every list in
            // turn.
            if (obj == PmxObjectType.All)
            {
                ix = null;
                all = true;
            }
            if (all || obj == PmxObjectType.Header)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Header);
                }
                lineList.Add(HeaderToText(pmx.Header));
            }
            if (all || obj == PmxObjectType.ModelInfo)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.ModelInfo);
                }
                lineList.Add(ModelInfoToText(pmx.ModelInfo));
            }
            if (all || obj == PmxObjectType.Vertex)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Vertex);
                }
                // Each vertex row carries its own list position, which UpdateVertex later uses to
                // write it back to the same place.
                var vertexIx = ix ?? Enumerable.Range(0, pmx.VertexList.Count).ToArray();
                for (int i = 0; i < vertexIx.Length; i++)
                {
                    lineList.Add(VertexToText(pmx.VertexList[vertexIx[i]], vertexIx[i], pmx.BoneList));
                }
            }
            // Emits the face rows of one material. A null material, or one without faces, produces
            // nothing, not even a label. Otherwise it adds a Face label when head is set and one
            // row per selected face; a null fx means all faces. Because the label is added here,
            // it is repeated before each material's faces.
            Action<PmxMaterial, int[], Dictionary<PmxVertex, int>> appendFace = (m, fx, vxTable) =>
                {
                    if (m == null)
                    {
                        return;
                    }
                    if (m.FaceList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.Face);
                    }
                    fx = fx ?? Enumerable.Range(0, m.FaceList.Count).ToArray();
                    for (int f = 0; f < fx.Length; f++)
                    {
                        lineList.Add(FaceToText(m.FaceList[fx[f]], fx[f], m, vxTable));
                    }
                };
            // All selected Material rows are written first, and only then the faces of each, so
            // with face set the output is every Material row followed by the Face groups in the
            // same material order.
            if (all || obj == PmxObjectType.Material)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Material);
                }
                // The same selection that picks materials also decides whose faces are written
                // below.
                var materialIx = ix ?? Enumerable.Range(0, pmx.MaterialList.Count).ToArray();
                for (int i = 0; i < materialIx.Length; i++)
                {
                    var m = pmx.MaterialList[materialIx[i]];
                    lineList.Add(MaterialToText(m));
                }
                if (face)
                {
                    // pmx.CreateMaterialFace runs before any FaceList is read. The
                    // PmxObjectIndexManager table supplies FaceToText with each vertex object's
                    // index.
                    pmx.CreateMaterialFace();
                    var oc = new PmxObjectIndexManager();
                    oc.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Vertex);
                    for (int i = 0; i < materialIx.Length; i++)
                    {
                        var m = pmx.MaterialList[materialIx[i]];
                        // The faces of a selected material are written in full; selection by
                        // position applies only to the materials.
                        appendFace(m, null, oc.VertexIxTable);
                    }
                }
            }
            else if (obj == PmxObjectType.Material_Face)
            {
                var m = element as PmxMaterial;
                if (m != null)
                {
                    pmx.CreateMaterialFace();
                    var oc = new PmxObjectIndexManager();
                    oc.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Vertex);
                    appendFace(m, ix, oc.VertexIxTable);
                }
            }
            // Emits a bone's IK link rows the same way appendFace emits faces: nothing for a null
            // bone or a bone with no links, otherwise an optional IKLink label and one row per
            // selected link.
            Action<PmxBone, int[]> appendIKLink = (bone, link) =>
                {
                    if (bone == null)
                    {
                        return;
                    }
                    if (bone.IK.LinkList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.IKLink);
                    }
                    link = link ?? Enumerable.Range(0, bone.IK.LinkList.Count).ToArray();
                    for (int k = 0; k < link.Length; k++)
                    {
                        lineList.Add(IKLinkToText(bone.IK.LinkList[link[k]], bone, pmx.BoneList));
                    }
                };
            // In this branch each bone row is followed directly by its links, so every link row
            // here comes after the row of the bone it names.
            if (all || obj == PmxObjectType.Bone)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Bone);
                }
                var boneIx = ix ?? Enumerable.Range(0, pmx.BoneList.Count).ToArray();
                for (int i = 0; i < boneIx.Length; i++)
                {
                    var bone = pmx.BoneList[boneIx[i]];
                    lineList.Add(BoneToText(bone, pmx.BoneList));
                    // The links of a selected bone are written in full.
                    appendIKLink(bone, null);
                }
            }
            // Bone_IKLink writes only the links of the bone passed in element, selected by ix.
            if (obj == PmxObjectType.Bone_IKLink)
            {
                var bone = element as PmxBone;
                if (bone != null)
                {
                    appendIKLink(bone, ix);
                }
            }

            // The six offset writers below share one pattern. Each skips a null morph or one with
            // no offsets, adds its kind's label when head is set, and writes each selected offset
            // after an as-cast to the concrete offset type. They differ only in the key, the cast
            // and the list passed for name lookups.
            Action<PmxMorph, int[]> appendVMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.VertexMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(VertexMorphToText(morph.OffsetList[offset[k]] as PmxVertexMorph, morph));
                    }
                };

            Action<PmxMorph, int[]> appendUVMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.UVMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(UVMorphToText(morph.OffsetList[offset[k]] as PmxUVMorph, morph));
                    }
                };

            Action<PmxMorph, int[]> appendBMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.BoneMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(BoneMorphToText(morph.OffsetList[offset[k]] as PmxBoneMorph, morph, pmx.BoneList));
                    }
                };

            Action<PmxMorph, int[]> appendImpulseMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.ImpulseMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(ImpulseMorphToText(morph.OffsetList[offset[k]] as PmxImpulseMorph, morph, pmx.BodyList));
                    }
                };

            Action<PmxMorph, int[]> appendMatMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.MaterialMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(MaterialMorphToText(morph.OffsetList[offset[k]] as PmxMaterialMorph, morph, pmx.MaterialList));
                    }
                };

            Action<PmxMorph, int[]> appendGroupMorph = (morph, offset) =>
                {
                    if (morph == null)
                    {
                        return;
                    }
                    if (morph.OffsetList.Count <= 0)
                    {
                        return;
                    }
                    if (head)
                    {
                        lineList.Add(HeaderLine.GroupMorph);
                    }
                    offset = offset ?? Enumerable.Range(0, morph.OffsetList.Count).ToArray();
                    for (int k = 0; k < offset.Length; k++)
                    {
                        lineList.Add(GroupMorphToText(morph.OffsetList[offset[k]] as PmxGroupMorph, morph, pmx.MorphList));
                    }
                };

            // Each morph row is followed by its offsets. The first kind flag that matches picks
            // the writer, and group and flip morphs share the GroupMorph writer. A morph that
            // matches none of the flags gets no offset rows.
            if (all || obj == PmxObjectType.Morph)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Morph);
                }
                var morphIx = ix ?? Enumerable.Range(0, pmx.MorphList.Count).ToArray();
                for (int i = 0; i < morphIx.Length; i++)
                {
                    var morph = pmx.MorphList[morphIx[i]];
                    lineList.Add(MorphToText(morph));
                    if (morph.IsVertex)
                    {
                        appendVMorph(morph, null);
                    }
                    else if (morph.IsUV)
                    {
                        appendUVMorph(morph, null);
                    }
                    else if (morph.IsBone)
                    {
                        appendBMorph(morph, null);
                    }
                    else if (morph.IsImpulse)
                    {
                        appendImpulseMorph(morph, null);
                    }
                    else if (morph.IsMaterial)
                    {
                        appendMatMorph(morph, null);
                    }
                    else if (morph.IsGroup || morph.IsFlip)
                    {
                        appendGroupMorph(morph, null);
                    }
                }
            }
            // The single-kind branches below write the offsets of the morph passed in element,
            // selected by ix. That morph must hold offsets of the matching type, because each
            // writer casts with as and then reads members of the result.
            if (obj == PmxObjectType.Morph_VertexMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendVMorph(morph, ix);
                }
            }
            if (obj == PmxObjectType.Morph_UVMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendUVMorph(morph, ix);
                }
            }
            if (obj == PmxObjectType.Morph_BoneMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendBMorph(morph, ix);
                }
            }
            if (obj == PmxObjectType.Morph_ImpulseMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendImpulseMorph(morph, ix);
                }
            }
            if (obj == PmxObjectType.Morph_MaterialMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendMatMorph(morph, ix);
                }
            }
            if (obj == PmxObjectType.Morph_GroupMorph)
            {
                var morph = element as PmxMorph;
                if (morph != null)
                {
                    appendGroupMorph(morph, ix);
                }
            }

            // Emits a node's items: nothing for a null node or one without items, otherwise an
            // optional NodeItem label and one row per selected item. Bone and morph names are
            // looked up in the whole model.
            Action<PmxNode, int[]> appendNodeElement = (node, el) =>
            {
                if (node == null)
                {
                    return;
                }
                if (node.ElementList.Count <= 0)
                {
                    return;
                }
                if (head)
                {
                    lineList.Add(HeaderLine.NodeElement);
                }
                el = el ?? Enumerable.Range(0, node.ElementList.Count).ToArray();
                for (int k = 0; k < el.Length; k++)
                {
                    lineList.Add(NodeElementToText(node.ElementList[el[k]], node, pmx));
                }
            };
            // Each node row is followed by all of its items.
            if (all || obj == PmxObjectType.Node)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Node);
                }
                var nodeIx = ix ?? Enumerable.Range(0, pmx.NodeList.Count).ToArray();
                for (int i = 0; i < nodeIx.Length; i++)
                {
                    var node = pmx.NodeList[nodeIx[i]];
                    lineList.Add(NodeToText(node));
                    appendNodeElement(node, null);
                }
            }
            if (obj == PmxObjectType.Node_NodeItem)
            {
                var node = element as PmxNode;
                if (node != null)
                {
                    appendNodeElement(node, ix);
                }
            }

            // Bodies and joints have no child rows.
            if (all || obj == PmxObjectType.Body)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Body);
                }
                var bodyIx = ix ?? Enumerable.Range(0, pmx.BodyList.Count).ToArray();
                for (int i = 0; i < bodyIx.Length; i++)
                {
                    lineList.Add(BodyToText(pmx.BodyList[bodyIx[i]], pmx.BoneList));
                }
            }

            if (all || obj == PmxObjectType.Joint)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.Joint);
                }
                var jointIx = ix ?? Enumerable.Range(0, pmx.JointList.Count).ToArray();
                for (int i = 0; i < jointIx.Length; i++)
                {
                    lineList.Add(JointToText(pmx.JointList[jointIx[i]], pmx.BodyList));
                }
            }

            // The anchor and pin writers follow the same pattern as the other child writers, over
            // BodyAnchorList and VertexPinList.
            Action<PmxSoftBody, int[]> appendSoftBodyAnchor = (sbody, ax) =>
            {
                if (sbody == null)
                {
                    return;
                }
                if (sbody.BodyAnchorList.Count <= 0)
                {
                    return;
                }
                if (head)
                {
                    lineList.Add(HeaderLine.SoftBodyAnchor);
                }
                ax = ax ?? Enumerable.Range(0, sbody.BodyAnchorList.Count).ToArray();
                for (int k = 0; k < ax.Length; k++)
                {
                    lineList.Add(SoftBodyAnchorToText(sbody.BodyAnchorList[ax[k]], sbody, pmx));
                }
            };
            Action<PmxSoftBody, int[]> appendSoftBodyPinVertex = (sbody, px) =>
            {
                if (sbody == null)
                {
                    return;
                }
                if (sbody.VertexPinList.Count <= 0)
                {
                    return;
                }
                if (head)
                {
                    lineList.Add(HeaderLine.SoftBodyPin);
                }
                px = px ?? Enumerable.Range(0, sbody.VertexPinList.Count).ToArray();
                for (int k = 0; k < px.Length; k++)
                {
                    lineList.Add(SoftBodyPinVertexToText(sbody.VertexPinList[px[k]], sbody));
                }
            };
            // Each soft body row is followed by its anchors and then its pins.
            if (all || obj == PmxObjectType.SoftBody)
            {
                if (head)
                {
                    lineList.Add(HeaderLine.SoftBody);
                }
                var softBodyIx = ix ?? Enumerable.Range(0, pmx.SoftBodyList.Count).ToArray();
                for (int i = 0; i < softBodyIx.Length; i++)
                {
                    var sbody = pmx.SoftBodyList[softBodyIx[i]];
                    lineList.Add(SoftBodyToText(sbody, pmx.MaterialList));
                    appendSoftBodyAnchor(sbody, null);
                    appendSoftBodyPinVertex(sbody, null);
                }
            }

            if (obj == PmxObjectType.SoftBody_Anchor)
            {
                var sbody = element as PmxSoftBody;
                if (sbody != null)
                {
                    appendSoftBodyAnchor(sbody, ix);
                }
            }
            if (obj == PmxObjectType.SoftBody_Pin)
            {
                var sbody = element as PmxSoftBody;
                if (sbody != null)
                {
                    appendSoftBodyPinVertex(sbody, ix);
                }
            }

            // Row order for All is: header, model info, vertices, materials with faces, bones with
            // IK links, morphs with offsets, nodes with items, bodies, joints, and soft bodies
            // with anchors and pins. Reading does not depend on the order between kinds, because
            // each updater pulls its rows by type.
            return lineList;
        }
        #endregion

        #region UpdateObject
        /// <summary>
        /// One CSV line split into cells, as CE.SplitCSV does it (null for an empty or comment line).
        /// </summary>
        public static string[] SplitCSV(string line)
        {
            return CE.SplitCSV(line);
        }
        /// <summary>
        /// Returns cell n, or null when split is null or has no cell n. Example: n = 3 needs at
        /// least four cells.
        /// </summary>
        public static string GetText(string[] split, int n)
        {
            if (split == null || split.Length < n + 1)
            {
                return null;
            }
            return split[n];
        }
        /// <summary>
        /// Returns cell n as an integer. A missing cell gives init, but a cell that exists and does
        /// not parse gives 0, because int.TryParse writes 0 to v on failure. Example: with init -1,
        /// a three-cell row gives -1 for n = 3, while a fourth cell that reads x gives 0.
        /// </summary>
        public static int GetValue(string[] split, int n, int init = -1)
        {
            if (split == null || split.Length < n + 1)
            {
                return init;
            }
            var v = init;
            int.TryParse(split[n], out v);
            return v;
        }
        /// <summary>
        /// Cell 1 holds the object's own name on top-level rows and the parent's name on child
        /// rows. A row with fewer than two cells gives an empty string, which every caller treats
        /// as no name. split must not be null, since its Length is read first.
        /// </summary>
        public static string GetName(string[] split)
        {
            if (split.Length < 2)
            {
                return "";
            }
            return split[1];
        }

        // 0 Header
        // 1 ver
        // 2 文字エンコード
        // 3 追加UV数
        public static PmxHeader ToHeader(string[] split)
        {
            // Reading starts at cell 1, after the key. A missing cell throws
            // IndexOutOfRangeException, which UpdateHeader catches so that it skips the row.
            var h = new PmxHeader();
            int sp = 1;

            float ver;
            // An unparsable version leaves ver at 0. UpdateHeader then turns any version other
            // than 2.0 or 2.1 into 2.1.
            float.TryParse(split[sp++], out ver);
            h.Ver = ver;
            int val;
            int.TryParse(split[sp++], out val);
            // Only 0 and 1 are accepted as encodings. Since TryParse writes 0 on failure, an
            // unparsable cell selects 0; any other number keeps the encoding a new PmxHeader
            // starts with.
            if (val == 0 || val == 1)
            {
                h.ElementFormat.StringEnc = (PmxElementFormat.StringEncType)val;
            }
            int.TryParse(split[sp++], out val);
            // The added-UV count is accepted from 0 to 4, the number of added-UV slots every
            // vertex row carries. An unparsable cell again gives 0.
            if (0 <= val && val <= 4)
            {
                h.ElementFormat.UVACount = val;
            }
            return h;
        }

        // 0 ModelInfo
        // 1 モデル名,
        // 2 モデル名(英),
        // 3 コメント,
        // 4 コメント(英)
        public static PmxModelInfo ToModelInfor(string[] split)
        {
            // Names are taken from their cells as the splitter returns them. The comments go
            // through Regex.Unescape, which throws ArgumentException on a malformed escape such as
            // a lone trailing backslash; UpdateModelInfo then skips the row.
            var mi = new PmxModelInfo();
            int sp = 1;
            // モデル名
            mi.ModelName = split[sp++];
            // モデル名(英)
            mi.ModelNameE = split[sp++];
            // コメント
            mi.Comment = Regex.Unescape(split[sp++]);
            // コメント(英)
            mi.CommentE = Regex.Unescape(split[sp++]);
            return mi;
        }

        // 0 Vertex
        // 1 頂点Index,
        // 2 位置_x,
        // 3 位置_y,
        // 4 位置_z,
        // 5 法線_x,
        public static int GetVertexIndex(string[] split)
        {
            // Returns -1 when the row has no cell 1. A cell that does not parse gives 0, because
            // TryParse overwrites vx, so such a row is matched to vertex 0.
            int vx = -1;
            if (split.Length < 2)
            {
                return vx;
            }
            int.TryParse(split[1], out vx);
            return vx;
        }
        /// <summary>
        /// Reads cells 2 to 44 in VertexToText order, skipping the key and the index that
        /// UpdateVertex has already used. Every number that fails to parse becomes 0. A row with
        /// too few cells throws IndexOutOfRangeException, which UpdateVertex catches so that it
        /// skips that row. bxTable maps bone names to indices.
        /// </summary>
        public static PmxVertex ToVertex(string[] split, Dictionary<string, int> bxTable)
        {
            var v = new PmxVertex();
            int sp = 2;
            // 位置_x, 位置_y, 位置_z
            float.TryParse(split[sp++], out v.Position.X);
            float.TryParse(split[sp++], out v.Position.Y);
            float.TryParse(split[sp++], out v.Position.Z);
            // 法線_x, 
            float.TryParse(split[sp++], out v.Normal.X);
            float.TryParse(split[sp++], out v.Normal.Y);
            float.TryParse(split[sp++], out v.Normal.Z);
            // エッジ倍率
            float.TryParse(split[sp++], out v.EdgeScale);
            // UV_u, UV_v
            float.TryParse(split[sp++], out v.UV.X);
            float.TryParse(split[sp++], out v.UV.Y);
            // 追加UV
            for (int i = 0; i < 4; i++)
            {
                // 追加UV1_x,追加UV1_y,追加UV1_z,追加UV1_w,
                // 追加UV2_x,追加UV2_y,追加UV2_z,追加UV2_w,
                // 追加UV3_x,追加UV3_y,追加UV3_z,追加UV3_w,
                // 追加UV4_x,追加UV4_y,追加UV4_z,追加UV4_w,
                float.TryParse(split[sp++], out v.UVA[i].X);
                float.TryParse(split[sp++], out v.UVA[i].Y);
                float.TryParse(split[sp++], out v.UVA[i].Z);
                float.TryParse(split[sp++], out v.UVA[i].W);
            }
            // ウェイト変形タイプ
            int def;
            int.TryParse(split[sp++], out def);
            // The deform type is cast without a range check. Only SDEF also sets v.SDEF; other
            // types leave it as a new PmxVertex has it.
            v.Deform = (PmxVertex.DeformType)def;
            if (v.Deform == PmxVertex.DeformType.SDEF)
            {
                v.SDEF = true;
            }
            // ウェイト1_ボーン名,ウェイト1_ウェイト値,
            // ウェイト2_ボーン名,ウェイト2_ウェイト値,
            // ウェイト3_ボーン名,ウェイト3_ウェイト値,
            // ウェイト4_ボーン名,ウェイト4_ウェイト値,
            for (int i = 0; i < 4; i++)
            {
                var bn = split[sp++];
                // A bone name that is not in bxTable, including an empty cell, gives -1.
                v.Weight[i].Bone = bxTable.ContainsKey(bn) ? bxTable[bn] : -1;
                float.TryParse(split[sp++], out v.Weight[i].Value);
            }
            // C_x,C_y,C_z
            float.TryParse(split[sp++], out v.C0.X);
            float.TryParse(split[sp++], out v.C0.Y);
            float.TryParse(split[sp++], out v.C0.Z);
            // R0_x,R0_y,R0_z
            float.TryParse(split[sp++], out v.R0.X);
            float.TryParse(split[sp++], out v.R0.Y);
            float.TryParse(split[sp++], out v.R0.Z);
            // R1_x,R1_y,R1_z
            float.TryParse(split[sp++], out v.R1.X);
            float.TryParse(split[sp++], out v.R1.Y);
            float.TryParse(split[sp++], out v.R1.Z);
            return v;
        }

        // 0 Face
        // 1 親材質名,
        // 2 面Index,
        // 3 頂点Index1,
        // 4 頂点Index2,
        // 5 頂点Index3
        public static PmxFace ToFace(string[] split, Dictionary<int, PmxVertex> xvTable)
        {
            // Reading starts at cell 3, past the key, the parent material name and the face index
            // that UpdateFace has already used. Each vertex index is looked up in xvTable, which
            // maps indices to vertex objects. An unknown index, such as the -1 that FaceToText
            // writes for a missing vertex, leaves that corner null. An unparsable cell becomes 0
            // and so refers to vertex 0.
            var f = new PmxFace();
            int sp = 3;
            int ix;
            int.TryParse(split[sp++], out ix);
            f.V0 = xvTable.ContainsKey(ix) ? xvTable[ix] : null;
            int.TryParse(split[sp++], out ix);
            f.V1 = xvTable.ContainsKey(ix) ? xvTable[ix] : null;
            int.TryParse(split[sp++], out ix);
            f.V2 = xvTable.ContainsKey(ix) ? xvTable[ix] : null;
            return f;
        }

        // 0 Material
        // 1 材質名,
        // 2 材質名(英),
        // 3 拡散色_R,
        // 4 拡散色_G,
        // 5 拡散色_B,
        // 6 拡散色_A(非透過度),
        // 7 反射色_R,
        // 8 反射色_G,
        // 9 反射色_B,
        // 10 反射強度,
        // 11 環境色_R,
        // 12 環境色_G,
        // 13 環境色_B,
        // 14 両面描画(0/1),
        // 15 地面影(0/1),
        // 16 セルフ影マップ(0/1),
        // 17 セルフ影(0/1),
        // 18 頂点色(0/1),
        // 19 描画(0:Tri/1:Point/2:Line),
        // 20 エッジ(0/1),
        // 21 エッジサイズ,
        // 22 エッジ色_R,
        // 23 エッジ色_G,
        // 24 エッジ色_B,
        // 25 エッジ色_A,
        // 26 テクスチャパス,
        // 27 スフィアテクスチャパス,
        // 28 スフィアモード(0:無効/1:乗算/2:加算/3:サブテクスチャ),
        // 29 Toonテクスチャパス,
        // 30 メモ
        public static PmxMaterial ToMaterial(string[] split)
        {
            // Reads the 31 cells that MaterialToText writes. Each on/off flag is set only when its
            // cell equals 1 and is cleared for anything else. FaceCount is not in the row and
            // stays at a new PmxMaterial's value.
            var m = new PmxMaterial();
            int sp = 1;
            // 材質名
            m.Name = split[sp++];
            // 材質名(英)
            m.NameE = split[sp++];
            // 拡散色_R, 拡散色_G, 拡散色_B
            float.TryParse(split[sp++], out m.Diffuse.Red);
            float.TryParse(split[sp++], out m.Diffuse.Green);
            float.TryParse(split[sp++], out m.Diffuse.Blue);
            // 拡散色_A(非透過度),
            float.TryParse(split[sp++], out m.Diffuse.Alpha);
            // 反射色_R, 反射色_G, 反射色_B
            float.TryParse(split[sp++], out m.Specular.Red);
            float.TryParse(split[sp++], out m.Specular.Green);
            float.TryParse(split[sp++], out m.Specular.Blue);
            // 反射強度
            float.TryParse(split[sp++], out m.Power);
            // 環境色_R, 環境色_G, 環境色_B
            float.TryParse(split[sp++], out m.Ambient.Red);
            float.TryParse(split[sp++], out m.Ambient.Green);
            float.TryParse(split[sp++], out m.Ambient.Blue);

            int flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.DrawBoth, flag == 1);
            flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.Shadow, flag == 1);
            flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.SelfShadowMap, flag == 1);
            flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.SelfShadow, flag == 1);
            flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.VertexColor, flag == 1);
            flag = 0;
            int.TryParse(split[sp++], out flag);
            // Draw mode: 0 clears both the point and line flags, 1 sets point only, and 2 sets
            // line only. Any other value leaves both flags as a new PmxMaterial has them.
            switch (flag)
            {
                case 0:
                    // Point Line をともにOFF
                    m.SetFlag(PmxMaterial.MaterialFlags.PointDraw, false);
                    m.SetFlag(PmxMaterial.MaterialFlags.LineDraw, false);
                    break;
                case 1:
                    // Point の ON
                    m.SetFlag(PmxMaterial.MaterialFlags.PointDraw, true);
                    m.SetFlag(PmxMaterial.MaterialFlags.LineDraw, false);
                    break;
                case 2:
                    // Line の ON
                    m.SetFlag(PmxMaterial.MaterialFlags.PointDraw, false);
                    m.SetFlag(PmxMaterial.MaterialFlags.LineDraw, true);
                    break;
            }
            flag = 0;
            int.TryParse(split[sp++], out flag);
            m.SetFlag(PmxMaterial.MaterialFlags.Edge, flag == 1);
            // エッジサイズ
            float.TryParse(split[sp++], out m.EdgeSize);
            // エッジ色_R, エッジ色_G, エッジ色_B, エッジ色_A
            float.TryParse(split[sp++], out m.EdgeColor.Red);
            float.TryParse(split[sp++], out m.EdgeColor.Green);
            float.TryParse(split[sp++], out m.EdgeColor.Blue);
            float.TryParse(split[sp++], out m.EdgeColor.Alpha);
            // テクスチャパス
            m.Tex = split[sp++];
            // スフィアテクスチャパス
            m.Sphere = split[sp++];
            // スフィアモード
            int.TryParse(split[sp++], out flag);
            // Sphere mode is cast without a range check. An unparsable cell gives 0, since
            // TryParse overwrites flag.
            m.SphereMode = (PmxMaterial.SphereModeType)flag;
            // Toonテクスチャパス
            m.Toon = split[sp++];
            // メモ
            m.Memo = Regex.Unescape(split[sp++]);
            return m;
        }

        // 0 Bone
        // 1 ボーン名,
        // 2 ボーン名(英),
        // 3 変形階層,
        // 4 物理後(0/1),
        // 5 位置_x, 6 位置_y, 7 位置_z,
        // 8 回転(0/1),
        // 9 移動(0/1),
        // 10 IK(0/1),
        // 11 表示(0/1),
        // 12 操作(0/1),
        // 13 親ボーン名,
        // 14 表示先(0:オフセット/1:ボーン),
        // 15 表示先ボーン名,
        // 16 オフセット_x,
        // 17 オフセット_y,
        // 18 オフセット_z,
        // 19 ローカル付与(0/1),
        // 20 回転付与(0/1),
        // 21 移動付与(0/1),
        // 22 付与率,
        // 23 付与親名,
        // 24 軸制限(0/1),
        // 25 制限軸_x,
        // 26 制限軸_y,
        // 27 制限軸_z,
        // 28 ローカル軸(0/1),
        // 29 ローカルX軸_x,
        // 30 ローカルX軸_y,
        // 31 ローカルX軸_z,
        // 32 ローカルZ軸_x,
        // 33 ローカルZ軸_y,
        // 34 ローカルZ軸_z,
        // 35 外部親(0/1),
        // 36 外部親Key,
        // 37 IKTarget名,
        // 38 IKLoop,
        // 39 IK単位角[deg]
        public static PmxBone ToBone(string[] split, Dictionary<string, int> bxTable)
        {
            // Reads the 40 cells that BoneToText writes. Bone references resolve through bxTable,
            // which in UpdateBone already holds the names of bones still to be appended, each with
            // the index it will get, so a bone may name as its parent a bone defined later in the
            // same text. Example: with 10 bones and new rows A then B, where A names B as its
            // parent, B is reserved as 11 and A.Parent becomes 11. This holds only if every
            // earlier new row parses, because a skipped row keeps its reserved index.
            var b = new PmxBone();
            int sp = 1;
            // ボーン名
            b.Name = split[sp++];
            // ボーン名(英)
            b.NameE = split[sp++];
            // 変形階層
            int lv = 0;
            int.TryParse(split[sp++], out lv);
            b.Level = lv;
            // 物理後(0/1)
            int val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.AfterPhysics, val == 1);
            // 位置_x, 位置_y, 位置_z
            float.TryParse(split[sp++], out b.Position.X);
            float.TryParse(split[sp++], out b.Position.Y);
            float.TryParse(split[sp++], out b.Position.Z);
            // 回転(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.Rotation, val == 1);
            // 移動(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.Translation, val == 1);
            // IK(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.IK, val == 1);
            // 表示(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.Visible, val == 1);
            // 操作(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.Enable, val == 1);
            // 親ボーン名,
            var pn = split[sp++];
            // A parent name that is not in bxTable gives -1, which is also what the empty cell
            // written for no parent yields.
            b.Parent = bxTable.ContainsKey(pn) ? bxTable[pn] : -1;
            // 表示先(0:オフセット/1:ボーン),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.ToBone, val == 1);
            // 表示先ボーン名,
            var tbn = split[sp++];
            b.To_Bone = bxTable.ContainsKey(tbn) ? bxTable[tbn] : -1;
            // オフセット_x, オフセット_y, オフセット_z,
            float.TryParse(split[sp++], out b.To_Offset.X);
            float.TryParse(split[sp++], out b.To_Offset.Y);
            float.TryParse(split[sp++], out b.To_Offset.Z);
            // ローカル付与(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.AppendLocal, val == 1);
            // 回転付与(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.AppendRotation, val == 1);
            // 移動付与(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.AppendTranslation, val == 1);
            // 付与率,
            float.TryParse(split[sp++], out b.AddRatio);
            // 付与親名,
            var apn = split[sp++];
            b.AddParent = bxTable.ContainsKey(apn) ? bxTable[apn] : -1;
            // 軸制限(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.FixAxis, val == 1);
            // 制限軸_x, 制限軸_y, 制限軸_z,
            float.TryParse(split[sp++], out b.Axis.X);
            float.TryParse(split[sp++], out b.Axis.Y);
            float.TryParse(split[sp++], out b.Axis.Z);
            // ローカル軸(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.LocalFrame, val == 1);
            // ローカルX軸_x, ローカルX軸_y, ローカルX軸_z,
            float.TryParse(split[sp++], out b.LocalX.X);
            float.TryParse(split[sp++], out b.LocalX.Y);
            float.TryParse(split[sp++], out b.LocalX.Z);
            // ローカルZ軸_x, ローカルZ軸_y, ローカルZ軸_z,
            float.TryParse(split[sp++], out b.LocalZ.X);
            float.TryParse(split[sp++], out b.LocalZ.Y);
            float.TryParse(split[sp++], out b.LocalZ.Z);
            // b.NormalizeLocal runs once both local axes have been read.
            b.NormalizeLocal();
            // 外部親(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            b.SetFlag(PmxBone.BoneFlags.ExtParent, val == 1);
            // 外部親Key,
            val = 0;
            int.TryParse(split[sp++], out val);
            b.ExtKey = val;
            // IKTarget名,
            var itn = split[sp++];
            b.IK.Target = bxTable.ContainsKey(itn) ? bxTable[itn] : -1;
            // IKLoop,
            int.TryParse(split[sp++], out b.IK.LoopCount);
            // IK単位角[deg]
            var angle = 0f;
            float.TryParse(split[sp++], out angle);
            // The degree cell passes through Q.D2R, the counterpart of the Q.R2D call used when
            // writing.
            b.IK.Angle = Q.D2R(angle);
            return b;
        }

        /// <summary>
        /// Reading starts at cell 2. The owning bone's name in cell 1 is used only by UpdateIKLink,
        /// to choose the bone.
        /// </summary>
        public static PmxIK.IKLink ToIKLink(string[] split, Dictionary<string, int> bxTable)
        {
            var link = new PmxIK.IKLink();
            // 0 IKLink
            // 1 親ボーン名
            int sp = 2;

            // Linkボーン名
            var lbn = split[sp++];
            // An unknown link bone would give -1, but UpdateIKLink drops rows whose link bone name
            // is not in bxTable before this runs.
            link.Bone = bxTable.ContainsKey(lbn) ? bxTable[lbn] : -1;
            // 角度制限(0/1)
            int val = 0;
            int.TryParse(split[sp++], out val);
            link.IsLimit = val == 1;
            // XL[deg], XH[deg],YL[deg], YH[deg], ZL[deg], ZH[deg]
            var ld = 0f;
            // The limits come in the order XL, XH, YL, YH, ZL, ZH, each through Q.D2R, matching
            // IKLinkToText.
            float.TryParse(split[sp++], out ld);
            link.Low.X = Q.D2R(ld);
            ld = 0f;
            float.TryParse(split[sp++], out ld);
            link.High.X = Q.D2R(ld);
            ld = 0f;
            float.TryParse(split[sp++], out ld);
            link.Low.Y = Q.D2R(ld);
            ld = 0f;
            float.TryParse(split[sp++], out ld);
            link.High.Y = Q.D2R(ld);
            ld = 0f;
            float.TryParse(split[sp++], out ld);
            link.Low.Z = Q.D2R(ld);
            ld = 0f;
            float.TryParse(split[sp++], out ld);
            link.High.Z = Q.D2R(ld);
            return link;
        }

        // 0 Morph
        // 1 モーフ名,
        // 2 モーフ名(英),
        // 3 パネル(0:無効/1:眉(左下)/2:目(左上)/3:口(右上)/4:その他(右下)),
        // 4 モーフ種類(0:グループモーフ/1:頂点モーフ/2:ボーンモーフ/3:UV(Tex)モーフ/4:追加UV1モーフ/5:追加UV2モーフ/6:追加UV3モーフ/7:追加UV4モーフ/8:材質モーフ/9:フリップモーフ/10:インパルスモーフ)
        public static PmxMorph ToMorph(string[] split)
        {
            // Reads the names, panel and kind; the kind is cast without a range check. Offsets are
            // added afterwards by UpdateMorphOffset from their own rows.
            var m = new PmxMorph();
            int sp = 1;
            // モーフ名
            m.Name = split[sp++];
            // モーフ名(英)
            m.NameE = split[sp++];
            // パネル(0:無効/1:眉(左下)/2:目(左上)/3:口(右上)/4:その他(右下)),
            int pn = 0;
            int.TryParse(split[sp++], out pn);
            m.Panel = pn;
            // モーフ種類(0:グループモーフ/1:頂点モーフ/2:ボーンモーフ/3:UV(Tex)モーフ/4:追加UV1モーフ/5:追加UV2モーフ/6:追加UV3モーフ/7:追加UV4モーフ/8:材質モーフ/9:フリップモーフ/10:インパルスモーフ)
            int k = 0;
            int.TryParse(split[sp++], out k);
            m.Kind = (PmxMorph.OffsetKind)k;
            return m;
        }
        // 0 VertexMorph
        // 1 親モーフ名,
        // 2 頂点Index,
        // 3 位置オフセット_x,
        // 4 位置オフセット_y,
        // 5 位置オフセット_z
        public static PmxVertexMorph ToVertexMorph(string[] split)
        {
            // The vertex index is read as a number and is not checked against the vertex count.
            var vm = new PmxVertexMorph();
            int sp = 2;
            // 頂点Index,
            int ix = 0;
            int.TryParse(split[sp++], out ix);
            vm.Index = ix;
            // 位置オフセット_x, 位置オフセット_y, 位置オフセット_z
            float.TryParse(split[sp++], out vm.Offset.X);
            float.TryParse(split[sp++], out vm.Offset.Y);
            float.TryParse(split[sp++], out vm.Offset.Z);
            return vm;
        }
        // 0 UVMorph
        // 1 親モーフ名,
        // 2 頂点Index,
        // 3 UVオフセット_x,
        // 4 UVオフセット_y,
        // 5 UVオフセット_z,
        // 6 UVオフセット_w
        public static PmxUVMorph ToUVMorph(string[] split)
        {
            // Same as ToVertexMorph, plus the W component of the offset.
            var vm = new PmxUVMorph();
            int sp = 2;
            // 頂点Index,
            int ix = 0;
            int.TryParse(split[sp++], out ix);
            vm.Index = ix;
            // UVオフセット_x, UVオフセット_y, UVオフセット_z, UVオフセット_w
            float.TryParse(split[sp++], out vm.Offset.X);
            float.TryParse(split[sp++], out vm.Offset.Y);
            float.TryParse(split[sp++], out vm.Offset.Z);
            float.TryParse(split[sp++], out vm.Offset.W);
            return vm;
        }

        // 0 BoneMorph
        // 1 親モーフ名,
        // 2 ボーン名,
        // 3 移動量_x,
        // 4 移動量_y,
        // 5 移動量_z,
        // 6 回転量_x[deg],
        // 7 回転量_y[deg],
        // 8 回転量_z[deg]
        public static PmxBoneMorph ToBoneMorph(string[] split, Dictionary<string, int> bxTable)
        {
            // The bone is resolved by name through bxTable, giving -1 when unknown. The three
            // rotation cells fill a Vector3 that is handed to new Q(rot), the counterpart of the
            // ToDeg call in BoneMorphToText.
            var bm = new PmxBoneMorph();
            int sp = 2;
            // ボーン名,
            var bn = split[sp++];
            bm.Index = bxTable.ContainsKey(bn) ? bxTable[bn] : -1;
            // 移動量_x, 移動量_y, 移動量_z
            float.TryParse(split[sp++], out bm.Translation.X);
            float.TryParse(split[sp++], out bm.Translation.Y);
            float.TryParse(split[sp++], out bm.Translation.Z);
            // 回転量_x[deg], 回転量_y[deg], 回転量_z[deg]
            var rot = Vector3.Zero;
            float.TryParse(split[sp++], out rot.X);
            float.TryParse(split[sp++], out rot.Y);
            float.TryParse(split[sp++], out rot.Z);
            bm.Rotaion = new Q(rot);
            return bm;
        }
        // 0 ImpulseMorph
        // 1 親モーフ名,
        // 2 剛体名,
        // 3 ローカル(0/1),
        // 4 加速_x,
        // 5 加速_y,
        // 6 加速_z,
        // 7 トルク_x,
        // 8 トルク_y,
        // 9 トルク_z
        public static PmxImpulseMorph ToImpulseMorph(string[] split, Dictionary<string, int> bdxTable)
        {
            // bdxTable maps rigid body names to indices. Local is set only when its cell equals 1.
            var im = new PmxImpulseMorph();
            int sp = 2;
            // 剛体名,
            var bn = split[sp++];
            im.Index = bdxTable.ContainsKey(bn) ? bdxTable[bn] : -1;
            // ローカル(0/1),
            int off = 0;
            int.TryParse(split[sp++], out off);
            im.Local = off == 1;
            // 加速_x, 加速_y, 加速_z
            float.TryParse(split[sp++], out im.Velocity.X);
            float.TryParse(split[sp++], out im.Velocity.Y);
            float.TryParse(split[sp++], out im.Velocity.Z);
            // トルク_x, トルク_y, トルク_z
            float.TryParse(split[sp++], out im.Torque.X);
            float.TryParse(split[sp++], out im.Torque.Y);
            float.TryParse(split[sp++], out im.Torque.Z);
            return im;
        }
        // 0 MaterialMorph
        // 1 親モーフ名,
        // 2 材質名,
        // 3 演算タイプ(0:乗算/1:加算),
        // 4 拡散色_R,
        // 5 拡散色_G,
        // 6 拡散色_B,
        // 7 拡散色_A(非透過度),
        // 8 反射色_R,
        // 9 反射色_G,
        // 10 反射色_B,
        // 11 反射強度,
        // 12 環境色_R,
        // 13 環境色_G,
        // 14 環境色_B,
        // 15 エッジサイズ,
        // 16 エッジ色_R,
        // 17 エッジ色_G,
        // 18 エッジ色_B,
        // 19 エッジ色_A,
        // 20 Tex_R,
        // 21 Tex_G,
        // 22 Tex_B,
        // 23 Tex_A,
        // 24 スフィア_R,
        // 25 スフィア_G,
        // 26 スフィア_B,
        // 27 スフィア_A,
        // 28 Toon_R,
        // 29 Toon_G,
        // 30 Toon_B,
        // 31 Toon_A
        public static PmxMaterialMorph ToMaterialMorph(string[] split, Dictionary<string, int> mxTable)
        {
            // mxTable maps material names here. The operation is cast without a range check, and
            // each vector group is read in X, Y, Z, W order, as written.
            var dm = new PmxMaterialMorph();
            int sp = 2;
            // 材質名,
            var mn = split[sp++];
            dm.Index = mxTable.ContainsKey(mn) ? mxTable[mn] : -1;
            // 演算タイプ(0:乗算/1:加算),
            int op = 0;
            int.TryParse(split[sp++], out op);
            dm.Op = (PmxMaterialMorph.OpType)op;
            // 拡散色_R,
            // 拡散色_G,
            // 拡散色_B,
            // 拡散色_A(非透過度),
            float.TryParse(split[sp++], out dm.Data.Diffuse.X);
            float.TryParse(split[sp++], out dm.Data.Diffuse.Y);
            float.TryParse(split[sp++], out dm.Data.Diffuse.Z);
            float.TryParse(split[sp++], out dm.Data.Diffuse.W);
            // 反射色_R,
            // 反射色_G,
            // 反射色_B,
            // 反射強度,
            float.TryParse(split[sp++], out dm.Data.Specular.X);
            float.TryParse(split[sp++], out dm.Data.Specular.Y);
            float.TryParse(split[sp++], out dm.Data.Specular.Z);
            float.TryParse(split[sp++], out dm.Data.Specular.W);
            // 環境色_R,
            // 環境色_G,
            // 環境色_B,
            float.TryParse(split[sp++], out dm.Data.Ambient.X);
            float.TryParse(split[sp++], out dm.Data.Ambient.Y);
            float.TryParse(split[sp++], out dm.Data.Ambient.Z);
            // エッジサイズ,
            float.TryParse(split[sp++], out dm.Data.EdgeSize);
            // エッジ色_R,
            // エッジ色_G,
            // エッジ色_B,
            // エッジ色_A,
            float.TryParse(split[sp++], out dm.Data.EdgeColor.X);
            float.TryParse(split[sp++], out dm.Data.EdgeColor.Y);
            float.TryParse(split[sp++], out dm.Data.EdgeColor.Z);
            float.TryParse(split[sp++], out dm.Data.EdgeColor.W);

            // Tex_R, Tex_G, Tex_B, Tex_A
            float.TryParse(split[sp++], out dm.Data.Tex.X);
            float.TryParse(split[sp++], out dm.Data.Tex.Y);
            float.TryParse(split[sp++], out dm.Data.Tex.Z);
            float.TryParse(split[sp++], out dm.Data.Tex.W);
            // スフィア_R, スフィア_G, スフィア_B, スフィア_A,
            float.TryParse(split[sp++], out dm.Data.Sphere.X);
            float.TryParse(split[sp++], out dm.Data.Sphere.Y);
            float.TryParse(split[sp++], out dm.Data.Sphere.Z);
            float.TryParse(split[sp++], out dm.Data.Sphere.W);
            // Toon_R, Toon_G, Toon_B, Toon_A,
            float.TryParse(split[sp++], out dm.Data.Toon.X);
            float.TryParse(split[sp++], out dm.Data.Toon.Y);
            float.TryParse(split[sp++], out dm.Data.Toon.Z);
            float.TryParse(split[sp++], out dm.Data.Toon.W);
            return dm;
        }
        // 0 GroupMorph
        // 1 親モーフ名,
        // 2 モーフ名,
        // 3 影響度
        public static PmxGroupMorph ToGroupMorph(string[] split, Dictionary<string, int> mxTable)
        {
            // mxTable maps morph names here, so a group or flip offset may name any morph,
            // including one reserved for appending in the same UpdateMorph call.
            var gm = new PmxGroupMorph();
            int sp = 2;
            // モーフ名,
            var mn = split[sp++];
            gm.Index = mxTable.ContainsKey(mn) ? mxTable[mn] : -1;
            // 影響度
            float.TryParse(split[sp++], out gm.Ratio);
            return gm;
        }

        // 0 Node
        // 1 表示枠名,
        // 2 表示枠名(英)
        public static PmxNode ToNode(string[] split)
        {
            // Only the names are read. ElementList stays as a new PmxNode has it; items come from
            // NodeItem rows.
            var node = new PmxNode();
            int sp = 1;
            node.Name = split[sp++];
            node.NameE = split[sp++];
            return node;
        }

        // 0 NodeItem
        // 1 親表示枠名,
        // 2 対象(0:ボーン/1:モーフ),
        // 3 ボーン名／モーフ名
        public static PmxNode.NodeElement ToNodeElement(string[] split, Dictionary<string, int> bxTable, Dictionary<string, int> mxTable)
        {
            // Reads the type cell and the target name. The name goes through bxTable for a bone
            // and mxTable for a morph; for any other type Index stays as constructed.
            // UpdateNodeElement filters out other types before calling this.
            var ne = new PmxNode.NodeElement();
            int sp = 2;
            int type = 0;
            int.TryParse(split[sp++], out type);
            ne.ElementType = (PmxNode.ElementType)type;
            var n = split[sp++];
            if (ne.ElementType == PmxNode.ElementType.Bone)
            {
                ne.Index = bxTable.ContainsKey(n) ? bxTable[n] : -1;
            }
            else if (ne.ElementType == PmxNode.ElementType.Morph)
            {
                ne.Index = mxTable.ContainsKey(n) ? mxTable[n] : -1;
            }
            return ne;
        }

        // 0 Body
        // 1 剛体名,
        // 2 剛体名(英),
        // 3 関連ボーン名,
        // 4 剛体タイプ(0:Bone/1:物理演算/2:物理演算+ボーン追従),
        // 5 グループ(0~15),
        // 6 非衝突グループ文字列(ex:1 2 3 4),
        // 7 形状(0:球/1:箱/2:カプセル),
        // 8 サイズ_x,
        // 9 サイズ_y,
        // 10 サイズ_z,
        // 11 位置_x,
        // 12 位置_y,
        // 13 位置_z,
        // 14 回転_x[deg],
        // 15 回転_y[deg],
        // 16 回転_z[deg],
        // 17 質量,
        // 18 移動減衰,
        // 19 回転減衰,
        // 20 反発力,
        // 21 摩擦力
        public static PmxBody ToBody(string[] split, Dictionary<string, int> bxTable)
        {
            // bxTable maps bone names here, for the related bone. Group is parsed straight into
            // its field, the non-collision text goes to PassGroup.FromText, and the rotations pass
            // through Q.D2R.
            var body = new PmxBody();
            int sp = 1;
            // 剛体名,
            body.Name = split[sp++];
            // 剛体名(英),
            body.NameE = split[sp++];
            // 関連ボーン名,
            var bn = split[sp++];
            body.Bone = bxTable.ContainsKey(bn) ? bxTable[bn] : -1;
            // 剛体タイプ(0:Bone/1:物理演算/2:物理演算+ボーン追従),
            int type = 0;
            int.TryParse(split[sp++], out type);
            body.Mode = (PmxBody.ModeType)type;
            // グループ(0~15),
            int.TryParse(split[sp++], out body.Group);
            // 非衝突グループ文字列(ex:1 2 3 4),
            var str = split[sp++];
            body.PassGroup.FromText(str);
            // 形状(0:球/1:箱/2:カプセル),
            type = 0;
            int.TryParse(split[sp++], out type);
            body.BoxType = (PmxBody.BoxKind)type;
            // サイズ_x,
            // サイズ_y,
            // サイズ_z,
            float.TryParse(split[sp++], out body.BoxSize.X);
            float.TryParse(split[sp++], out body.BoxSize.Y);
            float.TryParse(split[sp++], out body.BoxSize.Z);
            // 位置_x,
            // 位置_y,
            // 位置_z,
            float.TryParse(split[sp++], out body.Position.X);
            float.TryParse(split[sp++], out body.Position.Y);
            float.TryParse(split[sp++], out body.Position.Z);
            // 回転_x[deg],
            var deg = 0f;
            float.TryParse(split[sp++], out deg);
            body.Rotation.X = Q.D2R(deg);
            // 回転_y[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            body.Rotation.Y = Q.D2R(deg);
            // 回転_z[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            body.Rotation.Z = Q.D2R(deg);
            // 質量,
            float.TryParse(split[sp++], out body.Mass);
            // 移動減衰,
            float.TryParse(split[sp++], out body.PositionDamping);
            // 回転減衰,
            float.TryParse(split[sp++], out body.RotationDamping);
            // 反発力,
            float.TryParse(split[sp++], out body.Restitution);
            // 摩擦力
            float.TryParse(split[sp++], out body.Friction);
            return body;
        }

        // 0 Joint
        // 1 Joint名,
        // 2 Joint名(英),
        // 3 剛体名A,
        // 4 剛体名B,
        // 5 Jointタイプ(0:ﾊﾞﾈ付6DOF/1:6DOF/2:P2P/3:ConeTwist/4:Slider/5:Hinge/),
        // 6 位置_x,
        // 7 位置_y,
        // 8 位置_z,
        // 9 回転_x[deg],
        // 10 回転_y[deg],
        // 11 回転_z[deg],
        // 12 移動下限_x,
        // 13 移動下限_y,
        // 14 移動下限_z,
        // 15 移動上限_x,
        // 16 移動上限_y,
        // 17 移動上限_z,
        // 18 回転下限_x[deg],
        // 19 回転下限_y[deg],
        // 20 回転下限_z[deg],
        // 21 回転上限_x[deg],
        // 22 回転上限_y[deg],
        // 23 回転上限_z[deg],
        // 24 バネ定数-移動_x,
        // 25 バネ定数-移動_y,
        // 26 バネ定数-移動_z,
        // 27 バネ定数-回転_x,
        // 28 バネ定数-回転_y,
        // 29 バネ定数-回転_z
        public static PmxJoint ToJoint(string[] split, Dictionary<string, int> bdxTable)
        {
            // bdxTable maps rigid body names for bodies A and B; an unknown name gives -1.
            // Rotation and the angle limits pass through Q.D2R.
            var joint = new PmxJoint();
            int sp = 1;
            // Joint名,
            joint.Name = split[sp++];
            // Joint名(英)
            joint.NameE = split[sp++];
            // 剛体名A
            var bn = split[sp++];
            joint.BodyA = bdxTable.ContainsKey(bn) ? bdxTable[bn] : -1;
            // 剛体名B
            bn = split[sp++];
            joint.BodyB = bdxTable.ContainsKey(bn) ? bdxTable[bn] : -1;
            // Jointタイプ
            int type = 0;
            int.TryParse(split[sp++], out type);
            joint.Kind = (PmxJoint.JointKind)type;
            // 位置_x,
            // 位置_y,
            // 位置_z,
            float.TryParse(split[sp++], out joint.Position.X);
            float.TryParse(split[sp++], out joint.Position.Y);
            float.TryParse(split[sp++], out joint.Position.Z);
            // 回転_x[deg],
            var deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Rotation.X = Q.D2R(deg);
            // 回転_y[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Rotation.Y = Q.D2R(deg);
            // 回転_z[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Rotation.Z = Q.D2R(deg);
            // 移動下限_x,
            // 移動下限_y,
            // 移動下限_z,
            float.TryParse(split[sp++], out joint.Limit_MoveLow.X);
            float.TryParse(split[sp++], out joint.Limit_MoveLow.Y);
            float.TryParse(split[sp++], out joint.Limit_MoveLow.Z);
            // 移動上限_x,
            // 移動上限_y,
            // 移動上限_z,
            float.TryParse(split[sp++], out joint.Limit_MoveHigh.X);
            float.TryParse(split[sp++], out joint.Limit_MoveHigh.Y);
            float.TryParse(split[sp++], out joint.Limit_MoveHigh.Z);
            // 回転下限_x[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleLow.X = Q.D2R(deg);
            // 回転下限_y[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleLow.Y = Q.D2R(deg);
            // 回転下限_z[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleLow.Z = Q.D2R(deg);
            // 回転上限_x[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleHigh.X = Q.D2R(deg);
            // 回転上限_y[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleHigh.Y = Q.D2R(deg);
            // 回転上限_z[deg],
            deg = 0f;
            float.TryParse(split[sp++], out deg);
            joint.Limit_AngleHigh.Z = Q.D2R(deg);
            // バネ定数-移動_x, バネ定数-移動_y, バネ定数-移動_z,
            float.TryParse(split[sp++], out joint.SpConst_Move.X);
            float.TryParse(split[sp++], out joint.SpConst_Move.Y);
            float.TryParse(split[sp++], out joint.SpConst_Move.Z);
            // バネ定数-回転_x, バネ定数-回転_y, バネ定数-回転_z
            float.TryParse(split[sp++], out joint.SpConst_Rotate.X);
            float.TryParse(split[sp++], out joint.SpConst_Rotate.Y);
            float.TryParse(split[sp++], out joint.SpConst_Rotate.Z);
            return joint;
        }

        // 0 SoftBody
        // 1 SoftBody名,
        // 2 SoftBody名(英),
        // 3 形状(0:TriMesh/1:Rope),
        // 4 関連材質名,
        // 5 グループ(0~15),
        // 6 非衝突グループ文字列(ex:1 2 3 4),
        // 7 B-Link(0/1),
        // 8 B-Link距離,
        // 9 クラスタ(0/1),
        // 10 クラスタ数,
        // 11 リンク交雑(0/1),
        // 12 総質量,
        // 13 衝突マージン,
        // 14 Aero(0-4),
        // 15 VCF,
        // 16 DP,
        // 17 DG,
        // 18 LF,
        // 19 PR,
        // 20 VC,
        // 21 DF,
        // 22 MT,
        // 23 CHR,
        // 24 KHR,
        // 25 SHR,
        // 26 AHR,
        // 27 SRHR_CL,
        // 28 SKHR_CL,
        // 29 SSHR_CL,
        // 30 SR_SPLT_CL,
        // 31 SK_SPLT_CL,
        // 32 SS_SPLT_CL,
        // 33 V_IT,
        // 34 P_IT,
        // 35 D_IT,
        // 36 C_IT,
        // 37 LST,
        // 38 AST,
        // 39 VST
        public static PmxSoftBody ToSoftBody(string[] split, Dictionary<string, int> mxTable)
        {
            // mxTable maps material names here, for the related material. The aero model, link
            // distance, cluster count and iteration counts are read as integers and the rest as
            // floats, in the order SoftBodyToText writes them.
            var sbody = new PmxSoftBody();
            int sp = 1;
            // SoftBody名,
            sbody.Name = split[sp++];
            // SoftBody名(英)
            sbody.NameE = split[sp++];
            // 形状(0:TriMesh/1:Rope),
            int type = 0;
            int.TryParse(split[sp++], out type);
            sbody.Shape = (PmxSoftBody.ShapeKind)type;
            // 関連材質名,
            var mn = split[sp++];
            sbody.Material = mxTable.ContainsKey(mn) ? mxTable[mn] : -1;
            // グループ(0~15),
            int.TryParse(split[sp++], out sbody.Group);
            // 非衝突グループ文字列(ex:1 2 3 4),
            var str = split[sp++];
            sbody.PassGroup.FromText(str);
            // B-Link(0/1),
            int val = 0;
            int.TryParse(split[sp++], out val);
            sbody.IsGenerateBendingLinks = val == 1;
            // B-Link距離,
            int.TryParse(split[sp++], out sbody.BendingLinkDistance);
            // クラスタ(0/1),
            val = 0;
            int.TryParse(split[sp++], out val);
            sbody.IsGenerateClusters = val == 1;
            // クラスタ数,
            int.TryParse(split[sp++], out sbody.ClusterCount);
            // リンク交雑(0/1)
            val = 0;
            int.TryParse(split[sp++], out val);
            sbody.IsRandomizeConstraints = val == 1;
            // 総質量,
            float.TryParse(split[sp++], out sbody.TotalMass);
            // 衝突マージン
            float.TryParse(split[sp++], out sbody.Margin);
            // Aero(0-4),
            int.TryParse(split[sp++], out sbody.Config.AeroModel);
            // VCF,
            float.TryParse(split[sp++], out sbody.Config.VCF);
            // DP,
            float.TryParse(split[sp++], out sbody.Config.DP);
            // DG,
            float.TryParse(split[sp++], out sbody.Config.DG);
            // LF,
            float.TryParse(split[sp++], out sbody.Config.LF);
            // PR,
            float.TryParse(split[sp++], out sbody.Config.PR);
            // VC,
            float.TryParse(split[sp++], out sbody.Config.VC);
            // DF,
            float.TryParse(split[sp++], out sbody.Config.DF);
            // MT,
            float.TryParse(split[sp++], out sbody.Config.MT);
            // CHR,
            float.TryParse(split[sp++], out sbody.Config.CHR);
            // KHR,
            float.TryParse(split[sp++], out sbody.Config.KHR);
            // SHR,
            float.TryParse(split[sp++], out sbody.Config.SHR);
            // AHR,
            float.TryParse(split[sp++], out sbody.Config.AHR);
            // SRHR_CL,
            float.TryParse(split[sp++], out sbody.Config.SRHR_CL);
            // SKHR_CL,
            float.TryParse(split[sp++], out sbody.Config.SKHR_CL);
            // SSHR_CL,
            float.TryParse(split[sp++], out sbody.Config.SSHR_CL);
            // SR_SPLT_CL,
            float.TryParse(split[sp++], out sbody.Config.SR_SPLT_CL);
            // SK_SPLT_CL,
            float.TryParse(split[sp++], out sbody.Config.SK_SPLT_CL);
            // SS_SPLT_CL,
            float.TryParse(split[sp++], out sbody.Config.SS_SPLT_CL);
            // V_IT,
            int.TryParse(split[sp++], out sbody.Config.V_IT);
            // P_IT,
            int.TryParse(split[sp++], out sbody.Config.P_IT);
            // D_IT,
            int.TryParse(split[sp++], out sbody.Config.D_IT);
            // C_IT,
            int.TryParse(split[sp++], out sbody.Config.C_IT);
            // LST
            float.TryParse(split[sp++], out sbody.MaterialConfig.LST);
            // AST
            float.TryParse(split[sp++], out sbody.MaterialConfig.AST);
            // VST
            float.TryParse(split[sp++], out sbody.MaterialConfig.VST);
            return sbody;
        }
        // 0 SoftBodyAnchor
        // 1 親SoftBody名,
        // 2 剛体名,
        // 3 頂点Index,
        // 4 Near(0/1)
        public static PmxSoftBody.BodyAnchor ToSoftBodyAnchor(string[] split, Dictionary<string, int> bxTable)
        {
            // Despite its name, bxTable here maps rigid body names, because UpdateSoftBody passes
            // its body table. The near flag is set only when its cell equals 1.
            var ac = new PmxSoftBody.BodyAnchor();
            int sp = 2;
            // 剛体名,
            var bn = split[sp++];
            ac.Body = bxTable.ContainsKey(bn) ? bxTable[bn] : -1;
            // 頂点Index,
            int ix = 0;
            int.TryParse(split[sp++], out ix);
            ac.Vertex = ix;
            // Near
            ix = 0;
            int.TryParse(split[sp++], out ix);
            ac.IsNear = ix == 1;
            return ac;
        }
        // 0 SoftBodyPin
        // 1 親SoftBody名,
        // 2 頂点Index
        public static PmxSoftBody.VertexPin ToSoftBodyPinVertex(string[] split)
        {
            // Reads the vertex index from cell 2; it is not checked against the vertex count.
            var pin = new PmxSoftBody.VertexPin();
            int sp = 2;
            // 頂点Index
            int ix = 0;
            int.TryParse(split[sp++], out ix);
            pin.Vertex = ix;
            return pin;
        }

        /// <summary>
        /// One parsed row. CreateItemList sets ObjectType and Elements. IsUpdate and UpdateIndex
        /// are scratch fields that each Update* method sets before reading them, to mark whether
        /// the row replaces the object at UpdateIndex or is appended.
        /// </summary>
        public class TextItem
        {
            public PmxObjectType ObjectType { get; set; }

            public string[] Elements { get; set; }

            public bool IsUpdate { get; set; }
            public int UpdateIndex { get; set; }

            /// <summary>
            /// Splits each line and keeps, in input order, only the rows whose first cell is a
            /// known key. Label lines start with ';', so their first cell matches no key and they
            /// drop out here, along with blank and foreign lines.
            /// </summary>
            public static List<TextItem> CreateItemList(string[] lines)
            {
                var list = new List<TextItem>(lines.Length);
                for (int i = 0; i < lines.Length; i++)
                {
                    var item = new TextItem();
                    // A null result from the splitter is dropped by the check below.
                    item.Elements = CE.SplitCSV(lines[i]);
                    if (item.Elements != null && item.Elements.Length >= 1)
                    {
                        item.ObjectType = PmxTextConvert.Key.GetKeyObject(item.Elements[0]);
                        if (item.ObjectType != PmxObjectType.None)
                        {
                            list.Add(item);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Lazily yields the rows of one type in their original order. Callers take ToArray, so
            /// the filter runs once.
            /// </summary>
            public static IEnumerable<TextItem> EnumItems(List<TextItem> list, PmxObjectType obj)
            {
                foreach (var item in list)
                {
                    if (item.ObjectType == obj)
                    {
                        yield return item;
                    }
                }
            }
        }

        #region UpdateObject
        // 0 Header
        public static void UpdateHeader(PmxS pmx, List<TextItem> list)
        {
            // Applies every Header row in turn, so the last row that parses wins. A row that
            // throws is skipped.
            var items = TextItem.EnumItems(list, PmxObjectType.Header).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            for (int h = 0; h < items.Length; h++)
            {
                var item = items[h];
                try
                {
                    var pmxh = ToHeader(item.Elements);
                    pmx.Header.FromHeader(pmxh);
                    // Versions other than 2.0 and 2.1, including the 0 that an unparsable cell
                    // gives, are set to 2.1.
                    if (pmx.Header.Ver != 2f && pmx.Header.Ver != 2.1f)
                    {
                        pmx.Header.Ver = 2.1f;
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 ModelInfo
        public static void UpdateModelInfo(PmxS pmx, List<TextItem> list)
        {
            // As with the header, the last ModelInfo row that parses wins.
            var items = TextItem.EnumItems(list, PmxObjectType.ModelInfo).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            for (int m = 0; m < items.Length; m++)
            {
                var item = items[m];
                try
                {
                    var mi = ToModelInfor(item.Elements);
                    pmx.ModelInfo.FromModelInfo(mi);
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 Vertex
        public static void UpdateVertex(PmxS pmx, List<TextItem> list)
        {
            // Matches vertex rows by their index cell rather than by name, since vertices have
            // none. An index below the current count replaces that vertex, any other non-negative
            // index appends a vertex, and negative indices are dropped.
            var items = TextItem.EnumItems(list, PmxObjectType.Vertex).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            // indexマッチング
            var rList = new List<TextItem>();
            var pmxVcount = pmx.VertexList.Count;
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Vertex)
                {
                    int ix = GetVertexIndex(item.Elements);
                    if (ix >= 0)
                    {
                        if (ix < pmxVcount)
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = ix;
                        }
                        else
                        {
                            item.IsUpdate = false;
                            // New rows are appended in row order, whatever index they carry.
                            // Example: with 100 vertices, rows with 5, 100 and 250 replace vertex
                            // 5 and append two vertices at 100 and 101. Because pmxVcount grows
                            // per appended row, a later row that repeats 100 counts as a
                            // replacement of the vertex just appended.
                            pmxVcount++;
                        }
                        rList.Add(item);
                    }
                }
            }
            if (rList.Count <= 0)
            {
                return;
            }
            // Built after UpdateToPmx has run UpdateBone, so weights may name bones added by the
            // same text.
            var bxTable = pmx.BoneList.ListToTable(ix => pmx.BoneList[ix].Name);
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var v = ToVertex(item.Elements, bxTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならVertexList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.VertexList[item.UpdateIndex] = v;
                    }
                    else
                    {
                        pmx.VertexList.Add(v);
                    }
                }
                catch
                {
                    continue;
                }
            }
            return;
        }

        // 0 Face
        public static void UpdateFace(PmxMaterial material, TextItem[] faces, Dictionary<string, int> mxTable, Dictionary<int, PmxVertex> xvTable, bool parent = true)
        {
            // Applies the face rows for one material. When parent is true, a row is kept only if
            // its parent name equals material.Name; when false, any named row is kept. The face
            // index in cell 2 picks the face to replace when it is below the current count;
            // otherwise the row is appended, and the count grows per appended row as in
            // UpdateVertex.
            var rList = new List<TextItem>();
            var fcount = material.FaceList.Count;
            for (int i = 0; i < faces.Length; i++)
            {
                var item = faces[i];
                if (item.ObjectType == PmxObjectType.Material_Face)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (material.Name != mn)
                        {
                            continue;
                        }
                    }
                    int ix = -1;
                    // An unparsable face index becomes 0, because TryParse overwrites ix.
                    int.TryParse(item.Elements[2], out ix);
                    if (ix >= 0)
                    {
                        if (ix < fcount)
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = ix;
                        }
                        else
                        {
                            item.IsUpdate = false;
                            fcount++;
                        }
                        rList.Add(item);
                    }
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    // xvTable maps vertex indices to vertex objects. The caller builds it after
                    // vertices have been updated, so faces can reach vertices appended by the same
                    // text.
                    var f = ToFace(item.Elements, xvTable);
                    if (item.IsUpdate)
                    {
                        material.FaceList[item.UpdateIndex] = f;
                    }
                    else
                    {
                        material.FaceList.Add(f);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Collects each distinct material named by a Face row. It resolves the name through
        /// mxTable and skips indices that fall outside MaterialList. It then runs the per-material
        /// overload on each, passing all face rows so each material picks out its own.
        /// </summary>
        public static void UpdateFace(PmxS pmx, List<TextItem> list, Dictionary<string, int> mxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.Material_Face).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var materials = new Dictionary<PmxMaterial, int>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Material_Face)
                {
                    var mn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(mn))
                    {
                        if (mxTable.ContainsKey(mn))
                        {
                            var mx = mxTable[mn];
                            if (pmx.MaterialList.InRange(mx))
                            {
                                var m = pmx.MaterialList[mx];
                                if (!materials.ContainsKey(m))
                                {
                                    materials.Add(m, mx);
                                }
                            }
                        }
                    }
                }
            }
            if (materials.Count <= 0)
            {
                return;
            }
            // CreateMaterialFace runs before any FaceList is touched, as in ToLineList, and the
            // index-to-vertex table is built once for all materials.
            pmx.CreateMaterialFace();
            var oc = new PmxObjectIndexManager();
            oc.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Vertex);
            foreach (var m in materials.Keys)
            {
                UpdateFace(m, items, mxTable, oc.IxVertexTable);
            }
            // pmx.NormalizeFace(null) runs once, after every affected material's face list has
            // changed.
            pmx.NormalizeFace(null);
        }
        // 0 Material
        public static void UpdateMaterial(PmxS pmx, List<TextItem> list, bool face = true)
        {
            // Matches material rows by name. An existing name is replaced in place; a new name is
            // reserved at mxTable.Keys.Count and appended. Example: with three distinctly named
            // materials at 0 to 2, a row for the name at 1 and a row for a new name N give a
            // replacement at 1 and N appended at 3.
            var items = TextItem.EnumItems(list, PmxObjectType.Material).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var mxTable = pmx.MaterialList.ListToTable(ix => pmx.MaterialList[ix].Name);
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Material)
                {
                    var mn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(mn))
                    {
                        if (mxTable.ContainsKey(mn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = mxTable[mn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            // The reserved index is the table size at this point, which is the
                            // position the material takes if every new row before it is appended.
                            mxTable.Add(mn, mxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    // ToMaterial leaves FaceCount at a new material's value, so a replacement
                    // takes the old material's count before it is stored.
                    var m = ToMaterial(item.Elements);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならMaterialList.Addする
                    if (item.IsUpdate)
                    {
                        // face数は置き換えない(置き換えられない)
                        m.FaceCount = pmx.MaterialList[item.UpdateIndex].FaceCount;
                        pmx.MaterialList[item.UpdateIndex] = m;
                    }
                    else
                    {
                        pmx.MaterialList.Add(m);
                    }
                }
                catch
                {
                    continue;
                }
            }
            // Face rows are resolved with the same mxTable, so they may name materials appended
            // just above.
            if (face)
            {
                UpdateFace(pmx, list, mxTable);
            }
            return;
        }

        // 0 IKLink
        public static void UpdateIKLink(PmxBone bone, TextItem[] links, Dictionary<string, int> bxTable, bool parent = true)
        {
            // lxTable maps each link bone index to its position in LinkList. A link row replaces
            // the existing link on the same bone, or else is appended at the reserved position
            // lxTable.Keys.Count.
            var lxTable = bone.IK.LinkList.ListToTable(ix => bone.IK.LinkList[ix].Bone);
            var rList = new List<TextItem>();

            for (int i = 0; i < links.Length; i++)
            {
                var item = links[i];
                if (item.ObjectType == PmxObjectType.Bone_IKLink)
                {
                    var bn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(bn))
                    {
                        continue;
                    }
                    // With parent true, only rows whose cell 1 equals this bone's name apply; with
                    // false, every named IKLink row in links does.
                    if (parent)
                    {
                        if (bone.Name != bn)
                        {
                            continue;
                        }
                    }
                    var lbn = GetText(item.Elements, 2);
                    // Rows whose link bone name is missing or not in bxTable are dropped before
                    // any parsing.
                    if (lbn != null && bxTable.ContainsKey(lbn))
                    {
                        var bx = bxTable[lbn];
                        if (lxTable.ContainsKey(bx))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = lxTable[bx];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            lxTable.Add(bx, lxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var l = ToIKLink(item.Elements, bxTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならIKLinkList.Addする
                    if (item.IsUpdate)
                    {
                        bone.IK.LinkList[item.UpdateIndex] = l;
                    }
                    else
                    {
                        bone.IK.LinkList.Add(l);
                    }
                }
                catch
                {
                    continue;
                }
            }

        }

        /// <summary>
        /// Runs the per-bone overload once for each distinct bone named by an IKLink row. Names go
        /// through the bxTable from UpdateBone, so links may belong to bones appended in the same
        /// pass; InRange drops names whose index is not in BoneList.
        /// </summary>
        public static void UpdateIKLink(PmxS pmx, List<TextItem> list, Dictionary<string, int> bxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.Bone_IKLink).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var bones = new Dictionary<PmxBone, int>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Bone_IKLink)
                {
                    var bn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(bn))
                    {
                        if (bxTable.ContainsKey(bn))
                        {
                            var bx = bxTable[bn];
                            if (pmx.BoneList.InRange(bx))
                            {
                                var b = pmx.BoneList[bx];
                                if (!bones.ContainsKey(b))
                                {
                                    bones.Add(b, bx);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var b in bones.Keys)
            {
                UpdateIKLink(b, items, bxTable);
            }
        }

        // 0 Bone
        public static void UpdateBone(PmxS pmx, List<TextItem> list, bool link = true)
        {
            // Matches bone rows by name, as UpdateMaterial does materials. Every new name is added
            // to bxTable before any row is parsed, so references between new bones resolve
            // whatever the row order.
            var items = TextItem.EnumItems(list, PmxObjectType.Bone).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var bxTable = pmx.BoneList.ListToTable(ix => pmx.BoneList[ix].Name);
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Bone)
                {
                    var bn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(bn))
                    {
                        if (bxTable.ContainsKey(bn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = bxTable[bn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            bxTable.Add(bn, bxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }

            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    // The replacement bone is built from the row's cells alone. Its IK links are
                    // applied afterwards from IKLink rows when link is true.
                    var b = ToBone(item.Elements, bxTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならBoneList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.BoneList[item.UpdateIndex] = b;
                    }
                    else
                    {
                        pmx.BoneList.Add(b);
                    }
                }
                catch
                {
                    continue;
                }
            }
            if (link)
            {
                // IK links resolve through this same bxTable, reserved names included.
                UpdateIKLink(pmx, list, bxTable);
            }
        }

        // 0 VertexMorph
        public static void UpdateVertexMorph(PmxMorph morph, TextItem[] items, bool parent = true)
        {
            // Does nothing unless the morph is a vertex morph. Every matching row is appended as a
            // new offset; existing offsets are kept and never matched, so applying the same rows
            // twice gives each offset twice.
            if (!morph.IsVertex)
            {
                return;
            }
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_VertexMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToVertexMorph(item.Elements);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Collects the morphs named by vertex-morph rows, resolving the names through mxTable and
        /// keeping those inside MorphList, and runs the per-morph overload on each.
        /// </summary>
        public static void UpdateVertexMorph(PmxS pmx, List<TextItem> list, Dictionary<string, int> mxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.Morph_VertexMorph).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var morphs = new List<PmxMorph>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_VertexMorph)
                {
                    var mn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(mn))
                    {
                        if (mxTable.ContainsKey(mn))
                        {
                            var mx = mxTable[mn];
                            if (pmx.MorphList.InRange(mx))
                            {
                                morphs.Add(pmx.MorphList[mx]);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < morphs.Count; i++)
            {
                UpdateVertexMorph(morphs[i], items, true);
            }
        }

        // 0 UVMorph
        public static void UpdateUVMorph(PmxMorph morph, TextItem[] items, bool parent = true)
        {
            // Same as the vertex morph updater, guarded by IsUV.
            if (!morph.IsUV)
            {
                return;
            }
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_UVMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToUVMorph(item.Elements);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 BoneMorph
        public static void UpdateBoneMorph(PmxMorph morph, TextItem[] items, Dictionary<string, int> bxTable, bool parent = true)
        {
            // Guarded by IsBone. bxTable resolves the bone name in each row.
            if (!morph.IsBone)
            {
                return;
            }
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_BoneMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToBoneMorph(item.Elements, bxTable);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 ImpulseMorph
        public static void UpdateImpulseMorph(PmxMorph morph, TextItem[] items, Dictionary<string, int> bdxTable, bool parent = true)
        {
            // Guarded by IsImpulse. bdxTable maps rigid body names.
            if (!morph.IsImpulse)
            {
                return;
            }
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_ImpulseMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToImpulseMorph(item.Elements, bdxTable);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 MaterialMorph
        public static void UpdateMaterialMorph(PmxMorph morph, TextItem[] items, Dictionary<string, int> mxTable, bool parent = true)
        {
            // Guarded by IsMaterial. mxTable maps material names here, because UpdateMorphOffset
            // passes its material table.
            if (!morph.IsMaterial)
            {
                return;
            }
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_MaterialMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToMaterialMorph(item.Elements, mxTable);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 GroupMorph
        public static void UpdateGroupMorph(PmxMorph morph, TextItem[] items, Dictionary<string, int> mxTable, bool parent = true)
        {
            // Accepts both group and flip morphs, because both are written as GroupMorph rows.
            // mxTable maps morph names.
            if (!morph.IsGroup && !morph.IsFlip)
            {
                return;
            }
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph_GroupMorph)
                {
                    var mn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(mn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (morph.Name != mn)
                        {
                            continue;
                        }
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToGroupMorph(item.Elements, mxTable);
                    morph.OffsetList.Add(m);
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Applies every kind of offset row after UpdateMorph. calc handles one kind: it gathers
        /// each distinct morph named by rows of that kind, runs init once if there is any, and then
        /// calls add for each morph with all the rows. The per-morph updater then matches parent
        /// names and checks the morph's kind, so a row whose parent is a morph of another kind is
        /// ignored.
        /// </summary>
        public static void UpdateMorphOffset(PmxS pmx, List<TextItem> list, Dictionary<string, int> mxTable)
        {
            Action<PmxObjectType, Action<PmxMorph, TextItem[]>, Action> calc =
            (obj, add, init) =>
            {
                var items = TextItem.EnumItems(list, obj).ToArray();
                if (items.Length == 0)
                {
                    return;
                }
                var morphs = new Dictionary<PmxMorph, int>();
                for (int i = 0; i < items.Length; i++)
                {
                    var item = items[i];
                    if (item.ObjectType == obj)
                    {
                        var mn = GetName(item.Elements);
                        if (!string.IsNullOrEmpty(mn))
                        {
                            if (mxTable.ContainsKey(mn))
                            {
                                var mx = mxTable[mn];
                                if (pmx.MorphList.InRange(mx))
                                {
                                    var m = pmx.MorphList[mx];
                                    if (!morphs.ContainsKey(m))
                                    {
                                        morphs.Add(m, mx);
                                    }
                                }
                            }
                        }
                    }
                }

                if (morphs.Count > 0)
                {
                    if (init != null)
                    {
                        init();
                    }
                    foreach (var m in morphs.Keys)
                    {
                        add(m, items);
                    }
                }
            };
            // VertexMorph
            calc(PmxObjectType.Morph_VertexMorph,
                (m, items) => { UpdateVertexMorph(m, items, true); },
                null);
            // UVMorph
            calc(PmxObjectType.Morph_UVMorph,
                (m, items) => { UpdateUVMorph(m, items, true); },
                null);
            // BoneMorph
            Dictionary<string, int> bxTable = null;
            // The bone, body and material name tables are built lazily through init, only when
            // rows of that kind name an existing morph, and at most once each.
            Action initBx = () =>
                {
                    if (bxTable == null)
                    {
                        bxTable = pmx.BoneList.ListToTable(ix => pmx.BoneList[ix].Name);
                    }
                };
            // The lambda reads bxTable when it runs, after initBx has set it, because the closure
            // captures the variable and not its null value at creation.
            calc(PmxObjectType.Morph_BoneMorph,
                (m, items) => { UpdateBoneMorph(m, items, bxTable, true); },
                initBx);
            // ImpulseMorph
            Dictionary<string, int> bdxTable = null;
            Action initBdx = () =>
                {
                    if (bdxTable == null)
                    {
                        bdxTable = pmx.BodyList.ListToTable(ix => pmx.BodyList[ix].Name);
                    }
                };
            calc(PmxObjectType.Morph_ImpulseMorph,
                (m, items) => { UpdateImpulseMorph(m, items, bdxTable, true); },
                initBdx);
            // MaterialMorph
            Dictionary<string, int> mtxTable = null;
            Action initMtx = () =>
                {
                    if (mtxTable == null)
                    {
                        mtxTable = pmx.MaterialList.ListToTable(ix => pmx.MaterialList[ix].Name);
                    }
                };
            calc(PmxObjectType.Morph_MaterialMorph,
                (m, items) => { UpdateMaterialMorph(m, items, mtxTable, true); },
                initMtx);
            // GroupMorph
            calc(PmxObjectType.Morph_GroupMorph,
                (m, items) => { UpdateGroupMorph(m, items, mxTable, true); },
                null);
        }

        // 0 Morph
        public static void UpdateMorph(PmxS pmx, List<TextItem> list, bool offset = true)
        {
            // Matches morph rows by name as UpdateBone does bones, reserving indices for new
            // names, and then applies offset rows using the same mxTable. A replacement morph is
            // built from its row alone, and offset rows are then appended to it.
            var items = TextItem.EnumItems(list, PmxObjectType.Morph).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var mxTable = pmx.MorphList.ListToTable(ix => pmx.MorphList[ix].Name);
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Morph)
                {
                    var mn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(mn))
                    {
                        if (mxTable.ContainsKey(mn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = mxTable[mn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            mxTable.Add(mn, mxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }

            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToMorph(item.Elements);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならMorphList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.MorphList[item.UpdateIndex] = m;
                    }
                    else
                    {
                        pmx.MorphList.Add(m);
                    }
                }
                catch
                {
                    continue;
                }
            }
            if (offset)
            {
                // Offset rows resolve their parent morphs and group targets through this mxTable,
                // so they can reach morphs appended just above.
                UpdateMorphOffset(pmx, list, mxTable);
            }
            return;
        }

        // 0 NodeItem
        // 1 Node名
        public static void UpdateNodeElement(PmxNode node, TextItem[] items,
        Dictionary<string, int> bxTable, Dictionary<string, int> mxTable, bool parent = true)
        {
            // 0:bone 1:morph -> index
            var bxisTable = new Dictionary<int, int>();
            // bxisTable and mxisTable record the bone and morph indices the node already holds;
            // only the keys are checked. Rows that name something already present are skipped, and
            // each accepted row adds its index, so a repeat within the text is skipped as well.
            // The accepted rows are appended to ElementList.
            var mxisTable = new Dictionary<int, int>();
            for (int i = 0; i < node.ElementList.Count; i++)
            {
                var el = node.ElementList[i];
                if (el.ElementType == PmxNode.ElementType.Bone)
                {
                    if (!bxisTable.ContainsKey(el.Index))
                    {
                        bxisTable.Add(el.Index, i);
                    }
                }
                else if (el.ElementType == PmxNode.ElementType.Morph)
                {
                    if (!mxisTable.ContainsKey(el.Index))
                    {
                        mxisTable.Add(el.Index, i);
                    }
                }
            }
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Node_NodeItem)
                {
                    var bn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(bn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (node.Name != bn)
                        {
                            continue;
                        }
                    }
                    // GetValue gives -1 for a missing type cell, which is skipped below, but 0,
                    // meaning bone, for an unparsable one.
                    int type = GetValue(item.Elements, 2);
                    var ob = GetText(item.Elements, 3);
                    if (string.IsNullOrEmpty(ob))
                    {
                        continue;
                    }
                    if (type == (int)PmxNode.ElementType.Bone)
                    {
                        if (!bxTable.ContainsKey(ob))
                        {
                            continue;
                        }
                        var bx = bxTable[ob];
                        if (bxisTable.ContainsKey(bx))
                        {
                            continue;
                        }
                        // Recording the index here makes a later row in the text that names the
                        // same bone be skipped.
                        bxisTable.Add(bx, 0);
                    }
                    else if (type == (int)PmxNode.ElementType.Morph)
                    {
                        if (!mxTable.ContainsKey(ob))
                        {
                            continue;
                        }
                        var mx = mxTable[ob];
                        if (mxisTable.ContainsKey(mx))
                        {
                            continue;
                        }
                        mxisTable.Add(mx, 0);
                    }
                    else
                    {
                        continue;
                    }
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var el = ToNodeElement(item.Elements, bxTable, mxTable);
                    node.ElementList.Add(el);
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Resolves node names against the NodeList as UpdateNode left it, and runs the per-node
        /// overload once for each distinct node named by a NodeItem row.
        /// </summary>
        public static void UpdateNodeElement(PmxS pmx, List<TextItem> list, Dictionary<string, int> bxTable, Dictionary<string, int> mxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.Node_NodeItem).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var nxTable = pmx.NodeList.ListToTable(ix => pmx.NodeList[ix].Name);
            var nodes = new Dictionary<PmxNode, int>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Node_NodeItem)
                {
                    var nn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(nn))
                    {
                        if (nxTable.ContainsKey(nn))
                        {
                            var nx = nxTable[nn];
                            if (pmx.NodeList.InRange(nx))
                            {
                                var n = pmx.NodeList[nx];
                                if (!nodes.ContainsKey(n))
                                {
                                    nodes.Add(n, nx);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var n in nodes.Keys)
            {
                UpdateNodeElement(n, items, bxTable, mxTable);
            }
        }

        // 0 Node
        public static void UpdateNode(PmxS pmx, List<TextItem> list, bool element = true)
        {
            // Matches node rows by name, replacing or appending. It then calls
            // pmx.UpdateSystemNode and, when element is set, applies NodeItem rows.
            var items = TextItem.EnumItems(list, PmxObjectType.Node).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var nxTable = pmx.NodeList.ListToTable(ix => pmx.NodeList[ix].Name);
            var rList = new List<TextItem>();

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Node)
                {
                    var nn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(nn))
                    {
                        if (nxTable.ContainsKey(nn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = nxTable[nn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            nxTable.Add(nn, nxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }

            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var n = ToNode(item.Elements);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならNodeList.Addする
                    if (item.IsUpdate)
                    {
                        // A system node keeps its object: its ElementList is emptied and refilled
                        // from the new node, whose list ToNode leaves as constructed. Other nodes
                        // are swapped whole. Item rows for the node are applied on top afterwards.
                        if (pmx.NodeList[item.UpdateIndex].SystemNode)
                        {
                            pmx.NodeList[item.UpdateIndex].ElementList.Clear();
                            pmx.NodeList[item.UpdateIndex].ElementList.AddRange(n.ElementList);
                        }
                        else
                        {
                            pmx.NodeList[item.UpdateIndex] = n;
                        }
                    }
                    else
                    {
                        pmx.NodeList.Add(n);
                    }
                }
                catch
                {
                    continue;
                }
            }
            // pmx.UpdateSystemNode runs after the node list has changed and before any items are
            // applied.
            pmx.UpdateSystemNode();
            if (element)
            {
                // These tables are rebuilt here rather than passed in, so bones and morphs changed
                // earlier in UpdateToPmx are visible to the item rows.
                var bxTable = pmx.BoneList.ListToTable(ix => pmx.BoneList[ix].Name);
                var mxTable = pmx.MorphList.ListToTable(ix => pmx.MorphList[ix].Name);
                UpdateNodeElement(pmx, list, bxTable, mxTable);
            }
        }

        // 0 Body
        public static void UpdateBody(PmxS pmx, List<TextItem> list, bool link = true)
        {
            // Matches rigid body rows by name, reserving indices for new names. bxTable holds body
            // names; bxdTable holds the bone names used for each body's related bone.
            var items = TextItem.EnumItems(list, PmxObjectType.Body).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var bxTable = pmx.BodyList.ListToTable(ix => pmx.BodyList[ix].Name);
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Body)
                {
                    var bn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(bn))
                    {
                        if (bxTable.ContainsKey(bn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = bxTable[bn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            bxTable.Add(bn, bxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }
            if (rList.Count <= 0)
            {
                return;
            }
            var bxdTable = pmx.BoneList.ListToTable(ix => pmx.BoneList[ix].Name);
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var m = ToBody(item.Elements, bxdTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならBodyList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.BodyList[item.UpdateIndex] = m;
                    }
                    else
                    {
                        pmx.BodyList.Add(m);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 Joint
        public static void UpdateJoint(PmxS pmx, List<TextItem> list, bool link = true)
        {
            // Matches joint rows by name. bxdTable, built from BodyList after UpdateBody, resolves
            // bodies A and B, including bodies appended by the same text.
            var items = TextItem.EnumItems(list, PmxObjectType.Joint).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var jxTable = pmx.JointList.ListToTable(ix => pmx.JointList[ix].Name);
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.Joint)
                {
                    var jn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(jn))
                    {
                        if (jxTable.ContainsKey(jn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = jxTable[jn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            jxTable.Add(jn, jxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }
            if (rList.Count <= 0)
            {
                return;
            }
            var bxdTable = pmx.BodyList.ListToTable(ix => pmx.BodyList[ix].Name);
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var joint = ToJoint(item.Elements, bxdTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならJointList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.JointList[item.UpdateIndex] = joint;
                    }
                    else
                    {
                        pmx.JointList.Add(joint);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        // 0 SoftBodyAnchor
        // 1 親SoftBody名
        public static void UpdateSoftBodyAnchor(PmxSoftBody sbody, TextItem[] acs, Dictionary<string, int> bxTable, bool parent = true)
        {
            // Every matching anchor row is appended, because IsUpdate is set to false for each;
            // existing anchors are kept.
            var rList = new List<TextItem>();
            for (int i = 0; i < acs.Length; i++)
            {
                var item = acs[i];
                if (item.ObjectType == PmxObjectType.SoftBody_Anchor)
                {
                    var sn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(sn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (sbody.Name != sn)
                        {
                            continue;
                        }
                    }
                    item.IsUpdate = false;
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var a = ToSoftBodyAnchor(item.Elements, bxTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならBodyAnchorList.Addする
                    if (item.IsUpdate)
                    {
                        sbody.BodyAnchorList[item.UpdateIndex] = a;
                    }
                    else
                    {
                        sbody.BodyAnchorList.Add(a);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Runs the per-soft-body overload once for each distinct soft body named by an anchor row.
        /// sxTable comes from UpdateSoftBody and includes the names reserved for appended soft
        /// bodies.
        /// </summary>
        public static void UpdateSoftBodyAnchor(PmxS pmx, List<TextItem> list, Dictionary<string, int> sxTable, Dictionary<string, int> bxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.SoftBody_Anchor).ToArray();
            if (items.Length == 0) return;
            var sbodys = new Dictionary<PmxSoftBody, int>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.SoftBody_Anchor)
                {
                    var sn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(sn))
                    {
                        if (sxTable.ContainsKey(sn))
                        {
                            var sx = sxTable[sn];
                            if (pmx.SoftBodyList.InRange(sx))
                            {
                                var s = pmx.SoftBodyList[sx];
                                if (!sbodys.ContainsKey(s))
                                {
                                    sbodys.Add(s, sx);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var s in sbodys.Keys)
            {
                UpdateSoftBodyAnchor(s, items, bxTable, true);
            }
        }
        // 0 SoftBodyPin
        // 1 親SoftBody名
        public static void UpdateSoftBodyPinVertex(PmxSoftBody sbody, TextItem[] acs, bool parent = true)
        {
            // Pins follow the anchor rule: every matching row is appended.
            var rList = new List<TextItem>();
            for (int i = 0; i < acs.Length; i++)
            {
                var item = acs[i];
                if (item.ObjectType == PmxObjectType.SoftBody_Pin)
                {
                    var sn = GetName(item.Elements);
                    if (string.IsNullOrEmpty(sn))
                    {
                        continue;
                    }
                    if (parent)
                    {
                        if (sbody.Name != sn)
                        {
                            continue;
                        }
                    }
                    item.IsUpdate = false;
                    rList.Add(item);
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var p = ToSoftBodyPinVertex(item.Elements);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならVertexPinList.Addする
                    if (item.IsUpdate)
                    {
                        sbody.VertexPinList[item.UpdateIndex] = p;
                    }
                    else
                    {
                        sbody.VertexPinList.Add(p);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Runs the pin overload once for each distinct soft body named by a pin row, resolved
        /// through the same sxTable.
        /// </summary>
        public static void UpdateSoftBodyPinVertex(PmxS pmx, List<TextItem> list, Dictionary<string, int> sxTable)
        {
            var items = TextItem.EnumItems(list, PmxObjectType.SoftBody_Pin).ToArray();
            if (items.Length == 0) return;
            var sbodys = new Dictionary<PmxSoftBody, int>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.SoftBody_Pin)
                {
                    var sn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(sn))
                    {
                        if (sxTable.ContainsKey(sn))
                        {
                            var sx = sxTable[sn];
                            if (pmx.SoftBodyList.InRange(sx))
                            {
                                var s = pmx.SoftBodyList[sx];
                                if (!sbodys.ContainsKey(s))
                                {
                                    sbodys.Add(s, sx);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var s in sbodys.Keys)
            {
                UpdateSoftBodyPinVertex(s, items);
            }
        }
        // 0 SoftBody
        public static void UpdateSoftBody(PmxS pmx, List<TextItem> list, bool anchor = true, bool pin = true)
        {
            // Matches soft body rows by name, replacing or appending. The material, soft body and
            // body tables are built before any change; sxTable then gains the reserved names so
            // that anchor and pin rows can reach new soft bodies.
            var items = TextItem.EnumItems(list, PmxObjectType.SoftBody).ToArray();
            if (items.Length == 0)
            {
                return;
            }
            var mxTable = pmx.MaterialList.ListToTable(ix => pmx.MaterialList[ix].Name);
            var sxTable = pmx.SoftBodyList.ListToTable(ix => pmx.SoftBodyList[ix].Name);
            var bTable = pmx.BodyList.ListToTable(ix => pmx.BodyList[ix].Name);
            var rList = new List<TextItem>();
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (item.ObjectType == PmxObjectType.SoftBody)
                {
                    var sbn = GetName(item.Elements);
                    if (!string.IsNullOrEmpty(sbn))
                    {
                        if (sxTable.ContainsKey(sbn))
                        {
                            item.IsUpdate = true;
                            item.UpdateIndex = sxTable[sbn];
                        }
                        else
                        {
                            item.IsUpdate = false;
                            sxTable.Add(sbn, sxTable.Keys.Count);
                        }
                        rList.Add(item);
                    }
                }
            }
            for (int i = 0; i < rList.Count; i++)
            {
                var item = rList[i];
                try
                {
                    var sb = ToSoftBody(item.Elements, mxTable);
                    // item.IsUpdate がTrueならUpdateIndexで置き換える
                    // FalseならSoftBodyList.Addする
                    if (item.IsUpdate)
                    {
                        pmx.SoftBodyList[item.UpdateIndex] = sb;
                    }
                    else
                    {
                        pmx.SoftBodyList.Add(sb);
                    }
                }
                catch
                {
                    continue;
                }

            }
            // Anchors resolve rigid bodies through bTable, which was built from BodyList as
            // UpdateBody left it.
            if (anchor)
            {
                UpdateSoftBodyAnchor(pmx, list, sxTable, bTable);
            }
            if (pin)
            {
                UpdateSoftBodyPinVertex(pmx, list, sxTable);
            }
        }

        /// <summary>
        /// Merges text rows into the model. Only the kinds selected by obj are applied, each
        /// together with its child rows; a child kind such as Bone_IKLink matches no branch and
        /// applies nothing. For All the order matters, because each updater builds its name tables
        /// from the lists as they stand: bones come before the vertices and bodies whose rows name
        /// bones, bodies before joints and soft body anchors, materials before morphs and soft
        /// bodies, and bones and morphs before nodes.
        /// </summary>
        public static void UpdateToPmx(PmxS pmx, string[] lines, PmxObjectType obj)
        {
            if (lines == null || lines.Length == 0)
            {
                return;
            }
            if (obj == PmxObjectType.None)
            {
                return;
            }
            bool all = (obj == PmxObjectType.All);
            var list = TextItem.CreateItemList(lines);
            if (all || obj == PmxObjectType.Header)
            {
                UpdateHeader(pmx, list);
            }
            if (all || obj == PmxObjectType.ModelInfo)
            {
                UpdateModelInfo(pmx, list);
            }
            if (all || obj == PmxObjectType.Bone)
            {
                UpdateBone(pmx, list);
            }
            if (all || obj == PmxObjectType.Vertex)
            {
                UpdateVertex(pmx, list);
            }
            if (all || obj == PmxObjectType.Body)
            {
                UpdateBody(pmx, list);
            }
            if (all || obj == PmxObjectType.Joint)
            {
                UpdateJoint(pmx, list);
            }
            if (all || obj == PmxObjectType.Material)
            {
                UpdateMaterial(pmx, list);
            }
            if (all || obj == PmxObjectType.Morph)
            {
                UpdateMorph(pmx, list);
            }
            if (all || obj == PmxObjectType.Node)
            {
                UpdateNode(pmx, list);
            }
            if (all || obj == PmxObjectType.SoftBody)
            {
                UpdateSoftBody(pmx, list);
            }
        }
        #endregion

        /// <summary>
        /// Label rows that ToLineList writes when head is set. Each begins with ';', so it never
        /// matches a key, and its columns follow the order of the matching *ToText method.
        /// </summary>
        public static class HeaderLine
        {
            public const string Header = ";Header,ver,文字エンコード(0:UTF16/1:UTF8),追加UV数";
            public const string ModelInfo = ";ModelInfo,モデル名,モデル名(英),コメント,コメント(英)";
            public const string Vertex = ";Vertex,頂点Index,位置_x,位置_y,位置_z,法線_x,法線_y,法線_z,エッジ倍率,UV_u,UV_v,追加UV1_x,追加UV1_y,追加UV1_z,追加UV1_w,追加UV2_x,追加UV2_y,追加UV2_z,追加UV2_w,追加UV3_x,追加UV3_y,追加UV3_z,追加UV3_w,追加UV4_x,追加UV4_y,追加UV4_z,追加UV4_w,ウェイト変形タイプ(0:BDEF1/1:BDEF2/2:BDEF4/3:SDEF/4:QDEF),ウェイト1_ボーン名,ウェイト1_ウェイト値,ウェイト2_ボーン名,ウェイト2_ウェイト値,ウェイト3_ボーン名,ウェイト3_ウェイト値,ウェイト4_ボーン名,ウェイト4_ウェイト値,C_x,C_y,C_z,R0_x,R0_y,R0_z,R1_x,R1_y,R1_z";
            public const string Face = ";Face,親材質名,面Index,頂点Index1,頂点Index2,頂点Index3";
            public const string Material = ";Material,材質名,材質名(英),拡散色_R,拡散色_G,拡散色_B,拡散色_A(非透過度),反射色_R,反射色_G,反射色_B,反射強度,環境色_R,環境色_G,環境色_B,両面描画(0/1),地面影(0/1),セルフ影マップ(0/1),セルフ影(0/1),頂点色(0/1),描画(0:Tri/1:Point/2:Line),エッジ(0/1),エッジサイズ,エッジ色_R,エッジ色_G,エッジ色_B,エッジ色_A,テクスチャパス,スフィアテクスチャパス,スフィアモード(0:無効/1:乗算/2:加算/3:サブテクスチャ),Toonテクスチャパス,メモ";
            public const string Bone = ";Bone,ボーン名,ボーン名(英),変形階層,物理後(0/1),位置_x,位置_y,位置_z,回転(0/1),移動(0/1),IK(0/1),表示(0/1),操作(0/1),親ボーン名,表示先(0:オフセット/1:ボーン),表示先ボーン名,オフセット_x,オフセット_y,オフセット_z,ローカル付与(0/1),回転付与(0/1),移動付与(0/1),付与率,付与親名,軸制限(0/1),制限軸_x,制限軸_y,制限軸_z,ローカル軸(0/1),ローカルX軸_x,ローカルX軸_y,ローカルX軸_z,ローカルZ軸_x,ローカルZ軸_y,ローカルZ軸_z,外部親(0/1),外部親Key,IKTarget名,IKLoop,IK単位角[deg]";
            public const string IKLink = ";IKLink,親ボーン名,Linkボーン名,角度制限(0/1),XL[deg],XH[deg],YL[deg],YH[deg],ZL[deg],ZH[deg]";
            public const string Morph = ";Morph,モーフ名,モーフ名(英),パネル(0:無効/1:眉(左下)/2:目(左上)/3:口(右上)/4:その他(右下)),モーフ種類(0:グループモーフ/1:頂点モーフ/2:ボーンモーフ/3:UV(Tex)モーフ/4:追加UV1モーフ/5:追加UV2モーフ/6:追加UV3モーフ/7:追加UV4モーフ/8:材質モーフ/9:フリップモーフ/10:インパルスモーフ)";
            public const string VertexMorph = ";VertexMorph,親モーフ名,頂点Index,位置オフセット_x,位置オフセット_y,位置オフセット_z";
            public const string UVMorph = ";UVMorph,親モーフ名,頂点Index,UVオフセット_x,UVオフセット_y,UVオフセット_z,UVオフセット_w";
            public const string BoneMorph = ";BoneMorph,親モーフ名,ボーン名,移動量_x,移動量_y,移動量_z,回転量_x[deg],回転量_y[deg],回転量_z[deg]";
            public const string ImpulseMorph = ";ImpulseMorph,親モーフ名,剛体名,ローカル(0/1),加速_x,加速_y,加速_z,トルク_x,トルク_y,トルク_z";
            public const string MaterialMorph = ";MaterialMorph,親モーフ名,材質名,演算タイプ(0:乗算/1:加算),拡散色_R,拡散色_G,拡散色_B,拡散色_A(非透過度),反射色_R,反射色_G,反射色_B,反射強度,環境色_R,環境色_G,環境色_B,エッジサイズ,エッジ色_R,エッジ色_G,エッジ色_B,エッジ色_A,Tex_R,Tex_G,Tex_B,Tex_A,スフィア_R,スフィア_G,スフィア_B,スフィア_A,Toon_R,Toon_G,Toon_B,Toon_A";
            public const string GroupMorph = ";GroupMorph(フリップモーフ共用),親モーフ名,モーフ名,影響度";
            public const string Node = ";Node,表示枠名,表示枠名(英)";
            public const string NodeElement = ";NodeItem,親表示枠名,対象(0:ボーン/1:モーフ),ボーン名／モーフ名";
            public const string Body = ";Body,剛体名,剛体名(英),関連ボーン名,剛体タイプ(0:Bone/1:物理演算/2:物理演算+ボーン追従),グループ(0~15),非衝突グループ文字列(ex:1 2 3 4),形状(0:球/1:箱/2:カプセル),サイズ_x,サイズ_y,サイズ_z,位置_x,位置_y,位置_z,回転_x[deg],回転_y[deg],回転_z[deg],質量,移動減衰,回転減衰,反発力,摩擦力";
            public const string Joint = ";Joint,Joint名,Joint名(英),剛体名A,剛体名B,Jointタイプ(0:ﾊﾞﾈ付6DOF/1:6DOF/2:P2P/3:ConeTwist/4:Slider/5:Hinge/),位置_x,位置_y,位置_z,回転_x[deg],回転_y[deg],回転_z[deg],移動下限_x,移動下限_y,移動下限_z,移動上限_x,移動上限_y,移動上限_z,回転下限_x[deg],回転下限_y[deg],回転下限_z[deg],回転上限_x[deg],回転上限_y[deg],回転上限_z[deg],バネ定数-移動_x,バネ定数-移動_y,バネ定数-移動_z,バネ定数-回転_x,バネ定数-回転_y,バネ定数-回転_z";
            public const string SoftBody = ";SoftBody,SoftBody名,SoftBody名(英),形状(0:TriMesh/1:Rope),関連材質名,グループ(0~15),非衝突グループ文字列(ex:1 2 3 4),B-Link(0/1),B-Link距離,クラスタ(0/1),クラスタ数,リンク交雑(0/1),総質量,衝突マージン,Aero(0-4),VCF,DP,DG,LF,PR,VC,DF,MT,CHR,KHR,SHR,AHR,SRHR_CL,SKHR_CL,SSHR_CL,SR_SPLT_CL,SK_SPLT_CL,SS_SPLT_CL,V_IT,P_IT,D_IT,C_IT,LST,AST,VST";
            public const string SoftBodyAnchor = ";SoftBodyAnchor,親SoftBody名,剛体名,頂点Index,Near(0/1)";
            public const string SoftBodyPin = ";SoftBodyPin,親SoftBody名,頂点Index";
        }
        #endregion
    }
}
