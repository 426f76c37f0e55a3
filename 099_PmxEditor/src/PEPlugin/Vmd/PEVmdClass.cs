using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// A motion whose keys refer to bones and morphs by index into the motion's name tables. The
    /// tables usually come from a model; names met in a motion file that are not in them are
    /// added at the end. Besides bone, morph and camera keys it holds light keys.
    /// </summary>
    internal class PEVmdClass : IPEVmd
    {
        private List<string> m_boneNames = new List<string>();
        private List<string> m_morphNames = new List<string>();
        private List<IPEVmdBoneKey> m_bone = new List<IPEVmdBoneKey>();
        private List<IPEVmdMorphKey> m_morph = new List<IPEVmdMorphKey>();
        private List<IPEVmdCameraKey> m_camera = new List<IPEVmdCameraKey>();
        private List<IPEVmdLightKey> m_light = new List<IPEVmdLightKey>();

        public PEVmdClass()
        {
        }

        public PEVmdClass(string[] boneNames, string[] morphNames)
        {
            SetNames(boneNames, morphNames);
        }

        public IList<IPEVmdBoneKey> Bone { get { return m_bone; } }
        public IList<IPEVmdMorphKey> Morph { get { return m_morph; } }
        public IList<IPEVmdCameraKey> Camera { get { return m_camera; } }
        public IList<IPEVmdLightKey> Light { get { return m_light; } }

        public void SetNames(string[] boneNames, string[] morphNames)
        {
            m_boneNames = new List<string>(boneNames ?? new string[0]);
            m_morphNames = new List<string>(morphNames ?? new string[0]);
        }

        /// <summary>
        /// Name tables from the bones and morphs of pmx.
        /// </summary>
        public void SetNamesFromPmx(PmxLib.Pmx pmx)
        {
            SetNames(pmx.BoneList.Select(b => b.Name).ToArray(), pmx.MorphList.Select(m => m.Name).ToArray());
        }

        /// <summary>
        /// Adds the bone, morph, camera and light keys of the motion file at path.
        /// </summary>
        public void FromFile(string path)
        {
            var vmd = new PmxLib.Vmd(path);
            foreach (var m in vmd.MotionList)
            {
                var key = new PEVmdBoneKey(m);
                key.BoneIndex = NameIndex(m_boneNames, m.Name);
                m_bone.Add(key);
            }
            foreach (var m in vmd.MorphList)
            {
                var key = new PEVmdMorphKey(m);
                key.MorphIndex = NameIndex(m_morphNames, m.Name);
                m_morph.Add(key);
            }
            foreach (var c in vmd.CameraList)
            {
                m_camera.Add(new PEVmdCameraKey(c));
            }
            foreach (var l in vmd.LightList)
            {
                m_light.Add(new PEVmdLightKey(l));
            }
        }

        private static int NameIndex(List<string> names, string name)
        {
            int i = names.IndexOf(name);
            if (i < 0)
            {
                names.Add(name);
                i = names.Count - 1;
            }
            return i;
        }

        /// <summary>
        /// The keys as a motion file model; keys whose index has no name are left out.
        /// </summary>
        public PmxLib.Vmd ToVmd()
        {
            var vmd = new PmxLib.Vmd();
            foreach (var b in m_bone)
            {
                if (!CP.InRange(m_boneNames, b.BoneIndex))
                {
                    continue;
                }
                var key = new PEVmdBoneKey(b).ToVmdKey();
                key.Name = m_boneNames[b.BoneIndex];
                vmd.MotionList.Add(key);
            }
            foreach (var m in m_morph)
            {
                if (!CP.InRange(m_morphNames, m.MorphIndex))
                {
                    continue;
                }
                var key = new PEVmdMorphKey(m).ToVmdKey();
                key.Name = m_morphNames[m.MorphIndex];
                vmd.MorphList.Add(key);
            }
            foreach (var c in m_camera)
            {
                vmd.CameraList.Add(new PEVmdCameraKey(c).ToVmdKey());
            }
            foreach (var l in m_light)
            {
                vmd.LightList.Add(new PEVmdLightKey(l).ToVmdKey());
            }
            return vmd;
        }

        public string[] GetBoneNames()
        {
            return m_boneNames.ToArray();
        }

        public string[] GetMorphNames()
        {
            return m_morphNames.ToArray();
        }

        public int GetBoneIndex(string name)
        {
            return m_boneNames.IndexOf(name);
        }

        public int GetMorphIndex(string name)
        {
            return m_morphNames.IndexOf(name);
        }
    }
}
