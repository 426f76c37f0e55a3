/*
 * Adds generated geometry to a target PEXPmd. AddPlane builds a grid of vertices and triangles
 * itself, appends the vertices to Target.Vertex and adds the triangles to the chosen material. The
 * box, sphere, cylinder, torus and text methods have SlimDX Direct3D9 create a Mesh on the shared
 * static SDXDevice, convert it through an XModel to an MMD_Pmd and then back to a PEXPmd.
 * AddPrimitive then moves those vertices by pos, optionally binds them to one bone, and appends
 * them and their faces to the target. SDXDevice has to be set before any of the mesh-based calls.
 */
using PEPlugin.SDX;

using SlimDX;
using SlimDX.Direct3D9;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PEXPrimitiveBuilderクラス ちょっと変更してる
    /// </summary>
    class PEXPrimitiveBuilder : IPEXPrimitiveBuilder
    {
        /// <summary>
        /// （Read-Only）Pmdクラスのターゲット情報
        /// </summary>
        public PEXPmd Target { get; private set; }

        /// <summary>
        /// SlimDXデバイス
        /// </summary>
        public static Device SDXDevice { get; set; }

        /// <summary>
        /// pexによってPEXPrimitiveBuilderクラスのインスタンスを初期化します
        /// </summary>
        public PEXPrimitiveBuilder(PEXPmd pex)
        {
            // Target is fixed here; every Add method appends to this model and none removes
            // anything from it.
            this.Target = pex;
        }

        //------

        /// <summary>
        /// 板材を指定情報に基づいてターゲットのPmdのモデルとして追加します
        /// </summary>
        /// <param name="material">追加するMaterial</param>
        /// <param name="pos">位置</param>
        /// <param name="width">X方向関連の長さ</param>
        /// <param name="height">上記に直交する板部分の長さ</param>
        /// <param name="uc">X方向関連の分割数・0以上で指定</param>
        /// <param name="vc">上記に直交する方向の分割数・0以上で指定</param>
        /// <param name="dir">平面方向 0:XY平面 1:ZX平面 2:YZ平面</param>
        /// <param name="uv">UV値の反映を行うかどうか</param>
        /// <param name="bone">モデルのボーンの何番のボーンに影響を受けるかを指定</param>
        public void AddPlane(int material, IPEVector3 pos, float width, float height, int uc, int vc, int dir, bool uv, PEPlugin.Pmd.IPEXBone bone)
        {
            // us and vs count grid points per row and per column, one more than the cell counts;
            // for example, uc = 2 and vc = 1 give 3 x 2 = 6 points.
            int us = uc + 1;
            int vs = vc + 1;
            V3[] tmpPos = new V3[us * vs];

            int count = 0;
            for (int y = 0; y < vs; y++)
            {
                // Rows run from +height at y = 0 down to -height at y = vc, so height (and width
                // below) is a half-extent and the plane is 2*height tall.
                float posY = height - height * 2 * y / vc;
                for (int x = 0; x < us; x++)
                {
                    float posX = width - width * 2 * x / uc;
                    // X is negated, so columns run from -width at x = 0 to +width at x = uc; with
                    // width = 1 and uc = 2 the three points get X = -1, 0, 1.
                    tmpPos[count++] = new V3(-posX, posY, 0.0f);
                }
            }

            // 面を求める （２回回す必要まではない）
            int[] faces = new int[uc * vc * 2 * 3];

            count = 0;
            for (int y = 0; y < vc; y++)
            {
                for (int x = 0; x < uc; x++)
                {
                    // t is the top-left point of cell (x, y), and each cell becomes two triangles,
                    // (t, t+1, t+us) and (t+1, t+us+1, t+us); with us = 3, cell (0,0) gives 0,1,3
                    // and 1,4,3.
                    int t = us * y + x;
                    faces[count++] = t;
                    faces[count++] = t + 1;
                    faces[count++] = t + us;

                    faces[count++] = t + 1;
                    faces[count++] = t + us + 1;
                    faces[count++] = t + us;
                }
            }

            IPEXVertex[] vtx = new IPEXVertex[tmpPos.Length];

            // 頂点情報を求める
            for (int i = 0; i < tmpPos.Length; i++)
            {
                IPEXVertex pv = new PEXVertex();

                // The grid's (X, Y) is placed in the chosen plane. dir 0 keeps it as XY facing -Z,
                // dir 1 maps Y to Z on the ZX plane facing +Y, and dir 2 maps X to Z on the YZ
                // plane facing +X. Other values match no case.
                switch (dir)
                {
                    case 0:
                        pv.Position = new V3(tmpPos[i]);
                        pv.Normal = new V3(0.0f, 0.0f, -1.0f);
                        break;
                    case 1:
                        pv.Position = new V3(tmpPos[i].X, 0.0f, tmpPos[i].Y);
                        pv.Normal = new V3(0.0f, 1.0f, 0.0f);
                        break;
                    case 2:
                        pv.Position = new V3(0.0f, tmpPos[i].Y, tmpPos[i].X);
                        pv.Normal = new V3(1.0f, 0.0f, 0.0f);
                        break;
                }

                // The offset by pos comes after the plane mapping, so pos moves the finished plane
                // in model space rather than the 2D grid.
                V3 posw = (V3)(new V3((V3)pv.Position).ToVector3() + new V3((V3)pos).ToVector3());
                pv.Position = posw;

                // ボーンの指定
                if (bone != null)
                {
                    // With a bone, the vertex is bound fully to that one bone; with null, the bone
                    // fields are left as the new vertex has them.
                    pv.Bone1 = bone;
                    pv.Bone2 = null;
                    pv.Weight = 100;
                }

                // モデルに頂点情報を追加
                Target.Vertex.Add(pv);

                // vtx keeps the same objects in grid order, so the UV pass and the face indices
                // below act on vertices already added to the target.
                vtx[i] = pv;
            }

            count = 0;
            //テクスチャUVを求める（セットするだけならファイル出力前で良い）
            if (uv)
            {
                for (int y = 0; y < vs; y++)
                {
                    // V runs from 0 at the top row down to 1, and U runs from 0 on the left to 1
                    // on the right; with uc = 2 the U values are 0, 0.5, 1.
                    float posV = 1.0f * y / (vs - 1);
                    for (int x = 0; x < us; x++)
                    {
                        float posU = 1.0f * x / (us - 1);
                        vtx[count++].TextureUV = new V2(posU, posV);
                    }
                }
            }

            // 頂点インデックスの追加
            for (int i = 0; i < faces.Length; i += 3)
            {
                PEXFace pf = new PEXFace();

                // Faces refer to the vertex objects themselves, not to indices into Target.Vertex.
                pf.Vertex1 = vtx[faces[i]];
                pf.Vertex2 = vtx[faces[i + 1]];
                pf.Vertex3 = vtx[faces[i + 2]];

                // material must be a valid index into Target.Material.
                Target.Material[material].Faces.Add(pf);
            }
        }

        /// <summary>
        /// Meshの情報からPmd情報を作成
        /// </summary>
        /// <param name="mesh"></param>
        /// <returns></returns>
        private PmxEditor.MMD_Pmd MeshToPmd(Mesh mesh)
        {
            // The XModel is built on the static SDXDevice and disposed right after conversion;
            // only the converted MMD_Pmd is returned.
            SDXLib.XModel xm = new SDXLib.XModel(SDXDevice);
            xm.Create(mesh);
            PmxEditor.MMD_Pmd pmd = PmxEditor.PmxConvert.PmxToPmd(PmxEditor.DXPmxConvert.FromX(xm));
            xm.Dispose();

            return pmd;
        }

        /// <summary>
        /// MMDPmd情報からPXXmdへ追加する
        /// </summary>
        /// <param name="pmd"></param>
        /// <param name="material"></param>
        /// <param name="pos"></param>
        /// <param name="bone"></param>
        private void AddPrimitive(PmxEditor.MMD_Pmd pmd, int material, IPEVector3 pos, IPEXBone bone)
        {
            // MMDPmdをPEPmdへ
            PEXPmd pex = new PEXPmd(new PEPmd(PmxEditor.PmxConvert.PmdToPmx(pmd)));

            // 位置変更
            for (int i = 0; i < pex.Vertex.Count; i++)
            {
                // Position components are changed in place on the converted model's vertices,
                // which are then appended to Target as the same objects.
                IPEXVertex v = pex.Vertex[i];

                v.Position.X += pos.X;
                v.Position.Y += pos.Y;
                v.Position.Z += pos.Z;

                // ボーンの指定
                if (bone != null)
                {
                    // Same single-bone binding as in AddPlane; with a null bone, the converted
                    // weights are not touched.
                    v.Bone1 = bone;
                    v.Bone2 = null;
                    v.Weight = 100;
                }

                Target.Vertex.Add(v);
            }

            // Material[0]決め打ちでいいか（WorkAroundだが）
            for (int i = 0; i < pex.Material[0].Faces.Count; i++)
            {
                // Only faces of the converted model's first material are moved into
                // Target.Material[material]; faces in any further material are not added, though
                // every vertex was.
                Target.Material[material].Faces.Add(pex.Material[0].Faces[i]);
            }
        }

        /// <summary>
        /// 箱材を指定情報に基づいてターゲットのModelとして追加します
        /// </summary>
        /// <param name="material">追加するMaterial</param>
        /// <param name="pos">オフセット値</param>
        /// <param name="width">X方向の長さ</param>
        /// <param name="height">Y方向の長さ</param>
        /// <param name="depth">Z方向の長さ</param>
        /// <param name="bone"></param>
        public void AddBox(int material, IPEVector3 pos, float width, float height, float depth, PEPlugin.Pmd.IPEXBone bone)
        {
            // Meshで作成
            Mesh mesh = Mesh.CreateBox(SDXDevice, width, height, depth);

            // The mesh stays alive during conversion and is disposed only after AddPrimitive
            // returns.
            AddPrimitive(MeshToPmd(mesh), material, pos, bone);

            // Mesh消し
            mesh.Dispose();
        }

        /// <summary>
        /// 球材を指定情報に基づいてターゲットのModelとして追加します
        /// </summary>
        /// <param name="material">追加するMaterial</param>
        /// <param name="pos">オフセット値</param>
        /// <param name="r">半径</param>
        /// <param name="slices">経線の面数（普通に）</param>
        /// <param name="stacks">緯線の面数（面倒くさい分割数）</param>
        /// <param name="bone"></param>
        public void AddSphere(int material, IPEVector3 pos, float r, int slices, int stacks, PEPlugin.Pmd.IPEXBone bone)
        {
            // Meshで作成
            Mesh mesh = Mesh.CreateSphere(SDXDevice, r, slices, stacks);

            // Sphere, cylinder and torus follow the same order as AddBox: create the mesh, convert
            // it, append it, then dispose the mesh.
            AddPrimitive(MeshToPmd(mesh), material, pos, bone);

            // Mesh消し
            mesh.Dispose();
        }

        /// <summary>
        /// 円柱を指定情報に基づいてターゲットのModelとして追加します
        /// </summary>
        /// <param name="material">追加するMaterial</param>
        /// <param name="pos">オフセット値</param>
        /// <param name="r1">円の半径(小)</param>
        /// <param name="r2">円の半径(大)</param>
        /// <param name="length">長さ</param>
        /// <param name="slices">経線の面数（普通に）</param>
        /// <param name="stacks">緯線の面数（面倒くさい分割数）</param>
        /// <param name="bone"></param>
        public void AddCylinder(int material, IPEVector3 pos, float r1, float r2, float length, int slices, int stacks, PEPlugin.Pmd.IPEXBone bone)
        {
            // Meshで作成
            Mesh mesh = Mesh.CreateCylinder(SDXDevice, r1, r2, length, slices, stacks);

            AddPrimitive(MeshToPmd(mesh), material, pos, bone);

            // Mesh消し
            mesh.Dispose();
        }

        /// <summary>
        /// トーラス形を指定情報に基づいてターゲットのModelとして追加します
        /// </summary>
        /// <param name="material"></param>
        /// <param name="pos">オフセット値</param>
        /// <param name="r1">大円半径</param>
        /// <param name="r2">小円半径</param>
        /// <param name="sides">大円の分割数</param>
        /// <param name="rings">円環の分割数</param>
        /// <param name="bone"></param>
        public void AddTorus(int material, IPEVector3 pos, float r1, float r2, int sides, int rings, PEPlugin.Pmd.IPEXBone bone)
        {
            // Meshで作成
            Mesh mesh = Mesh.CreateTorus(SDXDevice, r1, r2, sides, rings);

            AddPrimitive(MeshToPmd(mesh), material, pos, bone);

            // Mesh消し
            mesh.Dispose();
        }

        /// <summary>
        /// 文字列形を指定情報に基づいてターゲットのModelとして追加します
        /// </summary>
        /// <param name="material"></param>
        /// <param name="pos"></param>
        /// <param name="font"></param>
        /// <param name="text"></param>
        /// <param name="d"></param>
        /// <param name="ex"></param>
        /// <param name="bone"></param>
        public void AddText(int material, IPEVector3 pos, System.Drawing.Font font, string text, float d, float ex, PEPlugin.Pmd.IPEXBone bone)
        {
            // Meshで作成
            Mesh mesh = Mesh.CreateText(SDXDevice, font, text, d, ex);
            PmxEditor.MMD_Pmd p = MeshToPmd(mesh);

            // 文字列生成に使用するフォントサイズに関する曖昧な根拠により位置調整
            float scale = font.Size / 9;

            // 座標の補正
            Matrix m = Matrix.Scaling(scale, scale, 1.0f);
            // The text mesh is scaled by font.Size / 9 in X and Y only, leaving the extrusion
            // depth in Z unchanged; an 18-point font gives scale 2, so a vertex at (0.5, 1, 0.2)
            // becomes (1, 2, 0.2).
            for (int i = 0; i < p.VertexList.Count; i++)
            {
                Vector3 pp = Vector3.TransformCoordinate(p.VertexList[i].Position, m);
                p.VertexList[i].Position = pp;
            }

            // The scaled model then goes through the same offset, bone and append steps as the
            // other primitives.
            AddPrimitive(p, material, pos, bone);

            // Mesh消し
            mesh.Dispose();
        }
    }
}
