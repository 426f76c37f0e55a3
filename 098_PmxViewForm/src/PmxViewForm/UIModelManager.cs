/*
 * Keeps a registry of overlay PMX models, each under a numeric ID, and draws them in a fixed layer
 * order on the shared Direct3D device. RegisterModel builds and initializes a PmxModelEf for each
 * model and stores it in the ID table; DrawUIModel then renders every visible item with per-item
 * depth, fill, lighting and outline settings. Material keys are a second ID table held by the
 * event helper, mapping each key back to its model ID. GetUIModelMaterialKey resolves a screen
 * point to one of those keys through the helper. Dispose releases every item and the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using PXCPlugin.Event;
using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxViewForm
{
    class UIModelManager : IDisposable
    {
        D3DManager m_manager;
        /// <summary>
        /// Owns every registered item; the IDs it hands out are the public handles, and 0 is used
        /// to mean "no model".
        /// </summary>
        IDObject<UIModelItem> m_items;
        UIModelEventHelper m_eventHelper;

        public UIModelManager(D3DManager manager)
        {
            this.m_manager = manager;
            this.m_items = new IDObject<UIModelItem>(uint.MaxValue);
            this.m_eventHelper = new UIModelEventHelper(manager);
        }

        /// <summary>
        /// UI-Modelを登録する
        /// </summary>
        public uint RegisterModel(string name, PmxEditor.PmxS pmx, bool transform = false)
        {
            uint ret = 0;

            // The effect model gets the common toon folder, owner toon mode, flat lighting and
            // local texture loading before InitializePMX builds it from the pmx data.
            var efm = new PmxEditor.PmxModelEf(this.m_manager, false, null) { 
                SystemToonFolder = PmxEditor.CommonParameterS.ToonPath, 
                ToonMode = PmxEditor.PmxModelEf.ToonModeType.OwnerToon, 
                FlatLighting = true, IsLocalTextureLoad = true 
            };
            efm.InitializePMX(pmx);
            var item = new UIModelItem(name, pmx, efm, transform);
            try
            {
                // NewObject throws IDOverflowException when no ID is left. Floor shadow and shadow
                // are switched off only once the item has been stored.
                ret = this.m_items.NewObject(item);
                efm.ShowFloorShadow = false;
                efm.EnableShadow = false;
            }
            catch (IDOverflowException)
            {
                // ID上限に達している場合
                efm.Dispose();
                // 0 reports failure to the caller, which is why ReleaseModel ignores ID 0.
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// UI-Modelを解放する
        /// </summary>
        public void ReleaseModel(uint id)
        {
            if (id == 0) return;    // 0は解放できない
            var item = this.m_items[id];
            if (item != null) item.Dispose();   // 解放処理
            // The ID is removed from the table even when the lookup returned null.
            this.m_items.Remove(id);
        }

        /// <summary>
        /// IDからUI-Modelを返す
        /// </summary>
        /// <param name="id">ID</param>
        public UIModelItem this[uint id]
        {
            get { return this.m_items[id]; }
        }

        /// <summary>
        /// 名前からIDを返す
        /// </summary>
        /// <param name="name">モデル名</param>
        /// <param name="contains">部分一致</param>
        public IEnumerable<uint> EnumIDFromName(string name, bool contains = false)
        {
            // Lazy enumeration: matching runs only as the caller iterates. With contains false the
            // name must match exactly; with true any name holding it as a substring matches.
            foreach (var id in this.m_items.IDs)
            {
                var item = this.m_items[id];
                if (contains)
                {
                    if (item.Name.Contains(name)) yield return id;
                }
                else
                {
                    if (item.Name == name) yield return id;
                }
            }
        }

        /// <summary>
        /// 描画順でリストを返す
        /// </summary>
        IEnumerable<UIModelItem> GetDrawItems()
        {
            // Splits items into three layers: TopMost wins over Depth, and all others fall into
            // the third list. Building the list from reversed IDs and reversing it again gives:
            // plain items, then depth-tested items, then topmost items, each group in the order
            // IDs enumerates them. Example: IDs 1 (plain), 2 (topmost), 3 (depth) are drawn as 1,
            // 3, 2.
            var topmostItems = new List<UIModelItem>(this.m_items.Count);
            var depthItems = new List<UIModelItem>(this.m_items.Count);
            var greaterItems = new List<UIModelItem>(this.m_items.Count);
            foreach (var id in this.m_items.IDs.Reverse())
            {
                if (this.m_items[id].TopMost) topmostItems.Add(this.m_items[id]);
                else if (this.m_items[id].Depth) depthItems.Add(this.m_items[id]);
                else greaterItems.Add(this.m_items[id]);
            }
            depthItems.AddRange(greaterItems);
            topmostItems.AddRange(depthItems);
            return topmostItems.Reverse<UIModelItem>();
        }

        /// <summary>
        /// UI-Modelを描画する
        /// </summary>
        public void DrawUIModel(bool ev = false)
        {
            if (this.m_items.Count <= 0) return;

            var device = this.m_manager.Direct3DDevice;
            // Every drawn pixel increments its stencil value (clamped), starting from 0 after the
            // clear.
            device.SetRenderState(RenderState.StencilEnable, true);
            device.SetRenderState(RenderState.StencilFunc, Compare.Always);
            device.SetRenderState(RenderState.StencilPass, StencilCaps.IncrementClamp);
            device.Clear(ClearFlags.Stencil, 0, 0f, 0);

            var items = this.GetDrawItems();
            foreach (var item in items)
            {
                // Items that are hidden or have no effect model are skipped, but still reach the
                // event helper below.
                if (item == null || !item.Visible || item.PmxModelEf == null) continue;
                
                // ビルボードの設定
                if (0 <= item.Billboard && item.Billboard <= 2)
                    item.PmxModelEf.Billboard = (PmxEditor.PmxModelEf.BillboardType)item.Billboard;
                // 固定表示縮尺率の設定
                item.PmxModelEf.FixedDrawScale = item.FixedDrawScale;
                
                // Zテスト
                if (!item.Depth) device.SetRenderState(RenderState.ZEnable, false);
                // Clearing Z to 1.0 lets a topmost item cover everything drawn so far; topmost
                // items come last in the order, so nothing later hides them except another topmost
                // item.
                if (item.TopMost) device.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);
                
                var fillmode = FillMode.Solid;
                // Only mode 1 draws as wireframe; 0, 2 and any other value draw solid faces.
                switch (item.DrawMode)
                {
                    case 1:     // 線
                        fillmode = FillMode.Wireframe;
                        break;
                    case 0:     // 面
                    case 2:     // 輪郭
                    default:
                        break;
                }
                device.SetRenderState(RenderState.FillMode, fillmode);

                if (item.Light)
                {
                    // ライティング有り
                    var param = new PmxEditor.PmxModelEf.DrawParameter()
                    {
                        TecSet = true,
                        Edge = true,
                    };
                    item.PmxModelEf.DrawEffect(param);
                }
                else
                {
                    // ライティング無し
                    var toon = item.PmxModelEf.ToonMode;
                    // Without lighting the toon mode is set to Nothing and the no-light technique
                    // is used for this pass only, then the saved toon mode is restored.
                    item.PmxModelEf.ToonMode = PmxEditor.PmxModelEf.ToonModeType.Nothing;
                    var param = new PmxEditor.PmxModelEf.DrawParameter()
                    {
                        TecSet = true,
                        Edge = true,
                        DefaultTec = PmxEditor.PmxEffectManager.TecNoLight,
                    };
                    item.PmxModelEf.DrawEffect(param);
                    item.PmxModelEf.ToonMode = toon;
                }
                // Zバッファを戻しておく
                if (!item.Depth) this.m_manager.Direct3DDevice.SetRenderState(RenderState.ZEnable, true);

                // 輪郭
                if (item.DrawMode == 2)
                {
                    // The outline pass draws the model again as wireframe with a copy of the
                    // projection whose M43 z-translation term is lowered by a small amount
                    // (smaller for orthographic cameras), shifting the outline's depth values away
                    // from the solid pass's.
                    var projectionMT = device.GetTransform(TransformState.Projection);
                    var projMT = projectionMT;
                    // 奥
                    if (this.m_manager.Camera.OrthoProjection) projMT.M43 -= 0.000010000001f;
                    else projMT.M43 -= 0.001f;
                    try
                    {
                        device.SetTransform(TransformState.Projection, projMT);
                    }
                    catch
                    {
                        // If the modified projection cannot be set, the original one is put back
                        // and the outline is drawn without the offset.
                        device.SetTransform(TransformState.Projection, projectionMT);
                    }
                    device.SetRenderState(RenderState.FillMode, FillMode.Wireframe);

                    // The second pass draws without materials and without shadow. The original
                    // projection and shadow flag are restored afterward.
                    item.PmxModelEf.IsNonMaterialDraw = true;       // 2パス目描画
                    var floor = item.PmxModelEf.EnableShadow;
                    item.PmxModelEf.EnableShadow = false;           // 影は描画しない
                    var param = new PmxEditor.PmxModelEf.DrawParameter { TecSet = true };
                    item.PmxModelEf.DrawEffect(param);
                    device.SetTransform(TransformState.Projection, projectionMT);
                    item.PmxModelEf.EnableShadow = floor;
                    item.PmxModelEf.IsNonMaterialDraw = false;      // 2パス目描画終了
                    // Culling is set to Counterclockwise after every outline pass, whatever it was
                    // before.
                    item.PmxModelEf.Culling = Cull.Counterclockwise;
                }
            }

            // Leaves the device in solid fill with stencil off, so later drawing is unaffected by
            // the UI pass.
            device.SetRenderState(RenderState.FillMode, FillMode.Solid);
            device.SetRenderState(RenderState.StencilEnable, false);

            // The same ordered items are passed to the event helper after drawing.
            if (ev) this.m_eventHelper.DrawUIModelEv(items);
        }

        /// <summary>
        /// モデルのマテリアルキーを生成する
        /// </summary>
        /// <param name="id">モデルID</param>
        uint GenerateNewMaterialKey(uint id)
        {
            // The new key is stored in the helper's key table with the model ID as its value. This
            // lets a key found later be traced back to its model.
            return this.m_eventHelper.MaterialKeys.NewObject(id);
        }

        /// <summary>
        /// モデルのマテリアルを設定する
        /// </summary>
        public uint AddMaterialKey(uint id, int[] mx)
        {
            var item = this.m_items[id];
            // An unknown model ID gets no key; 0 is returned.
            if (item == null) return 0;
            uint key = this.GenerateNewMaterialKey(id);     // モデル個別キーを生成する
            // With no material indices, the key is set on the whole model; otherwise it applies to
            // the listed materials only.
            if (mx == null || mx.Length == 0)               // 設定するマテリアルの要素が無い
                item.SetMaterialKey(key);
            else
                item.SetMaterialKey(mx, key);
            return key;
        }

        /// <summary>
        /// マテリアル要素除外設定を解除する
        /// </summary>
        public bool RemoveMaterialKey(uint key)
        {
            // False means either the key is unknown or its model is no longer registered. In the
            // second case the key stays in the key table.
            if (!this.m_eventHelper.MaterialKeys.ContainsID(key)) return false;
            var id = this.m_eventHelper.MaterialKeys[key];
            if (this.m_items.ContainsID(id))
            {
                this.m_items[id].ResetMaterialKey(key);
                this.m_eventHelper.MaterialKeys.Remove(key);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// マテリアルキーを返す
        /// </summary>
        public UIModelMaterialKey GetUIModelMaterialKey(Point p)
        {
            var ret = new UIModelMaterialKey();
            if (this.m_items.Count <= 0) return ret;

            // 0 from the screen-point lookup means no key; an empty UIModelMaterialKey is returned
            // for that, for an empty registry, and for a key missing from the table.
            var key = this.m_eventHelper.GetMaterialKey_ScreenPoint(p);
            if (key == 0) return ret;
            if (this.m_eventHelper.MaterialKeys.ContainsID(key))
            {
                return new UIModelMaterialKey(this.m_eventHelper.MaterialKeys[key], key);
            }

            return ret;
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Any exception from releasing items or the helper ends the cleanup and is
                // swallowed, so the remaining steps may not run.
                foreach (var item in this.m_items) item.Dispose();
                if (this.m_eventHelper != null)
                {
                    this.m_eventHelper.Dispose();
                    this.m_eventHelper = null;
                }
                this.m_items.Clear();
            }
            catch (Exception)
            {
            }
        }
    }
}
