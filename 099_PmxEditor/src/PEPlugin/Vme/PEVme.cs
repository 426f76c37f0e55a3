/*
 * Holds a timeline of bone, morph, camera and light events and plays it back frame by frame,
 * storing per-frame results and optionally handing them to a preview window. Bones and morphs are
 * either added by hand or generated from a pmd or pmx model by Init or InitFromPmx. Those methods
 * also build a TransformModel, so UpdateTransform can turn each bone's inner scale, rotation and
 * translation into a posed model. A run starts with InitializeRun, which resets every element to
 * the start frame and collects the sorted event ids into m_id, followed by one RunStep per frame
 * until IsRunFinish; Run does all of this for a range. SetVmd and SetVmeResult work the other way
 * and write keyframe values from a motion file or a stored result back into the elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PEPlugin.Vme
{
    /// <summary>
    /// 外部プログラムが使用するVME種類.
    /// <para>Visualize facial and skeletal animation.</para>
    /// <para>このインスタンスの初期化を行うものは以下の物を選択すること.</para>
    /// <para><see cref="Clear()"/></para>
    /// <para><see cref="Init()"/> or <see cref="Init(IPEPmd)"/> : 基本このシステムはpmd(pmx)モデルに依存したものになります. pmx優先.</para>
    /// <para><see cref="InitFromPmx()"/> or <see cref="InitFromPmx(IPXPmx)"/></para>
    /// </summary>
    internal class PEVme : IPEVme, IPEVmeObject
    {
        /// <summary>
        /// Returns the live backing list, so callers see bones added later; code below casts each
        /// entry to PEVmeBone.
        /// </summary>
        public IList<IPEVmeBone> Bone { get { return _boneList; } }
        /// <summary>
        /// Live backing list; entries are cast to PEVmeSingleValueElement throughout this class.
        /// </summary>
        public IList<IPEVmeSingleValueElement> Morph { get { return _morphList; } }
        /// <summary>
        /// A new group object is assigned by Clear, by AddBone when updateGroup is true, and by the
        /// init methods, so a reference kept from before does not pick up later bones.
        /// </summary>
        public IPEVmeGroupBone GroupBone { get; private set; }
        public IPEVmeGroupMorph GroupMorph { get; private set; }
        public IPEVmeCamera Camera { get; private set; }
        public IPEVmeLight Light { get; private set; }
        /// <summary>
        /// Set true only at the end of Init and reset by Clear; while true, bones and morphs cannot
        /// be added or removed, and Preview() picks Pmd.
        /// </summary>
        public bool EnablePmd { get; private set; }
        public PEPlugin.Pmd.IPEPmd Pmd { get; private set; }
        /// <summary>
        /// Set at the end of InitFromPmx and reset by Clear; while true, bones cannot be added or
        /// removed, and Preview() uses Pmx when EnablePmd is false.
        /// </summary>
        public bool EnablePmx { get; private set; }
        public PEPlugin.Pmx.IPXPmx Pmx { get; private set; }

        /// <summary>
        /// 座標変換情報
        /// </summary>
        public PmxEditor.TransformModel Transform { get; private set; }

        /// <summary>
        /// 好きなタイミングで手動発火する.
        /// <para>タイミング: <see cref="RunStep()"/>内処理終了後</para>
        /// </summary>
        public event EventHandler RunFrameCall;

        /// <summary>
        /// 現在実行中のフレーム番号. 値 + <see cref="BeginRunFrame"/>
        /// </summary>
        public int CurrentRunIndex { get; private set; }

        /// <summary>
        /// 開始フレーム番号
        /// </summary>
        public int BeginRunFrame { get; private set; }
        /// <summary>
        /// 終了フレーム番号
        /// </summary>
        public int EndRunFrame { get; private set; }

        /// <summary>
        /// 実行途中での結果
        /// </summary>
        public PEVmeResultClass StepResult { get; private set; }
        /// <summary>
        /// 最終結果
        /// </summary>
        public PEVmeResultClass Result { get; private set; }

        /// <summary>
        /// <see cref="InitializeRun()"/>時の引数: useResult
        /// </summary>
        public bool UseResult { get; private set; }

        /// <summary>
        /// イベントの最終フレーム.
        /// </summary>
        public int LastFrame
        {
            // The largest last frame among enabled camera channels, the light, enabled bones and
            // enabled morphs. With nothing enabled the result is 0.
            get
            {
                // Starts at 0, so the result is never negative and is 0 when nothing is enabled.
                int v = 0;
                if (Camera.Enable)
                {
                    v = Math.Max(v, Camera.Pos.LastFrame);
                    v = Math.Max(v, Camera.Tgt.LastFrame);
                    v = Math.Max(v, Camera.Up.LastFrame);
                    v = Math.Max(v, Camera.FOV.LastFrame);
                }
                // Enable and LastFrame are read through the concrete PEVmeLight type, so Light
                // must hold one, which Clear guarantees.
                if ((Light as PEVmeLight).Enable)
                {
                    v = Math.Max(v, (Light as PEVmeLight).LastFrame);
                }
                for (int i = 0; i < Bone.Count; i++)
                {
                    if (Bone[i].Enable)
                    {
                        v = Math.Max(v, Bone[i].LastFrame);
                    }
                }
                for (int i = 0; i < Morph.Count; i++)
                {
                    // Same cast as in RunStep; every morph is created as a
                    // PEVmeSingleValueElement.
                    var morph = Morph[i] as PEVmeSingleValueElement;
                    if (morph.Enable)
                    {
                        v = Math.Max(v, morph.LastFrame);
                    }
                }
                return v;
            }
        }

        /// <summary>
        /// Replaced by a new list in Clear, so a list obtained earlier from Bone is no longer the
        /// one the class uses.
        /// </summary>
        private List<IPEVmeBone> _boneList;
        /// <summary>
        /// Replaced together with the bone list in Clear.
        /// </summary>
        private List<IPEVmeSingleValueElement> _morphList;

        /// <summary>
        /// Sorted, distinct event ids from all elements, filled by CalcIDRange. It stays empty
        /// until a run is initialised, and RunStep then processes no events.
        /// </summary>
        private int[] m_id = new int[] { };

        public PEVme()
        {
            // While the library reports a lock, Clear is skipped, and the lists, groups, camera
            // and light remain null until Clear or an init method runs.
            if (PmxEditor.PmxEditorLibClass.IsLocked()) { return; }
            Clear();
        }

        /// <summary>
        /// ボーン追加. All単位で取得時はこのデータが土台の扱いになります.
        /// </summary>
        /// <param name="name">ボーン名</param>
        /// <param name="pos">直立時の位置</param>
        public IPEVmeBone AddBone(string name, SlimDX.Vector3 pos)
        {
            // Same as the three-argument overload with the group rebuild turned on.
            return AddBone(name, pos, true);
        }
        /// <summary>
        /// ボーン追加. All単位で取得時はこのデータが土台の扱いになります.
        /// </summary>
        /// <param name="name">ボーン名</param>
        /// <param name="pos">直立時の位置</param>
        /// <param name="updateGroup">グループ再設定するか</param>
        public IPEVmeBone AddBone(string name, SlimDX.Vector3 pos, bool updateGroup = true)
        {
            // Once initialised from a pmd or pmx model the bone set is fixed to the model; bones can
            // only be added in the free, uninitialised state.
            if (this.EnablePmd || this.EnablePmx) { throw new Exception("初期化状態により追加できません."); }
            // Only emptiness is checked. Duplicate names are accepted here, but SetVmeResult later
            // builds a name dictionary with Add, and that throws on a repeated name.
            if (string.IsNullOrEmpty(name)) { throw new Exception("名前を空文字にはできません."); }
            // InitialPosition is the upright rest position given by the caller or copied from the
            // model bone.
            PEVmeBone bone = new PEVmeBone(this) { Name = name, InitialPosition = pos };
            _boneList.Add(bone);

            // The init methods pass false and build the group once after their loop, so they avoid
            // one full rebuild per bone.
            if (updateGroup)
            {
                this.GroupBone = CreateGroupBone();
            }

            return bone;
        }

        /// <summary>
        /// ボーン削除
        /// </summary>
        /// <param name="bone">対象を参照して削除する</param>
        public void RemoveBone(IPEVmeBone bone)
        {
            // Removal is by reference; List.Remove does nothing and returns false when the bone is
            // not in the list.
            if (this.EnablePmd || this.EnablePmx) { throw new Exception("初期化状態により削除できません."); }
            _boneList.Remove(bone);
        }

        /// <summary>
        /// 変形情報初期化
        /// </summary>
        public void InitiliazeTransform(PEPlugin.Pmd.IPEPmd pe)
        {
            // Only the bone and IK lists are copied into the internal pmd before it is converted
            // to pmx, so the TransformModel follows the order of pmd.Bone; Init relies on
            // Transform[i] belonging to Bone[i].
            var md = new PmxEditor.MMD_Pmd();
            PEPlugin.Pmd.PEPmdConvert.UpdatePmd_BoneList(pe as PEPlugin.Pmd.PEPmd, md);
            PEPlugin.Pmd.PEPmdConvert.UpdatePmd_IKList(pe as PEPlugin.Pmd.PEPmd, md);
            this.Transform = new PmxEditor.TransformModel(PmxEditor.PmxConvert.PmdToPmx(md));
        }
        /// <summary>
        /// 変形情報初期化
        /// </summary>
        public void InitiliazeTransform(PEPlugin.Pmx.IPXPmx pmx)
        {
            (pmx as PEPlugin.Pmx.PXPmx).ConvertToBase(PEPlugin.Pmx.PmxUpdateObject.All, null);
            // Built from the same PXPmx instance after ConvertToBase, so transform index i lines
            // up with pmx.Bone[i].
            this.Transform = new PmxEditor.TransformModel(pmx as PEPlugin.Pmx.PXPmx);
        }
        /// <summary>
        /// 座標変換情報の更新
        /// </summary>
        public void UpdateTransform()
        {
            // Transform is null in the free state set by Clear, so hand-added bones are never
            // posed here.
            if (this.Transform != null)
            {
                for (int i = 0; i < this.Bone.Count; i++)
                {
                    // The same index i addresses Bone and Transform, so both must keep the same
                    // count and order; the init methods create them that way.
                    var bone = this.Bone[i] as PEVmeBone;
                    var s = bone.BoneState.InnerS.PV;
                    var r = bone.BoneState.InnerR.PV;
                    var t = bone.BoneState.InnerT.PV;
                    // The values are read as s, r, t but passed as scale, translation, rotation,
                    // matching this call's parameter order.
                    this.Transform[i].SetTransform(ref s, ref t, ref r);
                }
                // Runs once after all bones have been given their values, instead of once per
                // bone.
                this.Transform.TransformBone();
            }
        }

        /// <summary>
        /// モーフ追加
        /// </summary>
        /// <param name="name">モーフ名</param>
        /// <returns></returns>
        public IPEVmeSingleValueElement AddMorph(string name)
        {
            // Unlike AddBone, this always rebuilds GroupMorph, so every call allocates a new group
            // over all morphs.
            if (this.EnablePmd) { throw new Exception("初期化状態により追加できません."); }
            if (string.IsNullOrEmpty(name)) { throw new Exception("名前を空文字にはできません."); }
            PEVmeSingleValueElement morph = new PEVmeSingleValueElement(this) { Name = name };
            _morphList.Add(morph);

            this.GroupMorph = CreateGroupMorph();

            return morph;
        }

        /// <summary>
        /// モーフ削除
        /// </summary>
        /// <param name="morph">対象を参照して削除する</param>
        public void RemoveMorph(IPEVmeSingleValueElement morph)
        {
            // Removal is by reference; GroupMorph is not rebuilt here.
            if (this.EnablePmd) { throw new Exception("初期化状態により削除できません."); }
            _morphList.Remove(morph);
        }

        /// <summary>
        /// ボーングループを作成する
        /// </summary>
        /// <param name="all">true : <see cref="Bone"/>全要素を搭載する</param>
        public IPEVmeGroupBone CreateGroupBone(bool all = true)
        {
            PEVmeGroupBone group = new PEVmeGroupBone();
            // With all set to false an empty group is returned, for the caller to fill.
            if (all)
            {
                // Presizes the list to the bone count so adding every bone needs no regrowth.
                group.GroupList.Capacity = this.Bone.Count;
                foreach (IPEVmeBone bone in this.Bone)
                {
                    group.AddBone(bone);
                }
            }
            return group;
        }
        /// <summary>
        /// ボーングループを作成する
        /// </summary>
        /// <param name="index"><see cref="Bone"/>要素の参照番号</param>
        public IPEVmeGroupBone CreateGroupBone(params int[] index)
        {
            PEVmeGroupBone group = new PEVmeGroupBone();
            group.GroupList.Capacity = index.Length;
            for (int i = 0; i < index.Length; i++)
            {
                int ii = index[i];
                // Out-of-range indices are skipped without error. Example: with 3 bones, indices
                // {0, 5, -1, 2} give a group holding bones 0 and 2.
                if (0 <= ii && ii < this.Bone.Count)
                {
                    group.AddBone(this.Bone[ii]);
                }
            }
            return group;
        }

        /// <summary>
        /// モーフグループを作成する
        /// </summary>
        /// <param name="all">true : <see cref="Morph"/>全要素を搭載する</param>
        public IPEVmeGroupMorph CreateGroupMorph(bool all = true)
        {
            PEVmeGroupMorph group = new PEVmeGroupMorph();
            if (all)
            {
                group.GroupList.Capacity = this.Morph.Count;
                foreach (IPEVmeSingleValueElement morph in this.Morph)
                {
                    group.AddMorph(morph);
                }
            }
            return group;
        }
        /// <summary>
        /// モーフグループを作成する
        /// </summary>
        /// <param name="index"><see cref="Morph"/>要素の参照番号</param>
        public IPEVmeGroupMorph CreateGroupMorph(params int[] index)
        {
            PEVmeGroupMorph group = new PEVmeGroupMorph();
            group.GroupList.Capacity = index.Length;
            for (int i = 0; i < index.Length; i++)
            {
                int ii = index[i];
                // Same range filter as for bones. Example: with 2 morphs, indices {1, 2} give a
                // group holding morph 1 only.
                if (0 <= ii && ii < this.Morph.Count)
                {
                    group.AddMorph(this.Morph[ii]);
                }
            }
            return group;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Clear()
        {
            // New empty lists; the bones and morphs from before, along with their events, are
            // dropped.
            _boneList = new List<IPEVmeBone>();
            _morphList = new List<IPEVmeSingleValueElement>();
            // The groups are built over the empty lists, so they start empty.
            GroupBone = CreateGroupBone();
            GroupMorph = CreateGroupMorph();
            // Camera and light are recreated, which discards their events.
            Camera = new PEVmeCamera(this);
            Light = new PEVmeLight(this);
            // Transform null together with both flags false is the free state, in which bones may
            // be added by hand.
            Transform = null;
            EnablePmd = false;
            EnablePmx = false;
        }

        /// <summary>
        /// <see cref="Bone"/>, <see cref="Morph"/>をモデルデータから生成する必要がある場合使用する.
        /// <para>ボーン及びモーフはIK,IKリンクを含みません.</para>
        /// </summary>
        /// <param name="pmd">モデルデータ</param>
        public void Init(PEPlugin.Pmd.IPEPmd pmd = null)
        {
            // Clear runs first, so any earlier bones, morphs and camera or light events are lost.
            Clear();
            // A null argument is replaced by a new PEPmd, so the later steps always have a model
            // object to read.
            if (pmd == null) { pmd = new PEPlugin.Pmd.PEPmd(); }
            this.Pmd = pmd;

            //モデルから変形情報初期化
            InitiliazeTransform(this.Pmd);

            // One flag per model bone; flags[i] is handed to bone i below.
            bool[] flags = PEVmeBone.GetNeedTransformFlags(pmd);

            #region ボーン
            this._boneList.Capacity = pmd.Bone.Count;
            for (int i = 0; i < pmd.Bone.Count; i++)
            {
                // Passes false to skip the per-bone group rebuild; AddBone does not throw because
                // EnablePmd is still false at this point.
                var bone = AddBone(pmd.Bone[i].Name, (SlimDX.Vector3)new PEPlugin.SDX.V3(pmd.Bone[i].Position), false) as PEVmeBone;
                // Gives each bone its flag, the UpdateTransform callback and its own
                // TransformModel entry, Transform[i].
                bone.SetTransform(flags[i], UpdateTransform, Transform[i]);
            }
            GroupBone = CreateGroupBone();
            // Poses the model once from the initial bone states, before any event has run.
            UpdateTransform();
            #endregion

            #region モーフ
            _morphList.Capacity = pmd.Expression.Count;
            for (int i = 0; i < pmd.Expression.Count; i++)
            {
                // Morphs are created directly rather than through AddMorph, so the group is built
                // once after the loop; names come from pmd.Expression.
                var morph = new PEVmeSingleValueElement(this);
                morph.Name = pmd.Expression[i].Name;
                _morphList.Add(morph);
            }

            GroupMorph = CreateGroupMorph();
            #endregion

            // Set only after every bone and morph exists, which closes bone and morph add and
            // remove from now on.
            EnablePmd = true;
        }
        /// <summary>
        /// <see cref="Bone"/>, <see cref="Morph"/>をモデルデータから生成する必要がある場合使用する.
        /// <para>ボーン及びモーフはIK,IKリンクを含みません.</para>
        /// </summary>
        /// <param name="pmx">モデルデータ</param>
        public void InitFromPmx(PEPlugin.Pmx.IPXPmx pmx = null)
        {
            Clear();
            if (pmx == null) { pmx = new PEPlugin.Pmx.PXPmx(); }
            this.Pmx = pmx;

            //モデルから変形情報初期化
            InitiliazeTransform(this.Pmx);

            // Same per-bone flags as Init, computed from the pmx model.
            bool[] flags = PEVmeBone.GetNeedTransformFlags(pmx);

            #region ボーン
            this._boneList.Capacity = pmx.Bone.Count;
            for (int i = 0; i < pmx.Bone.Count; i++)
            {
                var bone = AddBone(pmx.Bone[i].Name, (SlimDX.Vector3)new PEPlugin.SDX.V3(pmx.Bone[i].Position), false) as PEVmeBone;
                bone.SetTransform(flags[i], UpdateTransform, Transform[i]);
            }
            GroupBone = CreateGroupBone();
            UpdateTransform();
            #endregion

            #region モーフ
            // Every pmx morph, whatever its kind, becomes a single-value element with the morph's
            // name.
            _morphList.Capacity = pmx.Morph.Count;
            for (int i = 0; i < pmx.Morph.Count; i++)
            {
                var morph = new PEVmeSingleValueElement(this);
                morph.Name = pmx.Morph[i].Name;
                _morphList.Add(morph);
            }

            GroupMorph = CreateGroupMorph();
            #endregion

            // Set last, because AddBone above throws once this flag is true; AddMorph stays
            // allowed after pmx initialisation since it checks only EnablePmd.
            EnablePmx = true;
        }

        /// <summary>
        /// ネイティブからイベントデータ取得後, 実行前に必ず呼ばれます.
        /// </summary>
        /// <param name="begin">開始フレーム番号</param>
        /// <param name="end">終了フレーム番号(この値を含む)</param>
        /// <param name="useResult">最終結果を利用するならばtrue</param>
        public void InitializeRun(int begin, int end, bool useResult)
        {
            #region 変数初期化
            // Takes the names in current list order; result index i then matches Bone[i] and
            // Morph[i], which RunStep relies on when it writes R_Bone[i] and R_Morph[i].
            int bnum = this.Bone.Count;
            string[] bnames = new string[bnum];
            for (int i = 0; i < bnum; i++) { bnames[i] = this.Bone[i].Name; }
            int mnum = this.Morph.Count;
            string[] mnames = new string[mnum];
            for (int i = 0; i < mnum; i++) { mnames[i] = this.Morph[i].Name; }

            // The light is part of the results only when it has events, the same test RunStep uses
            // for light output; the camera goes by Enable.
            bool lflag = (Light as PEVmeLight).EventCount > 0;

            this.UseResult = useResult;
            // StepResult is a one-frame buffer: RunStep overwrites slot 0 each step.
            this.StepResult = new PEVmeResultClass(0, 0, bnames, mnames, this.Camera.Enable, lflag);
            if (useResult)
            {
                // Result covers begin..end, and RunStep writes to slot CurrentRunIndex, which is
                // frame minus begin. Example: begin 10, end 12 gives slots 0, 1 and 2 for frames
                // 10, 11 and 12.
                this.Result = new PEVmeResultClass(begin, end, bnames, mnames, this.Camera.Enable, lflag);
            }
            else
            {
                this.Result = null;
            }
            #endregion

            #region ボーン
            // Every bone is reset to the start frame and its state records begin as the start,
            // whether or not the bone is enabled.
            for (int i = 0; i < this._boneList.Count; i++)
            {
                (this._boneList[i] as PEVmeBone).InitializeFrame(begin);
                (this._boneList[i] as PEVmeBone).BoneState.StartFrame = begin;
            }
            #endregion
            #region モーフ
            // Morphs get the same reset as bones.
            for (int i = 0; i < this._morphList.Count; i++)
            {
                (this._morphList[i] as PEVmeSingleValueElement).InitializeFrame(begin);
                (this._morphList[i] as PEVmeSingleValueElement).ValueState.StartFrame = begin;
            }
            #endregion
            #region カメラ
            (this.Camera as PEVmeCamera).InitializeRun(begin, end);
            #endregion
            #region ライト
            (this.Light as PEVmeLight).InitializeFrame(begin);
            (this.Light as PEVmeLight).LightState.StartFrame = begin;
            #endregion

            // The ids are recalculated on every run, so events added since the last run are
            // included.
            this.CalcIDRange();

            // Index 0 means the first step plays frame begin.
            this.CurrentRunIndex = 0;
            this.BeginRunFrame = begin;
            this.EndRunFrame = end;
            
        }

        /// <summary>
        /// ボーン, モーフ, カメラ, ライト等すべてのイベントが発火するフレーム番号
        /// </summary>
        public void CalcIDRange()
        {
            // ls keeps the ids, and the dictionary gives a quick duplicate check; its values are
            // never read.
            List<int> ls = new List<int>();
            Dictionary<int, int> di = new Dictionary<int, int>();

            for (int i = 0; i < this._boneList.Count; i++)
            {
                // Collects the event-id keys of every bone, including disabled ones.
                foreach (int seq in (this._boneList[i] as PEVmeBone).IDTable.Keys)
                {
                    if (!di.ContainsKey(seq))
                    {
                        di.Add(seq, 0);
                        ls.Add(seq);
                    }
                }
            }
            for (int i = 0; i < this._morphList.Count; i++)
            {
                foreach (int seq in (this._morphList[i] as PEVmeSingleValueElement).IDTable.Keys)
                {
                    if (!di.ContainsKey(seq))
                    {
                        di.Add(seq, 0);
                        ls.Add(seq);
                    }
                }
            }
            (this.Camera as PEVmeCamera).CalcIDRange(ls, di);
            // The light's ids are merged in after the camera's.
            foreach (int seq in (this.Light as PEVmeLight).IDTable.Keys)
            {
                if (!di.ContainsKey(seq))
                {
                    di.Add(seq, 0);
                    ls.Add(seq);
                }
            }

            // Worked example: bone ids {3, 1}, morph ids {1, 5} and light id {2} give m_id = {1,
            // 2, 3, 5}.
            ls.Sort();
            this.m_id = ls.ToArray();
        }
        /// <summary>
        /// 1フレーム実行
        /// </summary>
        public void RunStep()
        {
            // Calls past the end frame return without effect, so CurrentRunIndex stops at end -
            // begin + 1.
            if (IsRunFinish) { return; }
            int bnum = this._boneList.Count;
            int mnum = this._morphList.Count;
            // Absolute frame number for this step. Example: begin 10 and index 2 give frame 12.
            int frame = this.CurrentRunIndex + this.BeginRunFrame;
            var lig = (this.Light as PEVmeLight);
            // For each id in ascending order, the events run morphs first, then bones, then
            // camera, then light, so an id's events finish before the next id begins.
            for (int seq_index = 0; seq_index < this.m_id.Length; seq_index++)
            {
                int seq = this.m_id[seq_index];
                #region morph
                for (int i = 0; i < mnum; i++)
                {
                    var elm = this._morphList[i] as PEVmeSingleValueElement;
                    // Only enabled elements that carry this id run it.
                    if (elm.Enable && elm.IDTable.ContainsKey(seq))
                    {
                        elm.RunEvent(frame, seq);
                    }
                }
                #endregion
                #region bone
                for (int i = 0; i < bnum; i++)
                {
                    var elm = this._boneList[i] as PEVmeBone;
                    if (elm.Enable && elm.IDTable.ContainsKey(seq))
                    {
                        elm.RunEvent(frame, seq);
                    }
                }
                // Bones are re-posed after each id, so the next id's events, and the camera for
                // this id, see up-to-date bone poses.
                this.UpdateTransform();
                #endregion
                #region camera
                if (Camera.Enable)
                {
                    var cam = (this.Camera as PEVmeCamera);
                    // The camera receives every id with no IDTable test here, unlike the other
                    // elements.
                    cam.RunStep(frame, seq);
                }
                #endregion
                #region Light
                if (lig.Enable && lig.IDTable.ContainsKey(seq))
                {
                    lig.RunEvent(frame, seq);
                }
                #endregion
            }

            #region 結果出力
            #region ボーン
            for (int i = 0; i < bnum; i++)
            {
                var elm = this._boneList[i] as PEVmeBone;
                // A disabled bone writes a cleared entry and does not advance, because NextFrame
                // is skipped.
                if (!elm.Enable)
                {
                    this.StepResult.R_Bone[i][0].Clear();
                    if (UseResult)
                    {
                        this.Result.R_Bone[i][this.CurrentRunIndex].Clear();
                    }
                }
                else
                {
                    // Slot 0 is filled from the bone, and Result gets a Clone so that the next
                    // step, which overwrites slot 0, leaves stored frames unchanged.
                    this.StepResult.R_Bone[i][0].Set(elm);
                    if (this.UseResult)
                    {
                        this.Result.R_Bone[i][this.CurrentRunIndex] = this.StepResult.R_Bone[i][0].Clone();
                    }
                    // The element moves to its next frame only after its state for this frame has
                    // been recorded.
                    elm.NextFrame();
                }
            }
            #endregion
            #region モーフ
            for (int i = 0; i < mnum; i++)
            {
                var elm = this._morphList[i] as PEVmeSingleValueElement;
                // Disabled morphs are cleared and not advanced, the same as disabled bones.
                if (!elm.Enable)
                {
                    this.StepResult.R_Morph[i][0].Clear();
                    if (UseResult)
                    {
                        this.Result.R_Morph[i][this.CurrentRunIndex].Clear();
                    }
                }
                else
                {
                    this.StepResult.R_Morph[i][0].Set(elm);
                    if (this.UseResult)
                    {
                        this.Result.R_Morph[i][this.CurrentRunIndex] = this.StepResult.R_Morph[i][0].Clone();
                    }
                    elm.NextFrame();
                }
            }
            #endregion
            #region カメラ
            // Camera output depends on Enable, the same flag InitializeRun passed to the result
            // constructor.
            if (Camera.Enable)
            {
                var cam = (this.Camera as PEVmeCamera);
                this.StepResult.R_Camera[0].Set(cam);
                if (this.UseResult)
                {
                    this.Result.R_Camera[this.CurrentRunIndex] = this.StepResult.R_Camera[0].Clone();
                }
                cam.NextFrame();
            }
            #endregion
            #region ライト
            // Light output depends on EventCount, not Enable, matching lflag in InitializeRun.
            if (lig.EventCount > 0)
            {
                this.StepResult.R_Light[0].Set(lig);
                if (this.UseResult)
                {
                    this.Result.R_Light[this.CurrentRunIndex] = this.StepResult.R_Light[0].Clone();
                }
                lig.NextFrame();
            }
            #endregion
            #endregion
            #region フレームコールバック
            // Raised after all outputs and before the index advances, so handlers read StepResult
            // for frame CurrentRunIndex + BeginRunFrame.
            if (RunFrameCall != null) { RunFrameCall(this, EventArgs.Empty); }
            #endregion

            // Moving the index forward is what lets IsRunFinish become true.
            this.CurrentRunIndex++;
        }
        /// <summary>
        /// 実行が終了したか.
        /// </summary>
        public bool IsRunFinish { get { return this.CurrentRunIndex + this.BeginRunFrame > this.EndRunFrame; } }

        /// <summary>
        /// ネイティブから使用される.
        /// <para>イベント実行</para>
        /// </summary>
        /// <param name="begin">開始フレーム</param>
        /// <param name="end">終了フレーム</param>
        /// <returns>実行結果. 実行に失敗した場合はnull.</returns>
        public IPEVmeResult Run(int begin, int end)
        {
            try
            {
                this.InitializeRun(begin, end, true);
                // Runs end - begin + 1 steps, the same count IsRunFinish allows. Example: begin 0,
                // end 2 gives three steps.
                for (int i = begin; i <= end; i++)
                {
                    this.RunStep();
                }
                return this.Result;
            }
            catch (Exception e)
            {
                // Any exception from the setup or the steps is shown in a dialog, and the method
                // then returns null instead of throwing.
                System.Windows.Forms.MessageBox.Show("イベント実行に失敗しました." + Environment.NewLine + "> " + e.Message,
                    "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            return null;
        }
        /// <summary>
        /// ネイティブから使用される.
        /// <para>イベント実行, イベントのある範囲全域を実行する</para>
        /// </summary>
        public IPEVmeResult Run()
        {
            // Plays from frame 0 through LastFrame inclusive, the whole span that has events.
            return Run(0, LastFrame);
        }

        #region Set
        /// <summary>
        /// <para>モデル状態情報更新(ボーン位置, モーフ変形). 状態が適用される</para>
        /// <para>nativeからコールされる, 通常使用しない</para>
        /// </summary>
        /// <param name="ve"></param>
        public void SetVmd(PEPlugin.Vmd.IPEVmd ve)
        {
            // Works only with a pmd; a vme set up by InitFromPmx or by hand returns here without
            // changes.
            if (this.Pmd == null)
            {
                return;
            }

            // The motion model is built from this pmd, so BoneKeys and mmd.BoneList follow the
            // pmd's bone order.
            var mmd = (this.Pmd as PEPlugin.Pmd.PEPmd).ToPmd();
            var mm = new PmxEditor.VmdModelMotion(PmxEditor.PmxConvert.PmdToPmx(mmd));
            var vmd = (ve as PEPlugin.Vmd.PEVmdClass).ToVmd();
            mm.SetVmd(vmd);

            #region ボーン, モーフ
            // Worked example: a motion LastFrame of 61 gives end = 30, and vme frame 30 samples
            // motion frame 60, so the vme runs at half the motion's frame rate.
            if (mm.ExistMotions)
            {
                //pmd-vmdは30fps用なので
                int end = mm.LastFrame / 2;

                for (int i = 0; i < this.Bone.Count; i++)
                {
                    string name = this.Bone[i].Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // The bone index from ve is used directly for both BoneKeys and
                        // mmd.BoneList; bones whose name is not found, or whose index is out of
                        // range, are left unchanged.
                        int ii = ve.GetBoneIndex(name);
                        if (ii >= 0 && mm.BoneKeys.Length > ii)
                        {
                            var key = mm.BoneKeys[ii];
                            var kind = mmd.BoneList[ii].Kind;
                            // IK and RotateMove bones take both position and rotation; all other
                            // bones take rotation only.
                            bool ik = (kind == PmxEditor.PMD_Bone.KindType.IK || kind == PmxEditor.PMD_Bone.KindType.RotateMove);
                            for (int frame = 0; frame <= end; frame++)
                            {
                                int fi = frame * 2;
                                if (ik)
                                {
                                    SlimDX.Vector3 pos;
                                    SlimDX.Quaternion rotate;
                                    key.GetPose(fi, out pos, out rotate);
                                    this.Bone[i].T.Set(frame, pos);
                                    this.Bone[i].R.Set(frame, rotate);
                                }
                                else
                                {
                                    SlimDX.Quaternion rotate = key.GetRotate(fi);
                                    this.Bone[i].R.Set(frame, rotate);
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < this.Morph.Count; i++)
                {
                    string name = this.Morph[i].Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // Morph names are looked up in the same way, and only matched morphs get
                        // values.
                        int ii = ve.GetMorphIndex(name);
                        if (ii >= 0 && mm.MorphKeys.Length > ii)
                        {
                            var key = mm.MorphKeys[ii];
                            for (int frame = 0; frame <= end; frame++)
                            {
                                int fi = frame * 2;
                                this.Morph[i].V.Set(frame, key.GetMorphValue(fi));
                            }
                        }
                    }
                }
            }
            #endregion

            #region カメラ
            {
                // Camera keys are read from the same motion data regardless of the model, with the
                // same halving of frames.
                var mc = new PmxEditor.VmdCameraMotion();
                mc.SetVmd(vmd);

                if (mc.ExistMotions)
                {
                    //pmd-vmdは30fps用なので
                    int end = mc.LastFrame / 2;

                    for (int frame = 0; frame <= end; frame++)
                    {
                        int fi = frame * 2;
                        SlimDX.Vector3 pos, tgt, up;
                        float fov;
                        mc.GetCameraState(fi, out pos, out tgt, out up, out fov);
                        this.Camera.Pos.P.Set(frame, pos);
                        this.Camera.Tgt.P.Set(frame, tgt);
                        this.Camera.Up.P.Set(frame, up);
                        this.Camera.FOV.V.Set(frame, fov);
                    }
                }
            }
            #endregion

            #region ライト
            {
                // Light keys go through the same halving; the colour is converted from Color3 to a
                // Vector3 before it is stored.
                var mg = new PmxEditor.VmdLightMotion();
                mg.SetVmd(vmd);

                if (mg.ExistMotions)
                {
                    //pmd-vmdは30fps用なので
                    int end = mg.LastFrame / 2;

                    for (int frame = 0; frame <= end; frame++)
                    {
                        int fi = frame * 2;
                        SlimDX.Color3 rgb;
                        SlimDX.Vector3 dir;
                        mg.GetLightState(fi, out rgb, out dir);
                        this.Light.C.Set(frame, (SlimDX.Vector3)new PEPlugin.SDX.V3((PEPlugin.SDX.V3)rgb));
                        this.Light.D.Set(frame, dir);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// <para>モデル状態情報更新</para>
        /// <para>プレビュー用に使用</para>
        /// </summary>
        /// <param name="result"></param>
        public void SetVmeResult(IPEVmeResult result)
        {
            // A null or empty result leaves the model unchanged.
            if (result == null) { return; }
            if (result.FrameCount <= 0) { return; }
            int begin = result.StartFrame;

            #region ボーン, モーフ
            if (result.EnableBone && result.BoneCount > 0 && this.Bone.Count > 0)
            {
                var bnames = result.GetBoneNames();

                // Built with Add, so two bones with the same name make this throw.
                var bdic = new Dictionary<string, int>(this.Bone.Count);
                for (int i = 0; i < this.Bone.Count; i++)
                {
                    bdic.Add(this.Bone[i].Name, i);
                }

                for (int i = 0; i < result.BoneCount; i++)
                {
                    var bname = bnames[i];
                    // Result bones with no bone of the same name here are ignored.
                    if (bdic.ContainsKey(bname))
                    {
                        int bi = bdic[bname];
                        for (int frame = 0; frame < result.FrameCount; frame++)
                        {
                            // Absolute frame, used both to read the result and to write the key.
                            // Example: StartFrame 10 and FrameCount 3 give frames 10, 11 and 12.
                            int fi = frame + begin;
                            var elm = result.GetBoneResult(fi, i);
                            // Frames the result has no entry for are skipped, which keeps the
                            // existing key.
                            if (elm != null)
                            {
                                this.Bone[bi].T.Set(fi, elm.T);
                                this.Bone[bi].R.Set(fi, elm.R);
                                this.Bone[bi].S.Set(fi, elm.S);
                            }
                        }
                    }
                }
            }
            if (result.EnableMorph && result.MorphCount > 0 && this.Morph.Count > 0)
            {
                var mnames = result.GetMorphNames();

                // Same dictionary approach as for bones; a repeated morph name makes Add throw.
                var mdic = new Dictionary<string, int>(this.Morph.Count);
                for (int i = 0; i < this.Morph.Count; i++)
                {
                    mdic.Add(this.Morph[i].Name, i);
                }

                for (int i = 0; i < result.MorphCount; i++)
                {
                    var mname = mnames[i];
                    if (mdic.ContainsKey(mname))
                    {
                        int mi = mdic[mname];
                        for (int frame = 0; frame < result.FrameCount; frame++)
                        {
                            int fi = frame + begin;
                            var elm = result.GetMorphResult(fi, i);
                            if (elm != null)
                            {
                                this.Morph[mi].V.Set(fi, elm.V);
                            }
                        }
                    }
                }
            }
            #endregion

            #region カメラ
            // The camera is copied only when the result recorded camera output.
            if (result.EnableCamera)
            {
                for (int frame = 0; frame < result.FrameCount; frame++)
                {
                    int fi = frame + begin;
                    var elm = result.GetCameraResult(fi);
                    if (elm != null)
                    {
                        this.Camera.Pos.P.Set(fi, elm.Pos);
                        this.Camera.Tgt.P.Set(fi, elm.Tgt);
                        this.Camera.Up.P.Set(fi, elm.Up);
                        this.Camera.FOV.V.Set(fi, elm.FOV);
                    }
                }
            }
            #endregion

            #region ライト
            // The light is copied only when the result recorded light output.
            if (result.EnableLight)
            {
                for (int frame = 0; frame < result.FrameCount; frame++)
                {
                    int fi = frame + begin;
                    var elm = result.GetLightResult(fi);
                    if (elm != null)
                    {
                        this.Light.C.Set(fi, elm.C);
                        this.Light.D.Set(fi, elm.D);
                    }
                }
            }
            #endregion
        }
        #endregion


        #region Preview

        /// <summary>
        /// プレビューウィンドウを開く. プレビューするモデルは初期化で使用したモデル(使用しなかった場合は任意のモデルが表示される).
        /// </summary>
        /// <param name="option">オプション. null時は通常設定でプレビューする</param>
        /// <returns>モデルデータモードになって初期化されていなければ失敗して false; ウィンドウを開けば true</returns>
        public bool Preview(PEVmePreviewOption option = null)
        {
            // A pmd set up by Init wins over a pmx; in the free state nothing opens and false is
            // returned.
            if (this.EnablePmd)
            {
                return this.Preview(Pmd, option);
            }
            else if (this.EnablePmx)
            {
                return this.Preview(Pmx, option);
            }
            else { return false; }
        }
        /// <summary>
        /// プレビューウィンドウを開く. プレビューするモデルは初期化で使用したモデル(使用しなかった場合は任意のモデルが表示される).
        /// </summary>
        /// <param name="pmd">プレビューを行うモデル, nullの場合は初期化で入れたpmdになる(任意のモデルは表示されない)</param>
        /// <param name="option">オプション. null時は通常設定でプレビューする</param>
        public bool Preview(PEPlugin.Pmd.IPEPmd pmd, PEVmePreviewOption option = null)
        {
            // Without a connector set by the host, no window opens and false is returned.
            if (ViewConnector == null) { return false; }
            // A missing option means frames 0 through LastFrame with bones hidden.
            if (option == null) { option = new PEVmePreviewOption(0, LastFrame, false); }
            // A null pmd falls back to the one from Init, which is null unless Init has been
            // called.
            if (pmd == null) { pmd = this.Pmd; }
            int begin = 0;
            // Non-positive frames are replaced: begin becomes 0, and an EndFrame of 0 or less
            // becomes LastFrame.
            if (option.BeginFrame > 0) { begin = option.BeginFrame; }
            int end = 0;
            if (option.EndFrame > 0) { end = option.EndFrame; }
            else { end = LastFrame; }
            Preview(pmd, this, begin, end, option);
            return true;
        }
        /// <summary>
        /// プレビューウィンドウを開く. プレビューするモデルは初期化で使用したモデル(使用しなかった場合は任意のモデルが表示される).
        /// </summary>
        /// <param name="pmx">プレビューを行うモデル, nullの場合は初期化で入れたpmxになる(任意のモデルは表示されない)</param>
        /// <param name="option">オプション. null時は通常設定でプレビューする</param>
        public bool Preview(PEPlugin.Pmx.IPXPmx pmx, PEVmePreviewOption option = null)
        {
            if (ViewConnector == null) { return false; }
            // Same defaults as the pmd overload.
            if (option == null) { option = new PEVmePreviewOption(0, LastFrame, false); }
            // Falls back to the pmx from InitFromPmx.
            if (pmx == null) { pmx = this.Pmx; }
            int begin = 0;
            if (option.BeginFrame > 0) { begin = option.BeginFrame; }
            int end = 0;
            if (option.EndFrame > 0) { end = option.EndFrame; }
            else { end = LastFrame; }
            Preview(pmx, this, begin, end, option);
            return true;
        }

        /// <summary>
        /// プレビューウィンドウを開く.
        /// </summary>
        /// <param name="pmd">プレビューを行うモデル</param>
        /// <param name="vme">イベント実行を行う</param>
        /// <param name="begin">開始フレーム</param>
        /// <param name="end">終了フレーム</param>
        /// <param name="option">オプション</param>
        public static void Preview(PEPlugin.Pmd.IPEPmd pmd, IPEVme vme, int begin, int end, PEVmePreviewOption option)
        {
            if (ViewConnector == null) { return; }
            GC.Collect();
            // Order matters here: the view is booted with the model, then given this event source
            // and frame range, then the bone display is set, then playback starts.
            ViewConnector.BootupVmdView(pmd, null);
            ViewConnector.SetVmeEvent(vme, begin, end);
            ViewConnector.ShowBoneVmdView = option.ShowBone;
            ViewConnector.PlayVmdView();
        }
        /// <summary>
        /// プレビューウィンドウを開く.
        /// </summary>
        /// <param name="pmx">プレビューを行うモデル</param>
        /// <param name="vme">イベント実行を行う</param>
        /// <param name="begin">開始フレーム</param>
        /// <param name="end">終了フレーム</param>
        /// <param name="option">オプション</param>
        public static void Preview(PEPlugin.Pmx.IPXPmx pmx, IPEVme vme, int begin, int end, PEVmePreviewOption option)
        {
            if (ViewConnector == null) { return; }
            GC.Collect();
            // Same sequence as the pmd overload, with a pmx model.
            ViewConnector.BootupVmdView(pmx, null);
            ViewConnector.SetVmeEvent(vme, begin, end);
            ViewConnector.ShowBoneVmdView = option.ShowBone;
            ViewConnector.PlayVmdView();
        }
        #endregion
        /// <summary>
        /// プレビューウィンドウ. ネイティブで設定してくれるのでそこから参照する.
        /// </summary>
        public static PEPlugin.View.IPEPMDViewConnector ViewConnector { get; set; }
    }
}
