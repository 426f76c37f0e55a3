/*
 * Shows a message box with the signed Z-axis angles of the shoulder, arm and elbow bones on both
 * sides of the current PMX model. Run copies the host's connectors and the current model into
 * fields. Each Get…Angle method then looks its bones up by name with GetBoneIndex and builds
 * direction vectors from bone positions. Angle gives the unsigned size of the angle between two
 * vectors, and AngleType gives its sign. If a bone lookup throws, Run shows that error instead of
 * the table. Other helpers convert angle units, remap vector axes, and clone a material together
 * with its vertices and vertex-morph offsets into the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using SlimDX;

using PEPlugin.SDX;
using PEPlugin.Pmx;

/// <summary>
/// Angle unit conversions for float values.
/// </summary>
static class floatExtensions
{
  /// <summary>
  /// Multiplies by π/180, so 180 gives π (about 3.14159).
  /// </summary>
  public static float Deg2Rad(this float degree)
  {
    return (float)(degree * Math.PI / 180);
  }

  /// <summary>
  /// Rounds away from zero to four decimals, then to one decimal. Example: 0.5 rad is 28.64789
  /// degrees, ×10000 gives 286478.9, Ceiling gives 286479, /10000 gives 28.6479, and rounding to
  /// one place gives 28.6; -0.5 rad goes through Floor and gives -28.6.
  /// </summary>
  public static float Rad2Deg(this float radian)
  {
    if (radian < 0)
    {
      return (float)(Math.Round(Math.Floor(10000*(radian * 180.0 / Math.PI))/10000,1));
    }
    return (float)(Math.Round(Math.Ceiling(10000*(radian * 180.0 / Math.PI))/10000,1));
  }
}
/// <summary>
/// Helpers that mirror, permute and format PEPlugin V3 vectors.
/// </summary>
static class V3Extensions
{
    /// <summary>
    /// Mirrors across the XY plane by negating Z; X and Y are kept.
    /// </summary>
    public static V3 Right(this V3 Value)
    {
        return new V3(Value.X, Value.Y, -Value.Z);
    }
    public static V3 Left(this V3 Value)
    {
        return new V3(Value.X, Value.Y, -Value.Z);
    }
    /// <summary>
    /// Permutes axes as (x,y,z) → (-y,-z,x); RRV3toLRV3 undoes it. Example: (1,2,3) becomes
    /// (-2,-3,1), and converting back gives (1,2,3).
    /// </summary>
    public static V3 LRV3toRRV3(this V3 value)
    {
        return new V3(-value.Y, -value.Z, value.X);
    }
    public static V3 RRV3toLRV3(this V3 value)
    {
        return new V3(value.Z, -value.X, -value.Y);
    }
    /// <summary>
    /// Permutes axes as (x,y,z) → (y,z,-x); RV3toLV3 undoes it. Example: (1,2,3) becomes (2,3,-1)
    /// and back to (1,2,3).
    /// </summary>
    public static V3 LV3toRV3(this V3 value)
    {
        return new V3(value.Y, value.Z, -value.X);
    }
    public static V3 RV3toLV3(this V3 value)
    {
        return new V3(-value.Z, value.X, value.Y);
    }
    /// <summary>
    /// Joins the three components with Sep, so (1,2,3) gives "1 2 3" by default; the numbers use
    /// the default float-to-string formatting.
    /// </summary>
    public static string V3toString(this V3 Value, string Sep = " ")
    {
        return Value.X + Sep + Value.Y + Sep + Value.Z;
    }
    /// <summary>
    /// Same π/180 scaling as the float version, but it takes a double and still returns a float.
    /// </summary>
    public static float Deg2Rad(this double degree)
    {
        return (float)(degree * Math.PI / 180);
    }
    /// <summary>
    /// Same rounding as floatExtensions.Rad2Deg, but it keeps the double result instead of casting
    /// to float.
    /// </summary>
    public static double Rad2Deg(this float radian)
    {
        if (radian < 0)
        {
            return Math.Round(Math.Floor(10000 * (radian * 180.0 / Math.PI)) / 10000, 1);
        }
        return Math.Round(Math.Ceiling(10000 * (radian * 180.0 / Math.PI)) / 10000, 1);
    }
    /// <summary>
    /// A position for PMD export is the position with Z negated, via Right.
    /// </summary>
    public static V3 Position4ExportPMD(this V3 Position)
    {
        return Position.Right();
    }
    public static V3 Rotation4ExportPMD(this V3 Rotation)
    {
        return Rotation;
    }
}
namespace ViewArmAngle
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Handles to the host and its connectors, set at the start of each Run; the angle and
        /// cloning helpers read PMX from here, so they rely on Run having assigned it.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public PEPlugin.Pmd.IPEXPmd pex;
        public PEPlugin.Pmx.IPXPmx PMX;
        public PEPlugin.Pmd.IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public PEPlugin.View.IPEPMDViewConnector PMDView;

        public CSScriptClass()
            : base()
        {
            // 開始時 : false-選択モデルを渡さない / true-選択モデルを渡す
            // 終了時 : true-編集後の選択モデルを返す
            m_option = new PEPluginOption(false, true, "[BONE] 肩・腕の相対角度表示");
        }

        /// <summary>
        /// Run
        /// </summary>
        /// <param name="args">plugin run arguments</param>
        public override void Run(IPERunArgs args)
        {
            try
            {
                this.host = args.Host;
                this.builder = host.Builder;
                this.bd = host.Builder.SC;
                this.connect = host.Connector;

                // Takes the model's current state in its PMD, extended PMD and PMX forms; the
                // angle methods read only PMX.
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;

                string MSG = "各ボーンのZ軸角度は以下のとおりです。";
                // Index 0 selects the first LR prefix and index 1 the second, so the first five
                // lines are for one side and the last five for the other.
                MSG += Environment.NewLine + "左肩：" + GetShoulderAngle(0).ToString();
                MSG += Environment.NewLine + "左腕：肩→腕：" + GetArmAngle(0).ToString();
                MSG += Environment.NewLine + "左腕：Global：" + GetArmAngleG(0).ToString();
                MSG += Environment.NewLine + "左ひじ：腕→ひじ：" + GetElbowAngle(0).ToString();
                MSG += Environment.NewLine + "左ひじ：Global：" + GetElbowAngleG(0).ToString();

                MSG += Environment.NewLine + "右肩：" + GetShoulderAngle(1).ToString();
                MSG += Environment.NewLine + "右腕：肩→腕：" + GetArmAngle(1).ToString();
                MSG += Environment.NewLine + "右腕：Global：" + GetArmAngleG(1).ToString();
                MSG += Environment.NewLine + "右ひじ：腕→ひじ：" + GetElbowAngle(1).ToString();
                MSG += Environment.NewLine + "右ひじ：Global：" + GetElbowAngleG(1).ToString();
                MSG += Environment.NewLine;

                MessageBox.Show(MSG);

                

            }
            catch (Exception e)
            {
                // Any exception from the angle methods ends up here, including the "Bone Not
                // Found." error for a missing name, so the user sees one warning box instead of
                // the angle table.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Side prefixes, indexed by the type argument of the angle methods; a type other than 0 or
        /// 1 makes the indexing throw.
        /// </summary>
        private string[] LR = { "左", "右" };
        /// <summary>
        /// Sends the PMX object back to the host, then refreshes the editor's lists, the view's
        /// model and the view, in that order, so the display matches the model data.
        /// </summary>
        public void Update()
        {
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        /// <summary>
        /// Both vectors are normalized so that the dot product is the cosine. The cosine is clamped
        /// to [-1,1] so that rounding cannot push Acos out of range. Example: (1,0,0) and (1,1,0)
        /// give a dot product of 0.7071, which is 45 degrees.
        /// </summary>
        public double Angle(V3 Vector1, V3 Vector2)
        {
            Vector1.Normalize();
            Vector2.Normalize();
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, (double)(Vector2.X * Vector1.X + Vector2.Y * Vector1.Y + Vector2.Z * Vector1.Z)))) * 180.0 / Math.PI;
        }
        /// <summary>
        /// The dot product with the unit X axis is just the X of the normalized vector, so the
        /// result is the angle to +X in degrees; AngleY and AngleZ do the same for their axes.
        /// Unlike Angle, the value is not clamped before Acos.
        /// </summary>
        public double AngleX(V3 Vector)
        {
            Vector.Normalize();
            return Math.Acos(Vector3.UnitX.X * Vector.X + Vector3.UnitX.Y * Vector.Y + Vector3.UnitX.Z * Vector.Z) * 180.0 / Math.PI;
        }
        public double AngleY(V3 Vector)
        {
            Vector.Normalize();
            return Math.Acos(Vector3.UnitY.X * Vector.X + Vector3.UnitY.Y * Vector.Y + Vector3.UnitY.Z * Vector.Z) * 180.0 / Math.PI;
        }
        public double AngleZ(V3 Vector)
        {
            Vector.Normalize();
            return Math.Acos(Vector3.UnitZ.X * Vector.X + Vector3.UnitZ.Y * Vector.Y + Vector3.UnitZ.Z * Vector.Z) * 180.0 / Math.PI;
        }
        /// <summary>
        /// Linear search by exact name; with duplicate names, the first bone wins.
        /// </summary>
        public int GetBoneIndex(string Name, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == Name)
                {
                    return i;
                }
            }
            // e == 0 means "optional": it returns -1. Any other e makes the name required, and a
            // missing bone throws.
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(Name + " Bone Not Found.");
        }
        /// <summary>
        /// Gives the sign from the Z of Vector1 × Vector2: a Z of zero or more gives -1, a negative
        /// Z gives +1. Example: (1,0,0) × (0,1,0) = (0,0,1), so -1; with (0,-1,0) the Z is -1, so
        /// +1.
        /// </summary>
        public int AngleType(V3 Vector1, V3 Vector2)
        {
            V3 V = (V3)Vector3.Cross(Vector1, Vector2);
            V.Normalize();
            if (V.Z >= 0)
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Measures the direction from the shoulder bone to the arm bone against +X for type 0 and
        /// -X for type 1. Example for type 0: a shoulder at (0,10,0) and an arm at (1,9,0) give v2
        /// = (1,-1,0), an angle of 45, and a cross-product Z of -1, so +45. The mirrored type 1
        /// case with the arm at (-1,9,0) gives -45.
        /// </summary>
        public float GetShoulderAngle(int type = 0)
        {
            string SBNAME = LR[type] + "肩";
            string ARMBNAME = LR[type] + "腕";
            IPXBone SB = PMX.Bone[GetBoneIndex(SBNAME, 1)];
            IPXBone ARM = PMX.Bone[GetBoneIndex(ARMBNAME, 1)];
            if (type == 0)
            {
                V3 v1 = new V3(1, 0, 0);
                V3 v2 = ARM.Position - SB.Position;
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
            else
            {
                V3 v1 = new V3(-1, 0, 0);
                V3 v2 = ARM.Position - SB.Position;
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
        }

        /// <summary>
        /// Relative angle between the shoulder→arm and arm→elbow segments. Because both vectors
        /// come from the model, neither side needs a fixed reference axis.
        /// </summary>
        public float GetArmAngle(int type = 0)
        {
            string SBNAME = LR[type] + "肩";
            string ARMBNAME = LR[type] + "腕";
            string ELBOWBNAME = LR[type] + "ひじ";
            IPXBone SB = PMX.Bone[GetBoneIndex(SBNAME, 1)];
            IPXBone ARM = PMX.Bone[GetBoneIndex(ARMBNAME, 1)];
            IPXBone ELBOW = PMX.Bone[GetBoneIndex(ELBOWBNAME, 1)];
            V3 v1 = ARM.Position - SB.Position;
            V3 v2 = ELBOW.Position - ARM.Position;
            v1.Normalize(); v2.Normalize();

            if (type == 0)
            {
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
            else
            {
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
        }
        /// <summary>
        /// Global variant of the arm angle: the arm→elbow direction measured against the same
        /// side-dependent X reference that GetShoulderAngle uses.
        /// </summary>
        public float GetArmAngleG(int type = 0)
        {
            string SBNAME = LR[type] + "肩";
            string ARMBNAME = LR[type] + "腕";
            string ELBOWBNAME = LR[type] + "ひじ";
            IPXBone SB = PMX.Bone[GetBoneIndex(SBNAME, 1)];
            IPXBone ARM = PMX.Bone[GetBoneIndex(ARMBNAME, 1)];
            IPXBone ELBOW = PMX.Bone[GetBoneIndex(ELBOWBNAME, 1)];
            if (type == 0)
            {
                V3 v1 = new V3(1, 0, 0);
                V3 v2 = ELBOW.Position - ARM.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
            else
            {
                V3 v1 = new V3(-1, 0, 0);
                V3 v2 = ELBOW.Position - ARM.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
        }
        /// <summary>
        /// Relative bend between the arm→elbow and elbow→wrist segments. All four names, shoulder
        /// included, must exist, because every lookup passes e = 1.
        /// </summary>
        public float GetElbowAngle(int type = 0)
        {
            string SBNAME = LR[type] + "肩";
            string ARMBNAME = LR[type] + "腕";
            string ELBOWBNAME = LR[type] + "ひじ";
            string WRISTBNAME = LR[type] + "手首";
            IPXBone SB = PMX.Bone[GetBoneIndex(SBNAME, 1)];
            IPXBone ARM = PMX.Bone[GetBoneIndex(ARMBNAME, 1)];
            IPXBone ELBOW = PMX.Bone[GetBoneIndex(ELBOWBNAME, 1)];
            IPXBone WRIST = PMX.Bone[GetBoneIndex(WRISTBNAME, 1)];
            if (type == 0)
            {
                V3 v1 = ELBOW.Position - ARM.Position;
                V3 v2 = WRIST.Position - ELBOW.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
            else
            {
                V3 v1 = ELBOW.Position - ARM.Position;
                V3 v2 = WRIST.Position - ELBOW.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
        }
        /// <summary>
        /// Global elbow angle: the elbow→wrist direction measured against +X (type 0) or -X (type
        /// 1).
        /// </summary>
        public float GetElbowAngleG(int type = 0)
        {
            string SBNAME = LR[type] + "肩";
            string ARMBNAME = LR[type] + "腕";
            string ELBOWBNAME = LR[type] + "ひじ";
            string WRISTBNAME = LR[type] + "手首";
            IPXBone SB = PMX.Bone[GetBoneIndex(SBNAME, 1)];
            IPXBone ARM = PMX.Bone[GetBoneIndex(ARMBNAME, 1)];
            IPXBone ELBOW = PMX.Bone[GetBoneIndex(ELBOWBNAME, 1)];
            IPXBone WRIST = PMX.Bone[GetBoneIndex(WRISTBNAME, 1)];
            if (type == 0)
            {
                V3 v1 = new V3(1, 0, 0);
                V3 v2 = WRIST.Position - ELBOW.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
            else
            {
                V3 v1 = new V3(-1, 0, 0);
                V3 v2 = WRIST.Position - ELBOW.Position;
                v1.Normalize(); v2.Normalize();
                return (float)(Angle(v1, v2) * AngleType(v1, v2));
            }
        }
        /// <summary>
        /// Duplicates a material with its own copies of the vertices and appends it to the model.
        /// The clone's name and English name get "+" appended, and its face list is emptied and
        /// then rebuilt. The vertex clones must exist before the faces and morph offsets are built,
        /// because both look them up in CloneVertexs.
        /// </summary>
        public IPXMaterial CloneMaterial(IPXMaterial Material)
        {
            IPXMaterial M = (IPXMaterial)Material.Clone();
            M.Name += "+";
            M.NameE += "+";
            M.Faces.Clear();
            //VertexList
            List<IPXVertex> VLIST = GetVertexList(Material);
            //CLONE VERTEXLIST
            Dictionary<IPXVertex, IPXVertex> CloneVertexs = GetCloneVertexs(VLIST);
            //ADD CLONE VERTEXLIST
            for (int i = 0; i < VLIST.Count; i++)
            {
                // The clones are added to the model's vertex list in first-seen order from
                // GetVertexList.
                PMX.Vertex.Add(CloneVertexs[VLIST[i]]);
            }
            // Each new face keeps the original corner order but points at the cloned vertices.
            for (int i = 0; i < Material.Faces.Count; i++)
            {
                IPXFace FACE = builder.Pmx.Face();
                FACE.Vertex1 = CloneVertexs[Material.Faces[i].Vertex1];
                FACE.Vertex2 = CloneVertexs[Material.Faces[i].Vertex2];
                FACE.Vertex3 = CloneVertexs[Material.Faces[i].Vertex3];
                M.Faces.Add(FACE);
            }
            // Every vertex morph that moves an original vertex of this material gets a matching
            // offset for that vertex's clone, so the copy deforms the same way.
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                IPXMorph M1 = PMX.Morph[i];
                if (M1.IsVertex == true)
                {
                    // Count is read again on each pass, so the offsets appended here are visited
                    // too. Their vertices are clones that are not in VLIST, so they are skipped
                    // and the loop ends.
                    for (int j = 0; j < M1.Offsets.Count; j++)
                    {
                        var vert = (IPXVertexMorphOffset)M1.Offsets[j];
                        var morph = builder.Pmx.VertexMorphOffset();
                        if (GetVertexIndex(vert.Vertex, VLIST) >= 0)
                        {
                            morph.Offset = vert.Offset;
                            morph.Vertex = CloneVertexs[vert.Vertex];
                            M1.Offsets.Add(morph);
                        }
                    }
                }
            }
            // The material is added last, after its vertices and morph offsets are already in the
            // model.
            PMX.Material.Add(M);
            return M;
        }
        /// <summary>
        /// Collects the three corner vertices of every face.
        /// </summary>
        public List<IPXVertex> GetVertexList(IPXMaterial MAterial)
        {
            List<IPXVertex> VLIST = new List<IPXVertex>();
            for (int i = 0; i < MAterial.Faces.Count; i++)
            {
                VLIST.Add(MAterial.Faces[i].Vertex1);
                VLIST.Add(MAterial.Faces[i].Vertex2);
                VLIST.Add(MAterial.Faces[i].Vertex3);
            }
            // Distinct removes shared corners. Example: two triangles that share an edge give six
            // entries and four vertices.
            return VLIST.Distinct().ToList();
        }
        /// <summary>
        /// Maps each original vertex to a Clone() of it.
        /// </summary>
        public Dictionary<IPXVertex, IPXVertex> GetCloneVertexs(List<IPXVertex> VertexList)
        {
            Dictionary<IPXVertex, IPXVertex> CloneVertexs = new Dictionary<IPXVertex, IPXVertex>();
            for (int i = 0; i < VertexList.Count; i++)
            {
                IPXVertex Key = VertexList[i];
                IPXVertex Value = (IPXVertex)VertexList[i].Clone();
                // Dictionary.Add throws on a repeated key, so the list must not hold the same
                // vertex twice; the output of GetVertexList meets that rule.
                CloneVertexs.Add(Key, Value);
            }
            return CloneVertexs;
        }
        /// <summary>
        /// Same search pattern as GetBoneIndex, applied to morph names: the first match wins, and e
        /// chooses between returning -1 and throwing.
        /// </summary>
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(MorphName + "ボーンが存在しません。");
        }
        /// <summary>
        /// Position of Vertex in VLIST found with ==, or -1 if absent; CloneMaterial uses it only
        /// as a membership test.
        /// </summary>
        public int GetVertexIndex(IPXVertex Vertex, List<IPXVertex> VLIST)
        {
            for (int i = 0; i < VLIST.Count; i++)
            {
                if (VLIST[i] == Vertex)
                {
                    return i;
                }
            }
            return -1;
        }

    }
}
