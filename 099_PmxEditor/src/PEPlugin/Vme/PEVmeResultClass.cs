using System;
using SlimDX;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.Vmd;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Results of a run from StartFrame over FrameCount frames: per bone and per morph one entry a
    /// frame (R_Bone[bone][frame - StartFrame]), and per frame the camera and light when they took
    /// part. The results can be turned into motions, one key per frame.
    /// </summary>
    internal class PEVmeResultClass : IPEVmeResult
    {
        private string[] m_boneNames;
        private string[] m_morphNames;

        public PEVmeResultClass(int begin, int end, string[] boneNames, string[] morphNames, bool camera, bool light)
        {
            StartFrame = begin;
            FrameCount = Math.Max(0, end - begin + 1);
            m_boneNames = boneNames;
            m_morphNames = morphNames;
            EnableCamera = camera;
            EnableLight = light;

            R_Bone = new PEVmeBoneResult[boneNames.Length][];
            for (int i = 0; i < R_Bone.Length; i++)
            {
                R_Bone[i] = new PEVmeBoneResult[FrameCount];
                for (int f = 0; f < FrameCount; f++) R_Bone[i][f] = new PEVmeBoneResult();
            }
            R_Morph = new PEVmeMorphResult[morphNames.Length][];
            for (int i = 0; i < R_Morph.Length; i++)
            {
                R_Morph[i] = new PEVmeMorphResult[FrameCount];
                for (int f = 0; f < FrameCount; f++) R_Morph[i][f] = new PEVmeMorphResult();
            }
            if (camera)
            {
                R_Camera = new PEVmeCameraResult[FrameCount];
                for (int f = 0; f < FrameCount; f++) R_Camera[f] = new PEVmeCameraResult();
            }
            if (light)
            {
                R_Light = new PEVmeLightResult[FrameCount];
                for (int f = 0; f < FrameCount; f++) R_Light[f] = new PEVmeLightResult();
            }
        }

        public PEVmeBoneResult[][] R_Bone { get; private set; }
        public PEVmeMorphResult[][] R_Morph { get; private set; }
        public PEVmeCameraResult[] R_Camera { get; private set; }
        public PEVmeLightResult[] R_Light { get; private set; }

        public int StartFrame { get; private set; }
        public int FrameCount { get; private set; }
        public bool EnableBone { get { return m_boneNames.Length > 0; } }
        public bool EnableMorph { get { return m_morphNames.Length > 0; } }
        public bool EnableCamera { get; private set; }
        public bool EnableLight { get; private set; }
        public int BoneCount { get { return m_boneNames.Length; } }
        public int MorphCount { get { return m_morphNames.Length; } }

        public string[] GetBoneNames() { return (string[])m_boneNames.Clone(); }
        public string[] GetMorphNames() { return (string[])m_morphNames.Clone(); }

        private bool InFrame(int frame)
        {
            return StartFrame <= frame && frame < StartFrame + FrameCount;
        }

        /// <summary>
        /// The entry of a bone at an absolute frame, null outside the run.
        /// </summary>
        public IPEVmeBoneResult GetBoneResult(int frame, int boneIndex)
        {
            if (!InFrame(frame) || boneIndex < 0 || boneIndex >= R_Bone.Length) return null;
            return R_Bone[boneIndex][frame - StartFrame];
        }

        public IPEVmeBoneResult Bone(int frame, int boneIndex) { return GetBoneResult(frame, boneIndex); }

        public IPEVmeMorphResult GetMorphResult(int frame, int morphIndex)
        {
            if (!InFrame(frame) || morphIndex < 0 || morphIndex >= R_Morph.Length) return null;
            return R_Morph[morphIndex][frame - StartFrame];
        }

        public IPEVmeMorphResult Morph(int frame, int morphIndex) { return GetMorphResult(frame, morphIndex); }

        public IPEVmeCameraResult GetCameraResult(int frame)
        {
            if (R_Camera == null || !InFrame(frame)) return null;
            return R_Camera[frame - StartFrame];
        }

        public IPEVmeCameraResult Camera(int frame) { return GetCameraResult(frame); }

        public IPEVmeLightResult GetLightResult(int frame)
        {
            if (R_Light == null || !InFrame(frame)) return null;
            return R_Light[frame - StartFrame];
        }

        public IPEVmeLightResult Light(int frame) { return GetLightResult(frame); }

        /// <summary>
        /// Key frame of result index f: counted from the run's first frame with preSkip, else the
        /// absolute frame.
        /// </summary>
        private int KeyFrame(int f, bool preSkip)
        {
            return preSkip ? f : StartFrame + f;
        }

        /// <summary>
        /// A bone key (translation, rotation) and a morph key for every frame.
        /// </summary>
        public IPEVmd ToMotionVmd(bool preSkip = false)
        {
            var vmd = new PEVmdClass(m_boneNames, m_morphNames);
            for (int i = 0; i < R_Bone.Length; i++)
            {
                for (int f = 0; f < FrameCount; f++)
                {
                    var key = new PEVmdBoneKey();
                    key.BoneIndex = i;
                    key.FrameIndex = KeyFrame(f, preSkip);
                    key.Translation = new V3(R_Bone[i][f].T);
                    key.Rotation = new Q(R_Bone[i][f].R);
                    vmd.Bone.Add(key);
                }
            }
            for (int i = 0; i < R_Morph.Length; i++)
            {
                for (int f = 0; f < FrameCount; f++)
                {
                    var key = new PEVmdMorphKey();
                    key.MorphIndex = i;
                    key.FrameIndex = KeyFrame(f, preSkip);
                    key.Value = R_Morph[i][f].V;
                    vmd.Morph.Add(key);
                }
            }
            return vmd;
        }

        /// <summary>
        /// A camera key for every frame: the target as position, the view direction as angles,
        /// the eye distance as negative distance. With margin the keys start one frame later.
        /// </summary>
        public IPEVmd ToCameraVmd(bool preSkip = false, bool margin = false)
        {
            var vmd = new PEVmdClass();
            if (R_Camera == null) return vmd;
            for (int f = 0; f < FrameCount; f++)
            {
                var c = R_Camera[f];
                var dir = c.Target - c.Position;
                dir.Normalize();
                var rad = Q.Dir(dir, c.Up, Vector3.UnitZ, Vector3.UnitY).ToRad();
                var key = new PEVmdCameraKey();
                key.FrameIndex = KeyFrame(f, preSkip) + (margin ? 1 : 0);
                key.Position = new V3(c.Target);
                key.Angle = new V3(-rad.X, -rad.Y, -rad.Z);
                key.Distance = -Vector3.Distance(c.Position, c.Target);
                key.FOV = (int)c.FOV;
                key.IsPers = true;
                vmd.Camera.Add(key);
            }
            return vmd;
        }

        /// <summary>
        /// A light key for every frame.
        /// </summary>
        public IPEVmd ToLightVmd(bool preSkip = false)
        {
            var vmd = new PEVmdClass();
            if (R_Light == null) return vmd;
            for (int f = 0; f < FrameCount; f++)
            {
                var key = new PEVmdLightKey();
                key.FrameIndex = KeyFrame(f, preSkip);
                key.Color = new V3(R_Light[f].C);
                key.Direction = new V3(R_Light[f].D);
                vmd.Light.Add(key);
            }
            return vmd;
        }

        /// <summary>
        /// Shows the results on pmd in the preview window.
        /// </summary>
        public bool Preview(IPEPmd pmd, PEVmePreviewOption option = null)
        {
            var vme = new PEVme();
            vme.Init(pmd);
            vme.SetVmeResult(this);
            return vme.Preview(pmd, option);
        }
    }
}
