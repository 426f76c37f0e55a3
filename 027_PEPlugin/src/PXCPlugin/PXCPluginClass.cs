/*
 * Defines the plugin-side base types. PXPluginInfo holds the six text fields the host sends back
 * about a plugin. RegisterBase lets a single assembly report several plugin class names.
 * PXCPluginClass supplies default metadata. Its Run sets up the shared model and primitive
 * builders from the connector passed in the run arguments, and its lifetime override keeps the
 * remote instance alive for the host.
 */
using System;

using System.Windows.Forms;
using System.Diagnostics;

using System.Runtime.Remoting.Lifetime;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Vmd;

using PmxLib;

// PXCプラグイン拡張拡張namespace
namespace PXCPlugin
{
    /// <summary>
    /// Plain data holder; PXSystemControl fills it from a six-element reply array.
    /// </summary>
    public class PXPluginInfo
    {
        public string Name { get; set; }
        public string MenuText { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string AssemblyPath { get; set; }
        public string ClassName { get; set; }
    }
}

namespace PXCPlugin
{
    /// <summary>
    /// プラグイン登録基底クラス
    /// 1つのアセンブリから複数のPXCプラグインを作成するために
    /// PXCプラグインを作成したクラスでこのクラスを継承してください
    /// アセンブリ検索時に自動的に存在を検知します
    /// 
    /// なお、このクラス自体はMarshal不可
    /// </summary>
    public abstract class RegisterBase : MarshalByRefObject
    {
        /// <summary>
        /// 作成するクラスのフルネームを返してください
        /// </summary>
        public abstract string[] ClassNames { get; }
    }

    /// <summary>
    /// PXプラグインクラス実装アプリケーション基底クラス
    /// IPXCPluginインターフェイスを実装しています
    /// </summary>
    public class PXCPluginClass : MarshalByRefObject, PXCPlugin.IPXCPlugin
    {
        /// <summary>
        /// 接続モデルビルダー
        /// </summary>
        protected IPXPmxBuilder m_bld { get { return PXCBridge.Builder; } }

        #region IPXPlugin メンバ

        /// <summary>
        /// プラグインの名前（ProjectX独自）
        /// 一覧に表示されます
        /// </summary>
        public virtual string Name { get { return "PXCPluginClass";} }

        /// <summary>
        /// プラグインのバージョン（ProjectX独自）
        /// </summary>
        public virtual string Version { get { return "0.0"; } }

        /// <summary>
        /// プラグインの説明（ProjectX独自）
        /// 一覧に表示されます
        /// </summary>
        public virtual string Description { get { return ""; } }

        /// <summary>
        /// メニューに表示する文字列（ProjectX独自）
        /// 重複している場合、一番最初に登録された物だけ登録されます
        /// また、空欄の場合はメニューに乗りません
        /// なお、項目の数が多い場合スクロールバーが表示され
        /// 見くびゃしなくなったりします
        /// </summary>
        public virtual string MenuText { get { return ""; } }

        /// <summary>
        /// ProjectXからメニュークリック時に
        /// プラグインを動かすために呼び出されるメソッドです
        /// Windows.Forms.FormなどをShowDialogしたり、
        /// 何か任意の処理を記述してください
        /// </summary>
        public virtual void Run(IPXCPluginRunArgs args)
        {
            // Both builders are set up from this run's connector; overrides that do not call
            // base.Run skip this setup.
            try
            {
                PXCBridge.BuilderInitialize(args.Connector);
                PXCBridge.PrimitiveBuilderInitialize(args.Connector);
            }
            catch(Exception e)
            {
                // An initialization failure is only written to debug output, and Run still returns
                // normally.
                Debug.WriteLine("PXCPluginClass BuilderInitialize Error\n" + e.Message);
            }
        }

        /// <summary>
        /// プラグインの開放メソッドです
        /// 常に呼び出されるとは限らないので
        /// ProjectXのBridge的な物に一時使用限定の
        /// インターフェイスを作りそいつを使用した手法が取れない場合は
        /// Formと繋がるBridgeインスタンスを起動時に作って使用してください
        /// </summary>
        public virtual void Dispose() {}

        /// <summary>
        /// 別アプリとのインスタンス操作のために
        /// Remotingしてて期限切れするので
        /// 期限を無限に設定
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // A zero initial lease time means no expiry, so remoting does not disconnect the
            // plugin while the host still holds it.
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                // 自動削除すんな
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            return lease;
        }

        #endregion
        

    }
    
}
