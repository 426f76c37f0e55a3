/*
 * A soft body of the model file holds its physics settings, plus anchors that tie vertices to
 * rigid bodies and pins that fix vertices, all by index. FromStreamEx reads a fixed sequence:
 * names, shape byte, material index, group byte, 16 pass-group bits, a byte of three generation
 * flags, two generation counts, mass, margin, the solver settings, three stiffness values, the
 * anchor list, the pin list and finally the CID. ToStreamEx writes the same sequence, so the two
 * methods must change together. Copies duplicate the settings and lists but share RefMaterial and
 * the objects anchors and pins refer to. The normalize methods remove repeated vertices, and the
 * text helpers turn the pin list into a string and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PmxLib
{
    /// <summary>
    /// A soft body (version 2.1): names, shape, material whose mesh it uses, collision groups,
    /// generation settings, mass and margin, solver configuration, the anchors that tie vertices
    /// to rigid bodies and the pinned vertices.
    /// </summary>
    public class PmxSoftBody : PmxIDObject, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// These values are stored in the shape byte.
        /// </summary>
        public enum ShapeKind
        {
            TriMesh = 0,
            Rope = 1,
        }

        /// <summary>
        /// A vertex tied to a rigid body. NodeIndex is the vertex's node in the physics mesh
        /// (-1 for none), set by the physics code.
        /// </summary>
        public class BodyAnchor : ICloneable
        {
            /// <summary>
            /// Rigid body index, stored signed in BodySize bytes; -1 by default.
            /// </summary>
            public int Body;
            /// <summary>
            /// Vertex index, stored unsigned in VertexSize bytes; the normalize method treats it as
            /// the anchor's key.
            /// </summary>
            public int Vertex;
            /// <summary>
            /// Stored as one bool after the two indices.
            /// </summary>
            public bool IsNear;
            /// <summary>
            /// RefBody, RefVertex and NodeIndex are not part of the file; reading leaves them at
            /// their defaults.
            /// </summary>
            public PmxBody RefBody;
            public PmxVertex RefVertex;
            public int NodeIndex;

            public BodyAnchor()
            {
                Body = -1;
                Vertex = -1;
                IsNear = false;
                NodeIndex = -1;
            }

            /// <summary>
            /// Copies every field. RefBody and RefVertex are shared with the source.
            /// </summary>
            public BodyAnchor(BodyAnchor a)
            {
                Body = a.Body;
                Vertex = a.Vertex;
                IsNear = a.IsNear;
                RefBody = a.RefBody;
                RefVertex = a.RefVertex;
                NodeIndex = a.NodeIndex;
            }

            public BodyAnchor Clone()
            {
                return new BodyAnchor(this);
            }

            object ICloneable.Clone()
            {
                return Clone();
            }
        }

        /// <summary>
        /// A pinned vertex; NodeIndex as for BodyAnchor.
        /// </summary>
        public class VertexPin : ICloneable
        {
            /// <summary>
            /// Vertex index, stored unsigned in VertexSize bytes.
            /// </summary>
            public int Vertex;
            public PmxVertex RefVertex;
            public int NodeIndex;

            public VertexPin()
            {
                Vertex = -1;
                NodeIndex = -1;
            }

            /// <summary>
            /// Copies every field; RefVertex is shared with the source.
            /// </summary>
            public VertexPin(VertexPin p)
            {
                Vertex = p.Vertex;
                RefVertex = p.RefVertex;
                NodeIndex = p.NodeIndex;
            }

            public VertexPin Clone()
            {
                return new VertexPin(this);
            }

            object ICloneable.Clone()
            {
                return Clone();
            }
        }

        /// <summary>
        /// The solver configuration; Clear sets the physics engine's defaults.
        /// </summary>
        public class ConfigData
        {
            /// <summary>
            /// The fields are stored in declaration order: AeroModel as a 4-byte int, the 18 floats
            /// from VCF to SS_SPLT_CL, then the four 4-byte ints from V_IT to C_IT.
            /// </summary>
            public int AeroModel;
            public float VCF;
            public float DP;
            public float DG;
            public float LF;
            public float PR;
            public float VC;
            public float DF;
            public float MT;
            public float CHR;
            public float KHR;
            public float SHR;
            public float AHR;
            public float SRHR_CL;
            public float SKHR_CL;
            public float SSHR_CL;
            public float SR_SPLT_CL;
            public float SK_SPLT_CL;
            public float SS_SPLT_CL;
            public int V_IT;
            public int P_IT;
            public int D_IT;
            public int C_IT;

            public ConfigData()
            {
                Clear();
            }

            /// <summary>
            /// Every field is a value type, so the copy is fully independent of c.
            /// </summary>
            public ConfigData(ConfigData c)
            {
                AeroModel = c.AeroModel;
                VCF = c.VCF;
                DP = c.DP;
                DG = c.DG;
                LF = c.LF;
                PR = c.PR;
                VC = c.VC;
                DF = c.DF;
                MT = c.MT;
                CHR = c.CHR;
                KHR = c.KHR;
                SHR = c.SHR;
                AHR = c.AHR;
                SRHR_CL = c.SRHR_CL;
                SKHR_CL = c.SKHR_CL;
                SSHR_CL = c.SSHR_CL;
                SR_SPLT_CL = c.SR_SPLT_CL;
                SK_SPLT_CL = c.SK_SPLT_CL;
                SS_SPLT_CL = c.SS_SPLT_CL;
                V_IT = c.V_IT;
                P_IT = c.P_IT;
                D_IT = c.D_IT;
                C_IT = c.C_IT;
            }

            /// <summary>
            /// Sets the default solver values, for example DF 0.2, AHR 0.7, P_IT 1 and C_IT 4.
            /// </summary>
            public void Clear()
            {
                AeroModel = 0;
                VCF = 1f;
                DP = 0f;
                DG = 0f;
                LF = 0f;
                PR = 0f;
                VC = 0f;
                DF = 0.2f;
                MT = 0f;
                CHR = 1f;
                KHR = 0.1f;
                SHR = 1f;
                AHR = 0.7f;
                SRHR_CL = 0.1f;
                SKHR_CL = 1f;
                SSHR_CL = 0.5f;
                SR_SPLT_CL = 0.5f;
                SK_SPLT_CL = 0.5f;
                SS_SPLT_CL = 0.5f;
                V_IT = 0;
                P_IT = 1;
                D_IT = 0;
                C_IT = 4;
            }
        }

        /// <summary>
        /// Linear, angular and volume stiffness; Clear sets 1 for each.
        /// </summary>
        public class MaterialConfigData
        {
            /// <summary>
            /// Stored as three floats after the solver configuration, in this order.
            /// </summary>
            public float LST;
            public float AST;
            public float VST;

            public MaterialConfigData()
            {
                Clear();
            }

            public MaterialConfigData(MaterialConfigData c)
            {
                LST = c.LST;
                AST = c.AST;
                VST = c.VST;
            }

            public void Clear()
            {
                LST = 1f;
                AST = 1f;
                VST = 1f;
            }
        }

        public string Name;
        public string NameE;
        public ShapeKind Shape;
        /// <summary>
        /// Material index, stored signed in MaterialSize bytes; -1 by default.
        /// </summary>
        public int Material;
        /// <summary>
        /// Stored in one unsigned byte.
        /// </summary>
        public int Group;
        /// <summary>
        /// Callers can change the flags of this object but not replace it. FromStreamEx and
        /// FromPmxSoftBody replace it with a new instance, so a reference taken earlier stops
        /// belonging to this body.
        /// </summary>
        public PmxBody.BodyPassGroup PassGroup { get; private set; }
        public bool IsGenerateBendingLinks;
        public bool IsGenerateClusters;
        public bool IsRandomizeConstraints;
        /// <summary>
        /// BendingLinkDistance and ClusterCount are stored as 4-byte signed ints after the flag
        /// byte.
        /// </summary>
        public int BendingLinkDistance;
        public int ClusterCount;
        public float TotalMass;
        public float Margin;
        public ConfigData Config;
        public MaterialConfigData MaterialConfig;
        /// <summary>
        /// Reading and copying replace BodyAnchorList and VertexPinList with new lists; the
        /// normalize methods and SetVertexPinFromText refill the existing ones.
        /// </summary>
        public List<BodyAnchor> BodyAnchorList = new List<BodyAnchor>();
        public List<VertexPin> VertexPinList = new List<VertexPin>();
        /// <summary>
        /// Not stored. Copying carries the reference across unchanged.
        /// </summary>
        public PmxMaterial RefMaterial;

        /// <summary>
        /// The model vertices of the soft body's nodes, in node order, as set by the physics
        /// code; not stored.
        /// </summary>
        public int[] VertexIndices = new int[0];

        public string NXName
        {
            get { return Name; }
        }

        /// <summary>
        /// New bodies start with mass 1, margin 0.05, no material, group 0, an empty pass group and
        /// the default generation and solver settings.
        /// </summary>
        public PmxSoftBody()
        {
            Name = "";
            NameE = "";
            Shape = ShapeKind.TriMesh;
            Material = -1;
            Group = 0;
            PassGroup = new PmxBody.BodyPassGroup();
            ClearGenerate();
            TotalMass = 1f;
            Margin = 0.05f;
            Config = new ConfigData();
            MaterialConfig = new MaterialConfigData();
        }

        /// <summary>
        /// A copy of sb with copies of its anchors and pins; with id false the copy gets an ID of
        /// its own.
        /// </summary>
        public PmxSoftBody(PmxSoftBody sb, bool id)
            : this()
        {
            // this() builds the default sub-objects first; FromPmxSoftBody then replaces each of
            // them with a copy.
            FromPmxSoftBody(sb, id);
        }

        public void FromPmxSoftBody(PmxSoftBody sb, bool id)
        {
            Name = sb.Name;
            NameE = sb.NameE;
            Shape = sb.Shape;
            Material = sb.Material;
            Group = sb.Group;
            // New copies of the pass group and both config objects keep later edits on either body
            // from reaching the other.
            PassGroup = new PmxBody.BodyPassGroup(sb.PassGroup);
            IsGenerateBendingLinks = sb.IsGenerateBendingLinks;
            IsGenerateClusters = sb.IsGenerateClusters;
            IsRandomizeConstraints = sb.IsRandomizeConstraints;
            BendingLinkDistance = sb.BendingLinkDistance;
            ClusterCount = sb.ClusterCount;
            TotalMass = sb.TotalMass;
            Margin = sb.Margin;
            Config = new ConfigData(sb.Config);
            MaterialConfig = new MaterialConfigData(sb.MaterialConfig);
            // New lists of cloned anchors and pins; each clone still shares RefBody and RefVertex
            // with the source.
            BodyAnchorList = sb.BodyAnchorList.Select(a => a.Clone()).ToList();
            VertexPinList = sb.VertexPinList.Select(p => p.Clone()).ToList();
            RefMaterial = sb.RefMaterial;
            // Cloning an int array copies its values, so the node mapping is independent.
            VertexIndices = (int[])sb.VertexIndices.Clone();
            // Only when id is true does the ID state come from sb; otherwise the body keeps the ID
            // it already has.
            if (id)
            {
                FromIDObject(sb);
            }
        }

        public PmxSoftBody Clone()
        {
            return new PmxSoftBody(this, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Generation settings back to their defaults: bending links on at distance 2, no
        /// clusters, randomized constraints.
        /// </summary>
        public void ClearGenerate()
        {
            IsGenerateBendingLinks = true;
            BendingLinkDistance = 2;
            IsGenerateClusters = false;
            ClusterCount = 0;
            IsRandomizeConstraints = true;
        }

        /// <summary>
        /// Keeps one anchor per vertex, the last one added, in the order of the anchors kept.
        /// </summary>
        public void NormalizeBodyAnchorList()
        {
            // Walking backwards makes the first sighting of each vertex its last anchor. For
            // vertices [5, 7, 5] the loop keeps the third anchor and then 7, skips the first 5,
            // and the reversal gives [7, 5 (third)].
            var seen = new HashSet<int>();
            var kept = new List<BodyAnchor>(BodyAnchorList.Count);
            for (int i = BodyAnchorList.Count - 1; i >= 0; i--)
            {
                if (seen.Add(BodyAnchorList[i].Vertex))
                {
                    kept.Add(BodyAnchorList[i]);
                }
            }
            kept.Reverse();
            // Clearing and refilling keep the same list instance, so other holders of the list see
            // the result.
            BodyAnchorList.Clear();
            BodyAnchorList.AddRange(kept);
        }

        /// <summary>
        /// Drops repeated pins of the same vertex and sorts the pins by vertex index.
        /// </summary>
        public void NormalizeVertexPinList()
        {
            // The first pin of each vertex is kept. For example, [9, 3, 9, 4] becomes [9, 3, 4],
            // and sorting gives [3, 4, 9]; the vertices are unique by then, so an unstable sort
            // does no harm.
            var seen = new HashSet<int>();
            var kept = new List<VertexPin>(VertexPinList.Count);
            foreach (var p in VertexPinList)
            {
                if (seen.Add(p.Vertex))
                {
                    kept.Add(p);
                }
            }
            kept.Sort((a, b) => a.Vertex.CompareTo(b.Vertex));
            VertexPinList.Clear();
            VertexPinList.AddRange(kept);
        }

        /// <summary>
        /// The pinned vertex indices separated by spaces, e.g. "3 4 10".
        /// </summary>
        public string VertexPinText()
        {
            // An empty pin list gives an empty string.
            return string.Join(" ", VertexPinList.Select(p => p.Vertex.ToString()).ToArray());
        }

        /// <summary>
        /// Replaces the pins by the vertex indices in text (separated by spaces, commas or line
        /// breaks); words that are not numbers are skipped.
        /// </summary>
        public void SetVertexPinFromText(string text)
        {
            // The list is cleared first, so null or empty text leaves no pins.
            VertexPinList.Clear();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Tabs also count as separators. For "3, 4\n x 10" the pins become 3, 4 and 10 in that
            // order; "x" is skipped. Duplicates stay, and nothing is sorted.
            foreach (var word in text.Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int n;
                if (int.TryParse(word, out n))
                {
                    VertexPinList.Add(new VertexPin() { Vertex = n });
                }
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            Name = PmxStreamHelper.ReadString(s, f);
            NameE = PmxStreamHelper.ReadString(s, f);
            // The field order from here on must match ToStreamEx exactly.
            Shape = (ShapeKind)s.ReadElement_Int32(1, false);
            Material = s.ReadElement_Int32(f.MaterialSize, true);
            Group = s.ReadElement_Int32(1, false);
            PassGroup = new PmxBody.BodyPassGroup();
            // The pass group comes from a 2-byte unsigned field of flag bits.
            PassGroup.FromFlagBits(s.ReadElement_Int32(2, false));
            // Bit 0x01 is bending links, 0x02 clusters and 0x04 randomized constraints; other bits
            // are ignored. For example, 5 turns on bending links and randomization and turns off
            // clusters.
            int bits = s.ReadElement_Int32(1, false);
            IsGenerateBendingLinks = (bits & 0x01) != 0;
            IsGenerateClusters = (bits & 0x02) != 0;
            IsRandomizeConstraints = (bits & 0x04) != 0;
            BendingLinkDistance = s.ReadElement_Int32(4, true);
            ClusterCount = s.ReadElement_Int32(4, true);
            TotalMass = s.ReadElement_Float();
            Margin = s.ReadElement_Float();
            // The new object starts with the Clear defaults, and every field is then overwritten
            // from the stream.
            Config = new ConfigData();
            Config.AeroModel = s.ReadElement_Int32(4, true);
            Config.VCF = s.ReadElement_Float();
            Config.DP = s.ReadElement_Float();
            Config.DG = s.ReadElement_Float();
            Config.LF = s.ReadElement_Float();
            Config.PR = s.ReadElement_Float();
            Config.VC = s.ReadElement_Float();
            Config.DF = s.ReadElement_Float();
            Config.MT = s.ReadElement_Float();
            Config.CHR = s.ReadElement_Float();
            Config.KHR = s.ReadElement_Float();
            Config.SHR = s.ReadElement_Float();
            Config.AHR = s.ReadElement_Float();
            Config.SRHR_CL = s.ReadElement_Float();
            Config.SKHR_CL = s.ReadElement_Float();
            Config.SSHR_CL = s.ReadElement_Float();
            Config.SR_SPLT_CL = s.ReadElement_Float();
            Config.SK_SPLT_CL = s.ReadElement_Float();
            Config.SS_SPLT_CL = s.ReadElement_Float();
            Config.V_IT = s.ReadElement_Int32(4, true);
            Config.P_IT = s.ReadElement_Int32(4, true);
            Config.D_IT = s.ReadElement_Int32(4, true);
            Config.C_IT = s.ReadElement_Int32(4, true);
            MaterialConfig = new MaterialConfigData();
            MaterialConfig.LST = s.ReadElement_Float();
            MaterialConfig.AST = s.ReadElement_Float();
            MaterialConfig.VST = s.ReadElement_Float();
            // The 4-byte signed anchor count comes right after the three stiffness floats.
            int n = s.ReadElement_Int32(4, true);
            BodyAnchorList = new List<BodyAnchor>(n);
            for (int i = 0; i < n; i++)
            {
                var a = new BodyAnchor();
                // Each anchor is a signed body index, an unsigned vertex index and a bool.
                // NodeIndex stays -1, and the references stay null.
                a.Body = s.ReadElement_Int32(f.BodySize, true);
                a.Vertex = s.ReadElement_Int32(f.VertexSize, false);
                a.IsNear = PmxStreamHelper.ReadElement_Bool(s);
                BodyAnchorList.Add(a);
            }
            // The pin count follows the anchors, and each pin is only an unsigned vertex index.
            n = s.ReadElement_Int32(4, true);
            VertexPinList = new List<VertexPin>(n);
            for (int i = 0; i < n; i++)
            {
                VertexPinList.Add(new VertexPin() { Vertex = s.ReadElement_Int32(f.VertexSize, false) });
            }
            // The node mapping belongs to the physics code and is not stored, so reading empties
            // it.
            VertexIndices = new int[0];
            // The CID is last, matching WriteCID's position in ToStreamEx.
            ReadCID(s, f);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat();
            PmxStreamHelper.WriteString(s, Name, f);
            PmxStreamHelper.WriteString(s, NameE, f);
            // Writes the shape as one unsigned byte, then the material index in MaterialSize
            // bytes.
            s.WriteElement_Int32((int)Shape, 1, false);
            s.WriteElement_Int32(Material, f.MaterialSize, true);
            s.WriteElement_Int32(Group, 1, false);
            // The pass group is turned back into the 16 flag bits that FromFlagBits reads.
            s.WriteElement_Int32(PassGroup.ToFlagBits(), 2, false);
            // These are the same bits FromStreamEx tests. With all three flags set, the byte is 7.
            int bits = (IsGenerateBendingLinks ? 0x01 : 0) | (IsGenerateClusters ? 0x02 : 0) | (IsRandomizeConstraints ? 0x04 : 0);
            s.WriteElement_Int32(bits, 1, false);
            s.WriteElement_Int32(BendingLinkDistance, 4, true);
            s.WriteElement_Int32(ClusterCount, 4, true);
            s.WriteElement_Float(TotalMass);
            s.WriteElement_Float(Margin);
            // The solver values follow in ConfigData's declaration order, the same order
            // FromStreamEx reads them.
            s.WriteElement_Int32(Config.AeroModel, 4, true);
            s.WriteElement_Float(Config.VCF);
            s.WriteElement_Float(Config.DP);
            s.WriteElement_Float(Config.DG);
            s.WriteElement_Float(Config.LF);
            s.WriteElement_Float(Config.PR);
            s.WriteElement_Float(Config.VC);
            s.WriteElement_Float(Config.DF);
            s.WriteElement_Float(Config.MT);
            s.WriteElement_Float(Config.CHR);
            s.WriteElement_Float(Config.KHR);
            s.WriteElement_Float(Config.SHR);
            s.WriteElement_Float(Config.AHR);
            s.WriteElement_Float(Config.SRHR_CL);
            s.WriteElement_Float(Config.SKHR_CL);
            s.WriteElement_Float(Config.SSHR_CL);
            s.WriteElement_Float(Config.SR_SPLT_CL);
            s.WriteElement_Float(Config.SK_SPLT_CL);
            s.WriteElement_Float(Config.SS_SPLT_CL);
            s.WriteElement_Int32(Config.V_IT, 4, true);
            s.WriteElement_Int32(Config.P_IT, 4, true);
            s.WriteElement_Int32(Config.D_IT, 4, true);
            s.WriteElement_Int32(Config.C_IT, 4, true);
            s.WriteElement_Float(MaterialConfig.LST);
            s.WriteElement_Float(MaterialConfig.AST);
            s.WriteElement_Float(MaterialConfig.VST);
            // Each anchor is written as body index, vertex index and bool, matching the reader;
            // NodeIndex and the references are left out.
            s.WriteElement_Int32(BodyAnchorList.Count, 4, true);
            foreach (var a in BodyAnchorList)
            {
                s.WriteElement_Int32(a.Body, f.BodySize, true);
                s.WriteElement_Int32(a.Vertex, f.VertexSize, false);
                PmxStreamHelper.WriteElement_Bool(s, a.IsNear);
            }
            // Pins are written in list order. NormalizeVertexPinList sorts them, but nothing here
            // requires that.
            s.WriteElement_Int32(VertexPinList.Count, 4, true);
            foreach (var p in VertexPinList)
            {
                s.WriteElement_Int32(p.Vertex, f.VertexSize, false);
            }
            // Ends with the CID, as FromStreamEx expects.
            WriteCID(s, f);
        }
    }
}
