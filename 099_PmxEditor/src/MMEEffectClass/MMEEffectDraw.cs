/*
 * Draws a PMX model through MME-style Direct3D 9 effects. For each material it copies material
 * values into both the model's effect object and the shared basic effect object, then picks a
 * technique by draw kind, subset and texture, sphere and toon use. DrawModel is the main entry:
 * with self shadow it first renders a ZPlot pass into the model's Z target, then draws object,
 * edge and ground shadow for each material. A pass marked BasicDraw is swapped for the matching
 * shared basic technique, and a Buffer pass draws a 4-vertex quad before the model's buffers are
 * bound again. UpdateFrameParameter pushes camera, light, time and mouse values and is the only
 * place ShadowMatrix is computed. RunTechniqueScript carries out script statements such as target
 * changes, clears, loops and pass draws.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MMEEffectClass
{
    /// <summary>
    /// エフェクト描画
    /// </summary>
    class MMEEffectDraw
    {
        /// <summary>PmxModelEf</summary>
        public PmxEditor.PmxModelEf PmxModelEf { get; private set; }
        /// <summary>PmxS</summary>
        public PmxEditor.PmxS Pmx { get { return PmxModelEf.Pmx; } }
        /// <summary>スクリーンの基本セット</summary>
        public SDXLib.D3DManager Manager { get { return PmxModelEf.D3DManager; } }
        /// <summary>D3Dデバイス</summary>
        public Device Device { get { return PmxModelEf.D3DManager.Direct3DDevice; } }

        /// <summary>エフェクト用オブジェクト</summary>
        public MMEEffectObject EffectObject { get; private set; }
        /// <summary>テクニック群</summary>
        public MMEEffectTechniques Tecs { get; private set; }
        /// <summary>共通リソース</summary>
        public MMEEffectDrawShareObject Share { get; private set; }
        /// <summary>影行列</summary>
        public Matrix ShadowMatrix;

        /// <summary>
        /// 輪郭描画を基本エフェクトで描画する場合はtrue
        /// </summary>
        public bool EdgeDrawAsBasic { get; set; }

        /// <summary>
        /// One entry of the BeginLoop/EndLoop stack in RunTechniqueScript; nested loops push one
        /// entry each and the innermost is always the one peeked.
        /// </summary>
        private class TecLoopCount
        {
            /// <summary>
            /// Index of the statement right after BeginLoop, where EndLoop jumps back to.
            /// </summary>
            public int Begin;
            public int LoopCount; //Loopの回数
            /// <summary>
            /// Iterations finished so far; this is also the value SetLoopIndex writes into its
            /// parameter.
            /// </summary>
            public int Count;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="modelEf"></param>
        /// <param name="ef">描画に使用するエフェクトオブジェクト</param>
        /// <param name="share">共通設定</param>
        public MMEEffectDraw(PmxEditor.PmxModelEf modelEf, MMEEffectObject ef, MMEEffectDrawShareObject share)
        {
            // Only the model reference is held; Pmx, Manager and Device are read through it on
            // every access, so they follow any change inside PmxModelEf.
            PmxModelEf = modelEf;
            EffectObject = ef;
            // The technique groups are built from the same effect object, so EffectObject and Tecs
            // must stay paired; DrawModel swaps and restores both together.
            Tecs = new MMEEffectTechniques(ef);
            // Shared across draws: the basic effect object, the basic techniques, the temp buffer,
            // the frame counter and the mouse state all come from here.
            Share = share;

            // Defaults to true, so DrawModel_Edge replaces the effect's own edge technique with
            // the shared basic one unless a caller turns this off.
            EdgeDrawAsBasic = true;
        }

        /// <summary>
        /// 指定テクニックが描画条件を満たしているかどうか検査.
        /// 条件が「Other」「なし」の場合は単純にtrueが返される
        /// </summary>
        /// <param name="tec"></param>
        /// <param name="tex"></param>
        /// <param name="sph"></param>
        /// <param name="toon"></param>
        /// <returns></returns>
        static bool IsUseTypeTec(MMETechnique tec, bool tex, bool sph, bool toon)
        {
            // Each present resource maps to Texture and each absent one to NoUse, for comparison
            // with the technique's declared use.
            MMETechnique.UseType useTex = tex ? MMETechnique.UseType.Texture : MMETechnique.UseType.NoUse;
            MMETechnique.UseType useSph = sph ? MMETechnique.UseType.Texture : MMETechnique.UseType.NoUse;
            MMETechnique.UseType useToon = toon ? MMETechnique.UseType.Texture : MMETechnique.UseType.NoUse;

            // A setting of Other accepts both states. For example, a technique with
            // UseTexture=Texture, UseSphereMap=Other and UseToon=NoUse matches tex=true and
            // toon=false whatever sph is.
            if ((tec.UseTexture == MMETechnique.UseType.Other || tec.UseTexture == useTex)
                && (tec.UseSphereMap == MMETechnique.UseType.Other || tec.UseSphereMap == useSph)
                && (tec.UseToon == MMETechnique.UseType.Other || tec.UseToon == useToon))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 描画に使用するテクニックを取得
        /// </summary>
        /// <param name="tecType"></param>
        /// <returns></returns>
        public MMETechnique GetDrawTechnique(int subset, MMETechnique.TecType tecType)
        {
            // _tec stays null for a kind the switch does not list or when that group is null, and
            // the method then returns null.
            MMETechnique[] _tec = null;
            // Only the two object kinds filter by material resources and fall back to a basic
            // object technique.
            int basicType = 0; //0=なし 1=Object 2=Object_SS
            switch (tecType)
            {
                case MMETechnique.TecType.Other:
                    _tec = Tecs.Other;
                    break;
                case MMETechnique.TecType.Object:
                    _tec = Tecs.Object;
                    basicType = 1;
                    break;
                case MMETechnique.TecType.ZPlot:
                    _tec = Tecs.ZPlot;
                    break;
                case MMETechnique.TecType.ObjectSS:
                    _tec = Tecs.ObjectSS;
                    basicType = 2;
                    break;
                case MMETechnique.TecType.Shadow:
                    _tec = Tecs.Shadow;
                    break;
                case MMETechnique.TecType.Edge:
                    _tec = Tecs.Edge;
                    break;
            }
            // No technique group for this kind: the caller skips drawing.
            if (_tec == null) return null;

            // Object kinds: the first technique that covers the subset and whose texture, sphere
            // and toon conditions match wins.
            if (basicType > 0)
            {
                // Read from EffectObject.Material, so UpdateMaterialParameter must already have
                // run for this subset; DrawModel does that before DrawModel_Object.
                bool tex = EffectObject.Material.EnableTex;
                bool sph = EffectObject.Material.EnableSphere && PmxModelEf.EnableSphere;
                // The toon condition follows FlatLighting, not whether a toon texture exists.
                bool toon = PmxModelEf.FlatLighting;

                foreach (var x in _tec)
                {
                    if (x.IsDrawSubset(subset) && IsUseTypeTec(x, tex, sph, toon))
                    {
                        // A matching technique with no passes returns null. The caller then draws
                        // nothing, with no fallback to the basic technique.
                        return x.Pass.Length == 0 ? null : x;
                    }
                }
                //一致しなければ基本エフェクトを使用してみる
                if (basicType == 1) return Share.BasicTecs.TecObject;
                if (basicType == 2) return Share.BasicTecs.TecObjectSS;

            }
            else
            {
                // Other kinds ignore resource conditions and take the first technique whose subset
                // set covers this subset.
                foreach (var x in _tec)
                {
                    if (x.IsDrawSubset(subset)) return x;
                }

                // Fallback only for ZPlot, Shadow and Edge. The Other kind has no basic
                // counterpart and falls through to null.
                switch (tecType)
                {
                    case MMETechnique.TecType.ZPlot:
                        return Share.BasicTecs.TecZPlot;
                    case MMETechnique.TecType.Shadow:
                        return Share.BasicTecs.TecShadow;
                    case MMETechnique.TecType.Edge:
                        return Share.BasicTecs.TecEdge;
                }
            }
            return null;
        }

        /// <summary>
        /// Material参照テーブルを配列化する
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private int[] MaterialTableToIndices(Dictionary<int, int> table = null)
        {
            // Material count is the smaller of the GPU-side materials and the PMX materials. With
            // 5 and 3 that gives 0..2, so indices past either list are never produced when no
            // table is given.
            int count = Math.Min(PmxModelEf.Materials.Length, Pmx.MaterialList.Count);

            int[] indices = null;
            if (table == null)
            {
                // No table means every material in order, e.g. count 3 gives [0, 1, 2].
                indices = Enumerable.Range(0, count).ToArray();
            }
            else
            {
                // With a table, only its keys are used, in the dictionary's order; its values and
                // the count above are ignored, so the keys must already be valid indices.
                indices = table.Keys.ToArray();
            }

            return indices;
        }

        /// <summary>
        /// ZPlot描画(頂点変更用).
        /// 変更なしの場合は描画しない
        /// </summary>
        /// <param name="materialTable"></param>
        public void DrawZPlot(Dictionary<int, int> materialTable = null)
        {
            // Renders depth for self shadow into the model's Z target, then hands that texture to
            // both effect objects in finally, even after an early return or an exception.
            try
            {
                //ZMap描画先に切り替え
                PmxModelEf.ChangeZRenderTarget();

                // The model vertex buffer is bound once here; a Buffer pass replaces it and must
                // rebind it afterwards.
                PmxModelEf.SetVertexBuffer();

                // vCount and fCount are captured by drawPass, which overwrites them during Buffer
                // passes and then restores them.
                int vCount = Pmx.VertexList.Count;

                // The Z target is cleared to white and far depth before the empty-model check, so
                // a model with no materials still leaves a cleared map.
                Device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.White, 1.0f, 0);

                if (Math.Min(PmxModelEf.Materials.Length, Pmx.MaterialList.Count) <= 0)
                    return;

                MMETechnique tec = null;

                // A material table restricts ZPlot to those materials; DrawModel calls this with
                // no table, so it covers every material.
                int[] indices = MaterialTableToIndices(materialTable);
                for (int si = 0, sc = indices.Length; si < sc; si++)
                {
                    int i = indices[si];
                    // Materials without an index buffer, or whose part is hidden, are skipped in
                    // every draw path.
                    if (PmxModelEf.IndexBuffers[i] == null || PmxModelEf.EnableParts[i] == false) continue;

                    var material = Pmx.MaterialList[i];

                    //次の条件を満たす場合のみZPlot描画
                    //Materialの「セルフ影マップ」チェックが入っている
                                        //描画方法が点ではない
                    if (!material.GetFlag(PmxLib.PmxMaterial.MaterialFlags.EnableSelfShadowMap)
                        || PmxModelEf.PrimitiveTypes[i] == PrimitiveType.PointList
                        ) continue;


                    // Primitive count for this material, passed to DrawIndexedPrimitives.
                    int fCount = PmxModelEf.IndexBufferSize[i];

                    //テクニックの取得
                    //ZPlotは常に補助効果を上書きするので既存のあるなしは関係ない
                    tec = GetDrawTechnique(i, MMETechnique.TecType.ZPlot);
                    // Null here means no ZPlot technique and no basic fallback, or a matched
                    // technique with zero passes.
                    if (tec == null) continue;

                    // When the technique already is the shared basic one, BasicDraw passes are not
                    // swapped again.
                    bool isBasic = tec == Share.BasicTecs.TecZPlot;

                    //エフェクト用パラメータの設定
                    bool alpha_t, alpha_e;

                    // Both effect objects get this material's values, basic one first; a false
                    // return (no Material block) skips the material.
                    if (!UpdateMaterialParameter(Share.BasicEffectObject, i, out alpha_t, out alpha_e, true)) continue;
                    // alpha_t and alpha_e keep the values from this second call, which reads the
                    // same per-material data as the first.
                    if (!UpdateMaterialParameter(EffectObject, i, out alpha_t, out alpha_e, true)) continue;
                    // A material whose diffuse alpha is exactly 0 is left out of the depth map.
                    if (alpha_t) continue;

                    // The index buffer is set per material; the vertex buffer stays bound from
                    // above.
                    Device.Indices = PmxModelEf.IndexBuffers[i];

                    //既存エフェクトの描画開始
                    tec.Active();
                    // Each drawPass call must leave tec begun, because tec.Effect.End runs once
                    // after all passes.
                    tec.Effect.Begin(FX.None);

                    // Draws one pass of the ZPlot technique; RunTechniqueScript may call it
                    // several times or out of order.
                    Action<int> drawPass = (pass) =>
                    {
                        // A disabled pass draws nothing and leaves the Begin state untouched.
                        if (!tec.Pass[pass].Enable) return;

                        // A BasicDraw pass in a non-basic technique is drawn with the shared basic
                        // ZPlot technique instead.
                        bool usebasic = !isBasic && tec.Pass[pass].BasicDraw;
                        MMETechnique basictec = null;

                        //Draw用基本エフェクトに切り替え
                        if (usebasic)
                        {
                            // The model technique is ended before the basic technique begins, and
                            // it is begun again further down, so tec is still begun when this pass
                            // returns.
                            tec.Effect.End();

                            basictec = Share.BasicTecs.TecZPlot;
                            basictec.Active();
                            basictec.Effect.Begin(FX.None);
                            // The basic technique always draws its pass 0, whatever pass number
                            // was asked for.
                            basictec.Effect.BeginPass(0);
                        }
                        else
                        {
                            //パスの描画開始
                            tec.Effect.BeginPass(pass);
                        }

                        // A Buffer pass draws the screen quad from TextureCopy instead of the
                        // model.
                        bool buffer = tec.Pass[pass].PassType == MMETechnique.MMEPassType.Buffer;

                        if (buffer)
                        {
                            //通常のバッファ向け準備
                            Manager.TextureCopy.SetBuffer();
                            // The quad is 4 vertices and 2 triangles; these captured values are
                            // restored further down.
                            vCount = 4;
                            fCount = 2;
                        }

                        //テクニックの種類により処理分岐
                        Device.DrawIndexedPrimitives(PmxModelEf.PrimitiveTypes[i], 0, 0, vCount, 0, fCount);

                        // Two-sided materials are drawn again with clockwise culling, then culling
                        // goes back to counterclockwise. This path uses fixed cull values, not the
                        // model's Culling settings.
                        if (!buffer && material.GetFlag(PmxLib.PmxMaterial.MaterialFlags.EnableTwoSided))
                        {
                            Device.SetRenderState(RenderState.CullMode, Cull.Clockwise);
                            Device.DrawIndexedPrimitives(PmxModelEf.PrimitiveTypes[i], 0, 0, vCount, 0, fCount);
                            Device.SetRenderState(RenderState.CullMode, Cull.Counterclockwise);
                        }

                        //通常バッファ後はパスフラグや一部描画を初期化
                        if (buffer)
                        {
                            // SetBuffer replaced the stream and index buffers, so the model's
                            // buffers and counts are restored before the next pass.
                            PmxModelEf.SetVertexBuffer();
                            Device.Indices = PmxModelEf.IndexBuffers[i];
                            vCount = Pmx.VertexList.Count;
                            fCount = PmxModelEf.IndexBufferSize[i];
                        }

                        //パスを戻す
                        if (usebasic)
                        {
                            // End the basic technique and begin the model technique again, so the
                            // outer End call stays balanced.
                            basictec.Effect.EndPass();
                            basictec.Effect.End();

                            tec.Active();
                            tec.Effect.Begin(FX.None);
                        }
                        else
                            tec.Effect.EndPass();
                    };

                    //テクニック操作スクリプト式
                    if (tec.ScriptCtrl == null)
                    {
                        // Without a technique script every pass runs once in order.
                        for (int p = 0; p < tec.Pass.Length; p++)
                            drawPass(p);
                    }
                    else
                    {
                        // The script decides which passes run, how often, and into which targets.
                        RunTechniqueScript(tec, drawPass);
                    }

                    tec.Effect.End();
                }
            }
            catch (Exception)
            {
                // Any exception during the Z pass ends both effects so neither is left begun; the
                // exception is not rethrown.
                Share.BasicEffectObject.Effect.End();
                EffectObject.Effect.End();
            }
            finally
            {
                // Texture stage 0 is cleared and the default render target restored before the Z
                // texture is read back.
                Device.SetTexture(0, null);
                Manager.ResetRenderTarget(true, true, true);

                //地面影テクスチャをセット
                EffectObject.ZPlot.Map = PmxModelEf.GetZTexture();
                EffectObject.UpdateParameter(MMEEffectObject.UpdateType.ZPlot);
                Share.BasicEffectObject.ZPlot.Map = PmxModelEf.GetZTexture();
                Share.BasicEffectObject.UpdateParameter(MMEEffectObject.UpdateType.ZPlot);
            }
        }

        /// <summary>
        /// 影、地面影以外のモデル部分の描画
        /// </summary>
        /// <param name="ss"></param>
        /// <param name="mx"></param>
        /// <param name="vCount"></param>
        /// <param name="fCount"></param>
        private void DrawModel_Object(bool ss, int mx, int vCount, int fCount)
        {
            // Draws the lit surface of one material; the caller has already set its index buffer
            // and material values.
            var material = Pmx.MaterialList[mx];

            // Self shadow is used only when the caller asks for it and the material has
            // DrawSelfShadow set.
            ss = ss && material.GetFlag(PmxLib.PmxMaterial.MaterialFlags.DrawSelfShadow);

            //テクニックの取得
            MMETechnique tec = ss ? GetDrawTechnique(mx, MMETechnique.TecType.ObjectSS)
                : GetDrawTechnique(mx, MMETechnique.TecType.Object);
            // Null means no usable technique, including a match with zero passes.
            if (tec == null) return;

            // Compared with the basic technique of the same self-shadow kind chosen above.
            bool isBasic = tec == ((ss) ? Share.BasicTecs.TecObjectSS : Share.BasicTecs.TecObject);

            // Kept so a Buffer pass can put the model counts back after drawing the quad.
            int vCountOrg = vCount;
            int fCountOrg = fCount;

            //ポイントスプライト設定
            PmxModelEf.SetPointSize(Device, mx);

            //影テクスチャをセットしてサンプラステート変更
            Device.SetTexture(0, PmxModelEf.GetZTexture());
            Device.SetSamplerState(0, SamplerState.MinFilter, TextureFilter.Linear);
            Device.SetSamplerState(0, SamplerState.MagFilter, TextureFilter.Linear);

            //既存エフェクトの描画開始
            tec.Active();
            tec.Effect.Begin(FX.None);


            // Same pass protocol as in DrawZPlot; the basic swap picks TecObjectSS or TecObject by
            // the self-shadow flag.
            Action<int> drawPass = (pass) =>
            {
                if (!tec.Pass[pass].Enable) return;

                bool usebasic = !isBasic && tec.Pass[pass].BasicDraw;
                MMETechnique basictec = null;

                // The primitive type is taken per pass, because a Buffer pass forces it to
                // TriangleList.
                PrimitiveType pType = PmxModelEf.PrimitiveTypes[mx];

                //Draw用基本エフェクトに切り替え
                if (usebasic)
                {
                    tec.Effect.End();

                    if (ss)
                        basictec = Share.BasicTecs.TecObjectSS;
                    else
                        basictec = Share.BasicTecs.TecObject;

                    basictec.Active();
                    basictec.Effect.Begin(FX.None);
                    basictec.Effect.BeginPass(0);
                }
                else
                {
                    //パスの描画開始
                    tec.Effect.BeginPass(pass);
                }

                // A Buffer pass draws the screen quad instead of the model.
                bool buffer = tec.Pass[pass].PassType == MMETechnique.MMEPassType.Buffer;

                if (buffer)
                {
                    //通常のバッファ向け準備
                    Manager.TextureCopy.SetBuffer();
                    vCount = 4;
                    fCount = 2;
                    pType = PrimitiveType.TriangleList;
                }

                //テクニックの種類により処理分岐
                Device.DrawIndexedPrimitives(pType, 0, 0, vCount, 0, fCount);

                // The back-face draw runs only for two-sided triangle-list materials; it checks
                // the material's own type, not pType. Culling is reversed for the second draw and
                // then restored to the model's setting.
                if (!buffer && material.GetFlag(PmxLib.PmxMaterial.MaterialFlags.EnableTwoSided)
                     && PmxModelEf.PrimitiveTypes[mx] == PrimitiveType.TriangleList)
                {
                    Device.SetRenderState(RenderState.CullMode, PmxModelEf.CullingRev);
                    Device.DrawIndexedPrimitives(pType, 0, 0, vCount, 0, fCount);
                    Device.SetRenderState(RenderState.CullMode, PmxModelEf.Culling);
                }

                //通常バッファ後はパスフラグや一部描画を初期化
                if (buffer)
                {
                    // Rebind the model buffers and counts that the quad replaced.
                    PmxModelEf.SetVertexBuffer();
                    Device.Indices = PmxModelEf.IndexBuffers[mx];
                    vCount = vCountOrg;
                    fCount = fCountOrg;
                }

                //パスを戻す
                if (usebasic)
                {
                    basictec.Effect.EndPass();
                    basictec.Effect.End();

                    tec.Active();
                    tec.Effect.Begin(FX.None);
                }
                else
                    tec.Effect.EndPass();
            };

            //テクニック操作スクリプト式
            if (tec.ScriptCtrl == null)
            {
                for (int p = 0; p < tec.Pass.Length; p++)
                    drawPass(p);
            }
            else
            {
                RunTechniqueScript(tec, drawPass);
            }

            tec.Effect.End();
        }

        /// <summary>
        /// 輪郭部分の描画
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="vCount"></param>
        /// <param name="fCount"></param>
        private void DrawModel_Edge(int mx, int vCount, int fCount)
        {
            //輪郭描画無しか判定
            if (PmxModelEf.EnableEdge == false) return;

            //MaterialのEdgeをチェック
            if (!Pmx.MaterialList[mx].GetFlag(PmxLib.PmxMaterial.MaterialFlags.DrawEdge)) return;

            //TriangleList以外は輪郭なし
            if (PmxModelEf.PrimitiveTypes[mx] != PrimitiveType.TriangleList) return;

            // Outline drawing for one material; it returns early when outlines are off for the
            // model, for the material, or for a non-triangle-list material.
            MMETechnique tec = null;

            // Kept so a Buffer pass can restore the model counts.
            int vCountOrg = vCount;
            int fCountOrg = fCount;

            // An edge technique that matches with zero passes suppresses the outline, and that
            // check runs before EdgeDrawAsBasic is applied.
            tec = GetDrawTechnique(mx, MMETechnique.TecType.Edge);
            //「輪郭」指定テクニックがなく、それに対する補助エフェクト「なし」の場合は描画しない
            if (tec != null && tec.Pass.Length == 0) return;

            // With EdgeDrawAsBasic set, the basic edge technique replaces whatever was found,
            // including null.
            if (EdgeDrawAsBasic) tec = Share.BasicTecs.TecEdge;

            // Reached only when EdgeDrawAsBasic is false and no edge technique exists at all.
            if (tec == null) return;

            // True whenever EdgeDrawAsBasic is set, so BasicDraw swapping happens only with the
            // effect's own edge technique.
            bool isBasic = tec == Share.BasicTecs.TecEdge;

            //既存エフェクトの描画開始
            tec.Active();
            tec.Effect.Begin(FX.None);
            // Reversed culling is set for the whole technique and restored after all passes have
            // run.
            Device.SetRenderState(RenderState.CullMode, PmxModelEf.CullingRev);

            Action<int> drawPass = (pass) =>
            {
                if (!tec.Pass[pass].Enable) return;

                bool usebasic = !isBasic && tec.Pass[pass].BasicDraw;
                MMETechnique basictec = null;

                PrimitiveType pType = PmxModelEf.PrimitiveTypes[mx];

                //Draw用基本エフェクトに切り替え
                if (usebasic)
                {
                    tec.Effect.End();

                    //描画基本Drawは輪郭は簡潔のため共通化
                    basictec = Share.BasicTecs.TecEdge;

                    basictec.Active();
                    basictec.Effect.Begin(FX.None);
                    basictec.Effect.BeginPass(0);
                }
                else
                {
                    //パスの描画開始
                    tec.Effect.BeginPass(pass);
                }

                bool buffer = tec.Pass[pass].PassType == MMETechnique.MMEPassType.Buffer;

                if (buffer)
                {
                    //通常のバッファ向け準備
                    Manager.TextureCopy.SetBuffer();
                    // The quad count replaces the model counts; the primitive type is still the
                    // material's, which is TriangleList here.
                    vCount = 4;
                    fCount = 2;
                }

                //通常描画
                Device.DrawIndexedPrimitives(PmxModelEf.PrimitiveTypes[mx], 0, 0, vCount, 0, fCount);

                //通常バッファ後はパスフラグや一部描画を初期化
                if (buffer)
                {
                    // Rebind the model buffers and counts that the quad replaced.
                    PmxModelEf.SetVertexBuffer();
                    Device.Indices = PmxModelEf.IndexBuffers[mx];
                    vCount = vCountOrg;
                    fCount = fCountOrg;
                }

                //パスを戻す
                if (usebasic)
                {
                    basictec.Effect.EndPass();
                    basictec.Effect.End();

                    tec.Active();
                    tec.Effect.Begin(FX.None);
                }
                else
                    tec.Effect.EndPass();
            };

            //テクニック操作スクリプト式
            if (tec.ScriptCtrl == null)
            {
                for (int p = 0; p < tec.Pass.Length; p++)
                    drawPass(p);
            }
            else
            {
                RunTechniqueScript(tec, drawPass);
            }

            // Restore the model's normal culling after the reversed-cull outline passes.
            Device.SetRenderState(RenderState.CullMode, PmxModelEf.Culling);

            //描画終了
            tec.Effect.End();

        }

        /// <summary>
        /// 影部分の描画
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="vCount"></param>
        /// <param name="fCount"></param>
        private void DrawModel_Shadow(int mx, int vCount, int fCount)
        {
            // Ground shadow is drawn only when the model shows floor shadows and the material has
            // GroundShadow set.
            if (PmxModelEf.ShowFloorShadow == false) return;

            //MaterialのCastShadowをチェック
            if (!Pmx.MaterialList[mx].GetFlag(PmxLib.PmxMaterial.MaterialFlags.GroundShadow)) return;

            MMETechnique tec = null;

            // Null means no shadow technique and no basic fallback, or a matched technique with
            // zero passes.
            tec = GetDrawTechnique(mx, MMETechnique.TecType.Shadow);
            if (tec == null) return;

            //影の描画はWorld行列を操作、および深度カリングなのでefファイル依存
            //のものに関しては基本が優先される
            bool isBasic = tec == Share.BasicTecs.TecShadow;

            // Kept so a Buffer pass can restore the model counts.
            int vCountOrg = vCount;
            int fCountOrg = fCount;

            //影位置描画に設定
            UpdateShadowParameter(Share.BasicEffectObject, false);
            UpdateShadowParameter(EffectObject, false);

            //アルファブレンドOFF
            Device.SetRenderState(RenderState.AlphaBlendEnable, false);

            //既存エフェクトの描画開始
            tec.Active();
            // The technique begins after the world matrix is swapped, so every pass sees the
            // projected geometry.
            tec.Effect.Begin(FX.None);

            Action<int> drawPass = (pass) =>
            {
                if (!tec.Pass[pass].Enable) return;

                bool usebasic = !isBasic && tec.Pass[pass].BasicDraw;
                MMETechnique basictec = null;
                // Forced to TriangleList for a Buffer pass and left as the material's type
                // otherwise.
                PrimitiveType pType = PmxModelEf.PrimitiveTypes[mx];


                //Draw用基本エフェクトに切り替え
                if (usebasic)
                {
                    tec.Effect.End();

                    // Every BasicDraw shadow pass uses the one shared basic shadow technique.
                    basictec = Share.BasicTecs.TecShadow; //影の基本描画はDrawShadow共通化

                    basictec.Active();
                    basictec.Effect.Begin(FX.None);
                    basictec.Effect.BeginPass(0);
                }
                else
                {
                    //パスの描画開始
                    tec.Effect.BeginPass(pass);
                }

                bool buffer = tec.Pass[pass].PassType == MMETechnique.MMEPassType.Buffer;

                if (buffer)
                {
                    //通常のバッファ向け準備
                    Manager.TextureCopy.SetBuffer();
                    vCount = 4;
                    fCount = 2;
                    pType = PrimitiveType.TriangleList;
                }

                // Culling is off for each shadow draw whatever the two-sided flag is, then set
                // back to the model's culling.
                Device.SetRenderState(RenderState.CullMode, Cull.None); //TwoSide無関係に表面影として描画

                //テクニックの種類により処理分岐
                Device.DrawIndexedPrimitives(pType, 0, 0, vCount, 0, fCount);

                Device.SetRenderState(RenderState.CullMode, PmxModelEf.Culling);


                //通常バッファ後はパスフラグや一部描画を初期化
                if (buffer)
                {
                    // Rebind the model buffers and counts that the quad replaced.
                    PmxModelEf.SetVertexBuffer();
                    Device.Indices = PmxModelEf.IndexBuffers[mx];
                    vCount = vCountOrg;
                    fCount = fCountOrg;
                }

                //パスを戻す
                if (usebasic)
                {
                    basictec.Effect.EndPass();
                    basictec.Effect.End();

                    tec.Active();
                    tec.Effect.Begin(FX.None);
                }
                else
                    tec.Effect.EndPass();
            };

            //テクニック操作スクリプト式
            if (tec.ScriptCtrl == null)
            {
                for (int p = 0; p < tec.Pass.Length; p++)
                    drawPass(p);
            }
            else
            {
                RunTechniqueScript(tec, drawPass);
            }

            //描画終了
            tec.Effect.End();

            //設定の戻し
            UpdateShadowParameter(Share.BasicEffectObject, true);
            // Both world matrices go back to identity, not to an earlier value.
            UpdateShadowParameter(EffectObject, true);
            // Alpha blending is switched back on regardless of its state before the call.
            Device.SetRenderState(RenderState.AlphaBlendEnable, true);
        }

        /// <summary>
        /// 描画スクリプトの実行
        /// </summary>
        public void DrawScript(bool ss, bool onlyEmpty = true)
        {
            // Runs techniques that drive drawing through scripts; each technique draws the model
            // with basic effects over its own subset table.
            MMETechnique[] tecs = null;

            // With onlyEmpty, every technique in the Empty group is run.
            if (onlyEmpty)
            {
                //描画スクリプトの場合、描画のためにTechnique属性指定して描画
                tecs = Tecs.Empty;
            }
            else
            {
                // Otherwise the object technique for subset 0 is looked up for the current
                // self-shadow mode.
                var tec = ss ? GetDrawTechnique(0, MMETechnique.TecType.ObjectSS)
                    : GetDrawTechnique(0, MMETechnique.TecType.Object);

                bool isBasic = tec == ((ss) ? Share.BasicTecs.TecObjectSS : Share.BasicTecs.TecObject);
                //描画基本Drawの場合はSS設定ファイルを参照
                //  ZMapは不要になるため、それ向けF.Obj系の基本を見る必要はないため
                if (tec == null || isBasic)
                {
                    // A missing or basic result tries the other self-shadow kind. For example,
                    // with ss true and no ObjectSS match, an effect Object technique for subset 0
                    // is used; if that lookup also returns basic, nothing is drawn.
                    tec = !ss ? GetDrawTechnique(0, MMETechnique.TecType.ObjectSS)
                        : GetDrawTechnique(0, MMETechnique.TecType.Object);
                    isBasic = tec == ((!ss) ? Share.BasicTecs.TecObjectSS : Share.BasicTecs.TecObject);
                    if (isBasic) return;
                }

                // The other kind can still be null when a matched technique had zero passes.
                if (tec == null) return;

                tecs = new MMETechnique[] { tec };
            }
            
            // Tecs.Empty may be null.
            if (tecs == null) return;

            foreach (var tec in tecs)
            {
                try
                {
                    if (tec == null)
                        continue;

                    // The technique's subset table becomes the material table, so only those
                    // materials are drawn.
                    var materialTable = tec.GetSubsetTable();

                    // Only a scripted technique is begun here; the finally block ends it under the
                    // same condition.
                    if (tec != null && tec.ScriptCtrl != null)
                    {
                        //既存エフェクトの描画開始
                        tec.Active();
                        tec.Effect.Begin(FX.None);

                        // A Buffer pass draws the quad under this technique; any other pass draws
                        // the model's materials through DrawModel with basic effects.
                        Action<int> drawPass = (pass) =>
                        {
                            if (!tec.Pass[pass].Enable) return;

                            if (tec.Pass[pass].PassType == MMETechnique.MMEPassType.Buffer)
                            {
                                tec.Effect.BeginPass(pass);

                                //通常のバッファ向け準備
                                Manager.TextureCopy.SetBuffer();
                                Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 4, 0, 2);

                                tec.Effect.EndPass();
                            }
                            else
                                DrawModel(ss, true, materialTable);
                        };

                        // The script chooses the order, repeats and render targets of these pass
                        // calls.
                        RunTechniqueScript(tec, drawPass);
                    }
                    else
                    {
                        // An unscripted technique draws its subset once with the basic effects.
                        DrawModel(ss, true, materialTable);
                    }
                }
                catch (Exception)
                {
                    // A failing technique is skipped and the rest still run; finally still ends a
                    // scripted one.
                    continue;
                }
                finally
                {
                    if (tec != null && tec.ScriptCtrl != null)
                        tec.Effect.End();
                }
            }
        }

        /// <summary>
        /// モデルの描画
        /// </summary>
        /// <param name="ss"></param>
        /// <param name="basic">Trueの場合基本エフェクトで描画</param>
        public void DrawModel(bool ss, bool basic = false, Dictionary<int, int> materialTable = null)
        {
            // EffectObject and Tecs are saved because basic mode swaps them for the shared ones;
            // finally restores them.
            var tempEf = EffectObject;
            var ts = Tecs;

            try
            {
                // Binds the model vertex buffer; the vertex count below is the PMX vertex count.
                PmxModelEf.SetVertexBuffer();

                int vCount = Pmx.VertexList.Count;

                int count = Math.Min(PmxModelEf.Materials.Length, Pmx.MaterialList.Count);

                // Basic mode sends both technique lookup and parameter updates to the shared basic
                // set, ZPlot included.
                if (basic)
                {
                    EffectObject = Share.BasicEffectObject;
                    Tecs = Share.BasicTecs;
                }

                //ZPlotは実行前に描画
                if (ss) DrawZPlot();

                // With a table only its keys are drawn; the ZPlot pass above always covers every
                // material.
                int[] indices = MaterialTableToIndices(materialTable);
                for (int si = 0, sc = indices.Length; si < sc; si++)
                {
                    // Material index used for all per-material arrays below.
                    int mx = indices[si];
                    //TriangleStrip(輪郭)などは処理にメモリが足りない場合、
                    //Bufferが生成されずnullになる場合があるのでスキップ処理

                    if (PmxModelEf.IndexBuffers[mx] == null || PmxModelEf.EnableParts[mx] == false) continue;

                    //エフェクト用パラメータの設定
                    bool alpha_t, alpha_e;

                    // Both effect objects are updated, and a false return skips the material. The
                    // alpha flags come from the second call.
                    if (!UpdateMaterialParameter(Share.BasicEffectObject, mx, out alpha_t, out alpha_e, true)) continue;
                    // In basic mode this updates the shared object a second time, because
                    // EffectObject now refers to it.
                    if (!UpdateMaterialParameter(EffectObject, mx, out alpha_t, out alpha_e, true)) continue;

                    //描画に必要なインデックスデータ(Buffer)セット
                    int fCount = PmxModelEf.IndexBufferSize[mx];

                    // The index buffer and its primitive count are set once and reused by all
                    // three draws.
                    Device.Indices = PmxModelEf.IndexBuffers[mx];

                    // Fixed order per material: surface, then outline, then ground shadow. A
                    // diffuse alpha of exactly 0 skips surface and shadow, and an edge alpha of 0
                    // skips the outline.
                    if (!alpha_t) DrawModel_Object(ss, mx, vCount, fCount);
                    if (!alpha_e) DrawModel_Edge(mx, vCount, fCount);
                    if (!alpha_t) DrawModel_Shadow(mx, vCount, fCount);
                }

            }
            catch (Exception)
            {
                // Any exception ends both effects so neither is left begun; the exception is not
                // rethrown.
                Share.BasicEffectObject.Effect.End();
                EffectObject.Effect.End();
            }
            finally
            {
                // Restored even after an exception, so basic mode never leaks past this call.
                EffectObject = tempEf;
                Tecs = ts;
            }

        }

        /// <summary>
        /// エフェクトファイルのフレーム単位の変数を設定.
        /// 用途を無視して同じ設定できるものは全て設定
        /// </summary>
        /// <param name="ef"></param>
        /// <param name="efUpdate"></param>
        public void UpdateFrameParameter(MMEEffectObject ef, bool efUpdate = true)
        {
            //変数登録順に設定

            #region Fix
            if (ef.FixParameter != null)
            {
                // These four values come from the camera and model state; transp and opadd are
                // always written as false.
                ef.FixParameter.parthf = Manager.Camera.OrthoProjection; //パース状態
                ef.FixParameter.transp = false; //?書くだけ
                ef.FixParameter.use_toon = PmxModelEf.FlatLighting; //拡散色を固定値にする
                ef.FixParameter.opadd = false; //?書くだけ

                // Counts come from the PMX lists, not from the GPU-side arrays.
                ef.FixParameter.VertexCount = Pmx.VertexList.Count;
                ef.FixParameter.SubsetCount = Pmx.MaterialList.Count;
            }
            #endregion Fix

            #region Camera
            if (ef.Camera != null)
            {
                // View comes from the camera object; projection is read from the device's current
                // transform.
                ef.Camera.ViewMatrix = Manager.Camera.ViewMatrix;
                ef.Camera.ProjMatrix = Device.GetTransform(TransformState.Projection);

                ef.Camera.CameraPosition = Manager.Camera.CameraPosition;
                // Direction is from the camera position toward its target, normalized.
                ef.Camera.CameraDirection = Manager.Camera.CameraTarget - Manager.Camera.CameraPosition;
                ef.Camera.CameraDirection.Normalize();

                // Viewport size in pixels of the device's current viewport.
                ef.Camera.ViewportSize = new Vector2(Device.Viewport.Width, Device.Viewport.Height);
            #endregion Camera
            }

            #region Light
            if (ef.Light != null)
            {
                Matrix viewm, projm;
                Vector3 cpos;
                // Light view and projection are built by the model from the light direction; the
                // position output is not used.
                PmxModelEf.GetLightViewPersMatrix(Manager.Light.Direction, out viewm, out projm, out cpos);
                ef.Light.LightViewMatrix = viewm;
                ef.Light.LightProjMatrix = projm;

                // The light position is pushed 1e20 units opposite the light direction.
                ef.Light.LightPosition = -Manager.Light.Direction * 1e+20f;
                ef.Light.LightDirection = Manager.Light.Direction;
                // Ambient is folded into the light color per channel as diffuse + ambient - 1. For
                // example, light 0.6 with ambient 1.0 gives 0.6, and with ambient 0.8 gives 0.4.
                Vector3 diff = Manager.Light.Diffuse.ToVector3();
                Color4 ambi = new Color4(Manager.Ambient);
                diff.X += ambi.Red - 1;
                diff.Y += ambi.Green - 1;
                diff.Z += ambi.Blue - 1;

                // Effect diffuse light is zero, and the combined color goes to both ambient and
                // specular.
                ef.Light.Diffuse = Vector3.Zero;
                ef.Light.Ambient = diff;
                ef.Light.Specular = diff;

                // The ground shadow color is the combined light color with alpha 1.
                ef.Light.GroundShadow = new Vector4(ef.Light.Ambient, 1.0f);
            #endregion Light
            }

            #region ShadowMatrix
            // Directional light (w = 0) projected onto a plane with normal +Y and D of 0.05. This
            // is computed on every call, even when ef.Light is null.
            ShadowMatrix = Matrix.Shadow(new Vector4(-Manager.Light.Direction, 0), new Plane(Vector3.UnitY, 0.05f));

            #endregion ShadowMatrix

            #region Time
            if (ef.Time != null)
            {
                // Time assumes 30 frames per second: frame 90 gives 3.0 s, and every frame reports
                // an elapsed time of 1/30 s.
                ef.Time.Time = (float)Share.EffectFrame / 30.0f;
                ef.Time.ElapsedTime = 1.0f / 30.0f;
            }
            #endregion Time

            #region Mouse
            if (ef.Mouse != null)
            {
                // Mouse values are copied from the shared state, so all draw objects see the same
                // input.
                ef.Mouse.Position = Share.MouseState.Position;
                ef.Mouse.LeftButtonState = Share.MouseState.LeftButtonState;
                ef.Mouse.RightButtonState = Share.MouseState.RightButtonState;
                ef.Mouse.MiddleButtonState = Share.MouseState.MiddleButtonState;
            }
            #endregion Mouse

            //重い場合はまとめて呼び出す
            if (efUpdate)
            {
                // Uploads happen only when efUpdate is true, so a caller can batch them.
                ef.UpdateParameter(MMEEffectObject.UpdateType.Frame);
                ef.UpdateParameter_RenderTarget(Manager);
                ef.UpdateParameter_CtrlObject(
                    name =>
                    {
                        // Unknown bone names, or a missing table, resolve to the zero vector.
                        if (Share.BonePositionTable == null || !Share.BonePositionTable.ContainsKey(name))
                            return Vector3.Zero;
                        return Share.BonePositionTable[name];
                    },
                    null //未使用
                 );
            }
        }

        /// <summary>
        /// 影用パラメータ更新
        /// </summary>
        /// <param name="ef"></param>
        public void UpdateShadowParameter(MMEEffectObject ef, bool rev)
        {
            // rev true restores identity; false applies ShadowMatrix. The shadow parameters are
            // uploaded in both cases.
            if (rev)
            {
                ef.WorldMatrix = Matrix.Identity;
            }
            else
            {
                ef.WorldMatrix = ShadowMatrix;
            }

            ef.UpdateParameter_Shadow();
        }

        /// <summary>
        /// エフェクトファイルのフレーム単位の変数を設定
        /// </summary>
        /// <param name="efUpdate"></param>
        /// <param name="basic"></param>
        public void UpdateFrameParameter(bool efUpdate = true, bool basic = true)
        {
            // The model effect is updated first, and the shared basic effect too unless basic is
            // false.
            UpdateFrameParameter(EffectObject, efUpdate);
            if (basic) UpdateFrameParameter(Share.BasicEffectObject, efUpdate);
        }

        /// <summary>
        /// エフェクトパラメータの設定(マテリアル単位)
        /// </summary>
        /// <param name="ef"></param>
        /// <param name="mx"></param>
        /// <param name="efUpdate"></param>
        public bool UpdateMaterialParameter(MMEEffectObject ef, int mx, out bool mt_alpha, out bool eg_alpha, bool efUpdate = true)
        {
            // Both flags start false, so a material without MaterialPara data counts as visible.
            mt_alpha = false;
            eg_alpha = false;

            // An effect with no Material parameter block returns false, and every caller then
            // skips the material.
            if (ef.Material == null) return false;

            // SafeGet may return null for either entry; texture arrays further down are indexed
            // directly.
            var material = PmxLib.CP.SafeGet(Pmx.MaterialList, mx);
            var matpara = PmxLib.CP.SafeGet(PmxModelEf.MaterialPara, mx);

            if (matpara != null)
            {
                ef.Material.Diffuse = matpara.Diffuse;
                // Only an alpha of exactly 0 marks the surface as invisible.
                mt_alpha = matpara.Diffuse.W == 0f;
                // Effect ambient takes the diffuse RGB, and effect emissive takes the material's
                // ambient.
                ef.Material.Ambient = new Vector3(matpara.Diffuse.X, matpara.Diffuse.Y, matpara.Diffuse.Z);
                ef.Material.Emissive = matpara.Ambient;
                ef.Material.Specular = matpara.Specular;
                ef.Material.SpecularPower = matpara.Power;
                ef.Material.ToonColor = matpara.ToonColor;
                ef.Material.EdgeColor = matpara.EdgeColor;
                // Only an edge alpha of exactly 0 suppresses the outline.
                eg_alpha = matpara.EdgeColor.W == 0;

                // Edge size scales with the model's edge value and, in perspective, with FOV over
                // the default FOV. For example, size 1, value 1 and twice the default FOV give 2.
                float ef_es = matpara.EdgeSize * PmxModelEf.EdgeValue;

                //とりあえずこうしてみた
                if (!Manager.Camera.OrthoProjection)
                {
                    ef_es *= Manager.Camera.FOV / SDXLib.CameraParameter.DefaultFieldOfViewY_Degree;
                }
                ef.Material.EdgeSize = ef_es;

            }

            //Tex 常にテクスチャが存在している場合のみ

            if (PmxModelEf.IsScreenTexMaterial(mx) && PmxModelEf.ScreenTexture.Enable)
            {
                //スクリーン画像設定の場合
                ef.Material.EnableTex = true;
                // The screen texture takes priority over the material's own texture for screen
                // materials.
                ef.Material.Tex = PmxModelEf.ScreenTexture.ScreenTexture;
            }
            else if (PmxModelEf.TexInfos[mx] != null && PmxModelEf.TexInfos[mx].Texture != null)
            {
                ef.Material.EnableTex = true;
                // Otherwise the material's loaded texture is used, if one exists.
                ef.Material.Tex = PmxModelEf.TexInfos[mx].Texture;
            }
            else
            {
                // EnableTex false feeds the tex condition in GetDrawTechnique.
                ef.Material.EnableTex = false;
                ef.Material.Tex = null;
            }

            // The sphere mode flags are set only when the PMX material is present; otherwise they
            // keep their earlier values.
            if (PmxModelEf.SphInfos[mx] != null && PmxModelEf.SphInfos[mx].Texture != null)
            {
                ef.Material.EnableSphere = true;
                ef.Material.SphereMap = PmxModelEf.SphInfos[mx].Texture;
                if (material != null)
                {
                    ef.Material.AddSphere = material.SphereMode == PmxLib.PmxMaterial.SphereModeType.Additional;
                    ef.Material.SubTex = material.SphereMode == PmxLib.PmxMaterial.SphereModeType.SubTexture;
                }

            }
            else
            {
                // Without a sphere texture all sphere parameters are cleared.
                ef.Material.EnableSphere = false;
                ef.Material.SphereMap = null;
                ef.Material.AddSphere = false;
                ef.Material.SubTex = false;
            }

            //Toonは表時設定またはテクスチャ無しの場合は乗算なし
            if (PmxModelEf.ToonMode == PmxEditor.PmxModelEf.ToonModeType.None ||
                PmxModelEf.ToonInfos[mx] == null ||
                PmxModelEf.ToonInfos[mx].Texture == null)
            {
                // The toon map gets the shared NullToonTex, not null, when toon is off or missing.
                ef.Material.EnableToon = false;
                ef.Material.ToonMap = Share.NullToonTex;
            }
            else
            {
                // A toon texture is used only when the model's toon mode is not None and the
                // texture loaded.
                ef.Material.EnableToon = true;
                ef.Material.ToonMap = PmxModelEf.ToonInfos[mx].Texture;
            }

            if (material != null)
            {
                // Vertex color use follows the material's DrawVertexColor flag, and is false with
                // no material.
                ef.Material.VertexColor = material.GetFlag(PmxLib.PmxMaterial.MaterialFlags.DrawVertexColor);
            }
            else
            {
                ef.Material.VertexColor = false;
            }

            if (efUpdate)
            {
                // Material values are uploaded only when efUpdate is true.
                ef.UpdateParameter(MMEEffectObject.UpdateType.Material);
            }

            // True means the material may be drawn; the out flags tell which parts are invisible.
            return true;
        }


        /// <summary>
        /// テクニック操作スクリプトの実行
        /// </summary>
        /// <param name="tec"></param>
        /// <param name="drawPass"></param>
        public void RunTechniqueScript(MMETechnique tec, Action<int> drawPass)
        {
            // A technique without a script does nothing here; callers then run its passes in
            // order.
            if (tec.ScriptCtrl == null) return;

            // Open loops, innermost on top.
            Stack<TecLoopCount> loopCount = new Stack<TecLoopCount>();

            // Last fetched color and depth-stencil surfaces, shared by the helper lambdas below.
            Surface buf = null;
            BaseTexture tex = null;
            Surface sbuf = null;
            BaseTexture stex = null;

            // Defaults for clears: white and depth 1, until SetClearColor or SetClearDepth change
            // them.
            Vector4 clearColor = new Vector4(1, 1, 1, 1);
            float clearDepth = 1;
            ClearFlags clearFlags = ClearFlags.None;

            int curTarget = -1; //デフォルト

            // The viewport size is saved so it can be put back after targets have changed it.
            Vector2 viewportSize = EffectObject.Camera != null ?
                EffectObject.Camera.ViewportSize : Vector2.Zero;


            // Fills tex and buf from the target; returns false for null.
            Func<MMERenderTarget, bool> getTarget = tgt =>
            {
                if (tgt != null)
                {
                    tgt.GetRenderTarget(Manager, out tex, out buf);
                    return true;
                }
                return false;
            };

            // A parameter that is not an MMERenderTarget is ignored, leaving the current target.
            Action<object, int> setTarget = (p, tgIndex) =>
            {
                var target = p as MMERenderTarget;
                if (getTarget(target))
                {
                    Manager.Direct3DDevice.SetRenderTarget(tgIndex, buf);
                    curTarget = tgIndex;

                    // The effect's viewport parameter follows the size of the bound surface.
                    EffectObject.UpdateParameter_Viewport(new Vector2(buf.Description.Width, buf.Description.Height));
                }
            };


            // Returns a slot to its default binding; no pixels are cleared. Slot 0 resets the base
            // target, and other slots are unbound.
            Action<int> clearRenderTarget = tgIndex =>
            {
                if (tgIndex == 0)
                {
                    //ベース
                    Manager.ResetRenderTarget(true, true, true);
                }
                else
                {
                    //追加などをデフォルト相当で
                    Manager.Direct3DDevice.SetRenderTarget(tgIndex, null);
                }

                // The viewport parameter is set back to the size of the manager's current buffer.
                var orgbuf = Manager.GetCurrentRenderBuffer();
                var viewport = new Vector2(orgbuf.Target.Description.Width, orgbuf.Target.Description.Height);
                EffectObject.UpdateParameter_Viewport(viewport);

                // Forget the fetched target so later statements do not reuse it.
                tex = null;
                buf = null;
                curTarget = -1;
            };

            // Fills stex and sbuf from the target; returns false for null.
            Func<MMEDepthStencilTarget, bool> getStencil = tgt =>
            {
                if (tgt != null)
                {
                    tgt.GetDepthStencil(Manager, out stex, out sbuf);
                    return true;
                }
                return false;
            };


            //ScriptExternal=Color時に描画するTempBuffer
            SDXLib.RenderBuffer tempbuf = null;
            // For ScriptExternal, the current render buffer is copied to the shared temp buffer
            // before any statement runs.
            if (tec.ScriptCtrl.ExistScriptExternal && Share.TempBuffer != null)
            {
                var orgBuf = Manager.GetCurrentRenderBuffer();
                int tbuf = Share.TempBuffer.GetBuffer(Manager, out tempbuf);
                if (tempbuf.Target != null)
                {

                    if (orgBuf.Target.Description.Width != tempbuf.Target.Description.Width ||
                        orgBuf.Target.Description.Height != tempbuf.Target.Description.Height)
                    {
                        // A temp buffer of the wrong size is disposed and rebuilt at the current
                        // buffer size before copying.
                        Share.TempBuffer.Buffer[tbuf].Dispose();
                        var size = new Size(orgBuf.Target.Description.Width, orgBuf.Target.Description.Height);
                        Share.TempBuffer.Buffer[tbuf] = new SDXLib.RenderBuffer(Manager.Direct3DDevice, size);
                        tempbuf = Share.TempBuffer.Buffer[tbuf];
                    }

                    // Copied without filtering; the sizes now match.
                    Manager.Direct3DDevice.StretchRectangle(orgBuf.Target, tempbuf.Target, TextureFilter.None);
                }
            }

            // The index is a plain int so that EndLoop can move it backwards.
            for (int i = 0; i < tec.ScriptCtrl.Statements.Length; i++)
            {
                var sts = tec.ScriptCtrl.Statements[i];

                switch (sts.StatementType)
                {
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetRenderTarget:
                        // SetRenderTarget1 to 3 bind the extra slots 1 to 3.
                        setTarget(sts.SubParameter, 0);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetRenderTarget1:
                        setTarget(sts.SubParameter, 1);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetRenderTarget2:
                        setTarget(sts.SubParameter, 2);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetRenderTarget3:
                        setTarget(sts.SubParameter, 3);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearRenderTarget:
                        // ClearRenderTarget statements only reset bindings; color clears come from
                        // ClearColor.
                        clearRenderTarget(0);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearRenderTarget1:
                        clearRenderTarget(1);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearRenderTarget2:
                        clearRenderTarget(2);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearRenderTarget3:
                        clearRenderTarget(3);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetStencil:
                        var s = sts.SubParameter as MMEDepthStencilTarget;
                        // A null or mistyped parameter leaves the depth-stencil surface as it is.
                        if (getStencil(s))
                            Manager.Direct3DDevice.DepthStencilSurface = sbuf;
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearStencil:
                        // Drops the local stencil references after the reset.
                        Manager.ResetRenderTarget(true, false, true);
                        sbuf = null;
                        stex = null;
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetClearColor:
                        // The parameter must hold a boxed Vector4, or the cast throws.
                        clearColor = (Vector4)sts.SubParameter;
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetClearDepth:
                        // The parameter must hold a boxed float, or the cast throws.
                        clearDepth = (float)sts.SubParameter;
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearColor:
                        // Clears only the color of the bound targets.
                        clearFlags = ClearFlags.Target;
                        Manager.Direct3DDevice.Clear(clearFlags, new Color4(clearColor), 1, 0);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ClearDepth:
                        // Clears only depth, to clearDepth.
                        clearFlags = ClearFlags.ZBuffer;
                        Manager.Direct3DDevice.Clear(clearFlags, new Color4(), clearDepth, 0);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.ScriptExternal:
                        //TempBufferの描画内容をテクスチャで描画
                        if (tempbuf == null || tempbuf.TargetTex == null) continue;
                        // Draws the copied frame into the current target; this is skipped when no
                        // copy was made.
                        Manager.TextureCopy.DrawTexture(tempbuf.TargetTex);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.Pass:
                        // A negative pass index is ignored.
                        if ((int)sts.SubParameter < 0) break;
                        drawPass((int)sts.SubParameter);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.BeginLoop:
                        // The parameter must hold a boxed int.
                        int count = (int)sts.SubParameter;
                        var data = new TecLoopCount()
                        {
                            Begin = i + 1,
                            LoopCount = count,
                            Count = 0,
                        };
                        // The body starts at the next statement; the count is checked only at
                        // EndLoop, so a count of 0 still runs it once.
                        loopCount.Push(data);
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.EndLoop:
                        // An EndLoop with no open loop is ignored.
                        if (loopCount.Count <= 0) break;
                        TecLoopCount info = loopCount.Peek();
                        info.Count++;
                        if (info.Count < info.LoopCount)
                        {
                            // Jumps to Begin - 1, and the for increment lands on Begin. For
                            // example, BeginLoop 3 at statement 2, Pass at 3 and EndLoop at 4:
                            // each EndLoop sets i to 2, the pass runs three times, then the entry
                            // is popped.
                            i = info.Begin - 1;
                        }
                        else
                            loopCount.Pop();
                        break;
                    case MMETechniqueScript.ScriptStatement.ScripStatementType.SetLoopIndex:
                        // Without an open loop, or with a parameter that is not an MMEParameter,
                        // nothing is written.
                        if (loopCount.Count <= 0) break;
                        var para = sts.SubParameter as MMEParameter;
                        if (para == null) break;
                        TecLoopCount ct = loopCount.Peek();
                        // Writes the completed-iteration count: 0 in the first run of the body, 1
                        // in the second, and so on.
                        para.SetValue(ct.Count);
                        break;
                }
            }

            //描画後Viewportを元に戻す
            if (EffectObject.Camera != null)
            {
                // Puts back the viewport size saved at the start, both in the camera block and in
                // the effect.
                EffectObject.Camera.ViewportSize = viewportSize;
                EffectObject.UpdateParameter_Viewport(viewportSize);
            }

            // Always ends with the default render target bound, whatever the script left bound.
            Manager.ResetRenderTarget(true, true, true);
        }
    }

}
