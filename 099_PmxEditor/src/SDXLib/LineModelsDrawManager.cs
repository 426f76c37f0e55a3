using System;
using System.Collections;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace SDXLib
{
    /// <summary>
    /// 線モデルのリストとその一括描画
    /// </summary>
    class LineModelsDrawManager : IList<PrimitiveLineModel>, IDisposable
    {
        readonly bool m_drawEvent;

        public D3DManager Manager { get; private set; }
        public List<PrimitiveLineModel> ModelList { get; private set; }
        public bool Enable { get; set; }
        public int Count { get { return ModelList.Count; } }

        public PrimitiveLineModel this[int index]
        {
            get { return ModelList[index]; }
            set { ModelList[index] = value; }
        }

        /// <param name="drawEvent">true でマネージャーの Draw イベントで自動的に描画する</param>
        public LineModelsDrawManager(D3DManager manager, bool drawEvent)
        {
            Manager = manager;
            ModelList = new List<PrimitiveLineModel>();
            Enable = true;
            m_drawEvent = drawEvent;
            if (m_drawEvent) Manager.Draw += Draw;
        }

        T Append<T>(T model) where T : PrimitiveLineModel
        {
            ModelList.Add(model);
            return model;
        }

        /// <summary>
        /// 幅1の立方体（後で置き換える場所取りにも使う）
        /// </summary>
        public LineCube CreateCube()
        {
            var c = LineCube.CreateCorners(1, 1, 1, Vector3.Zero, 0);
            var pos = new Vector3[c.Length];
            for (int i = 0; i < c.Length; i++) pos[i] = c[i].Position;
            return Append(new LineCube(Manager.Direct3DDevice, pos, Color.White));
        }
        public LineSphere CreateSphere() { return Append(new LineSphere(Manager.Direct3DDevice)); }
        public LineBox CreateBox() { return Append(new LineBox(Manager.Direct3DDevice)); }
        public LineCapsule CreateCapsule() { return Append(new LineCapsule(Manager.Direct3DDevice)); }
        public FillBox CreateFillBox() { return Append(new FillBox(Manager.Direct3DDevice)); }

        /// <summary>
        /// 有効なモデルを描画（OverDraw のものは後から重ねる）
        /// </summary>
        public void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;
            foreach (var m in ModelList)
            {
                if (!m.OverDraw) m.Draw(sender, e);
            }
            foreach (var m in ModelList)
            {
                if (m.OverDraw) m.Draw(sender, e);
            }
        }

        /// <summary>
        /// すべてのモデルを破棄して空にする
        /// </summary>
        public void Clear()
        {
            foreach (var m in ModelList)
            {
                m.Dispose();
            }
            ModelList.Clear();
        }

        public void Dispose()
        {
            if (m_drawEvent) Manager.Draw -= Draw;
            Clear();
        }

        #region IList
        public int IndexOf(PrimitiveLineModel item) { return ModelList.IndexOf(item); }
        public void Insert(int index, PrimitiveLineModel item) { ModelList.Insert(index, item); }
        public void RemoveAt(int index) { ModelList.RemoveAt(index); }
        public void Add(PrimitiveLineModel item) { ModelList.Add(item); }
        public bool Contains(PrimitiveLineModel item) { return ModelList.Contains(item); }
        public void CopyTo(PrimitiveLineModel[] array, int arrayIndex) { ModelList.CopyTo(array, arrayIndex); }
        public bool Remove(PrimitiveLineModel item) { return ModelList.Remove(item); }
        bool ICollection<PrimitiveLineModel>.IsReadOnly { get { return false; } }
        public IEnumerator<PrimitiveLineModel> GetEnumerator() { return ModelList.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        #endregion
    }
}
