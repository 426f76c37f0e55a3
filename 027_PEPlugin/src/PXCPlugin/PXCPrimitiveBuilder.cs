/*
 * Adds ready-made geometry to a model and attaches it to one of the model's materials. AddPlane
 * builds its grid locally. The other Add methods ask the host for a serialized model of the shape,
 * load it into a PXCPmx, and pass it to AddPrimitive. AddPrimitive offsets the vertices by pos,
 * optionally gives them full weight on one bone, appends them to the target model, and copies the
 * faces of the shape's first material into the chosen material.
 */
using System.IO;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;

using PXCPlugin.Pmx;
using PmxLib;

using System.Drawing;

namespace PXCPlugin
{
    /// <summary>
    /// PXプリミティブ頂点操作
    /// IPXPmx非搭載だが内容が同一のPXPmxへ処理を行います
    /// 使用方法は別クラスのIPXVertex扱いと同じです
    /// </summary>
    internal sealed class PXCPrimitiveBuilder : IPXCPrimitiveBuilder
    {
        /// <summary>
        /// Channel used to request shape data from the host.
        /// </summary>
        public IPXCPluginConnector Connector { get; private set; }

        public PXCPrimitiveBuilder(IPXCPluginConnector c)
        {
            Connector = c;
        }

        /// <summary>
        /// 平面を作成して追加
        /// </summary>
        /// <param name="pmx">対象モデル</param>
        /// <param name="material">材料位置</param>
        /// <param name="pos">座標</param>
        /// <param name="width">幅(width / 2) <=> (-width / 2)</param>
        /// <param name="height">高さ(height / 2) <=> (-height / 2)</param>
        /// <param name="uc">幅横分割</param>
        /// <param name="vc">高さ分割</param>
        /// <param name="dir">方向(0:xy平面, 1:xz平面, 2:zy平面)</param>
        /// <param name="uv">UVを与える</param>
        /// <param name="bone">鞄付きボーン</param>
        public void AddPlane(IPXPmx pmx,
            int material,
            V3 pos,
            float width, float height, int uc, int vc, int dir,
            bool uv,
            IPXBone bone)
        {
            // Vertex columns and rows; e.g. uc=2, vc=1 gives 3 by 2 = 6 vertices and 2*1*2 = 4
            // triangles.
            int uvcount = (uc + 1);
            int uhcount = (vc + 1);

            // 必要頂点数
            V3[] vertices = new V3[uvcount * uhcount];
            {
                int count = 0;
                for (int j = 0; j < uhcount; j++)
                {
                    // Rows run from +height down to -height; e.g. height=1, vc=2 gives y = 1, 0,
                    // -1, so the full extent is twice height.
                    float y = height - height * 2 * j / vc;
                    for (int i = 0; i < uvcount; i++)
                    {
                        float x = width - width * 2 * i / uc;
                        // X is negated so columns run from -width to +width as i increases.
                        vertices[count++] = new V3(-x, y, 0);
                    }
                }
            }

            int[] faceIndices;
            {
                // Each grid cell is split into two triangles of three indices.
                faceIndices = new int[uc * vc * 2 * 3];
                //面状態
                int count = 0;
                for (int j = 0; j < vc; j++)
                {
                    for (int i = 0; i < uc; i++)
                    {
                        // v is the cell's top-left vertex; e.g. uvcount=3 and cell (0,0) give
                        // triangles 0,1,3 and 1,4,3.
                        int v = uvcount * j + i;
                        faceIndices[count++] = v;
                        faceIndices[count++] = v + 1;
                        faceIndices[count++] = v + uvcount;
                        faceIndices[count++] = v + 1;
                        faceIndices[count++] = v + uvcount + 1;
                        faceIndices[count++] = v + uvcount;
                    }
                }

            }

            IPXVertex[] pmxVertices = new IPXVertex[vertices.Length];

            //頂点作成
            for (int i = 0; i < vertices.Length; i++)
            {
                IPXVertex v = new PXCVertex();
                // dir 0 keeps the XY grid with normal -Z; 1 lays it in XZ (grid Y becomes Z) with
                // normal +Y; 2 puts it in ZY (grid X becomes Z) with normal +X.
                switch (dir)
                {
                    case 0:
                        //法線向き、UVの上下反転で完成形と同じになる
                        v.Position = new V3(vertices[i]);
                        v.Normal = new V3(0, 0, -1);
                        break;

                    case 1:
                        v.Position = new V3(vertices[i].X, 0, vertices[i].Y);
                        v.Normal = new V3(0, 1, 0);
                        break;
                    case 2:
                        v.Position = new V3(0, vertices[i].Y, vertices[i].X);
                        v.Normal = new V3(1, 0, 0);
                        break;
                }
                // The offset is added after orientation, so pos is the center of the plane in
                // model space.
                V3 p = new V3(v.Position).ToVector3() + new V3(pos).ToVector3();
                v.Position = p;

                //ウェイト
                if (bone != null)
                {
                    v.Bone1 = bone;
                    v.Weight1 = 1.0f;
                }

                // Vertices are stored in grid order so the face indices and the UV loop below
                // resolve to the right objects.
                pmx.Vertex.Add(v);
                pmxVertices[i] = v;
            }

            //UV生成
            if (uv)
            {
                int count = 0;
                for (int j = 0; j < uhcount; j++)
                {
                    // UVs span 0 to 1; e.g. uhcount=3 gives V = 0, 0.5, 1 from the top row down.
                    float fj = (1.0f * j / (uhcount - 1));
                    for (int i = 0; i < uvcount; i++)
                    {
                        float fi = (1.0f * i / (uvcount - 1));
                        pmxVertices[count++].UV = new V2(fi, fj);
                    }
                }
            }

            // Faces refer to the vertex objects themselves and go to the given material index,
            // which must already exist.
            for (int i = 0; i < faceIndices.Length; i += 3)
            {
                IPXFace f = new PXCFace();
                f.Vertex1 = pmxVertices[faceIndices[i]];
                f.Vertex2 = pmxVertices[faceIndices[i + 1]];
                f.Vertex3 = pmxVertices[faceIndices[i + 2]];
                pmx.Material[material].Faces.Add(f);
            }
                
        }

        /// <summary>
        /// プリミティブ登録
        /// </summary>
        /// <param name="pmx">登録先モデル</param>
        /// <param name="primitive">プリミティブモデル</param>
        /// <param name="pos">座標加算</param>
        /// <param name="bone">鞄ボーン</param>
        private void AddPrimitive(IPXPmx pmx, PXCPmx primitive, int material, V3 pos, IPXBone bone)
        {
            // 違うクラスだと参照できないので汎用クラスで
            IPXPmx p = new PXCPmx(primitive);

            //頂点追加 座標加算
            foreach (IPXVertex v in p.Vertex)
            {
                // Positions are shifted in place on the copy, and those same vertex objects are
                // then added to the target model.
                v.Position.X += pos.X;
                v.Position.Y += pos.Y;
                v.Position.Z += pos.Z;
                if (bone != null)
                {
                    v.Bone1 = bone;
                    v.Weight1 = 1.0f;
                }

                pmx.Vertex.Add(v);
            }

            //面追加
            for (int i = 0; i < p.Material[0].Faces.Count; i++)
            {
                // Only the first material's faces are copied; any other materials in the shape are
                // ignored.
                pmx.Material[material].Faces.Add(p.Material[0].Faces[i]);
            }
        }

        private PXCPmx CreateBox(float width, float height, float depth)
        {
            // The host builds the box and returns it as model bytes, which FromStream loads; the
            // stream is disposed right after.
            byte[] buf = (byte[])Connector.Connect(
                (int)port.CL_PXCMDARG.PROT_CreateBox,
                new object[] { width, height, depth });

            PXCPmx p = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                ((IPXPmx)p).FromStream(ms);
            }
            return p;
        }

        private PXCPmx CreateSphere(float r, int slices, int stack)
        {
            // Same flow as CreateBox: the host builds the sphere and the bytes are loaded into a
            // new PXCPmx.
            byte[] buf = (byte[])Connector.Connect(
                (int)port.CL_PXCMDARG.PROT_CreateSphere,
                new object[] { r, slices, stack });

            PXCPmx p = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                ((IPXPmx)p).FromStream(ms);
            }
            return p;
        }

        private PXCPmx CreateCylinder(float r1, float r2, float length, int slices, int stacks)
        {

            // Both radii, the length, slices and stacks are sent to the host in this order.
            byte[] buf = (byte[])Connector.Connect(
                (int)port.CL_PXCMDARG.PROT_CreateCylinder,
                new object[] { r1, r2, length, slices, stacks });

            PXCPmx p = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                ((IPXPmx)p).FromStream(ms);
            }
            return p;
        }

        private PXCPmx CreateTorus(float r1, float r2, int sides, int rings)
        {

            // Both radii, sides and rings are sent to the host in this order.
            byte[] buf = (byte[])Connector.Connect(
                (int)port.CL_PXCMDARG.PROT_CreateTorus,
                new object[] { r1, r2, sides, rings });

            PXCPmx p = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                ((IPXPmx)p).FromStream(ms);
            }
            return p;
        }

        private PXCPmx CreateText(Font font, string text,
            float d, float ex)
        {
            // The font object is sent to the host along with the text and the two floats.
            byte[] buf = (byte[])Connector.Connect(
                (int)port.CL_PXCMDARG.PROT_CreateText,
                new object[] { font, text, d, ex });

            PXCPmx p = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                ((IPXPmx)p).FromStream(ms);
            }
            return p;
        }

        /// <summary>
        /// 箱を作成して追加
        /// </summary>
        /// <param name="pmx">対象モデル</param>
        /// <param name="pos">座標</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="depth"></param>
        /// <param name="bone"></param>
        public void AddBox(IPXPmx pmx,
            int material,
            V3 pos,
            float width, float height, float depth,
            IPXBone bone)
        {
            // Gets the shape from the host first, then merges it into the model at pos.
            AddPrimitive(pmx, CreateBox(width, height, depth), material, pos, bone);
        }

        /// <summary>
        /// 球を作成して追加
        /// </summary>
        /// <param name="pmx">対象モデル</param>
        /// <param name="pos">座標</param>
        /// <param name="r">半径</param>
        /// <param name="slices">弧分割</param>
        /// <param name="stacks">帯分割</param>
        /// <param name="bone">鞄付きボーン</param>
        public void AddSphere(IPXPmx pmx,
            int material,
            V3 pos,
            float r, int slices, int stacks,
            IPXBone bone)
        {
            AddPrimitive(pmx, CreateSphere(r, slices, stacks), material, pos, bone);
        }

        /// <summary>
        /// 円柱を作成して追加
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="pos"></param>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <param name="length"></param>
        /// <param name="slices"></param>
        /// <param name="stacks"></param>
        /// <param name="bone"></param>
        public void AddCylinder(IPXPmx pmx,
            int material,
            V3 pos,
            float r1, float r2, float length, int slices, int stacks,
            IPXBone bone)
        {
            AddPrimitive(pmx, CreateCylinder(r1, r2, length, slices, stacks), material, pos, bone);
        }

        /// <summary>
        /// ドーナツを作成して追加
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="pos"></param>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <param name="sides"></param>
        /// <param name="rings"></param>
        /// <param name="bone"></param>
        public void AddTorus(IPXPmx pmx,
            int material,
            V3 pos,
            float r1, float r2, int sides, int rings,
            IPXBone bone)
        {
            AddPrimitive(pmx, CreateTorus(r1, r2, sides, rings), material, pos, bone);
        }

        /// <summary>
        /// テキストを作成して追加
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="pos"></param>
        /// <param name="font">フォント指定 サイズは大きめで</param>
        /// <param name="text"></param>
        /// <param name="d"></param>
        /// <param name="ex"></param>
        /// <param name="bone"></param>
        public void AddText(IPXPmx pmx,
            int material,
            V3 pos,
            Font font, string text, float d, float ex,
            IPXBone bone)
        {
            AddPrimitive(pmx, CreateText(font, text, d, ex), material, pos, bone);
        }
    }
}
