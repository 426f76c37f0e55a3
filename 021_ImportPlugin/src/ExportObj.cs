/*
 * Writes a PMX model out as a Wavefront OBJ file plus an MTL material file beside it, both encoded
 * as Shift_JIS. Export saves the material file first through SaveMaterialFile and stops with a
 * warning if that fails. It then writes every vertex's position, UV and normal in model order,
 * followed by each material's faces. Materials are named m0, m1 and so on in both files, so the
 * usemtl names in the OBJ match the newmtl names in the MTL because both loops walk pmx.Material
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmx;
using System.IO;
using System.Globalization;

namespace ImportPlugin
{
    public class ExportObj : IPEExportPlugin
    {
        public string Ext
        {
            get { return ".obj"; }
        }

        public string Caption
        {
            get { return "Alias Wavefront OBJ File"; }
        }

        //メッシュ情報作成処理
        public void Export(IPXPmx pmx, string path, IPERunArgs args)
        {
            // A model with no materials or no vertices produces no files at all; the user sees a
            // warning and the method returns before anything is written.
            if (pmx.Material.Count <= 0 || pmx.Vertex.Count <= 0)
            {
                System.Windows.Forms.MessageBox.Show("頂点または材質がありません.終了します.", 
                    "エラー", System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // The MTL is written first so its file name is known for the mtllib line, and any
            // exception while saving becomes a null result so both failure paths share one
            // warning.
            string matFileName = null;
            try
            {
                matFileName = SaveMaterialFile(pmx, path);
            }
            catch
            {
                matFileName = null;
            }
            if(matFileName == null)
            {
                System.Windows.Forms.MessageBox.Show("材質ファイルの保存に失敗しました.", 
                    "エラー", System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            StringBuilder texts = new StringBuilder();
            texts.AppendLine("# " + pmx.ModelInfo.ModelName);
            texts.AppendLine("");
            // Only the bare file name is written, so an OBJ reader looks for the MTL in the OBJ's
            // own folder, which is where SaveMaterialFile puts it.
            texts.AppendLine("mtllib " + matFileName);
            texts.AppendLine("");

            // Maps each vertex object to its zero-based position in pmx.Vertex, so faces, which
            // hold vertex objects rather than numbers, can be turned back into indices.
            Dictionary<IPXVertex, int> vxTable = new Dictionary<IPXVertex, int>(pmx.Vertex.Count);
            for (int i = 0; i < pmx.Vertex.Count; i++)
            {
                IPXVertex vx = pmx.Vertex[i];
                // Values are written with the invariant culture so every locale uses a period
                // as the decimal separator.
                texts.AppendLine("v " + vx.Position.X.ToString(CultureInfo.InvariantCulture) +
                    " " + vx.Position.Y.ToString(CultureInfo.InvariantCulture) + " " + vx.Position.Z.ToString(CultureInfo.InvariantCulture));
                vxTable.Add(vx, i);
            }
            texts.AppendLine("");
            // The vt and vn blocks repeat the vertex order of the v block, so the i-th position,
            // UV and normal all share OBJ index i+1; this is why each face corner can use one
            // number three times.
            for (int i = 0; i < pmx.Vertex.Count; i++)
            {
                IPXVertex vx = pmx.Vertex[i];
                texts.AppendLine("vt " + vx.UV.X.ToString(CultureInfo.InvariantCulture) + " " + vx.UV.Y.ToString(CultureInfo.InvariantCulture));
            }
            texts.AppendLine("");
            for (int i = 0; i < pmx.Vertex.Count; i++)
            {
                IPXVertex vx = pmx.Vertex[i];
                texts.AppendLine("vn " + vx.Normal.X.ToString(CultureInfo.InvariantCulture) +
                    " " + vx.Normal.Y.ToString(CultureInfo.InvariantCulture) + " " + vx.Normal.Z.ToString(CultureInfo.InvariantCulture));
            }
            texts.AppendLine("");
            texts.AppendLine("g obj1");

            // Faces are grouped by material, and material i is selected as m followed by i, the
            // same name SaveMaterialFile gave it.
            for (int i = 0; i < pmx.Material.Count; i++)
            {
                //面
                texts.AppendLine("usemtl m" + i.ToString());
                IPXMaterial mat = pmx.Material[i];
                for (int j = 0; j < mat.Faces.Count; j++)
                {
                    IPXFace face = mat.Faces[j];
                    int i1 = 0, i2 = 0, i3 = 0;
                    if (vxTable.ContainsKey(face.Vertex1))
                    {
                        // OBJ indices start at 1, so the vertex at table position 0 is written as
                        // 1.
                        i1 = vxTable[face.Vertex1] + 1;
                    }
                    if (vxTable.ContainsKey(face.Vertex2))
                    {
                        i2 = vxTable[face.Vertex2] + 1;
                    }
                    if (vxTable.ContainsKey(face.Vertex3))
                    {
                        i3 = vxTable[face.Vertex3] + 1;
                    }
                    string s1 = i1.ToString(), s2 = i2.ToString(), s3 = i3.ToString();
                    // A face on vertices 0, 4 and 9 is written as f 1/1/1 5/5/5 10/10/10, with
                    // each corner naming the same position, UV and normal index.
                    texts.AppendLine("f " + s1 + "/" + s1 + "/" + s1 + 
                        " " + s2 + "/" + s2 + "/" + s2 + 
                        " " + s3 + "/" + s3 + "/" + s3);
                }
            }

            File.WriteAllText(path, texts.ToString(), Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// Builds the MTL next to the OBJ path, so out\model.obj gives out\model.mtl, and returns
        /// only model.mtl for the mtllib line; it returns null when the model has no materials.
        /// </summary>
        private string SaveMaterialFile(IPXPmx pmx, string path)
        {
            if (pmx.Material.Count <= 0)
            {
                return null;
            }
            string newPath = Path.ChangeExtension(path, ".mtl");
            StringBuilder texts = new StringBuilder();
            for (int i = 0; i < pmx.Material.Count; i++)
            {
                texts.AppendLine("newmtl m" + i.ToString());
                IPXMaterial mat = pmx.Material[i];
                // map_Kd is written only for materials that have a texture path, and that path is
                // written exactly as it is stored in the model.
                if(!string.IsNullOrEmpty(mat.Tex))
                {
                    texts.AppendLine("map_Kd " + mat.Tex);
                }
                texts.AppendLine("Ka " + mat.Ambient.R.ToString(CultureInfo.InvariantCulture) + 
                    " " + mat.Ambient.G.ToString(CultureInfo.InvariantCulture) + " " + mat.Ambient.B.ToString(CultureInfo.InvariantCulture));
                texts.AppendLine("Kd " + mat.Diffuse.R.ToString(CultureInfo.InvariantCulture) + 
                    " " + mat.Diffuse.G.ToString(CultureInfo.InvariantCulture) + " " + mat.Diffuse.B.ToString(CultureInfo.InvariantCulture));
                texts.AppendLine("Ks " + mat.Specular.R.ToString(CultureInfo.InvariantCulture) + 
                    " " + mat.Specular.G.ToString(CultureInfo.InvariantCulture) + " " + mat.Specular.B.ToString(CultureInfo.InvariantCulture));
                // Ns carries the material's Power and d carries the diffuse alpha, the same
                // mapping that ImportObj's LoadMaterialFile reads back.
                texts.AppendLine("Ns " + mat.Power.ToString(CultureInfo.InvariantCulture));
                texts.AppendLine("d " + mat.Diffuse.A.ToString(CultureInfo.InvariantCulture));
                texts.AppendLine("");
            }
            File.WriteAllText(newPath, texts.ToString(), Encoding.GetEncoding("shift_jis"));
            return Path.GetFileName(newPath);
        }
    }
}
