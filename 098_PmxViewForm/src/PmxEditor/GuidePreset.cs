/*
 * Keeps a list of named selection presets and converts between a view's SelectedObjectBuffer and
 * the serializable PmxGuidePresetData. Vertices and faces are stored as indices. Bones, bodies and
 * joints are stored by name and resolved back to indices against the model passed in at restore
 * time. Entries that don't fit that model are dropped in both directions. GuidePresetS holds one
 * shared GuidePreset, loads it from CommonPath.GuidePresetPath on first access, and in Flush
 * either writes it back or deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using CommonLib.Serialize;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// ガイド群プリセット
    /// </summary>
    [Serializable]
    public class PmxGuidePresetData
    {
        /// <summary>
        /// Display name; GetNewPresetName reads it so it doesn't hand out a name already in use.
        /// </summary>
        public string Name;
        /// <summary>
        /// Each array stays null when the source selection had no entries of that kind, and
        /// PresetToBuf checks for null before reading it.
        /// </summary>
        public int[] Vertex;
        public int[] Face;
        public string[] Bone;
        public string[] Body;
        public string[] Joint;
    }

    class GuidePreset
    {
        public List<PmxGuidePresetData> PresetList { get; private set; }

        public GuidePreset()
        {
            PresetList = new List<PmxGuidePresetData>();
        }

        public void Add(Pmx pmx, PmxViewForm.SelectedObjectBuffer buf)
        {
            PresetList.Add(BufToPreset(pmx, buf));
        }

        /// <summary>
        /// プリセットの取得
        /// </summary>
        /// <param name="ix"></param>
        /// <returns>存在しないならnullを返す</returns>
        public PmxViewForm.SelectedObjectBuffer Get(Pmx pmx, int ix)
        {
            // A null from SafeGet means there is no preset at ix, and the method returns null
            // rather than an empty buffer.
            PmxGuidePresetData data = PresetList.SafeGet(ix);
            if(data != null)
            {
                return PresetToBuf(pmx, data);
            }
            return null;
        }

        /// <summary>
        /// PmxBufferの変換
        /// </summary>
        public static PmxGuidePresetData BufToPreset(Pmx pmx, PmxViewForm.SelectedObjectBuffer buf)
        {
            var tmp = new PmxGuidePresetData();
            // Each kind is filtered against the current model. An index outside VertexList, for
            // example 500 when the model has 400 vertices, is left out of the preset.
            if(buf.Vertex.Length != 0)
            {
                var cv = new List<int>(buf.Vertex.Length);
                for (int i = 0; i < buf.Vertex.Length; i++)
                {
                    if (pmx.VertexList.InRange(buf.Vertex[i])) cv.Add(buf.Vertex[i]);
                }
                tmp.Vertex = cv.ToArray();
            }

            if (buf.Face.Length != 0)
            {
                var cv = new List<int>(buf.Face.Length);
                for (int i = 0; i < buf.Face.Length; i++)
                {
                    if (pmx.FaceList.InRange(buf.Face[i])) cv.Add(buf.Face[i]);
                }
                tmp.Face = cv.ToArray();
            }

            if (buf.Bone.Length != 0)
            {
                var cv = new List<string>(buf.Bone.Length);
                for (int i = 0; i < buf.Bone.Length; i++)
                {
                    // Bones are stored by name so that PresetToBuf can find them again by name;
                    // indices with no bone behind them are skipped.
                    var bone = pmx.BoneList.SafeGet(buf.Bone[i]);
                    if (bone != null) cv.Add(bone.Name);
                }
                tmp.Bone = cv.ToArray();
            }

            if(buf.Body.Length != 0)
            {
                var cv = new List<string>(buf.Body.Length);
                for (int i = 0; i < buf.Body.Length; i++)
                {
                    var body = pmx.BodyList.SafeGet(buf.Body[i]);
                    if (body != null) cv.Add(body.Name);
                }
                tmp.Body = cv.ToArray();
            }

            if(buf.Joint.Length != 0)
            {
                var cv = new List<string>(buf.Joint.Length);
                for (int i = 0; i < buf.Joint.Length; i++)
                {
                    var joint = pmx.JointList.SafeGet(buf.Joint[i]);
                    if (joint != null) cv.Add(joint.Name);
                }
                tmp.Joint = cv.ToArray();
            }

            return tmp;
        }

        /// <summary>
        /// Rebuilds a selection for the given model, calling a setter only for kinds the preset
        /// holds entries for. Stale vertex and face indices and names the model lacks are dropped,
        /// so the result can be smaller than the stored preset.
        /// </summary>
        public static PmxViewForm.SelectedObjectBuffer PresetToBuf(Pmx pmx, PmxGuidePresetData data)
        {
            var tmp = new PmxViewForm.SelectedObjectBuffer();
            if (data.Vertex != null && data.Vertex.Length != 0)
            {
                var cv = new List<int>(data.Vertex.Length);
                for (int i = 0; i < data.Vertex.Length; i++)
                {
                    if (pmx.VertexList.InRange(data.Vertex[i])) cv.Add(data.Vertex[i]);
                }
                tmp.SetVertex(cv.ToArray());
            }

            if (data.Face != null && data.Face.Length != 0)
            {
                var cv = new List<int>(data.Face.Length);
                for (int i = 0; i < data.Face.Length; i++)
                {
                    if (pmx.FaceList.InRange(data.Face[i])) cv.Add(data.Face[i]);
                }
                tmp.SetFace(cv.ToArray());
            }

            if (data.Bone != null && data.Bone.Length != 0)
            {
                // Table queried by each stored bone name for the int index added to the selection;
                // a name the table lacks is skipped.
                var table = CE.CreateNXNameTable<PmxBone>(pmx.BoneList);
                var cv = new List<int>(data.Bone.Length);
                for (int i = 0; i < data.Bone.Length; i++)
                {
                    if (table.ContainsKey(data.Bone[i])) cv.Add(table[data.Bone[i]]);
                }
                tmp.SetBone(cv.ToArray());
            }

            if (data.Body != null && data.Body.Length != 0)
            {
                var table = CE.CreateNXNameTable<PmxBody>(pmx.BodyList);
                var cv = new List<int>(data.Body.Length);
                for (int i = 0; i < data.Body.Length; i++)
                {
                    if (table.ContainsKey(data.Body[i])) cv.Add(table[data.Body[i]]);
                }
                tmp.SetBody(cv.ToArray());
            }

            if (data.Joint != null && data.Joint.Length != 0)
            {
                var table = CE.CreateNXNameTable<PmxJoint>(pmx.JointList);
                var cv = new List<int>(data.Joint.Length);
                for (int i = 0; i < data.Joint.Length; i++)
                {
                    if (table.ContainsKey(data.Joint[i])) cv.Add(table[data.Joint[i]]);
                }
                tmp.SetJoint(cv.ToArray());
            }
            return tmp;
        }

        public void Save(string path)
        {
            SerializeHelper.Serialize(path, PresetList.ToArray());
        }

        /// <summary>
        /// The list is cleared before the null check, so a null deserialization result leaves the
        /// presets empty.
        /// </summary>
        public void Load(string path)
        {
            var list = SerializeHelper.DeSerialize<PmxGuidePresetData[]>(path);
            PresetList.Clear();
            if (list != null) PresetList.AddRange(list);
        }

        /// <summary>
        /// Returns the first name of the form プリセット1, プリセット2, … that no preset uses. Example: with
        /// presets named プリセット1 and プリセット3, the loop finds 1 taken and returns プリセット2.
        /// </summary>
        public string GetNewPresetName()
        {
            var cnt = PresetList.Count;
            Dictionary<string, int> tbl = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; i++)
            {
                string name = PresetList[i].Name;
                // Null or empty names and repeated names are skipped so that the dictionary Add
                // can't throw.
                if (!string.IsNullOrEmpty(name) && !tbl.ContainsKey(name))
                {
                    tbl.Add(name, i);
                }
            }
            int ix = 1;
            string newName = "";
            while(true)
            {
                newName = "プリセット" + ix.ToString();
                if (tbl.ContainsKey(newName)) ++ix;
                else break;
            }
            return newName;
        }
    }

    static class GuidePresetS
    {
        /// <summary>
        /// Created lazily by PS; null means no preset list has been loaded or used yet.
        /// </summary>
        private static GuidePreset m_ps = null;

        public static GuidePreset PS
        {
            get
            {
                // The field is assigned before Load runs, so Load's own access to PS sees a
                // non-null field instead of recursing.
                if (m_ps == null)
                {
                    m_ps = new GuidePreset();
                    Load();
                }
                return m_ps;
            }
        }

        /// <summary>
        /// When this is false, Flush leaves the preset file untouched.
        /// </summary>
        public static bool PresetSave = true;

        /// <summary>
        /// Does nothing if PS was never accessed, so a preset list that was never used can't
        /// overwrite or delete the file. An empty list deletes the file instead of saving an empty
        /// array.
        /// </summary>
        public static void Flush()
        {
            if (!PresetSave) return;
            if (m_ps == null) return;
            if (GuidePresetS.PS.PresetList.Count == 0)
            {
                if(File.Exists(CommonPath.GuidePresetPath))
                {
                    File.Delete(CommonPath.GuidePresetPath);
                }
            }
            else
            {
                GuidePresetS.PS.Save(CommonPath.GuidePresetPath);
            }
        }

        private static void Load()
        {
            if (File.Exists(CommonPath.GuidePresetPath)) PS.Load(CommonPath.GuidePresetPath);
        }
    }
}
