/*
 * Applies brush-style edits to the bone weights and UV values of a loaded PMX model. A caller
 * passes the model to Initailize, picks the vertices inside a screen-space circle with
 * SetMappingRange, then calls DrawMapping, DrawMapping_B4 or DrawMapping_UV for each step of a
 * stroke and EndDrawMapping when the stroke ends. SetMapping_DirGrad and SetMapping_Blend instead
 * work on a vertex position list, using a line between two points. The circle-based methods record
 * each edited vertex in DrawVertexTable and count every write in MappingCount. In spray mode a
 * Windows Forms Timer adds a small weight on each tick until EndDrawMapping stops it.
 */
using PmxEditor;
using static PmxEditor.CE;
using PmxLib;
using SlimDX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PmxViewForm {
    /// <summary>
    /// 頂点ウェイトのマッピング処理クラス
    /// </summary>
    class WeightMapping {
        #region enum
        /// <summary>
        /// マッピング方式
        /// </summary>
        public enum MappingModeType {
            /// <summary>
            /// 塗りつぶし処理
            /// </summary>
            Fill,
            /// <summary>
            /// 塗りつぶし(グラデーションあり)
            /// </summary>
            Gradation,
            /// <summary>
            /// 方向グラデーション
            /// </summary>
            DirGrad,
            /// <summary>
            /// ブレンド
            /// </summary>
            Blend,
            /// <summary>
            /// 4ボーン指定
            /// </summary>
            BDEF4,
			/// <summary>
			/// UV塗りつぶし
			/// </summary>
			UV,
		}
        /// <summary>
        /// 変形タイプ
        /// </summary>
        public enum WeightDeformType {
            /// <summary>
            /// ウェイト変形
            /// </summary>
            BDEF,
            /// <summary>
            /// 回転補間
            /// </summary>
            QDEF,
        }
		/// <summary>
		/// UV書込みモード
		/// </summary>
		public enum UVDrawType {
			/// <summary>
			/// In DrawMapping_UV this replaces the target UV with Parameter.UVValue.
			/// </summary>
			Update	= 0,
			/// <summary>
			/// Adds UVValue to the current value, component by component.
			/// </summary>
			Add,
			/// <summary>
			/// Multiplies the current value by UVValue, component by component.
			/// </summary>
			Mul,
			/// <summary>
			/// Lerps from the current value toward UVValue, using UVValue.W as the factor, then
			/// sets W to 1.
			/// </summary>
			Blend,
		}
		#endregion

		#region Mapping parameter
        //構造体
        public struct MappingParameter {
            public int Size;
            /// <summary>
            /// Fill writes this weight directly; Gradation scales it down with distance;
            /// GetSprayWeight derives the per-tick spray amount from it.
            /// </summary>
            public float WeightValue;
            /// <summary>
            /// When true, the weight modes skip any vertex whose slot 0 and slot 1 both hold other
            /// bones; slots 2 and 3 are not checked.
            /// </summary>
            public bool OnlyWeightVertex;
            /// <summary>
            /// When true, vertices missing from SelectedVertexTable are skipped. SetSelectedVertex
            /// builds that table only while this flag is true, so set the flag before calling it.
            /// </summary>
            public bool OnlySelected;

            /// <summary>
            /// The two end weights of the SetMapping_DirGrad line; GradDir decides which end gets
            /// which.
            /// </summary>
            public float GradWeight0;
            public float GradWeight1;
            /// <summary>
            /// When true the start point gets GradWeight0 and the end point GradWeight1; when false
            /// the two are swapped.
            /// </summary>
            public bool GradDir;
            /// <summary>
            /// When true SetMapping_Blend writes at most two bones per vertex; otherwise it writes
            /// up to four.
            /// </summary>
            public bool Blend_BDEF2;
            /// <summary>
            /// When true SetMapping_Blend returns the sorted set of bones it wrote through its
            /// boneList argument; otherwise boneList stays null.
            /// </summary>
            public bool Blend_SelectBone;
            /// <summary>
            /// When true SetMapping_Blend skips vertices that reference none of the bones of its
            /// two source vertices.
            /// </summary>
            public bool Blend_MaskWeight;
            /// <summary>
            /// Fixed weights that DrawMapping_B4 copies into each vertex in range.
            /// </summary>
            public MappingParameter_BDEF4 B4;
            /// <summary>
            /// Read by SetDeformType: QDEF gives QDEF, and every other value gives BDEF2.
            /// </summary>
            public WeightDeformType Deform;

			/// <summary>
			/// Channel edited by DrawMapping_UV: 0 is the base UV (X and Y only), and 1 to 4 select
			/// UVA[0] to UVA[3]. Any other value leaves the vertex unchanged but still counts it.
			/// </summary>
			public int UV;
			/// <summary>
			/// Operand for UVDraw; in Blend mode its W component is the blend factor.
			/// </summary>
			public Vector4 UVValue;
			public UVDrawType UVDraw;
			/// <summary>
			/// When true every component of the UV result is clamped to 0..1.
			/// </summary>
			public bool UVLimit;
		}


		//構造体
		public struct MappingParameter_BDEF4 {
            /// <summary>
            /// Weights for the corners (0,0), (1,0), (0,1) and (1,1) of the unit square used by
            /// UpdatePos.
            /// </summary>
            public PmxVertex.BoneWeight Weight0;
            public PmxVertex.BoneWeight Weight1;
            public PmxVertex.BoneWeight Weight2;
            public PmxVertex.BoneWeight Weight3;
            /// <summary>
            /// When true only Weight0 and Weight1 are used, both by UpdatePos and by
            /// DrawMapping_B4.
            /// </summary>
            public bool OnlyBDEF2;
            /// <summary>
            /// BDEF2 / (0,0) → (1,0)
            /// </summary>
            public double PosX;
            /// <summary>
            /// BDEF4 / (0,1) → (1,1)
            /// </summary>
            public double PosY;
            /// <summary>
            /// ウェイトから位置を更新する
            /// </summary>
            public void UpdatePos() {
                // With two bones the position lies on the bottom edge, and PosX is Weight1's
                // share. For example, weights 0.25 and 0.75 give PosX 0.75, and PosY is fixed at
                // 0.5.
                if( OnlyBDEF2 ) {
                    double den = Weight0.Value + Weight1.Value;
                    // A sum near zero has no meaningful ratio, so the centre value is used instead
                    // of dividing.
                    if( System.Math.Abs( den ) < 0.000001 )
                        PosX = 0.5;
                    else
                        PosX = Weight1.Value / den;
                    PosY = 0.5;
                } else {
                    double den = Weight0.Value + Weight1.Value + Weight2.Value + Weight3.Value;
                    if( System.Math.Abs( den ) < 0.000001 ) {
                        PosX = 0.5;
                        PosY = 0.5;
                    } else {
                        // Each weight pulls toward its corner, and the weighted average of the
                        // corners is the position. For example, weights 0.5, 0, 0, 0.5 give p =
                        // (0.5, 0.5) with den 1, so PosX = PosY = 0.5.
                        Vector2 p0 = Vector2.Zero;
                        Vector2 p1 = new Vector2( 1, 0 );
                        Vector2 p2 = new Vector2( 0, 1 );
                        Vector2 p3 = new Vector2( 1, 1 );
                        Vector2 p = Weight0.Value * p0
                            + Weight1.Value * p1
                            + Weight2.Value * p2
                            + Weight3.Value * p3;
                        PosX = p.X / den;
                        PosY = p.Y / den;
                    }
                }
                // Clamp into the unit square, since negative weights or weights above 1 can push
                // the ratio outside 0..1.
                PosX = ( PosX < 0 ) ? 0 : PosX;
                PosX = ( PosX > 1 ) ? 1 : PosX;
                PosY = ( PosY < 0 ) ? 0 : PosY;
                PosY = ( PosY > 1 ) ? 1 : PosY;
            }
        }

		//構造体
		public struct SprayParameter {
            /// <summary>
            /// When true, DrawMapping starts the spray timer instead of writing weights at once.
            /// </summary>
            public bool Enable;
            /// <summary>
            /// Spray duration; GetSprayWeight multiplies it by 1000 and divides by Interval to get
            /// the tick count.
            /// </summary>
            public int Time;
            /// <summary>
            /// In Minus mode GetSprayWeight negates the per-tick amount, so sprayed weight goes
            /// down.
            /// </summary>
            public SprayMode Mode;
            /// <summary>
            /// Timer interval in milliseconds, copied to the Windows Forms Timer when a spray
            /// starts.
            /// </summary>
            public int Interval;

            /// <summary>
            /// True while a spray is running. DrawMapping starts the timer only while this is
            /// false, and EndDrawMapping resets it.
            /// </summary>
            public bool Exec;
            public enum SprayMode { Plus, Minus }
        }
        #endregion
        #region [ update ] public - WeightMapping.MappingModeType

        /// <summary>
        /// Backing field for MappingMode; the spray timer reads it on each tick, so a change takes
        /// effect mid-spray.
        /// </summary>
        private MappingModeType m_mode;
        /// <summary>
        /// マッピング方式
        /// </summary>
        public MappingModeType MappingMode {
            get { return m_mode; }
            // Raises MappingModeChenged on every assignment, even when the value is unchanged,
            // unlike Enable.
            set {
                m_mode = value;
                if( MappingModeChenged != null )
                    MappingModeChenged( this, EventArgs.Empty );
            }
        }
        /// <summary>
        /// マッピングモード変更イベント
        /// </summary>
        public event EventHandler MappingModeChenged;
        #endregion

        #region [ update ] public - WeightMapping.MappingParameter (構造体)

        /// <summary>
        /// パラメータ
        /// </summary>
        /// <remarks>
        /// 構造体なので、取得→編集→再設定してください。
        /// </remarks>
        public MappingParameter Parameter;
        /// <summary>
        /// パラメータ変更イベント
        /// </summary>
        public event EventHandler MappingParameterChanged;
        /// <summary>
        /// パラメータ変更を通知する
        /// </summary>
        public void OnMappingParameterChanged() {
            if( MappingParameterChanged != null )
                MappingParameterChanged( this, EventArgs.Empty );
        }
        #endregion
        #region [ update ] public - WeightMapping.SprayParameter (構造体)

        /// <summary>
        /// 噴霧設定
        /// </summary>
        public SprayParameter Spray;
        #endregion
        #region [ update ] public - WeightMapping EnableChanged

        /// <summary>
        /// マッピング機能の有効フラグ
        /// </summary>
        private bool m_enable;
        public bool Enable {
            get { return m_enable; }
            set {
                // Assigning the current value does nothing, so EnableChanged fires only on real
                // changes; the constructor's Enable = false therefore raises no event.
                if( m_enable == value )
                    return;
                m_enable = value;
                if( EnableChanged != null )
                    EnableChanged( this, EventArgs.Empty );
            }
        }
        /// <summary>
        /// マッピング機能の有効変化
        /// </summary>
        public event EventHandler EnableChanged;
        #endregion

        #region [ update ] private WeightMapping.MappingSize

        /// <summary>
        /// マッピング円のサイズ
        /// </summary>
        public int MappingSize {
            // Set only by SetMappingRange. The gradient modes use it as the radius, and they
            // return at once while it is 0.
            get;
            private set;
        }
        #endregion
        #region [ update ] private WeightMapping.Pmx

        /// <summary>
        /// Null until Initailize. DrawMapping, SetMapping_DirGrad and SetMapping_Blend return early
        /// while it is null.
        /// </summary>
        private PmxS m_pmx;
        public PmxS Pmx { get { return m_pmx; } }
        #endregion
        #region [ update ] private WeightMapping.RangeVertexList

        /// <summary>
        /// Starts as an empty list and is replaced as a whole by each SetMappingRange call; every
        /// circle-based mode walks it.
        /// </summary>
        private List<ArcRangeVertex> m_rvList;
        /// <summary>
        /// マップ対象頂点一覧
        /// </summary>
        public List<ArcRangeVertex> RangeVertexList { get { return m_rvList; } }
        #endregion

        #region [ update ] private WeightMapping Spray 作業領域

        /// <summary>
        /// 噴霧対象ボーンのインデックス
        /// </summary>
        private int m_boneIndex;
        /// <summary>
        /// 噴霧タイマー
        /// </summary>
        private Timer m_sprayTimer;
        /// <summary>
        /// 1フレームあたりの噴霧ウェイト値
        /// </summary>
        private float m_sprayWeight;
        #endregion

        #region [ update ] public - WeightMapping.SprayProc (event)

        /// <summary>
        /// 噴霧マッピング処理の実行を通知
        /// </summary>
        public event EventHandler SprayProc;
        #endregion
        #region [ update ] public - WeightMapping.MappingCount (int)
        /// <summary>
        /// ウェイトマッピング適用カウント
        /// </summary>
        public int MappingCount { get; private set; }
        /// <summary>
        /// Clears only the counter; DrawVertexTable is reset separately by ResetVertexTable.
        /// </summary>
        public void ResetMappingCount() {
            MappingCount = 0;
        }
        #endregion
        #region [ update ] public - WeightMapping.DrawVertexTable (int)

        /// <summary>
        /// ウェイトマッピングを適用した頂点リスト
        /// </summary>
        public Dictionary<int, int> DrawVertexTable { get; private set; }
        /// <summary>
        /// ウェイトマッピングを適用した頂点リストをクリアする
        /// </summary>
        public void ResetVertexTable() {
            // EndDrawMapping finalizes exactly the vertices in this table, so clearing it before
            // EndDrawMapping leaves sprayed vertices without their deform type and normalization.
            DrawVertexTable.Clear();
        }
        /// <summary>
        /// ウェイトマッピングを適用した頂点リスト
        /// ※ sort指定時はソート済み
        /// </summary>
        public int[] GetDrawVertexIndices(bool sort = true) {
            // Works on a copy of the keys, so later changes to the table do not affect the
            // returned array; sort gives ascending vertex indices.
            var tlist = DrawVertexTable.Keys.ToList();
            if( sort )
                tlist.Sort();
            return tlist.ToArray();
        }
        #endregion
        #region [ update ] public - WeightMapping.SelectedVertexIndices (int[])

        /// <summary>
        /// 選択された頂点リスト
        /// </summary>
        public void SetSelectedVertex( int[] ix ) {
            // Starts from null, so the table stays null whenever OnlySelected is false.
            SelectedVertexTable = null;
            if( Parameter.OnlySelected ) {
                if( ix != null ) {
					// Dictionary.Add throws ArgumentException if ix holds the same index twice.
					SelectedVertexTable = new Dictionary<int,int>( ix.Length );
					for( int i = 0;i < ix.Length;i++ ) {
						SelectedVertexTable.Add( ix[ i ], 0 );
					}
                } else {
                    // A null list while OnlySelected is set gives an empty table, so every vertex
                    // is filtered out.
                    SelectedVertexTable = new Dictionary<int, int>();
                }
            }
        }
        /// <summary>
        /// Only the keys matter; every value stored here is 0.
        /// </summary>
        public Dictionary<int, int> SelectedVertexTable { get; private set; }
        #endregion



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WeightMapping() {
            // Defaults: a Fill brush of weight 1, no filters, a BDEF deform type, a UV edit that
            // replaces UVA[0], and spray off.
            Enable = false;
            MappingMode = MappingModeType.Fill;
            Parameter.Size = 20;
            Parameter.WeightValue = 1.00f;

            Parameter.GradWeight0 = 0.00f;
            Parameter.GradWeight1 = 1.00f;
            Parameter.GradDir = false;
            Parameter.OnlyWeightVertex = false;
            Parameter.OnlySelected = false;
            Parameter.Blend_BDEF2 = true;
            Parameter.Blend_SelectBone = true;
            Parameter.Blend_MaskWeight = true;
            Parameter.Deform = WeightDeformType.BDEF;

			Parameter.UV = 1;
			Parameter.UVValue = new Vector4( 0, 0, 0, 1 );
			Parameter.UVDraw = UVDrawType.Update;
			Parameter.UVLimit = true;

            Spray.Enable = false;
            Spray.Time = 5;
            Spray.Mode = SprayParameter.SprayMode.Plus;
            Spray.Interval = 50;
            Spray.Exec = false;

            m_rvList = new List<ArcRangeVertex>();

            // The Tick handler SprayTimerProc runs on the UI thread, as for any Windows Forms
            // Timer; the timer stays off until DrawMapping starts a spray.
            m_sprayTimer = new Timer();
            m_sprayTimer.Enabled = false;
            m_sprayTimer.Tick += SprayTimerProc;

            // Created empty so that ResetVertexTable and GetDrawVertexIndices work before
            // Initailize.
            DrawVertexTable = new Dictionary<int, int>();
        }
		
		
		
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="pmx">Pmxデータ</param>
        public void Initailize( PmxEditor.PmxS pmx ) {
            m_pmx = pmx;
            // Replaces the table with a new one sized to the vertex count, dropping any recorded
            // indices and any reference held to the old table.
            DrawVertexTable = new Dictionary<int, int>( m_pmx.VertexList.Count );
        }
        /// <summary>
        /// マッピング対象を設定する
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="size">半径[pix]</param>
        /// <param name="pos">頂点座標リスト</param>
        public void SetMappingRange( Point center, int size, VertexIndexPosition[] pos ) {
            MappingSize = size;
            // The range comes from ArcRangeVertex.GetIndexList_ArcRange. The modes read each
            // entry's Index, and the gradient modes also read D2, which they divide by the squared
            // radius.
            m_rvList = ArcRangeVertex.GetIndexList_ArcRange( center, MappingSize, pos, true );
        }
        /// <summary>
        /// マッピング対象の頂点インデックスを取得する
        /// </summary>
        public int[] GetMappingVertexIndices() {
            // Returns null when there is no range list; otherwise it returns the vertex indices in
            // range-list order.
            if( m_rvList == null )
                return null;
            int[] r = new int[ m_rvList.Count ];
            for( int i = 0;i < m_rvList.Count;i++ ) {
                r[ i ] = m_rvList[ i ].Index;
            }
            return r;
        }
        /// <summary>
        /// ウェイトマッピング処理を行う
        /// </summary>
        /// <param name="boneIndex">マッピングボーンのインデックス</param>
        public void DrawMapping( int boneIndex ) {
            if( m_pmx == null )
                return;
            // The first call of a stroke captures the bone and the per-tick weight and starts the
            // timer. Later calls do nothing while Exec is true, so a bone change mid-spray takes
            // effect only after EndDrawMapping.
            if( Spray.Enable ) {
                // 噴出処理
                if( !Spray.Exec ) {
                    // A timer still running from an earlier spray is stopped before its interval
                    // is changed and it is restarted.
                    if( m_sprayTimer.Enabled )
                        m_sprayTimer.Stop();
                    m_sprayWeight = GetSprayWeight();
                    m_boneIndex = boneIndex;
                    m_sprayTimer.Interval = Spray.Interval;
                    m_sprayTimer.Start();
                    Spray.Exec = true;
                }
            } else {
                // 通常プロット
                switch( MappingMode ) {
                    case MappingModeType.Fill:
                        DrawMapping_Fill( boneIndex, Parameter.WeightValue );
                        break;
                    case MappingModeType.Gradation:
                        DrawMapping_Gradation( boneIndex, Parameter.WeightValue );
                        break;
                }
            }
        }
        /// <summary>
        /// DrawMappingの終了処理/ スプレーの停止
        /// </summary>
        public void EndDrawMapping() {
            Spray.Exec = false;
            m_sprayTimer.Stop();
            // 頂点変形タイプを変更する
            foreach( var ix in DrawVertexTable.Keys ) {
                // Indices for which SafeGet returns null are skipped.
                PmxVertex v = CP.SafeGet( m_pmx.VertexList, ix );
                if( v != null ) {
                    SetDeformType( v );
                    v.NormalizeWeight( false );
                }
            }
        }
        /// <summary>
        /// 頂点の変形タイプをセットする
        /// </summary>
        /// <param name="v">設定を行うPmx頂点データ</param>
        private void SetDeformType( PmxVertex v ) {
            // The default label shares the BDEF case, so any value other than QDEF writes BDEF2.
            switch( Parameter.Deform ) {
                case WeightDeformType.QDEF:
                    v.Deform = PmxVertex.DeformType.QDEF;
                    break;
                default:
                case WeightDeformType.BDEF:
                    v.Deform = PmxVertex.DeformType.BDEF2;
                    break;
            }
        }
        /// <summary>
        /// ウェイトマッピング処理 塗りつぶし
        /// </summary>
        /// <param name="boneIndex">マッピングボーンのインデックス</param>
        /// <param name="w">設定するウェイト値 0-1</param>
        private void DrawMapping_Fill( int boneIndex, float w ) {
            // The complement w2 goes to the vertex's other occupied slot among the first two, so
            // with w = 0.8 the other bone gets 0.2.
            int l = m_rvList.Count;
            // 2番目に対しての設定ウェイト
            float w2 = 1 - w;
            for( int i = 0;i < l;i++ ) {
                ArcRangeVertex rv = m_rvList[ i ];
                PmxVertex v = m_pmx.VertexList[ rv.Index ];
                // 対象頂点のチェック
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( rv.Index ) )
                    continue;
                // Checked before any write, so a skipped vertex is neither counted nor recorded.
                if( Parameter.OnlyWeightVertex && v.Weight[ 0 ].Bone != boneIndex && v.Weight[ 1 ].Bone != boneIndex )
                    continue;

                // 最優先のウェイトを設定する
                if( v.Weight[ 0 ].Bone == boneIndex ) {
                    // The target bone is already in slot 0: its weight is overwritten, and slot 1
                    // gets the rest if it holds a bone. Slots 2 and 3 are left to NormalizeWeight.
                    v.Weight[ 0 ].Value = w;
                    if( v.Weight[ 1 ].Bone >= 0 )
                        v.Weight[ 1 ].Value = w2;
                } else if( v.Weight[ 1 ].Bone == boneIndex ) {
                    // The same rule with the slots swapped, for when the target bone sits in slot
                    // 1.
                    v.Weight[ 1 ].Value = w;
                    if( v.Weight[ 0 ].Bone >= 0 )
                        v.Weight[ 0 ].Value = w2;
                } else {
                    // どちらのサブスロットに空きがあるかチェックする
                    int index = 1;
                    // index0が入ってなかったら
                    if( v.Weight[ 0 ].Bone < 0 )
                        index = 0;
                    else if( v.Weight[ 1 ].Bone < 0 ) // サブがなかったら
                        index = 1;
                    else if( v.Weight[ 0 ].Value < v.Weight[ 1 ].Value ) {
                        // Both slots hold other bones, so the lighter one is replaced. Because
                        // index starts at 1, a tie replaces slot 1.
                        index = 0;
                    }
                    // Example: slot 0 holds bone 3 at 0.7 and slot 1 holds bone 5 at 0.3, and w is
                    // 1 for bone 8. Since 0.7 < 0.3 is false, index stays 1, slot 1 becomes bone 8
                    // at 1, and slot 0 becomes 0.
                    if( index == 0 ) {
                        v.Weight[ 0 ].Bone = boneIndex;
                        v.Weight[ 0 ].Value = w;
                        if( v.Weight[ 1 ].Bone >= 0 )
                            v.Weight[ 1 ].Value = w2;
                    } else if( index == 1 ) {
                        v.Weight[ 1 ].Bone = boneIndex;
                        v.Weight[ 1 ].Value = w;
                        if( v.Weight[ 0 ].Bone >= 0 )
                            v.Weight[ 0 ].Value = w2;
                    }
                }
                // SDEFを解除する
                v.SDEF = false;
                // Deform type and normalization are applied right away, so each Fill step leaves a
                // finished vertex; spray ticks defer this to EndDrawMapping.
                SetDeformType( v );
                v.NormalizeWeight( false );
                // MappingCount goes up on every write, so a vertex hit by several steps is counted
                // each time, while DrawVertexTable records it once.
                MappingCount++;
                if( !DrawVertexTable.ContainsKey( rv.Index ) )
                    DrawVertexTable.Add( rv.Index, 0 );
            }
        }
        /// <summary>
        /// ウェイトマッピング処理 塗りつぶし(グラデーションあり)
        /// </summary>
        /// <param name="boneIndex">マッピングボーンのインデックス</param>
        /// <param name="w">設定するウェイト値 0-1</param>
        private void DrawMapping_Gradation( int boneIndex, float w ) {
            int l = m_rvList.Count;

            int size = MappingSize;
            // A zero radius would make invSize a division by zero, so nothing is painted.
            if( size == 0 )
                return;

            // マッピング円の中心から半径までの距離の2乗を、
            // 0-1に正規化する定数
            float invSize = 1.0f / ( size * size );
            for( int i = 0;i < l;i++ ) {
                ArcRangeVertex rv = m_rvList[ i ];
                int ix = rv.Index;
                PmxVertex v = m_pmx.VertexList[ ix ];
                // 対象頂点のチェック
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( ix ) )
                    continue;
                if( Parameter.OnlyWeightVertex && v.Weight[ 0 ].Bone != boneIndex && v.Weight[ 1 ].Bone != boneIndex )
                    continue;
                // 正規化された距離 中心部は1 外周部は0になる
                float nd = 1.0f - ( rv.D2 * invSize );
                // 重み付けを行う(乗算)
                float wp = w * nd;
                // 重み付けサチュレーション
                wp = ( wp < 0 ) ? 0 : wp;
                // nd falls below 0 for a vertex whose D2 exceeds the squared radius, and
                // WeightValue above 1 can push wp past 1, so wp is clamped to 0..1.
                wp = ( wp > 1 ) ? 1 : wp;
                // Example: with radius 20 and a vertex at distance 10, D2 is 100 and invSize is
                // 1/400, so nd = 0.75. With w = 1, the bone gets 0.75 and the other slot 0.25.
                float wp2 = 1.0f - wp;
                // 最優先のウェイトを設定する
                if( v.Weight[ 0 ].Bone == boneIndex ) {
                    // The slot rules are the same as in DrawMapping_Fill, with wp in place of w.
                    v.Weight[ 0 ].Value = wp;
                    if( v.Weight[ 1 ].Bone >= 0 )
                        v.Weight[ 1 ].Value = wp2;
                } else if( v.Weight[ 1 ].Bone == boneIndex ) {
                    v.Weight[ 1 ].Value = wp;
                    if( v.Weight[ 0 ].Bone >= 0 )
                        v.Weight[ 0 ].Value = wp2;
                } else {
                    // どちらのサブスロットに空きがあるかチェックする
                    int index = 1;
                    // index0が入ってなかったら
                    if( v.Weight[ 0 ].Bone < 0 )
                        index = 0;
                    else if( v.Weight[ 1 ].Bone < 0 ) // サブがなかったら
                        index = 1;
                    else if( v.Weight[ 0 ].Value < v.Weight[ 1 ].Value ) {
                        index = 0;
                    }
                    if( index == 0 ) {
                        v.Weight[ 0 ].Bone = boneIndex;
                        v.Weight[ 0 ].Value = wp;
                        if( v.Weight[ 1 ].Bone >= 0 )
                            v.Weight[ 1 ].Value = wp2;
                    } else if( index == 1 ) {
                        v.Weight[ 1 ].Bone = boneIndex;
                        v.Weight[ 1 ].Value = wp;
                        if( v.Weight[ 0 ].Bone >= 0 )
                            v.Weight[ 0 ].Value = wp2;
                    }
                }
                // SDEFを解除する
                v.SDEF = false;
                SetDeformType( v );
                v.NormalizeWeight( false );
                MappingCount++;
                if( !DrawVertexTable.ContainsKey( rv.Index ) )
                    DrawVertexTable.Add( rv.Index, 0 );
            }
        }

        /// <summary>
        /// 正規化距離を求める
        /// </summary>
        /// <param name="d2">目的頂点までの距離の2乗</param>
        /// <returns>正規化距離</returns>
        private float GetNormalizeDistance( float d2 ) {
            // Gives 0 at the centre and 1 on the circle; the gradient loops compute the matching
            // ratio inline through invSize. With MappingSize 0 this is a float division by zero,
            // which yields Infinity or NaN instead of throwing.
            int s = this.MappingSize;
            return d2 / ( s * s );
        }

        #region [ update ] Spray関連
        /// <summary>
        /// 噴霧ウェイト値を算出する
        /// </summary>
        /// <returns>1フレームあたりのウェイト値加算</returns>
        private float GetSprayWeight() {
            float r = 0;
            // Spray.Time and Spray.Interval are ints, so this is integer division, truncated
            // before the result becomes a float. Time 5 with Interval 50 gives t = 100 ticks, and
            // an Interval of 0 throws DivideByZeroException.
            float t = ( Spray.Time * 1000 ) / Spray.Interval;
            // If Time * 1000 is smaller than Interval, t is 0 and the spray adds nothing on each
            // tick.
            if( t != 0 ) {
                // Example: WeightValue 1 with t = 100 gives 0.05 per tick, so the 100 ticks of
                // Time add 5 × WeightValue in total before clamping.
                r = ( Parameter.WeightValue * 5 ) / t;
                if( Spray.Mode == SprayParameter.SprayMode.Minus )
                    r = -r;
            }
            return r;
        }
        /// <summary>
        /// 噴霧タイマープロシージャ
        /// </summary>
        private void SprayTimerProc( object sender, EventArgs e ) {
            // Any exception during a tick stops the spray through EndDrawMapping, which also
            // finalizes the vertices already touched; the exception itself is discarded.
            try {
                switch( MappingMode ) {
                    case MappingModeType.Fill:
                        DrawSprayMapping_Fill();
                        break;
                    case MappingModeType.Gradation:
                        DrawSprayMapping_Gradation();
                        break;
                }
                // Raised after each tick, including ticks in modes this switch ignores, which
                // change no weights.
                if( SprayProc != null )
                    SprayProc( this, EventArgs.Empty );
            } catch {
                EndDrawMapping();
            }
        }
        /// <summary>
        /// ウェイトマッピング処理 塗りつぶし 噴出
        /// </summary>
        private void DrawSprayMapping_Fill() {
            // Each tick adds m_sprayWeight to the target bone's slot, clamps it to 0..1 and gives
            // the complement to the other occupied slot of the first two. For example, 0.4 plus
            // 0.05 gives 0.45, and the other slot becomes 0.55.
            int l = m_rvList.Count;
            float w = m_sprayWeight;
            for( int i = 0;i < l;i++ ) {
                ArcRangeVertex rv = m_rvList[ i ];
                int ix = rv.Index;
                PmxVertex v = m_pmx.VertexList[ ix ];
                // 対象頂点のチェック
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( ix ) )
                    continue;
                if( Parameter.OnlyWeightVertex && v.Weight[ 0 ].Bone != m_boneIndex && v.Weight[ 1 ].Bone != m_boneIndex )
                    continue;

                // 最優先のウェイトを設定する
                if( v.Weight[ 0 ].Bone == m_boneIndex ) {
                    v.Weight[ 0 ].Value += w;
                    v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value < 0 ) ? 0 : v.Weight[ 0 ].Value;
                    v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value > 1 ) ? 1 : v.Weight[ 0 ].Value;
                    if( v.Weight[ 1 ].Bone >= 0 )
                        v.Weight[ 1 ].Value = 1 - v.Weight[ 0 ].Value;
                } else if( v.Weight[ 1 ].Bone == m_boneIndex ) {
                    v.Weight[ 1 ].Value += w;
                    v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value < 0 ) ? 0 : v.Weight[ 1 ].Value;
                    v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value > 1 ) ? 1 : v.Weight[ 1 ].Value;
                    if( v.Weight[ 0 ].Bone >= 0 )
                        v.Weight[ 0 ].Value = 1 - v.Weight[ 1 ].Value;
                } else {
                    // どちらのサブスロットに空きがあるかチェックする
                    int index = 1;
                    // index0が入ってなかったら
                    if( v.Weight[ 0 ].Bone < 0 )
                        index = 0;
                    else if( v.Weight[ 1 ].Bone < 0 ) // サブがなかったら
                        index = 1;
                    else if( v.Weight[ 0 ].Value < v.Weight[ 1 ].Value ) {
                        index = 0;
                    }
                    if( index == 0 ) {
                        v.Weight[ 0 ].Bone = m_boneIndex;
                        // When a slot is taken over, its Bone is replaced but its old Value stays
                        // as the base: a slot that held another bone at 0.3 becomes the target
                        // bone at 0.35 after a 0.05 tick.
                        v.Weight[ 0 ].Value += w;
                        v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value < 0 ) ? 0 : v.Weight[ 0 ].Value;
                        v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value > 1 ) ? 1 : v.Weight[ 0 ].Value;
                        if( v.Weight[ 1 ].Bone >= 0 )
                            v.Weight[ 1 ].Value = 1 - v.Weight[ 0 ].Value;
                    } else if( index == 1 ) {
                        // The same takeover for slot 1, which keeps slot 1's previous weight as
                        // the base for the addition.
                        v.Weight[ 1 ].Bone = m_boneIndex;
                        v.Weight[ 1 ].Value += w;
                        v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value < 0 ) ? 0 : v.Weight[ 1 ].Value;
                        v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value > 1 ) ? 1 : v.Weight[ 1 ].Value;
                        if( v.Weight[ 0 ].Bone >= 0 )
                            v.Weight[ 0 ].Value = 1 - v.Weight[ 1 ].Value;
                    }
                }

                MappingCount++;
                if( !DrawVertexTable.ContainsKey( rv.Index ) )
                    DrawVertexTable.Add( rv.Index, 0 );
            }
        }
        /// <summary>
        /// ウェイトマッピング処理 塗りつぶし(グラデーションあり) 噴出
        /// </summary>
        private void DrawSprayMapping_Gradation() {
            int l = m_rvList.Count;
            float w = m_sprayWeight;

            int size = MappingSize;
            if( size == 0 )
                return;

            // マッピング円の中心から半径までの距離の2乗を、
            // 0-1に正規化する定数
            float invSize = 1.0f / ( size * size );
            // The per-tick amount is scaled by the same nd as in DrawMapping_Gradation. For
            // example, 0.05 at nd 0.75 adds 0.0375. nd itself is not clamped here; only the
            // resulting slot weights are held to 0..1.
            for( int i = 0;i < l;i++ ) {
                ArcRangeVertex rv = m_rvList[ i ];
                int ix = rv.Index;
                PmxVertex v = m_pmx.VertexList[ ix ];
                // 対象頂点のチェック
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( ix ) )
                    continue;
                if( Parameter.OnlyWeightVertex && v.Weight[ 0 ].Bone != m_boneIndex && v.Weight[ 1 ].Bone != m_boneIndex )
                    continue;

                // 正規化された距離 中心部は1 外周部は0になる
                float nd = 1.0f - ( rv.D2 * invSize );
                // 重み付けを行う(乗算)
                w = m_sprayWeight * nd;

                // 最優先のウェイトを設定する
                if( v.Weight[ 0 ].Bone == m_boneIndex ) {
                    v.Weight[ 0 ].Value += w;
                    v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value < 0 ) ? 0 : v.Weight[ 0 ].Value;
                    v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value > 1 ) ? 1 : v.Weight[ 0 ].Value;
                    if( v.Weight[ 1 ].Bone >= 0 )
                        v.Weight[ 1 ].Value = 1 - v.Weight[ 0 ].Value;
                } else if( v.Weight[ 1 ].Bone == m_boneIndex ) {
                    v.Weight[ 1 ].Value += w;
                    v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value < 0 ) ? 0 : v.Weight[ 1 ].Value;
                    v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value > 1 ) ? 1 : v.Weight[ 1 ].Value;
                    if( v.Weight[ 0 ].Bone >= 0 )
                        v.Weight[ 0 ].Value = 1 - v.Weight[ 1 ].Value;
                } else {
                    // どちらのサブスロットに空きがあるかチェックする
                    int index = 1;
                    // index0が入ってなかったら
                    if( v.Weight[ 0 ].Bone < 0 )
                        index = 0;
                    else if( v.Weight[ 1 ].Bone < 0 ) // サブがなかったら
                        index = 1;
                    else if( v.Weight[ 0 ].Value < v.Weight[ 1 ].Value ) {
                        index = 0;
                    }
                    if( index == 0 ) {
                        v.Weight[ 0 ].Bone = m_boneIndex;
                        v.Weight[ 0 ].Value += w;
                        v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value < 0 ) ? 0 : v.Weight[ 0 ].Value;
                        v.Weight[ 0 ].Value = ( v.Weight[ 0 ].Value > 1 ) ? 1 : v.Weight[ 0 ].Value;
                        if( v.Weight[ 1 ].Bone >= 0 )
                            v.Weight[ 1 ].Value = 1 - v.Weight[ 0 ].Value;
                    } else if( index == 1 ) {
                        v.Weight[ 1 ].Bone = m_boneIndex;
                        v.Weight[ 1 ].Value += w;
                        v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value < 0 ) ? 0 : v.Weight[ 1 ].Value;
                        v.Weight[ 1 ].Value = ( v.Weight[ 1 ].Value > 1 ) ? 1 : v.Weight[ 1 ].Value;
                        if( v.Weight[ 0 ].Bone >= 0 )
                            v.Weight[ 0 ].Value = 1 - v.Weight[ 1 ].Value;
                    }
                }

                MappingCount++;
                if( !DrawVertexTable.ContainsKey( rv.Index ) )
                    DrawVertexTable.Add( rv.Index, 0 );
            }
        }
        #endregion

        /// <summary>
        /// 方向グラデーションマッピング
        /// </summary>
        /// <param name="boneIndex">マッピングボーンのインデックス</param>
        /// <param name="ps0">始点</param>
        /// <param name="ps1">終点</param>
        /// <param name="pos">頂点リスト</param>
        /// <returns>適用頂点</returns>
        public int[] SetMapping_DirGrad( int boneIndex, Point ps0, Point ps1, VertexIndexPosition[] pos ) {
            if( m_pmx == null )
                return null;
            if( pos.Length == 0 )
                return null;
            // When GradDir is false the two gradient weights are swapped, so the start point gets
            // GradWeight1.
            float w0 = ( Parameter.GradDir ) ? Parameter.GradWeight0 : Parameter.GradWeight1;
            float w1 = ( Parameter.GradDir ) ? Parameter.GradWeight1 : Parameter.GradWeight0;
            // ウェイトが w0→w1 になる線 
            var p0 = new Vector2( ps0.X, ps0.Y );
            var p1 = new Vector2( ps1.X, ps1.Y );
            // 線の方向 と 長さ
            var dir = p1 - p0;
            float length = dir.Length();
            // A zero-length drag has no direction, so nothing is mapped and null is returned.
            if( length == 0 )
                return null;
            dir.Normalize();
            // w0→w1に移行するウェイト値を正規化する係数
            float cf = ( w1 - w0 ) / length;

            var ixlist = new List<int>( pos.Length );
            // Projects a vertex offset onto the line: dn is the distance from the start along the
            // line. Outside 0..length it returns the -1 sentinel; inside it interpolates linearly.
            // Example: a line from (0,0) to (100,0) with weights 0 to 1 gives cf 0.01, and a
            // vertex at (25,40) gets 0.25, because the sideways offset is ignored.
            Func<Vector2, float> proc = ( pp ) => {
                float dn = Vector2.Dot( dir, pp );
                if( dn < 0 || length < dn )
                    return -1;
                return cf * dn + w0;
            };

            // 座標を 線の方向 w0→w1 に 射影してウェイト値の計算
            for( int i = 0;i < pos.Length;i++ ) {
                var rv = pos[ i ];
                var v = m_pmx.VertexList[ rv.Index ];
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( rv.Index ) )
                    continue;
                if( Parameter.OnlyWeightVertex && v.Weight[ 0 ].Bone != boneIndex && v.Weight[ 1 ].Bone != boneIndex )
                    continue;
                // Vertices whose Position.Z lies outside 0..1 are left out, as in
                // SetMapping_Blend.
                if( rv.Position.Z < 0 || 1 < rv.Position.Z )
                    continue;
                var dp = new Vector2( rv.Position.X, rv.Position.Y ) - p0;
                float w = proc( dp );
                // A negative w skips the vertex; it comes either from the sentinel or from
                // negative gradient weights.
                if( w < 0 )
                    continue;
                float w2 = 1 - w;

                // 最優先のウェイトを設定する
                if( v.Weight[ 0 ].Bone == boneIndex ) {
                    v.Weight[ 0 ].Value = w;
                    if( v.Weight[ 1 ].Bone >= 0 )
                        v.Weight[ 1 ].Value = w2;
                } else if( v.Weight[ 1 ].Bone == boneIndex ) {
                    v.Weight[ 1 ].Value = w;
                    if( v.Weight[ 0 ].Bone >= 0 )
                        v.Weight[ 0 ].Value = w2;
                } else {
                    // どちらのサブスロットに空きがあるかチェックする
                    int index = 1;
                    // index0が入ってなかったら
                    if( v.Weight[ 0 ].Bone < 0 )
                        index = 0;
                    else if( v.Weight[ 1 ].Bone < 0 ) // サブがなかったら
                        index = 1;
                    else if( v.Weight[ 0 ].Value < v.Weight[ 1 ].Value ) {
                        index = 0;
                    }
                    if( index == 0 ) {
                        v.Weight[ 0 ].Bone = boneIndex;
                        v.Weight[ 0 ].Value = w;
                        if( v.Weight[ 1 ].Bone >= 0 )
                            v.Weight[ 1 ].Value = w2;
                    } else if( index == 1 ) {
                        v.Weight[ 1 ].Bone = boneIndex;
                        v.Weight[ 1 ].Value = w;
                        if( v.Weight[ 0 ].Bone >= 0 )
                            v.Weight[ 0 ].Value = w2;
                    }
                }
                // SDEFを解除する
                v.SDEF = false;
                SetDeformType( v );
                v.NormalizeWeight( false );
                // Only the returned list records the edit; this method changes neither
                // MappingCount nor DrawVertexTable.
                ixlist.Add( rv.Index );
            }
            return ixlist.ToArray();
        }
        /// <summary>
        /// 2頂点間のウェイトブレンド
        /// </summary>
        /// <param name="ps0">始点</param>
        /// <param name="ps1">終点</param>
        /// <param name="pos">頂点リスト</param>
        /// <param name="boneList">適用したボーンリスト</param>
        /// <returns>適用頂点</returns>
        public int[] SetMapping_Blend( Point ps0, Point ps1, VertexIndexPosition[] pos, out List<int> boneList ) {
            // Set first so every early return leaves boneList null, and it stays null unless
            // Blend_SelectBone is set.
            boneList = null;
            if( m_pmx == null )
                return null;
            if( pos.Length == 0 )
                return null;
            // 始点/終点からもっとも近い頂点をブレンド元にする
            var p0 = new Vector2( ps0.X, ps0.Y );
            var p1 = new Vector2( ps1.X, ps1.Y );
            // Finds the vertex, with Z in 0..1, nearest to each endpoint by squared screen
            // distance; their weights are blended along the line.
            float d0 = float.MaxValue;
            float d1 = float.MaxValue;
            int ix0 = -1;
            int ix1 = -1;
            // 最短距離を見付ける
            for( int i = 0;i < pos.Length;i++ ) {
                if( pos[ i ].Position.Z < 0 || 1 < pos[ i ].Position.Z )
                    continue;
                var op0 = new Vector2( pos[ i ].Position.X, pos[ i ].Position.Y );
                float d;
                d = Vector2.DistanceSquared( op0, p0 );
                if( d < d0 ) {
                    d0 = d;
                    ix0 = i;
                }
                d = Vector2.DistanceSquared( op0, p1 );
                if( d < d1 ) {
                    d1 = d;
                    ix1 = i;
                }
            }
            // 無かったら
            if( ix0 < 0 || ix1 < 0 || ix0 == ix1 )
                return null;
            // Reached only when the two endpoints found two different source vertices; if SafeGet
            // returns null for either, the method returns null.
            PmxVertex v0 = CP.SafeGet( m_pmx.VertexList, pos[ ix0 ].Index );
            PmxVertex v1 = CP.SafeGet( m_pmx.VertexList, pos[ ix1 ].Index );
            if( v0 == null || v1 == null )
                return null;
            // Both source vertices are passed through NormalizeWeightOrder before their slots are
            // read for blending.
            v0.NormalizeWeightOrder();
            v1.NormalizeWeightOrder();
            var dir = p1 - p0;
            float length = dir.Length();
            if( length == 0 )
                return null;
            dir.Normalize();
            // cf turns the projected distance into a 0..1 ratio: 0 at the start point and 1 at the
            // end point.
            float cf = 1f / length;

            // ブレンド対象ボーンの作業テーブル
            var blendTable = new Dictionary<int, float>( 8 );
            for( int i = 0;i < v0.Weight.Length;i++ ) {
                int ix = v0.Weight[ i ].Bone;
                if( 0 <= ix && v0.Weight[ i ].Value != 0 ) {
                    if( !blendTable.ContainsKey( ix ) )
                        blendTable.Add( ix, 0 );
                }
            }
            for( int i = 0;i < v1.Weight.Length;i++ ) {
                int ix = v1.Weight[ i ].Bone;
                if( 0 <= ix && v1.Weight[ i ].Value != 0 ) {
                    if( !blendTable.ContainsKey( ix ) )
                        blendTable.Add( ix, 0 );
                }
            }
            if( blendTable.Keys.Count <= 0 )
                return null;
            // 全て 0に 清掃
            var clearTableWeight = new Action( () => {
                // Iterates a copy of the keys, because assigning values through the indexer while
                // enumerating Keys can invalidate the enumerator.
                foreach( var ix in blendTable.Keys.ToArray() ) {
                    blendTable[ ix ] = 0;
                }
            } );
            // 変換結果
            var blendList = new List<PmxLib.PmxVertex.BoneWeight>( 8 );
            // ブレンド処理
            var blend = new Action<float>( ( w ) => {
                // The table is reused for every vertex, so it is zeroed before each mix. Example:
                // v0 has bone 2 at 1.0, v1 has bone 5 at 1.0, and w is 0.25, giving bone 2 at 0.75
                // and bone 5 at 0.25.
                clearTableWeight();
                for( int i = 0;i < v0.Weight.Length;i++ ) {
                    int ix = v0.Weight[ i ].Bone;
                    if( blendTable.ContainsKey( ix ) ) {
                        float cw = blendTable[ ix ];
                        cw += v0.Weight[ i ].Value * ( 1 - w );
                        blendTable[ ix ] = cw;
                    }
                }
                for( int i = 0;i < v1.Weight.Length;i++ ) {
                    int ix = v1.Weight[ i ].Bone;
                    if( blendTable.ContainsKey( ix ) ) {
                        float cw = blendTable[ ix ];
                        cw += v1.Weight[ i ].Value * w;
                        blendTable[ ix ] = cw;
                    }
                }
                blendList.Clear();
                foreach( var ix in blendTable.Keys ) {
                    float cw = blendTable[ ix ];
                    if( cw != 0 ) {
                        blendList.Add( new PmxLib.PmxVertex.BoneWeight() {
                            Bone = ix,
                            Value = cw,
                        } );
                    }
                }
                // Bones whose mixed weight is exactly 0 are dropped above. The order set by
                // SortList decides which bones survive the 2- or 4-bone cut.
                PmxLib.PmxVertex.BoneWeight.SortList( blendList );
            } );
            // 射影による判定
            var drawProc = new Func<VertexIndexPosition, bool>( ( vp ) => {
                // The perpendicular distance is ignored, so the band covers the whole strip
                // between the perpendiculars at the two endpoints; vertices projected before the
                // start or past the end return false.
                Vector2 dp = new Vector2( vp.Position.X, vp.Position.Y ) - p0;
                PmxVertex v = m_pmx.VertexList[ vp.Index ];
                float r = Vector2.Dot( dir, dp );
                r *= cf;
                if( r < 0 || 1 < r )
                    return false;
                blend( r );
                return true;
            } );

            var ixList = new List<int>( pos.Length );
            Dictionary<int, int> selBone = null;
            // selBone collects the bones actually written, only when the caller asked for them.
            if( Parameter.Blend_SelectBone ) {
                selBone = new Dictionary<int, int>();
            }
            for( int i = 0;i < pos.Length;i++ ) {
                VertexIndexPosition rv = pos[ i ];
                PmxVertex v = m_pmx.VertexList[ rv.Index ];
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( rv.Index ) )
                    continue;
                if( rv.Position.Z < 0 || 1 < rv.Position.Z )
                    continue;
                // BDEFのブレンド対象であるか
                if( Parameter.Blend_MaskWeight ) {
                    // Counts the slots whose bone is in blendTable; a vertex with no such bone
                    // keeps its weights.
                    int count = 0;
                    for( int k = 0;k < v.Weight.Length;k++ ) {
                        if( blendTable.ContainsKey( v.Weight[ k ].Bone ) )
                            count++;
                    }
                    if( count == 0 )
                        continue;
                }
                // drawProc fills blendList as a side effect, and the code below reads that result
                // for this vertex.
                if( drawProc( rv ) ) {
                    int bnum = 4;
                    if( Parameter.Blend_BDEF2 )
                        bnum = 2;
                    // Example: three blended bones with Blend_BDEF2 set keep only the first two of
                    // blendList; NormalizeWeight then rescales what remains.
                    bnum = Math.Min( bnum, blendList.Count );
                    // The old weights are cleared first, so bones not in blendList do not stay on
                    // the vertex.
                    v.ClearWeight();
                    for( int k = 0;k < bnum;k++ ) {
                        int bone = blendList[ k ].Bone;
                        v.Weight[ k ].Bone = bone;
                        v.Weight[ k ].Value = blendList[ k ].Value;
                        if( selBone != null && !selBone.ContainsKey( bone ) )
                            selBone.Add( bone, 0 );
                    }
                    // SDEFを解除する
                    v.SDEF = false;
                    SetDeformType( v );
                    v.NormalizeWeight( false );
                    // As in SetMapping_DirGrad, only the returned list records the edit.
                    ixList.Add( rv.Index );
                }
            }
            if( selBone != null ) {
                boneList = selBone.Keys.ToList();
                boneList.Sort();
            }
            return ixList.ToArray();
        }

        /// <summary>
        /// 4つのボーンウェイトでの簡易操作
        /// </summary>
        public void DrawMapping_B4() {
            // This method does not check for a model or apply OnlyWeightVertex; it filters only by
            // OnlySelected.
            for( int i = 0;i < m_rvList.Count;i++ ) {
                ArcRangeVertex rv = m_rvList[ i ];
                PmxVertex v = m_pmx.VertexList[ rv.Index ];
                if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( rv.Index ) )
                    continue;
                // In BDEF2 mode slots 2 and 3 keep their old contents, and NormalizeWeight then
                // works on the result.
                if( Parameter.B4.OnlyBDEF2 ) {
                    v.Weight[ 0 ] = Parameter.B4.Weight0;
                    v.Weight[ 1 ] = Parameter.B4.Weight1;
                } else {
                    v.Weight[ 0 ] = Parameter.B4.Weight0;
                    v.Weight[ 1 ] = Parameter.B4.Weight1;
                    v.Weight[ 2 ] = Parameter.B4.Weight2;
                    v.Weight[ 3 ] = Parameter.B4.Weight3;
                }
                // SDEFを解除する
                v.SDEF = false;
                SetDeformType( v );
                v.NormalizeWeight( false );
                MappingCount++;
                if( !DrawVertexTable.ContainsKey( rv.Index ) )
                    DrawVertexTable.Add( rv.Index, 0 );
            }
        }

		/// <summary>
		/// UV塗りつぶし
		/// </summary>
		public void DrawMapping_UV() {
			for( int i = 0;i < m_rvList.Count;i++ ) {
				var rv = m_rvList[ i ];
				var v = m_pmx.VertexList[ rv.Index ];
				if( Parameter.OnlySelected && !SelectedVertexTable.ContainsKey( rv.Index ) )
					continue;

				// The closure reads Parameter when it runs, so each vertex uses the current
				// UVDraw, UVValue and UVLimit.
				Func<Vector4, Vector4> proc = src => {
					Vector4 r = Vector4.Zero;
					switch( Parameter.UVDraw ) {
						case UVDrawType.Update:
							r = Parameter.UVValue;
							break;
						case UVDrawType.Add:
							r = new Vector4(
									src.X + Parameter.UVValue.X,
									src.Y + Parameter.UVValue.Y,
									src.Z + Parameter.UVValue.Z,
									src.W + Parameter.UVValue.W );
							break;
						case UVDrawType.Mul:
							r = new Vector4(
									src.X * Parameter.UVValue.X,
									src.Y * Parameter.UVValue.Y,
									src.Z * Parameter.UVValue.Z,
									src.W * Parameter.UVValue.W );
							break;
						case UVDrawType.Blend:
							// Example: with W 0.25, a source X of 0.2 and a UVValue X of 1, the
							// result is 0.75 × 0.2 + 0.25 × 1 = 0.4. The result's W is then set to
							// 1; when W is already 1, UVValue is written as it is.
							if( Parameter.UVValue.W != 1 ) {
								r = ( 1 - Parameter.UVValue.W ) * src + Parameter.UVValue.W * Parameter.UVValue;
								r.W = 1;
							} else {
								r = Parameter.UVValue;
							}
							break;
					}
					// Clamping follows the operation, so Add or Mul results are limited as well.
					if( Parameter.UVLimit ) {
						r.X = ( r.X < 0 ) ? 0 : r.X;
						r.X = ( r.X > 1 ) ? 1 : r.X;
						r.Y = ( r.Y < 0 ) ? 0 : r.Y;
						r.Y = ( r.Y > 1 ) ? 1 : r.Y;
						r.Z = ( r.Z < 0 ) ? 0 : r.Z;
						r.Z = ( r.Z > 1 ) ? 1 : r.Z;
						r.W = ( r.W < 0 ) ? 0 : r.W;
						r.W = ( r.W > 1 ) ? 1 : r.W;
					}
					return r;
				};

				switch( Parameter.UV ) {
					case 0:
						// The base UV is padded to a Vector4 with Z 0 and W 1 so the same
						// operation applies, and only X and Y are written back.
						var cc = proc( new Vector4( v.UV.X, v.UV.Y, 0, 1 ) );
						v.UV.X = cc.X;
						v.UV.Y = cc.Y;
						break;
					case 1:
						v.UVA[ 0 ] = proc( v.UVA[ 0 ] );
						break;
					case 2:
						v.UVA[ 1 ] = proc( v.UVA[ 1 ] );
						break;
					case 3:
						v.UVA[ 2 ] = proc( v.UVA[ 2 ] );
						break;
					case 4:
						v.UVA[ 3 ] = proc( v.UVA[ 3 ] );
						break;
				}

				// Counted and recorded even when Parameter.UV selects no channel.
				MappingCount++;
				if( !DrawVertexTable.ContainsKey( rv.Index ) )
					DrawVertexTable.Add( rv.Index, 0 );
			}
		}
	}
}
