namespace CSScript.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラス。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CSScript.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   簡易形式の初期コード
        /// </summary>
        internal static string CodeText_MonoClass {
            get {
                return ResourceManager.GetString("CodeText_MonoClass");
            }
        }
        
        /// <summary>
        ///   簡易形式のヘッダコード
        /// </summary>
        internal static string CodeText_Header {
            get {
                return ResourceManager.GetString("CodeText_Header");
            }
        }
        
        /// <summary>
        ///   簡易形式のフッタコード
        /// </summary>
        internal static string CodeText_Footer {
            get {
                return ResourceManager.GetString("CodeText_Footer");
            }
        }
        
        /// <summary>
        ///   簡易形式(Cプラグイン)の初期コード
        /// </summary>
        internal static string CodeText_MonoClass_cp {
            get {
                return ResourceManager.GetString("CodeText_MonoClass_cp");
            }
        }
        
        /// <summary>
        ///   簡易形式(Cプラグイン)のヘッダコード
        /// </summary>
        internal static string CodeText_Header_cp {
            get {
                return ResourceManager.GetString("CodeText_Header_cp");
            }
        }
        
        /// <summary>
        ///   簡易形式(Cプラグイン)のフッタコード
        /// </summary>
        internal static string CodeText_Footer_cp {
            get {
                return ResourceManager.GetString("CodeText_Footer_cp");
            }
        }
        
        /// <summary>
        ///   既定のusing項目
        /// </summary>
        internal static string UsingCode {
            get {
                return ResourceManager.GetString("UsingCode");
            }
        }
        
        /// <summary>
        ///   既定の参照アセンブリ(1行に1つ)
        /// </summary>
        internal static string ReferenceAssembly {
            get {
                return ResourceManager.GetString("ReferenceAssembly");
            }
        }
        
        /// <summary>
        ///   補完用 C#キーワード(1行に1語)
        /// </summary>
        internal static string Keyword_CS {
            get {
                return ResourceManager.GetString("Keyword_CS");
            }
        }
        
        /// <summary>
        ///   補完用 よく使う語(1行に1語)
        /// </summary>
        internal static string Keyword_Useful {
            get {
                return ResourceManager.GetString("Keyword_Useful");
            }
        }
    }
}
