/*
 * Loads Direct3D9 shader effects from files or memory into one shared EffectPool and keeps them in
 * EffectList with their textures and render targets. It also holds one MMEEffectDrawShareObject
 * that every per-model draw receives. The constructor loads the fallback toon texture, builds the
 * shared object and can compile the built-in basic effect. Every added effect passes through
 * AddEffect, which loads its textures, can attach a model draw, and then rebuilds the render
 * targets of all listed effects. Device loss and reset come in pairs: OnLostDevice frees targets
 * and the temporary buffer, and OnResetDevice restores the effects and rebuilds both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using SDXLib;
using SlimDX;

using PmxLib;

namespace MMEEffectClass
{
    /// <summary>
    /// Owns every effect it compiles, their render targets and the pool, and Dispose releases them
    /// in the order the pool needs.
    /// </summary>
    class MMEEffectDrawManager : IDisposable
    {
        public D3DManager Manager { get; private set; }
        public List<EffectInfo> EffectList { get; private set; }
        /// <summary>
        /// Every effect compiled here goes into this pool, so Dispose frees the pool only after it
        /// has disposed each effect, including the basic one.
        /// </summary>
        public EffectPool Pool { get; private set; }
        public MMEEffectDrawShareObject ShareObject { get; private set; }

        /// <summary>
        /// Number of views that render targets are sized for: 1 for the main view plus 1 for each
        /// enabled swap chain. CreateRenderObject recomputes it.
        /// </summary>
        public int RenderTargetCount { get; private set; }

        public TextureManager NullToon { get; private set; }
        /// <summary>
        /// Collects compiler messages and texture-load failures until ClearEffectLog empties it.
        /// </summary>
        public StringBuilder EffectLog { get; private set; }

        public MMEEffectDrawManager( D3DManager manager , bool loadBasic=true)
        {
            Manager = manager;
            EffectList = new List<EffectInfo>();
            Pool = new EffectPool();
            EffectLog = new StringBuilder();
            RenderTargetCount = 1;
            // The toon texture must load before InitializeShareObject runs, because that method
            // reads the texture's first entry into the shared object.
            NullToon = new TextureManager(Manager);
            NullToon.LoadTexture(PmxEditor.CommonParameterS.ToonPath + @"\toon0.bmp");

            InitializeShareObject();
            if (loadBasic)
            {
                LoadBasicEffect();
            }
        }

        /// <summary>
        /// 共有オブジェクトの初期化
        /// </summary>
        private void InitializeShareObject()
        {
            ShareObject = new MMEEffectDrawShareObject();
            ShareObject.EffectFrame = -1;
            ShareObject.NullToonTex = NullToon.GetTextureInfo( 0 ).Texture;
            ShareObject.TempBuffer = new MultiRenderBuffer( 0 );
            // The manager sizes the temporary buffer for the current views in A8R8G8B8.
            // OnResetDevice repeats this step and the next one after a reset.
            Manager.UpdateMultiRenderBuffer(ShareObject.TempBuffer, Format.A8R8G8B8, false);
            ShareObject.TempBuffer.Managed = false;
            ShareObject.MouseState = new MMEEffectMouseObject();
            // Stays false until AddEffect adds an effect that reports mouse use.
            ShareObject.EnableMouseState = false;
        }

        /// <summary>
        /// basic.fxを読み込む
        /// </summary>
        public void LoadBasicEffect()
        {
            // The built-in source is compiled into the shared pool with validation skipped. The
            // wrapper and its techniques are stored on the shared object, so every draw built with
            // that object can reach them.
            Effect e = SlimDX.Direct3D9.Effect.FromMemory(Manager.Direct3DDevice , PmxEditorLib.Properties.Resources.basic,
                null, null , null , ShaderFlags.SkipValidation, Pool );
            ShareObject.BasicEffectObject = new MMEEffectObject(e);
            ShareObject.BasicTecs = new MMEEffectTechniques(ShareObject.BasicEffectObject);
        }

        /// <summary>
        /// basic.fxの破棄
        /// </summary>
        public void ReleaseBasicEffect()
        {
            // Does nothing if the basic effect was never loaded or has already been released.
            if (ShareObject.BasicEffectObject != null)
            {
                ShareObject.BasicTecs = null;
                // The Effect reference is taken before the wrapper is disposed, and the underlying
                // effect is then disposed separately.
                Effect e = ShareObject.BasicEffectObject.Effect;
                ShareObject.BasicEffectObject.Dispose();
                ShareObject.BasicEffectObject = null;
                e.Dispose();
            }
        }

        /// <summary>
        /// ファイルからこのクラスにエフェクト情報を追加する
        /// </summary>
        /// <param name="path"></param>
        /// <param name="modelEf"></param>
        /// <returns></returns>
        public EffectInfo AddEffectFromFile(string path, PmxEditor.PmxModelEf modelEf = null)
        {
            try
            {
                // Files compile with ShaderFlags.None, while memory sources skip validation.
                Effect e = SlimDX.Direct3D9.Effect.FromFile(Manager.Direct3DDevice, path,
                    null, null, null, ShaderFlags.None, Pool);

                return AddEffect(e, path, modelEf);
            }
            catch (CompilationException x)
            {
                // Compiler errors go to the log, each followed by a blank line that separates
                // entries. Any other exception is dropped with no log entry, and both cases return
                // null and add nothing.
                EffectLog.AppendLine(x.Message);
                EffectLog.AppendLine("");
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// バイト配列からこのクラスに情報を追加する
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="name"></param>
        /// <param name="modelEf"></param>
        /// <returns></returns>
        public EffectInfo AddEffectFromMemory(byte[] buf , string name , PmxEditor.PmxModelEf modelEf=null)
        {
            try
            {
                Effect e = SlimDX.Direct3D9.Effect.FromMemory(Manager.Direct3DDevice, buf,
                    null, null, null, ShaderFlags.SkipValidation, Pool);

                // The name stands in as the path for texture lookup, so a name with no directory
                // part loads no textures.
                return AddEffect(e, name, modelEf);
            }
            catch (CompilationException x)
            {
                EffectLog.AppendLine(x.Message);
                EffectLog.AppendLine("");
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// SlimDX.Direct3D9.EffectからMMEEffectDrawManager.EffectInfoを生成してこのクラスに格納する
        /// </summary>
        /// <param name="ef"></param>
        /// <param name="path"></param>
        /// <param name="modelEf"></param>
        /// <returns></returns>
        public EffectInfo AddEffect(Effect ef , string path , PmxEditor.PmxModelEf modelEf=null)
        {
            EffectInfo info = new EffectInfo(path, new MMEEffectObject(ef));
            if (info.EffectObject.EnableMouse)
            {
                // Once any added effect uses the mouse, the shared flag stays true, and removing
                // that effect does not clear it here.
                ShareObject.EnableMouseState = true;
            }
            // Textures are found relative to the directory that holds the effect.
            InitializeTexture(info.EffectObject, path);

            if (modelEf != null)
            {
                // Without a model, the effect is listed with an empty draw list.
                info.AddEffectDraw(modelEf, ShareObject);
            }
            EffectList.Add(info);
            // Rebuilds render targets for every listed effect, not only the new one, so adding an
            // effect also releases and recreates the existing targets.
            CreateRenderObject();
            return info;
        }

        /// <summary>
        /// EffectListから特定の情報を指定して削除する
        /// </summary>
        /// <param name="index"></param>
        public void RemoveEffect( int index )
        {
            // Ignores an out-of-range index without any error.
            if (!CP.InRange(EffectList, index))
            {
                return;
            }
            // Dispose runs before removal, which frees the effect and marks the entry disabled.
            EffectList[index].Dispose();
            EffectList.RemoveAt(index);
        }

        /// <summary>
        /// EffectListを全削除してエフェクト情報を破棄する
        /// </summary>
        public void ClearEffect()
        {
            // Iterates from the end so that RemoveAt does not shift indices still to be visited.
            // For example, with 3 effects it removes index 2, then 1, then 0.
            for (int i = EffectList.Count - 1; i >=0; i--)
            {
                RemoveEffect(i);
            }
        }

        /// <summary>
        /// エフェクトに渡すモデル固有のパラメータの設定
        /// </summary>
        /// <param name="pmx"></param>
        public void SetModelParameter( PmxEditor.PmxS pmx)
        {
            // Replaces the whole table, with capacity preset to the bone count. On duplicate bone
            // names only the first bone's position is kept: two bones named A at (0,1,0) and
            // (0,2,0) leave A mapped to (0,1,0).
            ShareObject.BonePositionTable = new Dictionary<string, Vector3>(pmx.BoneList.Count);
            foreach (var i in pmx.BoneList)
            {
                if (!ShareObject.BonePositionTable.ContainsKey(i.Name))
                {
                    ShareObject.BonePositionTable.Add(i.Name, i.Position);
                }
            }
        }

        /// <summary>
        /// テクスチャの読み込み
        /// </summary>
        /// <param name="ef"></param>
        /// <param name="path"></param>
        private void InitializeTexture( MMEEffectObject ef , string path)
        {
            // A bare name such as foo.fx gives an empty string here, and a root path gives null.
            // In either case no textures are created.
            string dirPath = System.IO.Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dirPath))
            {
                return;
            }
            // Each texture loads separately, so one failure is logged and the rest still load.
            foreach (var i in ef.GenerateTextures)
            {
                try
                {
                    // テクスチャを読み込む
                    i.CreateTexture(Manager.Direct3DDevice , dirPath );
                }
                catch (Exception )
                {
                    EffectLog.AppendLine(i.ResourceName + " : テクスチャ読み込み失敗");
                }
            }
            // Animated textures use the same directory and the same handling of failures item by
            // item.
            foreach (var i in ef.AnimatedTextures)
            {
                try
                {
                    i.CreateTexture(Manager.Direct3DDevice , dirPath);
                }
                catch (Exception)
                {
                    EffectLog.AppendLine(i.ResourceName + " : テクスチャ読み込み失敗");
                }
            }
        }

        /// <summary>
        /// レンダーターゲットの作成
        /// </summary>
        public void CreateRenderObject()
        {
            // Existing targets are released first, so repeated calls do not keep old surfaces
            // alive.
            ReleaseRenderObject();
            Device d = Manager.Direct3DDevice;
            // Size of the main back buffer taken from the main present parameters. It always fills
            // slot 0.
            Size mainWidth = RenderBuffer.PP_S(Manager.PresentParameters);
            Size[] sa = null;
            if (!Manager.IsMultiRender)
            {
                RenderTargetCount = 1;
            }
            else
            {
                RenderTargetCount = 1;
                // Counts the enabled swap chains. For example, three chains with the first and
                // third enabled give a RenderTargetCount of 3.
                for (int i = 0; i < Manager.SwapChains.Length; i++)
                {
                    if (Manager.SwapChains[i].Enable)
                    {
                        RenderTargetCount++;
                    }
                }
                sa = new Size[RenderTargetCount];
                sa[0] = mainWidth;
                // Sizes after the main view are taken from the enabled swap chains, in order.
                int k = 1;
                for (int i = 0; i < Manager.SwapChains.Length; i++)
                {
                    if (Manager.SwapChains[i].Enable)
                    {
                        sa[k++] = RenderBuffer.PP_S(Manager.SwapChains[i].PresentParameters);
                    }
                }
            }

            // Multi-render with no enabled swap chain also ends up here, so targets get only the
            // main size.
            if (RenderTargetCount <= 1)
            {
                foreach (var i in EffectList)
                {
                    foreach (var j in i.EffectObject.RenderTargets)
                    {
                        j.CreateRenderTarget(d, mainWidth);
                    }
                    foreach (var j in i.EffectObject.DepthStencils)
                    {
                        j.CreateSurface(d, mainWidth);
                    }
                }
            }
            else
            {
                 if (sa != null)
                 {
                    foreach (var i in EffectList)
                    {
                        foreach (var j in i.EffectObject.RenderTargets)
                        {
                            // Each target gets one surface per entry of sa, in the same order:
                            // main view first, then the enabled swap chains.
                            j.CreateMultiRenderTarget(d, sa);
                        }
                        foreach (var j in i.EffectObject.DepthStencils)
                        {
                            j.CreateMultiSurface(d, sa);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// レンダーターゲットの破棄
        /// </summary>
        public void ReleaseRenderObject()
        {
            // Releases only the surfaces. The effects and their target lists remain, so
            // CreateRenderObject can rebuild them.
            foreach (var i in EffectList)
            {
                foreach (var j in i.EffectObject.RenderTargets )
                {
                    j.ReleaseRenderTarget();
                }
                foreach (var j in i.EffectObject.DepthStencils)
                {
                    j.ReleaseSurface();
                }
            }
        }

        /// <summary>
        /// デフォルトのライト色
        /// </summary>
        /// <returns></returns>
        public static Color4 GetDefaultLightColor()
        {
            // 154 of 255 per channel gives about 0.604 for red, green and blue, and alpha is 1.0
            // because FromArgb with three arguments is opaque.
            return (Color4)(System.Drawing.Color.FromArgb( 154 , 154 , 154 ));
        }

        /// <summary>
        /// デバイスリセット
        /// </summary>
        public void OnResetDevice()
        {
            // Needs the basic effect to be loaded. Effects are reset before render targets are
            // recreated, the reverse of the order in OnLostDevice.
            ShareObject.BasicEffectObject.Effect.OnResetDevice();
            foreach (var i in EffectList)
            {
                i.EffectObject.Effect.OnResetDevice();
            }
            CreateRenderObject();
            // Rebuilds the temporary buffer that OnLostDevice disposed, at the current size, and
            // marks it unmanaged again.
            Manager.UpdateMultiRenderBuffer(ShareObject.TempBuffer, Format.A8R8G8B8, false);
            ShareObject.TempBuffer.Managed = false;
        }

        /// <summary>
        /// デバイスロスト
        /// </summary>
        public void OnLostDevice()
        {
            // Device-dependent surfaces are released before the effects are told the device is
            // lost. OnResetDevice must run before drawing resumes.
            ReleaseRenderObject();
            ShareObject.TempBuffer.Dispose();
            ShareObject.BasicEffectObject.Effect.OnLostDevice();
            foreach (var i in EffectList)
            {
                i.EffectObject.Effect.OnLostDevice();
            }
        }

        /// <summary>
        /// コンパイルログの削除
        /// </summary>
        public void ClearEffectLog()
        {
            EffectLog.Clear();
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // Render targets go first, then the effects, the toon texture and the basic effect.
            // The pool goes last because every effect here was compiled into it.
            ReleaseRenderObject();
            // Clears only the reference; NullToon.Dispose below frees the texture itself.
            ShareObject.NullToonTex = null;
            ShareObject.TempBuffer.Dispose();
            ClearEffect();
            NullToon.Dispose();
            NullToon = null;
            ReleaseBasicEffect();
            Pool.Dispose();
        }

        /// <summary>
        /// エフェクト情報
        /// </summary>
        public class EffectInfo : IDisposable
        {
            /// <summary>
            /// Starts true and turns false only in Dispose.
            /// </summary>
            public bool Enable { get; private set; }
            public string Path { get; private set; }
            public MMEEffectObject EffectObject { get; private set; }

            /// <summary>
            /// Holds one draw for each model attached through AddEffectDraw.
            /// </summary>
            public List<MMEEffectDraw> DrawList { get; set; }

            public EffectInfo(string path, MMEEffectObject ef)
            {
                Path = path;
                EffectObject = ef;
                DrawList = new List<MMEEffectDraw>();
                Enable = true;
            }

            public void Dispose()
            {
                if (EffectObject != null)
                {
                    // Takes the effect before disposing its wrapper, the same pattern as
                    // ReleaseBasicEffect.
                    SlimDX.Direct3D9.Effect e = EffectObject.Effect;
                    EffectObject.Dispose();
                    EffectObject = null;
                    e.Dispose();
                }
                // Path is blanked and Enable cleared so that a disposed entry can be recognised. A
                // second call skips the effect branch.
                Path = "";
                Enable = false;
            }

            public bool AddEffectDraw( PmxEditor.PmxModelEf modelEf , MMEEffectDrawShareObject share)
            {
                // Returns false after disposal, since no effect is left to draw with.
                if (EffectObject != null)
                {
                    MMEEffectDraw ed = new MMEEffectDraw(modelEf, EffectObject, share);
                    DrawList.Add(ed);
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// モデルの描画に必要なパラメータ
    /// </summary>
    class MMEEffectDrawShareObject
    {
        /// <summary>
        /// Set by LoadBasicEffect. It is null after ReleaseBasicEffect, or when the manager was
        /// created without the basic effect.
        /// </summary>
        public MMEEffectObject BasicEffectObject;
        /// <summary>
        /// basic.fxの各テクニックをMMEEffectTechnique型に変換して扱うためのクラス
        /// </summary>
        public MMEEffectTechniques BasicTecs;
        /// <summary>
        /// Created with argument 0 and sized by the manager. It is disposed on device loss and
        /// rebuilt on reset.
        /// </summary>
        public MultiRenderBuffer TempBuffer;

        // MMD標準のエフェクトで使うテクスチャ
        public Texture NullToonTex;

        /// <summary>
        /// 現在のフレーム
        /// </summary>
        public int EffectFrame;

        /// <summary>
        /// マウスの状態
        /// </summary>
        public MMEEffectMouseObject MouseState;

        /// <summary>
        /// マウス状態をエフェクトとして扱うかどうか
        /// </summary>
        public bool EnableMouseState;

        /// <summary>
        /// Null until SetModelParameter runs. It maps bone name to position, and the first bone
        /// wins when names repeat.
        /// </summary>
        public Dictionary<string, SlimDX.Vector3> BonePositionTable;
    }
}
