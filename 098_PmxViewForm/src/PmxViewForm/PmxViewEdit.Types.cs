/*
 * Holds the nested helper types and static helpers used by the PMX view/edit form.
 * SnapshotMemoryData wraps a PmxSnapshot with a name, creation time and a text description built
 * from its root attribute flags, and its ToString gives the text shown for each entry.
 * PmxSnapshotCheckedData records a checked state for one attribute row of a table. The enums and
 * ShowState describe edit modes, edit axes and saved display settings. The static methods move a
 * Vector3 to and from three text controls and build paste event objects for those controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using PmxLib;
using PEPlugin.View;
using static PmxEditor.VectorCopyContextMenu;

namespace PmxViewForm
{
    partial class PmxViewEdit : Form, IPEVertexEditConnector, IPEBaseWindowConnector
    {
        #region 汎用系

        /// <summary>
        /// 保持データ
        /// </summary>
        private class SnapshotMemoryData
        {
            /// <summary>
            /// 名前
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 説明
            /// </summary>
            public string Desc { get; private set; }

            /// <summary>
            /// 生成時間
            /// </summary>
            public DateTime Time { get; private set; }

            /// <summary>
            /// スナップショット
            /// </summary>
            public PmxEditor.PmxSnapshot Data { get; private set; }

            /// <summary>
            /// データ設定
            /// </summary>
            /// <param name="data"></param>
            /// <param name="name"></param>
            public SnapshotMemoryData(PmxEditor.PmxSnapshot data, string name = null)
            {
                // Data must be assigned before SetDesc runs, because the description is built from
                // Data's attribute flags; Time is taken in local time at construction.
                this.Data = data;
                this.Time = DateTime.Now;
                this.SetDesc();
                this.Name = name;
            }

            /// <summary>
            /// 説明設定
            /// </summary>
            private void SetDesc()
            {
                // With no snapshot, Desc stays null, so ToString shows nothing after the "|"
                // separator.
                if (this.Data == null)
                    return;

                var sb = new List<string>(32);
                // Walks the root attributes in enumeration order and adds "[name]" for each one
                // set in Data.Attribute; the parts are joined with "/", e.g. two set attributes A
                // and B give "[A]/[B]".
                foreach (var attr in PmxEditor.PmxSnapshot.EnumRootAttribute())
                {
                    if (PmxEditor.PmxSnapshot.IsAttribute(this.Data.Attribute, attr))
                    {
                        sb.Add("[" + PmxEditor.PmxSnapshot.GetAttributeName(attr) + "]");

                        // Once Bone is found and added, the loop stops, so root attributes that
                        // come after Bone are never listed even when they are set.
                        if (attr == PmxEditor.PmxSnapshot.RootAttribute.Bone)
                            break;
                    }
                }
                this.Desc = string.Join("/", sb);
            }

            /// <summary>
            /// 列挙描画表記
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // A null Name concatenates as empty text, so an unnamed entry reads ": [time] |
                // [..]"; the time format follows the current culture.
                return this.Name + ": [" + this.Time.ToLongTimeString() + "] | " + this.Desc;
            }
        }

        /// <summary>
        /// チェック状態データ
        /// </summary>
        private class PmxSnapshotCheckedData
        {
            /// <summary>
            /// 大分類アトリビュート
            /// </summary>
            public int RootAttribute { get; set; }

            /// <summary>
            /// 小分類アトリビュート
            /// </summary>
            public int CoAttribute { get; set; }

            /// <summary>
            /// 名前
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// テーブル行
            /// </summary>
            public int RowIndex { get; set; }

            /// <summary>
            /// チェック状態
            /// </summary>
            public bool Checked { get; set; }
        }
        #endregion

        #region 描画系
        /// <summary>
        /// 編集タイプ
        /// </summary>
        private enum EditType
        {
            /// <summary>
            /// Members take consecutive values, so Move is 0 and UVScale is 7.
            /// </summary>
            Move = 0,
            Rotate,
            Scale,
            Normal,
            NAxis,
            UVMove,
            UVRotate,
            UVScale
        }
        /// <summary>
        /// 編集軸変換
        /// </summary>
        private enum EditAxis
        {
            /// <summary>
            /// Screen takes 0, so X, Y and Z are 1 to 3 here, while in DragLabelAxis X is 0;
            /// casting between the two enums shifts the axis by one.
            /// </summary>
            Screen = 0,
            X,
            Y,
            Z,
        }
        /// <summary>
        /// ドラッグラベル用軸射影
        /// </summary>
        private enum DragLabelAxis
        {
            X = 0,
            Y,
            Z
        }

        /// <summary>
        /// モデル表示メモリ
        /// </summary>
        private struct ShowState
        {
            /// <summary>
            /// 背景色
            /// </summary>
            public System.Drawing.Color BackColor;

            /// <summary>
            /// モデル表示オブジェクト
            /// </summary>
            public PMXDraw.ShowStateType ShowType;

            /// <summary>
            /// ボーン描画可能フラグ
            /// </summary>
            public bool BoneEnable;

            /// <summary>
            /// 頂点描画可能フラグ
            /// </summary>
            public bool VertexEnable;

            /// <summary>
            /// 頂点選択時頂点描画可能フラグ
            /// </summary>
            public bool VertexSEnable;

            /// <summary>
            /// 面描画可能フラグ
            /// </summary>
            public bool FaceEnable;
        }
        #endregion

        internal static EventObjcet VectorEvents(TextBox[] ctrls)
        {
            // This overload sets Cancel_Ctrl and attaches no paste handler.
            return new EventObjcet(ctrls) { Cancel_Ctrl = true };
        }

        internal static EventObjcet VectorEvents(Control c, TextBox[] ctrls, Func<KeyEventHandler> proc)
        {
            var events = new EventObjcet(ctrls);
            // At paste time, proc is asked for the current key handler, which is then called with
            // c as sender and a Return key, as if Enter had been pressed after pasting. A null
            // handler is skipped, and any exception is caught and not rethrown.
            events.Paste += (sender, e) =>
            {
                try
                {
                    var f = proc();
                    if (f != null)
                        f(c, new KeyEventArgs(Keys.Return));
                }
                catch (Exception ex) { ex.ToString(); }
            };
            return events;
        }

        internal static void SetVectorToCtrl(Vector3 v, Control ctrlX, Control ctrlY, Control ctrlZ)
        {
            // "#0.00#" gives two or three decimals in the current culture, e.g. 2 becomes "2.00"
            // and 1.23456 becomes "1.235".
            ctrlX.Text = v.X.ToString("#0.00#");
            ctrlY.Text = v.Y.ToString("#0.00#");
            ctrlZ.Text = v.Z.ToString("#0.00#");
        }
        internal static void GetVectorToCtrl(Control ctrlX, Control ctrlY, Control ctrlZ, ref Vector3 val)
        {
            // When parsing fails, TryParse sets that component to 0, so a box holding "abc" turns
            // X into 0 instead of keeping the old value; val is ref, so the caller's vector is
            // updated in place.
            float.TryParse(ctrlX.Text, out val.X);
            float.TryParse(ctrlY.Text, out val.Y);
            float.TryParse(ctrlZ.Text, out val.Z);
        }
    }
}
