/*
 * Holds, for each element kind, a table giving the index of its mirror counterpart, computed by CE
 * from one model with MirrorRange as tolerance. Created tells whether tables exist, and IsChanged
 * lets callers detect that a rebuild is needed. Clear returns to empty tables.
 */
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// ミラーのインデックスを管理します
    /// (頂点・ボーン・剛体・ジョイントごとの鏡像側インデックス, 無い場合は-1)
    /// </summary>
    class MirrorIndexManager
    {
        PmxS m_pmx;

        /// <summary>
        /// 鏡像判定距離
        /// </summary>
        public float MirrorRange { get; set; }

        public bool Created { get; private set; }

        public int[] Vertex { get; private set; }
        public int[] Bone { get; private set; }
        public int[] Body { get; private set; }
        public int[] Joint { get; private set; }

        public MirrorIndexManager()
        {
            // Changing MirrorRange later has no effect on existing tables until Create runs again.
            this.MirrorRange = 0.001f;
            this.Clear();
        }

        /// <summary>
        /// 現在の形状で鏡像関係を作成する
        /// </summary>
        public void Create(PmxS pmx)
        {
            this.Vertex = CE.GetMirrorVertexIndex(pmx.VertexList, this.MirrorRange);
            this.Bone = CE.GetMirrorBoneIndex(pmx.BoneList, this.MirrorRange);
            this.Body = CE.GetMirrorBodyIndex(pmx.BodyList, this.MirrorRange);
            this.Joint = CE.GetMirrorJointIndex(pmx.JointList, this.MirrorRange);
            // The model reference is kept only so IsChanged can compare identity.
            this.m_pmx = pmx;
            this.Created = true;
        }

        /// <summary>
        /// 作成時とモデルか要素数が変わっているかどうか
        /// </summary>
        public bool IsChanged(PmxS pmx)
        {
            // This compares references and counts only: the same model edited in place with
            // unchanged counts, such as moved vertices, reports no change.
            return pmx != this.m_pmx
                || this.Vertex.Length != pmx.VertexList.Count
                || this.Bone.Length != pmx.BoneList.Count
                || this.Body.Length != pmx.BodyList.Count
                || this.Joint.Length != pmx.JointList.Count;
        }

        public void Clear()
        {
            this.Vertex = new int[0];
            this.Bone = new int[0];
            this.Body = new int[0];
            this.Joint = new int[0];
            this.m_pmx = null;
            this.Created = false;
        }
    }
}
