/*
 * Presents the parent view's model morphs as sliders and keeps them in step with the view's
 * MorphRate array. One "all" tab shows every morph, and four region tabs each show the morphs
 * whose Panel value is 1 to 4. RefferSiiderValue copies MorphRate into the sliders,
 * UpdateMorphValue copies the sliders back, and both take a tab index (-1 means every tab).
 * m_initFlag is raised while code itself moves sliders, so the change handlers neither echo the
 * write nor record undo. SetParentView must run before building sliders or handling events,
 * because almost every path goes through m_parentView. Checked sliders on a tab move together, and
 * which ones are checked can be saved to or loaded from a text group file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// モーフ変形用スライダー
    /// </summary>
    internal class TransMorphSlider : Form
    {
        /// <summary>
        /// Stays null until SetParentView. Handlers that reach it before then throw, and their
        /// empty catch blocks swallow the error.
        /// </summary>
        private TransformView m_parentView = null;

        /// <summary>
        /// For each region tab, entry i is the MorphList index shown by slider i of the matching
        /// panel (C1 with pnlC1, and so on). RefferSiiderValue and UpdateMorphValue depend on this
        /// matching order.
        /// </summary>
        private List<int> m_ixList_C1 = null;       // 表示モーフ(まゆ)
        private List<int> m_ixList_C2 = null;       // 表示モーフ(目)
        private List<int> m_ixList_C3 = null;       // 表示モーフ(リップ)
        private List<int> m_ixList_C4 = null;       // 表示モーフ(その他)

        /// <summary>
        /// True while this class writes slider values itself. Event_ValueChanged and
        /// Event_ValueUpdated then return at once, so the programmatic writes neither spread
        /// further nor create undo entries.
        /// </summary>
        private bool m_initFlag;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransMorphSlider()
        {
            this.InitializeComponent();

            this.CloseHide = new FormCloseHide(this);

            m_ixList_C1 = new List<int>();
            m_ixList_C2 = new List<int>();
            m_ixList_C3 = new List<int>();
            m_ixList_C4 = new List<int>();

            // Accepting drops lets a group file dragged in from outside be loaded through
            // Event_DragDrop.
            AllowDrop = true;
            DragEnter += new DragEventHandler(Event_DragEnter);
            DragDrop += new DragEventHandler(Event_DragDrop);
        }

        /// <summary>
        /// 親のTransformViewを設定
        /// </summary>
        /// <param name="parentView"></param>
        public void SetParentView(TransformView parentView)
        {
            // Making the parent view the Owner ties this window to it, as Windows Forms does for
            // owned forms: it stays above the owner and closes with it.
            Owner = parentView;

            m_parentView = parentView;

            // The undo item is enabled only while the undo count is nonzero. Exceptions, for
            // example from a menu item that is already disposed, are ignored.
            m_parentView.TransDraw.TransUndoManager.UndoCountChanged += (sender, e) =>
            {
                try
                {
                    MenuItem_Undo.Enabled = m_parentView.TransDraw.TransUndoManager.UndoCount != 0;
                }
                catch (Exception)
                {
                }
            };

            // The redo item follows the redo count in the same way.
            m_parentView.TransDraw.TransUndoManager.RedoCountChanged += (sender, e) =>
            {
                try
                {
                    MenuItem_Redo.Enabled = m_parentView.TransDraw.TransUndoManager.RedoCount != 0;
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// 戻る
        /// </summary>
        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            try
            {
                // Undo rewrites MorphRate, so only the sliders on the visible tab are refreshed
                // here. The other tabs catch up when they are selected.
                m_parentView.TransDraw.TransUndoManager.Undo();
                RefferSiiderValue(tabControl1.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 進む
        /// </summary>
        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try
            {
                m_parentView.TransDraw.TransUndoManager.Redo();
                RefferSiiderValue(tabControl1.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Clear()
        {
            // Removes every slider and empties the region index lists, leaving the window blank
            // until InitializeSliderCtrl runs again.
            ClearSlider();

            m_ixList_C1.Clear();
            m_ixList_C2.Clear();
            m_ixList_C3.Clear();
            m_ixList_C4.Clear();
        }

        /// <summary>
        /// スライダー初期化
        /// </summary>
        public void InitializeSliderCtrl()
        {
            // Old sliders are removed first so that rebuilding never adds a second set of
            // controls.
            ClearSlider();

            // With no model loaded, every tab stays empty and the region lists are emptied as
            // well.
            PmxEditor.PmxS pmx = m_parentView.TransDraw.Pmx;
            // With no model loaded every tab stays empty and the region lists are emptied too.
            if (pmx == null)
            {
                m_ixList_C1.Clear();
                m_ixList_C2.Clear();
                m_ixList_C3.Clear();
                m_ixList_C4.Clear();
                return;
            }


            // The slider width comes from the panel width; the anchor set in CreateSliderCtrl lets
            // sliders stretch when the panel resizes.
            int width = pnlC0.Width;

            // 全
            int num = pmx.MorphList.Count;
            pnlC0.SuspendLayout();
            // On the all tab, slider i shows MorphList[i], so position matches morph index and
            // MorphRate index.
            for (int i = 0; i < num; i++)
            {
                pnlC0.Controls.Add(CreateSliderCtrl(pmx.MorphList[i], i, width));
            }
            pnlC0.ResumeLayout(false);
            pnlC0.PerformLayout();


            // パネル別調査
            m_ixList_C1.Clear();
            m_ixList_C2.Clear();
            m_ixList_C3.Clear();
            m_ixList_C4.Clear();

            // Region tabs list morphs in the order this enumeration gives them, not in MorphList
            // order. Indexes outside MorphList are skipped. A Panel value other than 1 to 4 leaves
            // the morph on the all tab only. An index that appears twice is added twice, giving
            // two sliders for one morph.
            foreach (var item in PmxEditor.CEnum.EnumMorphNodeElement(pmx))
            {
                int index = item.Element.Index;
                if (!CP.InRange(pmx.MorphList, index))
                    continue;

                switch (pmx.MorphList[index].Panel)
                {
                    case 1: m_ixList_C1.Add(index); break;
                    case 2: m_ixList_C2.Add(index); break;
                    case 3: m_ixList_C3.Add(index); break;
                    case 4: m_ixList_C4.Add(index); break;
                }
            }

            // まゆ
            width = pnlC1.Width;
            pnlC1.SuspendLayout();
            // Slider position i in pnlC1 matches m_ixList_C1[i], which keeps the invariant on the
            // list fields.
            for (int i = 0; i < m_ixList_C1.Count; i++)
            {
                pnlC1.Controls.Add(CreateSliderCtrl(pmx.MorphList[m_ixList_C1[i]], i, width));
            }
            pnlC1.ResumeLayout(false);
            pnlC1.PerformLayout();

            // 目
            width = pnlC2.Width;
            pnlC2.SuspendLayout();
            for (int i = 0; i < m_ixList_C2.Count; i++)
            {
                pnlC2.Controls.Add(CreateSliderCtrl(pmx.MorphList[m_ixList_C2[i]], i, width));
            }
            pnlC2.ResumeLayout(false);
            pnlC2.PerformLayout();

            // 口
            width = pnlC3.Width;
            pnlC3.SuspendLayout();
            for (int i = 0; i < m_ixList_C3.Count; i++)
            {
                pnlC3.Controls.Add(CreateSliderCtrl(pmx.MorphList[m_ixList_C3[i]], i, width));
            }
            pnlC3.ResumeLayout(false);
            pnlC3.PerformLayout();

            // その他
            width = pnlC4.Width;
            pnlC4.SuspendLayout();
            for (int i = 0; i < m_ixList_C4.Count; i++)
            {
                pnlC4.Controls.Add(CreateSliderCtrl(pmx.MorphList[m_ixList_C4[i]], i, width));
            }
            pnlC4.ResumeLayout(false);
            pnlC4.PerformLayout();
        }

        /// <summary>
        /// スライダー更新
        /// </summary>
        public void UpdateSliderCtrl()
        {
            // Rebuilding creates sliders at their default values, so the default argument of -1
            // then loads every tab from MorphRate.
            InitializeSliderCtrl();

            RefferSiiderValue();
        }

        /// <summary>
        /// スライダーを完全に削除
        /// </summary>
        private void ClearSlider()
        {
            int num;

            // Each panel is expected to contain only PSliderCtrl children; any other control would
            // make the cast give null.
            num = pnlC0.Controls.Count;
            for (int i = 0; i < num; i++)
            {
                (pnlC0.Controls[i] as PSliderCtrl).ValueChanged -= Event_ValueChanged;
            }
            pnlC0.Controls.Clear();


            num = pnlC1.Controls.Count;
            for (int i = 0; i < num; i++)
            {
                (pnlC1.Controls[i] as PSliderCtrl).ValueChanged -= Event_ValueChanged;
            }
            pnlC1.Controls.Clear();


            num = pnlC2.Controls.Count;
            for (int i = 0; i < num; i++)
            {
                (pnlC2.Controls[i] as PSliderCtrl).ValueChanged -= Event_ValueChanged;
            }
            pnlC2.Controls.Clear();


            num = pnlC3.Controls.Count;
            for (int i = 0; i < num; i++)
            {
                (pnlC3.Controls[i] as PSliderCtrl).ValueChanged -= Event_ValueChanged;
            }
            pnlC3.Controls.Clear();


            num = pnlC4.Controls.Count;
            for (int i = 0; i < num; i++)
            {
                (pnlC4.Controls[i] as PSliderCtrl).ValueChanged -= Event_ValueChanged;
            }
            pnlC4.Controls.Clear();

        }

        /// <summary>
        /// スライダーパーツ生成
        /// </summary>
        /// <param name="skin"></param>
        /// <param name="index"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private PSliderCtrl CreateSliderCtrl(PmxMorph skin, int index, int width)
        {
            // Each slider is placed at y = baseHeight * index. For example, index 3 lands at y =
            // 60 with the name "pSlider3".
            const int baseHeight = 20;

            PSliderCtrl slider = new PSliderCtrl();
            slider.Location = new System.Drawing.Point(0, baseHeight * index);
            slider.Name = "pSlider" + index.ToString();
            slider.Size = new System.Drawing.Size(width, baseHeight);
            slider.NameWidth = 100;
            slider.NameLabel.Text = skin.Name;
            slider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            slider.CheckOnEnable = false;
            // New sliders start unchecked, so every rebuild drops the group selection; reloading a
            // group file restores it.
            slider.EnableCheck.Checked = false;
            slider.ValueChanged += Event_ValueChanged;
            slider.ValueUpdated += Event_ValueUpdated;
            return slider;
        }

        /// <summary>
        /// 現在表示しているパネル
        /// </summary>
        /// <returns></returns>
        private Panel GetCurPanel()
        {
            // Tab indexes 0 to 4 map to pnlC0 to pnlC4. Any other index, such as -1 when no tab is
            // selected, returns null, and callers then do nothing.
            Panel pnl = null;
            switch (tabControl1.SelectedIndex)
            {
                case 0: pnl = pnlC0; break; //全
                case 1: pnl = pnlC1; break; //まゆ
                case 2: pnl = pnlC2; break; //目
                case 3: pnl = pnlC3; break; //口
                case 4: pnl = pnlC4; break; //その他
            }
            return pnl;
        }

        /// <summary>
        /// モーフに値を設定
        /// </summary>
        /// <returns></returns>
        private int SetValueToChecked(float v)
        {
            int changed = 0;

            Panel panel = GetCurPanel();
            if (panel != null)
            {
                try
                {
                    // Raised so that, if SetValue raises ValueChanged, Event_ValueChanged ignores
                    // it instead of calling back into this method for each checked slider.
                    m_initFlag = true;

                    int num = panel.Controls.Count;
                    for (int i = 0; i < num; i++)
                    {
                        PSliderCtrl sliderCtrl = panel.Controls[i] as PSliderCtrl;
                        // Only checked sliders on the visible tab receive the value. Sliders
                        // showing the same morph on other tabs are separate controls and stay as
                        // they are.
                        if (!sliderCtrl.EnableCheck.Checked) continue;

                        sliderCtrl.SetValue(v);

                        // The count includes checked sliders that already held v, so a nonzero
                        // result means "a group exists", not "something changed".
                        changed++;
                    }
                }
                finally
                {
                    m_initFlag = false;
                }
            }

            // Returns 0 when there is no current panel or no slider is checked. CheckedSet_Value
            // then does nothing.
            return changed;
        }


        /// <summary>
        /// 値を変更したときに全体値を変更する
        /// </summary>
        private void Event_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Writes made by RefferSiiderValue, SetValueToChecked or LoadGroup-driven
                // refreshes stop here.
                if (m_initFlag) return;

                PSliderCtrl slider = (sender as PSliderCtrl);
                // Moving a checked slider drags the whole group with it. For example, with three
                // checked sliders, dragging one to 0.4 sets all three to 0.4 before MorphRate is
                // updated.
                if (slider.EnableCheck.Checked)
                {
                    // チェック有効の場合
                    float temp = (float)slider.GetValue();
                    // Sliders that are unchecked keep their own value, and the group keeps its
                    // values.
                    SetValueToChecked(temp);
                }

                // モーフの変形度を更新
                UpdateMorphValue(tabControl1.SelectedIndex);

                // 選択中のモーフを反映
                m_parentView.TransDraw.UpdateTransform();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 値変更が終了した
        /// </summary>
        private void Event_ValueUpdated(object sender, EventArgs e)
        {
            try
            {
                // Skipped for the same programmatic writes as Event_ValueChanged.
                if (m_initFlag) return;

                // Records an undo point when a slider edit completes, instead of on every
                // intermediate ValueChanged during the drag.
                m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// スライダーの値を参照
        /// </summary>
        /// <param name="num"></param>
        private void RefferSiiderValue(int num = -1)
        {
            try
            {
                // The flag stays raised for the whole method, and the finally block lowers it
                // again even on the early returns below.
                m_initFlag = true;

                int len = 0;
                // The tab argument picks what gets refreshed. With -1, the all tab and every
                // region tab are refreshed. With 0, only the all tab. With k from 1 to 4, only tab
                // k, because the earlier blocks fail their checks and the method returns right
                // after tab k. For example, with 2, the checks 2 <= 0 and 2 <= 1 fail, C2 is
                // refreshed, and "num == 2" returns.
                float[] values = m_parentView.TransDraw.MorphRate;

                // 全項目
                if (num <= 0)
                {
                    // Taking the smaller count keeps indexing in range if MorphRate and the
                    // all-tab sliders ever differ in length.
                    len = Math.Min(values.Length, pnlC0.Controls.Count);
                    for (int i = 0; i < len; i++)
                    {
                        var slider = (pnlC0.Controls[i] as PSliderCtrl);
                        float current = (float)slider.GetValue();
                        // Writes only values that differ, so sliders already in step are not
                        // touched.
                        if (current != values[i])
                        {
                            slider.SetValue(values[i]);
                        }
                    }
                }

                // A tab index of 0 asks for the all tab only.
                if (num == 0) return;


                // パネル別項目
                var func_Reffer = new Action<List<int>, Panel>((list, pnl) =>
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Slider i of the region panel shows morph list[i], so its value comes
                        // from MorphRate at that morph index, not at i.
                        var sld = (pnl.Controls[i] as PSliderCtrl);
                        float c = (float)sld.GetValue();
                        int j = list[i];
                        if (c != values[j])
                        {
                            sld.SetValue(values[j]);
                        }
                    }
                });

                // Each region uses the "num <= k, then return on num == k" pair, so -1 falls
                // through to every region and k stops at region k.
                if (num <= 1)
                {
                    // まゆ
                    func_Reffer(m_ixList_C1, pnlC1);
                }
                if (num == 1) return;

                if (num <= 2)
                {
                    // 目
                    func_Reffer(m_ixList_C2, pnlC2);
                }
                if (num == 2) return;

                if (num <= 3)
                {
                    // 口
                    func_Reffer(m_ixList_C3, pnlC3);
                }
                if (num == 3) return;

                if (num <= 4)
                {
                    // その他
                    func_Reffer(m_ixList_C4, pnlC4);
                }
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// スライダーの値から変形値テーブルに設定する
        /// </summary>
        /// <param name="num"></param>
        private void UpdateMorphValue(int num = -1)
        {
            int len = 0;
            // The array is written in place, so the parent view's morph rates change directly.
            float[] values = m_parentView.TransDraw.MorphRate;

            // 全項目
            if (num <= 0)
            {
                // The all tab writes slider i into MorphRate[i], with the same length guard as
                // RefferSiiderValue.
                len = Math.Min(values.Length, pnlC0.Controls.Count);
                for (int i = 0; i < len; i++)
                {
                    var slider = (pnlC0.Controls[i] as PSliderCtrl);
                    float current = (float)slider.GetValue();
                    if (current != values[i])
                    {
                        values[i] = current;
                    }
                }
            }

            // Same tab selection scheme as RefferSiiderValue: -1 covers everything, 0 the all tab,
            // and k only region k.
            if (num == 0) return;


            // パネル別項目
            var func_Reffer = new Action<List<int>, Panel>((list, pnl) =>
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Region slider i writes into MorphRate at list[i]. When one morph sits on two
                    // tabs, only the tab that is passed in is read.
                    var sld = (pnl.Controls[i] as PSliderCtrl);
                    float c = (float)sld.GetValue();
                    int j = list[i];
                    if (c != values[j])
                    {
                        values[j] = c;
                    }
                }
            });

            // Event_ValueChanged passes the current tab, so only the sliders that can have moved
            // are copied back.
            if (num <= 1)
            {
                // まゆ
                func_Reffer(m_ixList_C1, pnlC1);
            }
            if (num == 1) return;


            if (num <= 2)
            {
                // 目
                func_Reffer(m_ixList_C2, pnlC2);
            }
            if (num == 2) return;

            if (num <= 3)
            {
                // 口
                func_Reffer(m_ixList_C3, pnlC3);
            }
            if (num == 3) return;

            if (num <= 4)
            {
                // その他
                func_Reffer(m_ixList_C4, pnlC4);
            }
        }

        /// <summary>
        /// 値を参照
        /// </summary>
        private void TransMorphSlider_Activated(object sender, EventArgs e)
        {
            try
            {
                // Reloads the visible tab from MorphRate each time the window gains focus, which
                // picks up rates changed while it was inactive.
                RefferSiiderValue(tabControl1.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 表示タブ変更
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Most updates touch only the visible tab, so the newly selected tab is refreshed
                // from MorphRate here.
                RefferSiiderValue(tabControl1.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void MenuItem_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                // Every rate is reset to 0 in place, including morphs on tabs that are not
                // visible.
                float[] values = m_parentView.TransDraw.MorphRate;
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = 0;
                }

                // The undo point is recorded after the rates are zeroed, so it holds the cleared
                // state.
                m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();

                // Only the visible tab's sliders are moved back to 0 now; the other tabs follow
                // when they are selected.
                RefferSiiderValue(tabControl1.SelectedIndex);

                m_parentView.TransDraw.UpdateTransform();
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// カレントタブパネルに対して
        /// チェックのオンオフを切り替える
        /// </summary>
        /// <param name="flag"></param>
        private void GroupChecked(bool flag)
        {
            // Checks belong to the slider controls of one tab. Checking on the all tab does not
            // check the same morph on a region tab.
            Panel panel = GetCurPanel();
            if (panel != null)
            {
                int num = panel.Controls.Count;
                for (int i = 0; i < num; i++)
                {
                    (panel.Controls[i] as PSliderCtrl).EnableCheck.Checked = flag;
                }
            }
        }



        /// <summary>
        /// チェックON
        /// </summary>
        private void MenuItem_CheckOn_Click(object sender, EventArgs e)
        {
            try
            {
                GroupChecked(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// チェックOFF
        /// </summary>
        private void MenuItem_CheckOff_Click(object sender, EventArgs e)
        {
            try
            {
                GroupChecked(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// チェックしている対象に指定の値を設定する共通化用メソッド
        /// </summary>
        /// <param name="val"></param>
        private void CheckedSet_Value(float val)
        {
            // The order matters. The sliders are set first with their handlers muted, then the
            // current tab is copied into MorphRate, then the model is redrawn, and the undo point
            // is recorded last. If nothing is checked, none of this runs and no undo entry is
            // made.
            if (SetValueToChecked(val) > 0)
            {
                // 値が1つでも変更されたらモーフと変形を反映

                // モーフの変形度を更新
                UpdateMorphValue(tabControl1.SelectedIndex);

                // 選択中のモーフを反映
                m_parentView.TransDraw.UpdateTransform();

                // Undo用の値更新
                m_parentView.TransDraw.TransUndoManager.SetUndo_ChangedMorphs();
            }
        }

        /// <summary>
        /// チェック対象にそれぞれの値をセット
        /// </summary>
        private void MenuItem_CheckSet_0_Click(object sender, EventArgs e)
        {
            try
            {
                // Each preset item calls CheckedSet_Value with a fixed rate: 0, 0.25, 0.5, 0.75 or
                // 1.
                CheckedSet_Value(0);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_CheckSet_025_Click(object sender, EventArgs e)
        {
            try
            {
                CheckedSet_Value(0.25f);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_CheckSet_05_Click(object sender, EventArgs e)
        {
            try
            {
                CheckedSet_Value(0.5f);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_CheckSet_075_Click(object sender, EventArgs e)
        {
            try
            {
                CheckedSet_Value(0.75f);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_CheckSet_1_Click(object sender, EventArgs e)
        {
            try
            {
                CheckedSet_Value(1f);
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// グループ設定を外部から開く
        /// </summary>
        private void MenuItem_LoadGroup_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "txtファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
                    ofd.AddExtension = true;
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        // The header is checked first so the user sees a specific message.
                        // LoadGroup checks it again.
                        if (!IsGroupFile(ofd.FileName))
                        {
                            MessageBox.Show("グループ設定ファイルではありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        if (!LoadGroup(ofd.FileName))
                        {
                            MessageBox.Show("読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// グループ設定を外部に保存
        /// </summary>
        private void MenuItem_SaveGroup_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = "txtファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
                    sfd.AddExtension = true;
                    if (sfd.ShowDialog(this) == DialogResult.OK)
                    {
                        SaveGroup(sfd.FileName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Must match the first line of a group file exactly, with no surrounding spaces.
        /// </summary>
        const string GroupFileHeader = "[MSGROUP]";

        /// <summary>
        /// グループ設定の保存
        /// </summary>
        /// <param name="path"></param>
        private void SaveGroup(string path)
        {
            // テーブルに格納
            var func_GetList = new Func<Panel, string>((pl) =>
            {
                // Collects the label text of each checked slider on one panel, in panel order, and
                // skips empty names.
                var temp = new List<string>();
                int num = pl.Controls.Count;
                for (int i = 0; i < num; i++)
                {
                    var sld = pl.Controls[i] as PSliderCtrl;
                    if (sld.EnableCheck.Checked)
                    {
                        string tr = sld.NameLabel.Text;
                        if (!string.IsNullOrEmpty(tr))
                        {
                            temp.Add(tr);
                        }
                    }
                }
                // For example, checked sliders labelled "a" and "b" produce the line "a,b". A
                // panel with no checks produces an empty line.
                return string.Join(",", temp.ToArray());
            });

            // The file layout is the header line followed by one line per tab in tab order: all,
            // eyebrow, eye, lip, other. LoadGroup reads the lines back in the same positions.
            string[] lines = 
            {
                GroupFileHeader,
                func_GetList(pnlC0),    // the all
                func_GetList(pnlC1),    // Eye bro
                func_GetList(pnlC2),    // Eye
                func_GetList(pnlC3),    // Lips
                func_GetList(pnlC4),    // Other
            };

            // WriteAllLines replaces any existing file at the path.
            System.IO.File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// テキストファイルに記載されたことが有効であるか
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsGroupFile(string path)
        {
            // Reads the whole file. A read failure throws, and the calling handlers catch it.
            string[] lines = System.IO.File.ReadAllLines(path);
            if (lines == null || lines.Length == 0)
                return false;

            if (lines[0] != GroupFileHeader)
                return false;

            return true;
        }


        /// <summary>
        /// グループ設定の読み込み
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool LoadGroup(string path)
        {
            string[] lines = System.IO.File.ReadAllLines(path);
            if (lines == null || lines.Length == 0)
                return false;

            if (lines[0] != GroupFileHeader)
                return false;

            // テーブルに格納
            var func_CreateDic = new Func<string, Dictionary<string, int>>((line) =>
            {
                // Only membership is used when checks are restored. A repeated name keeps its
                // first position, and an empty line gives an empty table.
                var dic = new Dictionary<string, int>();
                if (!string.IsNullOrEmpty(line))
                {
                    string[] parts = line.Split(',');
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (!dic.ContainsKey(parts[i]))
                        {
                            dic.Add(parts[i], i);
                        }
                    }
                }
                return dic;
            });

            // テーブルと比較
            var func_SetCheck = new Action<Panel, Dictionary<string, int>>((pl, table) =>
            {
                int num = pl.Controls.Count;
                for (int i = 0; i < num; i++)
                {
                    var sld = pl.Controls[i] as PSliderCtrl;
                    // Each slider is unchecked first, so the tab ends up with exactly the names in
                    // the file. Matching uses label text, so every slider with a matching name is
                    // checked.
                    sld.EnableCheck.Checked = false;
                    string trg = sld.NameLabel.Text;
                    if (table.ContainsKey(trg))
                    {
                        sld.EnableCheck.Checked = true;
                    }
                }

            });

            string line = "";
            Dictionary<string, int> table = null;
            // Lines missing from a short file count as empty. For example, a file with the header
            // and two lines sets the all and eyebrow tabs and clears the checks on the eye, lip
            // and other tabs.
            if (lines.Length > 1)
            {
                line = lines[1];
            }
            else
            {
                line = "";
            }
            table = func_CreateDic(line);
            func_SetCheck(pnlC0, table);

            if (lines.Length > 2)
            {
                line = lines[2];
            }
            else
            {
                line = "";
            }
            table = func_CreateDic(line);
            func_SetCheck(pnlC1, table);

            if (lines.Length > 3)
            {
                line = lines[3];
            }
            else
            {
                line = "";
            }
            table = func_CreateDic(line);
            func_SetCheck(pnlC2, table);

            if (lines.Length > 4)
            {
                line = lines[4];
            }
            else
            {
                line = "";
            }
            table = func_CreateDic(line);
            func_SetCheck(pnlC3, table);

            if (lines.Length > 5)
            {
                line = lines[5];
            }
            else
            {
                line = "";
            }
            table = func_CreateDic(line);
            func_SetCheck(pnlC4, table);

            // Once the header matches, the method always reports success. Names that match no
            // slider are ignored without notice.
            return true;
        }

        #region 他アプリからドラッグドロップ
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered for any file drop; the file type is checked only at drop time.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// ドロップされたときの処理
        /// </summary>
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                //ドロップされた最初のファイル名を取得する
                string filePath = ((string[])e.Data.GetData(DataFormats.FileDrop, false))[0];

                // Only the first dropped file is used. Lowercasing the extension means ".TXT" is
                // also accepted. A .txt file without the header is ignored without a message,
                // unlike the menu path.
                string exText = System.IO.Path.GetExtension(filePath).ToLower();
                if (exText == ".txt")
                {
                    if (!IsGroupFile(filePath))
                    {
                        return;
                    }

                    if (!LoadGroup(filePath))
                    {
                        MessageBox.Show("読み込みに失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region フォームデザイン

        private IContainer components = null;

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Sliders are unhooked from Event_ValueChanged before the base class disposes the
            // form's controls.
            ClearSlider();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>閉じるを非表示にする</summary>
        public PmxLib.FormCloseHide CloseHide { get; private set; }

        #endregion

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CheckOn = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckOff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LoadGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SaveGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Check = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_025 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_05 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_075 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CheckSet_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pnlC0 = new PmxEditor.SlidePanel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlC1 = new PmxEditor.SlidePanel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.pnlC2 = new PmxEditor.SlidePanel();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.pnlC3 = new PmxEditor.SlidePanel();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.pnlC4 = new PmxEditor.SlidePanel();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(246, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Clear,
            this.toolStripMenuItem1,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem4,
            this.MenuItem_CheckOn,
            this.MenuItem_CheckOff,
            this.toolStripMenuItem3,
            this.MenuItem_LoadGroup,
            this.MenuItem_SaveGroup,
            this.toolStripMenuItem2,
            this.MenuItem_Check});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Clear
            // 
            this.MenuItem_Clear.Name = "MenuItem_Clear";
            this.MenuItem_Clear.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Clear.Text = "初期化(&I)";
            this.MenuItem_Clear.Click += new System.EventHandler(this.MenuItem_Clear_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Enabled = false;
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z;
            this.MenuItem_Undo.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Undo.Text = "変形状態を戻す(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Enabled = false;
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y;
            this.MenuItem_Redo.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Redo.Text = "変形状態を進める(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_CheckOn
            // 
            this.MenuItem_CheckOn.Name = "MenuItem_CheckOn";
            this.MenuItem_CheckOn.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_CheckOn.Text = "全てグループ化(チェックON)(&G)";
            this.MenuItem_CheckOn.Click += new System.EventHandler(this.MenuItem_CheckOn_Click);
            // 
            // MenuItem_CheckOff
            // 
            this.MenuItem_CheckOff.Name = "MenuItem_CheckOff";
            this.MenuItem_CheckOff.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q;
            this.MenuItem_CheckOff.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_CheckOff.Text = "グループ化解除(チェックOFF)(&R)";
            this.MenuItem_CheckOff.Click += new System.EventHandler(this.MenuItem_CheckOff_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_LoadGroup
            // 
            this.MenuItem_LoadGroup.Name = "MenuItem_LoadGroup";
            this.MenuItem_LoadGroup.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_LoadGroup.Text = "グループ設定の読み込み(&L)";
            this.MenuItem_LoadGroup.Click += new System.EventHandler(this.MenuItem_LoadGroup_Click);
            // 
            // MenuItem_SaveGroup
            // 
            this.MenuItem_SaveGroup.Name = "MenuItem_SaveGroup";
            this.MenuItem_SaveGroup.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_SaveGroup.Text = "グループ設定の保存(&S)";
            this.MenuItem_SaveGroup.Click += new System.EventHandler(this.MenuItem_SaveGroup_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(304, 6);
            // 
            // MenuItem_Check
            // 
            this.MenuItem_Check.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CheckSet_0,
            this.MenuItem_CheckSet_025,
            this.MenuItem_CheckSet_05,
            this.MenuItem_CheckSet_075,
            this.MenuItem_CheckSet_1});
            this.MenuItem_Check.Name = "MenuItem_Check";
            this.MenuItem_Check.Size = new System.Drawing.Size(307, 22);
            this.MenuItem_Check.Text = "チェック対象へ設定(&C)";
            // 
            // MenuItem_CheckSet_0
            // 
            this.MenuItem_CheckSet_0.Name = "MenuItem_CheckSet_0";
            this.MenuItem_CheckSet_0.ShortcutKeys = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton 
            | System.Windows.Forms.Keys.Space 
            | System.Windows.Forms.Keys.Control;
            this.MenuItem_CheckSet_0.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_0.Text = "0(&0)";
            this.MenuItem_CheckSet_0.Click += new System.EventHandler(this.MenuItem_CheckSet_0_Click);
            // 
            // MenuItem_CheckSet_025
            // 
            this.MenuItem_CheckSet_025.Name = "MenuItem_CheckSet_025";
            this.MenuItem_CheckSet_025.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_025.Text = "0.25(&2)";
            this.MenuItem_CheckSet_025.Click += new System.EventHandler(this.MenuItem_CheckSet_025_Click);
            // 
            // MenuItem_CheckSet_05
            // 
            this.MenuItem_CheckSet_05.Name = "MenuItem_CheckSet_05";
            this.MenuItem_CheckSet_05.ShortcutKeys = System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton 
            | System.Windows.Forms.Keys.Space 
            | System.Windows.Forms.Keys.Control;
            this.MenuItem_CheckSet_05.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_05.Text = "0.5(&5)";
            this.MenuItem_CheckSet_05.Click += new System.EventHandler(this.MenuItem_CheckSet_05_Click);
            // 
            // MenuItem_CheckSet_075
            // 
            this.MenuItem_CheckSet_075.Name = "MenuItem_CheckSet_075";
            this.MenuItem_CheckSet_075.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_075.Text = "0.75(&7)";
            this.MenuItem_CheckSet_075.Click += new System.EventHandler(this.MenuItem_CheckSet_075_Click);
            // 
            // MenuItem_CheckSet_1
            // 
            this.MenuItem_CheckSet_1.Name = "MenuItem_CheckSet_1";
            this.MenuItem_CheckSet_1.ShortcutKeys = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton 
            | System.Windows.Forms.Keys.MButton 
            | System.Windows.Forms.Keys.Space 
            | System.Windows.Forms.Keys.Control;
            this.MenuItem_CheckSet_1.Size = new System.Drawing.Size(169, 22);
            this.MenuItem_CheckSet_1.Text = "1(&1)";
            this.MenuItem_CheckSet_1.Click += new System.EventHandler(this.MenuItem_CheckSet_1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 26);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(246, 308);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.pnlC0);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(238, 282);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "全項目";
            // 
            // pnlC0
            // 
            this.pnlC0.AutoScroll = true;
            this.pnlC0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC0.Location = new System.Drawing.Point(3, 3);
            this.pnlC0.Name = "pnlC0";
            this.pnlC0.Size = new System.Drawing.Size(232, 276);
            this.pnlC0.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.pnlC1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(238, 282);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "まゆ";
            // 
            // pnlC1
            // 
            this.pnlC1.AutoScroll = true;
            this.pnlC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC1.Location = new System.Drawing.Point(3, 3);
            this.pnlC1.Name = "pnlC1";
            this.pnlC1.Size = new System.Drawing.Size(232, 276);
            this.pnlC1.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.pnlC2);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(238, 282);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "目";
            // 
            // pnlC2
            // 
            this.pnlC2.AutoScroll = true;
            this.pnlC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC2.Location = new System.Drawing.Point(3, 3);
            this.pnlC2.Name = "pnlC2";
            this.pnlC2.Size = new System.Drawing.Size(232, 276);
            this.pnlC2.TabIndex = 2;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.pnlC3);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(238, 282);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "ﾘｯﾌﾟ";
            // 
            // pnlC3
            // 
            this.pnlC3.AutoScroll = true;
            this.pnlC3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC3.Location = new System.Drawing.Point(3, 3);
            this.pnlC3.Name = "pnlC3";
            this.pnlC3.Size = new System.Drawing.Size(232, 276);
            this.pnlC3.TabIndex = 2;
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.pnlC4);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(238, 282);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "その他";
            // 
            // pnlC4
            // 
            this.pnlC4.AutoScroll = true;
            this.pnlC4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlC4.Location = new System.Drawing.Point(3, 3);
            this.pnlC4.Name = "pnlC4";
            this.pnlC4.Size = new System.Drawing.Size(232, 276);
            this.pnlC4.TabIndex = 2;
            // 
            // TransMorphSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(246, 334);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(262, 372);
            this.Name = "TransMorphSlider";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MorphSlider";
            this.Activated += new System.EventHandler(this.TransMorphSlider_Activated);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_Edit;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        /// <summary>
        /// pnlC0 to pnlC4 hold the sliders of tabs 0 to 4. GetCurPanel, ClearSlider and the group
        /// file order all follow this numbering.
        /// </summary>
        private PmxEditor.SlidePanel pnlC0;
        private PmxEditor.SlidePanel pnlC1;
        private PmxEditor.SlidePanel pnlC2;
        private PmxEditor.SlidePanel pnlC3;
        private PmxEditor.SlidePanel pnlC4;
        private ToolStripMenuItem MenuItem_Clear;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_CheckOff;
        private ToolStripMenuItem MenuItem_CheckOn;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_Check;
        private ToolStripMenuItem MenuItem_CheckSet_0;
        private ToolStripMenuItem MenuItem_CheckSet_025;
        private ToolStripMenuItem MenuItem_CheckSet_05;
        private ToolStripMenuItem MenuItem_CheckSet_075;
        private ToolStripMenuItem MenuItem_CheckSet_1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem MenuItem_LoadGroup;
        private ToolStripMenuItem MenuItem_SaveGroup;
        /// <summary>
        /// Both items start disabled in the designer and are enabled only by the count handlers set
        /// up in SetParentView.
        /// </summary>
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem4;

        #endregion

    }
}
