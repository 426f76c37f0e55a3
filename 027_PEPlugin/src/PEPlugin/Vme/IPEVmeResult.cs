/*
 * Computed animation of FrameCount frames from StartFrame, queried per frame for bones and morphs
 * by index and for camera and light, with Enable flags for all four parts and counts and name
 * arrays for bones and morphs. It converts to IPEVmd motion, camera or light data, each with a
 * preSkip flag defaulting to false and a margin flag only for camera, and Preview takes an IPEPmd
 * with an option object defaulting to null.
 */
using PEPlugin.Vmd;
using PEPlugin.Pmd;
using SlimDX;

namespace PEPlugin.Vme
{
	public interface IPEVmeResult
	{

		int StartFrame { get; }
		int FrameCount { get; }
		bool EnableBone { get; }
		bool EnableMorph { get; }
        bool EnableCamera { get; }
        bool EnableLight { get; }
		int BoneCount { get; }
		int MorphCount { get; }

		string[] GetBoneNames();
		string[] GetMorphNames();

		/// <summary>
		/// Each Get method here has a short-named twin with the same parameters and result type.
		/// </summary>
		IPEVmeBoneResult GetBoneResult(int frame, int boneIndex);
		IPEVmeBoneResult Bone(int frame, int boneIndex);

		IPEVmeMorphResult GetMorphResult(int frame, int morphIndex);
		IPEVmeMorphResult Morph(int frame, int morphIndex);

		IPEVmeCameraResult GetCameraResult(int frame);
		IPEVmeCameraResult Camera(int frame);

		IPEVmeLightResult GetLightResult(int frame);
		IPEVmeLightResult Light(int frame);

		IPEVmd ToMotionVmd(bool preSkip = false);
		IPEVmd ToCameraVmd(bool preSkip = false, bool margin = false);
		IPEVmd ToLightVmd(bool preSkip = false);

		bool Preview(IPEPmd pmd, PEVmePreviewOption option = null);
	}
}
