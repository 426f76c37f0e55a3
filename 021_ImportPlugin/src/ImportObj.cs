/*
 * Reads a Wavefront OBJ file and its MTL file into a new PMX model, decoding both as Shift_JIS.
 * Import walks the OBJ line by line and collects positions, UVs and normals into lists. When it
 * meets mtllib, it loads the materials through LoadMaterialFile, and it adds faces to whichever
 * material the last matching usemtl selected. getFaceVertex splits each face corner into
 * zero-based indices, and the getVertex closure turns them into model vertices, creating one
 * vertex per distinct index triple. Any exception ends parsing, and the model is returned as far
 * as it was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using System.IO;
using System.Globalization;
    
namespace ImportPlugin
{
    public class ImportObj : IPEImportPlugin
    {
        public string Ext
        {
            get { return ".obj"; }
        }

        public string Caption
        {
            get { return "Alias Wavefront OBJ File"; }
        }

        public IPXPmx Import(string path, IPERunArgs args)
        {
            IPXPmx pmx = null;

            // The whole parse sits in one try block, so a failure on any line ends the import at
            // that point instead of skipping just that line; pmx stays null only if creating the
            // model itself throws.
            try
            {
                pmx = PEStaticBuilder.Pmx.Pmx();
                pmx.Clear();

                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));

                // Stays null until an mtllib line names an existing file, and while it is null
                // every usemtl and f line is ignored; because vertices are only created from
                // faces, an OBJ without a readable MTL yields an empty model.
                Dictionary<string, IPXMaterial> materialDic = null;
                // Set by usemtl; faces read before the first usemtl that matches a loaded material
                // are dropped.
                IPXMaterial currentMaterial = null;

                // Raw OBJ attributes in file order, indexed from zero; model vertices are built
                // from them only when a face refers to them, so unreferenced positions never reach
                // the model.
                List<V3> posList = new List<V3>();
                List<V3> normalList = new List<V3>();
                List<V2> uvList = new List<V2>();
                // Keys are position_normal_uv index strings, so two corners with the same triple
                // share one model vertex, while the same position with a different UV or normal
                // becomes a separate vertex.
                Dictionary<string, int> vxTable = new Dictionary<string, int>();

                // Returns the model index for a position, normal and UV index triple, creating the
                // vertex on first use. For example, corner 3/5/7 arrives here as (2, 6, 4) and
                // gets key 2_6_4, and any later corner with the same triple reuses that vertex.
                Func<int, int, int, int> getVertex = (v, vn, vt) => 
                {
                    string key = v.ToString() + "_" + vn.ToString() + "_" + vt.ToString();
                    int ret = -1;
                    if (vxTable.ContainsKey(key))
                    {
                        ret = vxTable[key];
                    }
                    else
                    {
                        IPXVertex vertex = PEStaticBuilder.Pmx.Vertex();
                        // An index outside its list, including the -1 for a missing field, leaves
                        // that attribute at the new vertex's default; lists are read as they stand
                        // when the face is parsed, so a v line that appears after the face using
                        // it is not picked up, and the cached vertex keeps the default.
                        if (0 <= v && v < posList.Count)
                        {
                            vertex.Position = posList[v];
                        }
                        if (0 <= vn && vn < normalList.Count)
                        {
                            vertex.Normal = normalList[vn];
                        }
                        if (0 <= vt && vt < uvList.Count)
                        {
                            vertex.UV = uvList[vt];
                        }
                        pmx.Vertex.Add(vertex);
                        ret = pmx.Vertex.Count - 1;

                        vxTable[key] = ret;
                    }
                    return ret;
                };

                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }
                    line = line.Trim();
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }
                    // Trim only strips whitespace at the ends; inside the line, tokens are split
                    // on spaces alone.
                    string[] values = line.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length < 1)
                    {
                        continue;
                    }
                    string lineHeader = values[0].Trim();
                    // A number that fails TryParse leaves its value at 0, so a malformed
                    // coordinate becomes 0 rather than dropping the line.
                    float v1 = 0, v2 = 0 , v3 = 0;

                    if (lineHeader == "mtllib")
                    {
                        if (values.Length >= 2)
                        {
                            // Only the first token after mtllib is used, joined to the OBJ's
                            // folder with a backslash; a later mtllib replaces the whole
                            // dictionary, and one naming a missing file sets it back to null.
                            string matPath = Path.GetDirectoryName(path) + "\\" + values[1];
                            materialDic = LoadMaterialFile(matPath);
                        }
                    }
                    else if(lineHeader == "v")
                    {
                        // Needs x, y and z, and any further value is ignored; a shorter v line
                        // adds no entry, so every later position index shifts down by one.
                        if (values.Length >= 4)
                        {
                            // Numbers are parsed with the invariant culture, so "0.5" reads the
                            // same on every locale.
                            float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                            float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                            float.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out v3);
                            posList.Add(new V3(v1, v2, v3));
                        }
                    }
                    else if(lineHeader == "vt")
                    {
                        // Only u and v are read; a third texture coordinate on the line is
                        // ignored.
                        if (values.Length >= 3)
                        {
                            float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                            float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                            uvList.Add(new V2(v1, v2));
                        }
                    }
                    else if (lineHeader == "vn")
                    {
                        if (values.Length >= 4)
                        {
                            float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                            float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                            float.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out v3);
                            normalList.Add(new V3(v1, v2, v3));
                        }
                    }
                    else if (lineHeader == "f")
                    {
                        if (materialDic != null && currentMaterial != null)
                        {
                            // The local names follow getFaceVertex's out order: vt receives the
                            // position index, vtex the normal index and vnt the UV index, which
                            // lines up with getVertex's (v, vn, vt) parameters.
                            int i1, i2, i3, i4;
                            int vt, vtex, vnt;
                            // values still includes the f token, so a length of 4 means three
                            // corners and 5 means four; faces with more than four corners are
                            // skipped.
                            if (values.Length == 4)
                            {
                                //三角
                                getFaceVertex(values[1], out vt, out vtex, out vnt);
                                i1 = getVertex(vt, vtex, vnt);
                                if (i1 >= 0)
                                {
                                    getFaceVertex(values[2], out vt, out vtex, out vnt);
                                    i2 = getVertex(vt, vtex, vnt);
                                    if (i2 >= 0)
                                    {
                                        getFaceVertex(values[3], out vt, out vtex, out vnt);
                                        i3 = getVertex(vt, vtex, vnt);
                                        if (i3 >= 0)
                                        {
                                            IPXFace face = PEStaticBuilder.Pmx.Face();
                                            face.Vertex1 = pmx.Vertex[i1];
                                            face.Vertex2 = pmx.Vertex[i2];
                                            face.Vertex3 = pmx.Vertex[i3];
                                            currentMaterial.Faces.Add(face);
                                        }
                                    }
                                }
                            }
                            else if (values.Length == 5)
                            {
                                //四角
                                getFaceVertex(values[1], out vt, out vtex, out vnt);
                                i1 = getVertex(vt, vtex, vnt);
                                if (i1 >= 0)
                                {
                                    getFaceVertex(values[2], out vt, out vtex, out vnt);
                                    i2 = getVertex(vt, vtex, vnt);
                                    if (i2 >= 0)
                                    {
                                        getFaceVertex(values[3], out vt, out vtex, out vnt);
                                        i3 = getVertex(vt, vtex, vnt);
                                        if (i3 >= 0)
                                        {
                                            getFaceVertex(values[4], out vt, out vtex, out vnt);
                                            i4 = getVertex(vt, vtex, vnt);
                                            if (i4 >= 0)
                                            {
                                                // A quad with corners 1 2 3 4 becomes triangles (1,
                                                // 2, 3) and (3, 4, 1), both following the file's
                                                // corner order, so the winding is kept.
                                                IPXFace face = PEStaticBuilder.Pmx.Face();
                                                face.Vertex1 = pmx.Vertex[i1];
                                                face.Vertex2 = pmx.Vertex[i2];
                                                face.Vertex3 = pmx.Vertex[i3];
                                                currentMaterial.Faces.Add(face);
                                                IPXFace face2 = PEStaticBuilder.Pmx.Face();
                                                face2.Vertex1 = pmx.Vertex[i3];
                                                face2.Vertex2 = pmx.Vertex[i4];
                                                face2.Vertex3 = pmx.Vertex[i1];
                                                currentMaterial.Faces.Add(face2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (lineHeader == "usemtl")
                    {
                        // A usemtl name missing from the dictionary changes nothing, so the faces
                        // that follow keep going to the previously selected material; materials
                        // enter pmx.Material in the order they are first used, and MTL materials
                        // never named here are not added.
                        if (materialDic != null && values.Length >= 2)
                        {
                            string matName = values[1].Trim();
                            if (materialDic.ContainsKey(matName))
                            {
                                currentMaterial = materialDic[matName];
                                // The material is added to the model on its first usemtl only;
                                // reselecting the same name reuses the object already added.
                                if (!pmx.Material.Contains(currentMaterial))
                                {
                                    pmx.Material.Add(currentMaterial);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                //例外は無視
            }
            return pmx;
        }

        /// <summary>
        /// Splits one face corner such as 3/5/7 into zero-based indices, where the text order is
        /// v/vt/vn but the out order is v, vn, vt. For example, 4//2 gives v 3, vt -1 and vn 1, and
        /// a relative index such as -1 becomes -2, which falls outside every list.
        /// </summary>
        private void getFaceVertex(string str, out int v, out int vn, out int vt)
        {
            // These -1 defaults survive only for fields the corner lacks; a field that is present
            // but cannot be parsed is set to 0 by TryParse and then becomes -1 through the
            // subtraction.
            v = -1;
            vn = -1;
            vt = -1;
            string[] values = str.Split(new Char[] { '/' });
            if (values.Length >= 1)
            {
                int.TryParse(values[0], out v);
                v = v - 1;
            }
            if (values.Length >= 2)
            {
                int.TryParse(values[1], out vt);
                vt = vt - 1;
            }
            if (values.Length >= 3)
            {
                int.TryParse(values[2], out vn);
                vn = vn - 1;
            }
        }

        /// <summary>
        /// Parses an MTL file into new materials keyed by their newmtl name and returns null if the
        /// file does not exist. Each property line applies to the material opened by the most
        /// recent newmtl, and lines before the first newmtl are skipped.
        /// </summary>
        private Dictionary<string, IPXMaterial> LoadMaterialFile(string path)
        {
            if(!File.Exists(path))
            {
                return null;
            }
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
            Dictionary<string, IPXMaterial> dic = new Dictionary<string, IPXMaterial>();
            IPXMaterial currentMat = null;

            //Ka        = Ambient
            //Kd        = Diffuse
            //Ks        = Specular
            //Ns        = Power

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                line = line.Trim();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                string[] values = line.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Length < 1)
                {
                    continue;
                }
                string lineHeader = values[0].Trim();
                if (lineHeader == "newmtl")
                {
                    if (values.Length < 2)
                    {
                        continue;
                    }
                    string matName = values[1].Trim();
                    // A repeated name is not created again, so the first definition keeps its
                    // entry; currentMat still points at the material opened before it, so the
                    // repeated block's lines update that material.
                    if (dic.ContainsKey(matName))
                    {
                        continue;
                    }
                    currentMat = PEStaticBuilder.Pmx.Material();
                    currentMat.Name = matName;
                    dic.Add(matName, currentMat);
                }

                if (currentMat == null)
                {
                    continue;
                }

                float v1 = 0, v2 = 0, v3 = 0, v4 = 1;

                if (lineHeader == "map_Kd")
                {
                    if (values.Length >= 2)
                    {
                        // The texture path is stored as written and ends at the first space.
                        currentMat.Tex = values[1];
                    }
                }
                else if (lineHeader == "Ka")
                {
                    if (values.Length >= 4)
                    {
                        float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                        float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                        float.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out v3);
                        currentMat.Ambient = new V3(v1, v2, v3);
                    }
                }
                else if (lineHeader == "Kd")
                {
                    if (values.Length >= 4)
                    {
                        float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                        float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                        float.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out v3);
                        // Kd keeps whatever alpha the material already has, so d may come before
                        // or after Kd; for example, d 0.5 followed by Kd 0.8 0.8 0.8 leaves the
                        // alpha at 0.5.
                        v4 = currentMat.Diffuse.A;
                        currentMat.Diffuse = new V4(v1, v2, v3, v4);
                    }
                }
                else if (lineHeader == "Ks")
                {
                    if (values.Length >= 4)
                    {
                        float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                        float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v2);
                        float.TryParse(values[3], NumberStyles.Float, CultureInfo.InvariantCulture, out v3);
                        currentMat.Specular = new V3(v1, v2, v3);
                    }
                }
                else if (lineHeader == "Ns")
                {
                    if (values.Length >= 2)
                    {
                        float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                        currentMat.Power = v1;
                    }
                }
                else if (lineHeader == "d")
                {
                    if (values.Length >= 2)
                    {
                        float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v1);
                        // d writes only the alpha of the diffuse colour and leaves the RGB set by
                        // any earlier Kd.
                        currentMat.Diffuse.A = v1;
                    }
                }
            }
            return dic;
        }
    }
}
