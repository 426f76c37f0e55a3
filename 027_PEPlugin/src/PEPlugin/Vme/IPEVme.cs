using System;
using System.Collections.Generic;
using SlimDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Motion built from frame events on bones, morphs, the camera and the light. Init or
    /// InitFromPmx takes the elements from a model; Run executes the events over a frame range and
    /// returns the result; Preview plays it in the host's view.
    /// </summary>
    public interface IPEVme
    {
        IList<IPEVmeBone> Bone { get; }
        IList<IPEVmeSingleValueElement> Morph { get; }
        IPEVmeGroupBone GroupBone { get; }
        IPEVmeGroupMorph GroupMorph { get; }
        IPEVmeCamera Camera { get; }
        IPEVmeLight Light { get; }

        bool EnablePmd { get; }
        IPEPmd Pmd { get; }
        bool EnablePmx { get; }
        IPXPmx Pmx { get; }

        /// <summary>
        /// Last frame that holds an event on any enabled element.
        /// </summary>
        int LastFrame { get; }

        IPEVmeBone AddBone(string name, Vector3 pos);
        void RemoveBone(IPEVmeBone bone);
        IPEVmeSingleValueElement AddMorph(string name);
        void RemoveMorph(IPEVmeSingleValueElement morph);

        IPEVmeGroupBone CreateGroupBone(bool all = true);
        IPEVmeGroupBone CreateGroupBone(params int[] index);
        IPEVmeGroupMorph CreateGroupMorph(bool all = true);
        IPEVmeGroupMorph CreateGroupMorph(params int[] index);

        void Clear();
        void Init(IPEPmd pmd = null);
        void InitFromPmx(IPXPmx pmx = null);
        void InitiliazeTransform(IPEPmd pe);
        void InitiliazeTransform(IPXPmx pmx);
        void UpdateTransform();
        void SetVmd(IPEVmd ve);

        event EventHandler RunFrameCall;
        int CurrentRunIndex { get; }
        int BeginRunFrame { get; }
        int EndRunFrame { get; }
        bool UseResult { get; }
        bool IsRunFinish { get; }
        void CalcIDRange();
        void InitializeRun(int begin, int end, bool useResult);
        void RunStep();
        IPEVmeResult Run();
        IPEVmeResult Run(int begin, int end);
        void SetVmeResult(IPEVmeResult result);

        bool Preview(PEVmePreviewOption option = null);
        bool Preview(IPEPmd pmd, PEVmePreviewOption option = null);
        bool Preview(IPXPmx pmx, PEVmePreviewOption option = null);
    }
}
