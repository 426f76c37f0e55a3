/*
 * Keeps the selection state and does mouse picking for the PMX view. Six kinds (vertex, face,
 * bone, rigid body, joint, anchor vertex) can each be made selectable, and SetSelectedIndices is
 * the one path that writes a selection, keeps the previous one for UndoSelected and raises
 * SelectedChanged. The mouse handlers run point, box, circle (Arc and Phi), face and free-hand
 * selection according to SelectMode, using screen positions cached by the projected-position
 * manager, with Shift adding and Control removing. Press, move and release share drag state, and
 * in multi-camera mode each event first makes the view under the mouse the edit target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using PmxEditor;

using SlimDX;
using SlimDX.Direct3D9;

using SDXLib;

using Drawing = System.Drawing;
using Windows = System.Windows;


namespace PmxViewForm
{
    // 選択系（選択処理は別）
    internal partial class PMXDraw : IDisposable
    {
        #region フィールド: 選択

        /// <summary>
        /// Overlay visibility from before each kind became selectable (0 vertex, 1 face, 2 bone, 3
        /// body, 4 joint). Turning selection off again only hides overlays that were hidden before.
        /// </summary>
        protected bool[] m_preVisible = new bool[10];

        /// <summary>
        /// Set by a left press that reaches the selection switch and cleared on every release.
        /// MouseMove runs drag selection only while it is set, or in Phi mode.
        /// </summary>
        protected bool m_dragFlag;
        protected Drawing.Point m_dragStartPos;
        /// <summary>
        /// Free-hand trail in view coordinates. The press starts it, each move extends it, and the
        /// release fills it into a bitmap and drops it.
        /// </summary>
        protected List<Drawing.Point> m_freePosList;

        #endregion

        #region プロパティ: 選択挙動

        /// <summary>
        /// マウスで選択可能かどうか
        /// </summary>
        public bool EnableSelectObject { get; set; }
        /// <summary>
        /// 表示されていないモデルを選択できるかどうか
        /// </summary>
        public bool EnableUnvisibleSelect { get; set; }
        /// <summary>
        /// 選択項目の変化
        /// </summary>
        public bool MultiSelect { get; set; }

        #endregion

        #region プロパティ: 種類ごとの選択許可

        private bool m_enableSelect_Vertex = false;
        private bool m_enableSelect_Face = false;
        private bool m_enableSelect_Bone = false;
        private bool m_enableSelect_Body = false;
        private bool m_enableSelect_Joint = false;
        private bool m_enableSelect_Anchor = false;

        public event EventHandler EnableSelectChanged;

        public bool EnableSelect_Vertex
        {
            get { return m_enableSelect_Vertex; }
            set
            {
                // Enabling remembers whether selected vertices were shown and forces them and
                // their index display on. Disabling hides them only if they were hidden before
                // enabling. EnableSelectChanged fires on every write, even without a change.
                if ( ( m_enableSelect_Vertex == false ) && ( value == true ) )
                {
                    m_preVisible[0] = this.Option_VertexEf.EnableSelectedVertex;

                    var old = this.Option_VertexEf.EnableSelectedVertex;
                    this.Option_VertexEf.EnableSelectedVertex = true;
                    this.Option_VertexEf.EnableVertexIndex = true;

                    if ( old == false )
                    {
                        this.UpdateDraw();
                    }
                }
                else if ( ( m_enableSelect_Vertex == true ) && ( value == false ) 
                    && ( m_preVisible[0] == false ) )
                {
                    var old = this.Option_VertexEf.EnableSelectedVertex;
                    this.Option_VertexEf.EnableVertexIndex = false;
                    this.Option_VertexEf.EnableSelectedVertex = false;

                    if ( old == true )
                    {
                        this.UpdateDraw();
                    }
                }

                m_enableSelect_Vertex = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }
        public bool EnableSelect_Face
        {
            get { return m_enableSelect_Face; }
            set
            {
                // Same pattern for faces, but enabling always redraws and also turns on face
                // coloring in the vertex overlay.
                if ( ( m_enableSelect_Face == false ) && ( value == true ) )
                {
                    m_preVisible[1] = this.Option_SelectedFace.Enable;

                    var old = this.Option_SelectedFace.Enable;
                    Option_SelectedFace.Enable = true;
                    Option_VertexEf.FaceColorDraw = true;

                    this.UpdateDraw();
                }
                else if ( ( m_enableSelect_Face == true ) && ( value == false ) 
                    && ( m_preVisible[1] == false ) )
                {
                    var old = this.Option_SelectedFace.Enable;
                    Option_SelectedFace.Enable = false;
                    Option_VertexEf.FaceColorDraw = false;

                    if ( old == true )
                    {
                        this.UpdateDraw();
                    }
                }

                m_enableSelect_Face = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }
        public bool EnableSelect_Bone
        {
            get { return m_enableSelect_Bone; }
            set
            {
                // Same pattern for the bone overlay, remembered in slot 2.
                if ( ( m_enableSelect_Bone == false ) && ( value == true ) )
                {
                    m_preVisible[2] = this.Option_Bone.Enable;

                    var old = this.Option_Bone.Enable;
                    this.Option_Bone.Enable = true;

                    if ( old == false )
                    {
                        this.UpdateDraw();
                    }
                }
                else if ( ( m_enableSelect_Bone == true ) && ( value == false ) 
                    && ( m_preVisible[2] == false ) )
                {
                    var old = this.Option_Bone.Enable;
                    this.Option_Bone.Enable = false;

                    if ( old == true )
                    {
                        this.UpdateDraw();
                    }
                }

                m_enableSelect_Bone = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }
        public bool EnableSelect_Body
        {
            get { return m_enableSelect_Body; }
            set
            {
                // Uses the solid body display, remembered in slot 3, rather than the body
                // overlay's Enable.
                if ( ( m_enableSelect_Body == false ) && ( value == true ) )
                {
                    m_preVisible[3] = this.Option_Body.EnableSolid;

                    var old = this.Option_Body.EnableSolid;
                    this.Option_Body.EnableSolid = true;

                    if ( old == false )
                    {
                        this.UpdateDraw();
                    }
                }
                else if ( ( m_enableSelect_Body == true ) && ( value == false ) 
                    && ( m_preVisible[3] == false ) )
                {
                    var old = this.Option_Body.EnableSolid;
                    this.Option_Body.EnableSolid = false;

                    if ( old == true )
                    {
                        this.UpdateDraw();
                    }
                }

                m_enableSelect_Body = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }
        public bool EnableSelect_Joint
        {
            get { return m_enableSelect_Joint; }
            set
            {
                // Same pattern for the joint overlay, remembered in slot 4.
                if ( ( m_enableSelect_Joint == false ) && ( value == true ) )
                {
                    m_preVisible[4] = this.Option_Joint.Enable;

                    var old = this.Option_Joint.Enable;
                    this.Option_Joint.Enable = true;

                    if ( old == false )
                    {
                        this.UpdateDraw();
                    }
                }
                else if ( ( m_enableSelect_Joint == true ) && ( value == false ) 
                    && ( m_preVisible[4] == false ) )
                {
                    var old = this.Option_Joint.Enable;
                    this.Option_Joint.Enable = false;

                    if ( old == true )
                    {
                        this.UpdateDraw();
                    }
                }

                m_enableSelect_Joint = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }

        public bool EnableSelect_Anchor
        {
            get { return m_enableSelect_Anchor; }
            set
            {
                // Does not remember earlier visibility: the anchor vertex display simply follows
                // the flag, and a redraw happens only when it changed.
                var old = this.Option_Anchor.ShowVertex;
                this.Option_Anchor.ShowVertex = value;
                if ( old != value )
                {
                    this.UpdateDraw();
                }
                
                m_enableSelect_Anchor = value;

                if ( EnableSelectChanged != null )
                {
                    EnableSelectChanged( this, EventArgs.Empty );
                }
            }
        }
        /// <summary>
        /// Each setter redraws and raises EnableSelectChanged on its own, so one call can redraw
        /// and fire the event up to six times.
        /// </summary>
        public void SetAllEnableSelect( bool flag )
        {
            this.EnableSelect_Vertex = flag;
            this.EnableSelect_Face = flag;
            this.EnableSelect_Bone = flag;
            this.EnableSelect_Body = flag;
            this.EnableSelect_Joint = flag;
            this.EnableSelect_Anchor = flag;
        }

        #endregion

        #region プロパティ: 選択種類

        /// <summary>
        /// Flag values, so kinds can be combined, but the selection methods switch on single values
        /// and do nothing for combined ones.
        /// </summary>
        [Flags]
        public enum SelectObjectType
        {
            None = 0,
            Vertex = 1,
            Face = 2,
            Bone = 4,
            Body = 8,
            Joint = 16,
            AnchorVertex = 32,
        }

        /// <summary>
        /// 選択された項目の変化
        /// </summary>
        public event EventHandler<SelectedChangedEventArgs> SelectedChanged;

        public class SelectedChangedEventArgs : EventArgs
        {
            public PMXDraw.SelectObjectType SelectObject;

            public SelectedChangedEventArgs( PMXDraw.SelectObjectType obj )
            {
                SelectObject = obj;
            }
        }

        /// <summary>
        ///  ボーンの選択時に、ボーン以外の項目が空になったら選択解除しない
        /// </summary>
        public bool CancelNonBoneSelect
        {
            // When true, SetSelectedIndices ignores a request to clear the bone selection, and no
            // event is raised for it.
            get;
            set;
        }

        /// <summary>
        /// 面を逆向きに選択できるかどうか
        /// </summary>
        public bool OnlyFrontFaceSelect { get; set; }

        public int GetSelectedCount( SelectObjectType obj )
        {
            // Counts come straight from the overlays; None or a combined value gives 0.
            int num = 0;
            switch ( obj )
            {
            case SelectObjectType.Vertex:
                num = this.Option_VertexEf.SelectedCount;
                break;
            case SelectObjectType.Face:
                num = this.Option_SelectedFace.FaceIndex.Length;
                break;
            case SelectObjectType.Bone:
                num = this.Option_Bone.SelectedIndices.Length;
                break;
            case SelectObjectType.Body:
                num = this.Option_Body.SelectedIndices.Length;
                break;
            case SelectObjectType.Joint:
                num = this.Option_Joint.SelectedIndices.Length;
                break;
            case SelectObjectType.AnchorVertex:
                num = this.Option_Anchor.SelectedVertexIndices.Length;
                break;

            }
            return num;
        }
        public int GetSelectedIndex( SelectObjectType obj )
        {
            // Smallest selected index, since GetSelectedIndices sorts by default; -1 when nothing
            // is selected.
            int[] index = this.GetSelectedIndices( obj );
            if ( index.Length == 0 )
            {
                return -1;
            }
            return index[0];
        }
        public int[] GetSelectedIndices( SelectObjectType obj, bool sort = true )
        {
            // Returns a copy, so callers can change it without touching the overlay's selection.
            // Sorting is ascending and can be turned off.
            int[] index = new int[] { };
            switch ( obj )
            {
            case SelectObjectType.Vertex:
                index = Option_VertexEf.EnumSelected( true ).ToArray();
                break;
            case SelectObjectType.Face:
                index = (int[])Option_SelectedFace.FaceIndex.Clone();
                break;
            case SelectObjectType.Bone:
                index = (int[])Option_Bone.SelectedIndices.Clone();
                break;
            case SelectObjectType.Body:
                index = (int[])Option_Body.SelectedIndices.Clone();
                break;
            case SelectObjectType.Joint:
                index = (int[])Option_Joint.SelectedIndices.Clone();
                break;
            case SelectObjectType.AnchorVertex:
                index = (int[])Option_Anchor.SelectedVertexIndices.Clone();
                break;
            }

            if ( ( sort == true ) && ( index.Length != 0 ) )
            {
                var l = new List<int>( index );
                l.Sort();
                index = l.ToArray();
            }

            return index;
        }
        /// <summary>
        /// 現在選択されているアンカーに関係する頂点を全て取得して返す
        /// </summary>
        public int[] GetSelectedAnchorIndices( bool sort = true )
        {
            // Starts from the selected anchor vertices but returns the distinct anchors they
            // belong to, decoded by WeightAnchorManager.FromAnchorVertexIndex. Empty when the
            // model has no skeleton.
            if ( this.Pmx.Skeleton == null ) return new int[0];

            var ix = GetSelectedIndices( SelectObjectType.AnchorVertex );

            var am = this.Pmx.Skeleton.AnchorManager;

            var table = new Dictionary<int, int>( ix.Length );

            for ( int i = 0; i < ix.Length; i++ )
            {
                int anchor, vidx;
                WeightAnchorManager.FromAnchorVertexIndex( ix[i], out anchor, out vidx );

                if ( table.ContainsKey( anchor ) == false )
                {
                    table.Add( anchor, 0 );
                }
            }

            var result = table.Keys.ToArray<int>();

            if ( ( sort == true ) && ( result.Length != 0 ) )
            {
                var l = new List<int>( result );
                l.Sort();
                result = l.ToArray();
            }

            return result;
        }

        public void SetSelectedIndex( SelectObjectType obj, int index, bool callEv = true )
        {
            // A negative index clears that kind; any other index selects exactly that one item.
            if ( index < 0 )
            {
                SetSelectedIndices( obj, null, callEv );
            }
            else
            {
                SetSelectedIndices( obj, new int[] { index }, callEv );
            }
        }

        /// <summary>
        /// Last non-empty selection of each kind, saved just before a change, for UndoSelected.
        /// Clearing a kind that is already empty leaves its saved entry as it was.
        /// </summary>
        private SelectedObjectBuffer m_preSelectBuf = new SelectedObjectBuffer();
        /// <summary>
        /// Selection just written. Its SelectedChangedObject is reset at the start of each
        /// SetSelectedIndices call and decides afterwards whether SelectedChanged fires.
        /// </summary>
        private SelectedObjectBuffer m_preSelected = new SelectedObjectBuffer();

        public void SetSelectedIndices( SelectObjectType obj, int[] indices,  bool callEv = true )
        {
            // Writes the selection of one kind; null or empty clears it. Bones, bodies and joints
            // drop hidden items unless EnableUnvisibleSelect is set, so a request can shrink, e.g.
            // bones {2,5} with 5 hidden become {2}. A bone change also updates the vertex
            // overlay's weight bone, the weight-only mask and m_weightBoneIndices. SelectedChanged
            // carries the requested kind and fires when callEv is true and the buffer recorded a
            // change.
            m_preSelected.SelectedChangedObject = SelectObjectType.None;

            switch ( obj )
            {
            case SelectObjectType.Vertex:
                {
                    int[] sbox = Option_VertexEf.EnumSelected( true ).ToArray();
                    if ( sbox.Length != 0 )
                    {
                        m_preSelectBuf.SetVertex( sbox );
                    }

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        this.Option_VertexEf.SetSelected( new int[0], true );
                        m_preSelected.SetVertex( new int[0] );
                    }
                    else
                    {
                        this.Option_VertexEf.SetSelected( indices, true );
                        m_preSelected.SetVertex( indices );
                    }
                }
                break;
            case SelectObjectType.Face:
                {
                    if ( Option_SelectedFace.FaceIndex.Length != 0 )
                    {
                        m_preSelectBuf.SetFace( (int[])Option_SelectedFace.FaceIndex.Clone() );
                    }

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        Option_SelectedFace.ClearFaceIndex();
                        m_preSelected.SetFace( new int[0] );
                    }
                    else
                    {
                        Option_SelectedFace.SetFaceIndex( indices );
                        m_preSelected.SetFace( indices );
                    }
                }
                break;
            case SelectObjectType.Bone:
                {
                    if ( this.Option_Bone.SelectedIndices.Length != 0 )
                    {
                        m_preSelectBuf.SetBone( (int[])Option_Bone.SelectedIndices.Clone() );
                    }

                    int select = -1;

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        if ( CancelNonBoneSelect == true ) return;
                        this.Option_Bone.SetSelectedBone( new int[0] );
                        m_preSelected.SetBone( new int[0] );
                    }
                    else
                    {
                        if ( this.EnableUnvisibleSelect == false )
                        {
                            // Intersect also removes duplicates and keeps first-seen order.
                            indices = indices.Intersect( Option_Bone.EnumBoneVisible( true ) ).ToArray();
                        }
                        this.Option_Bone.SetSelectedBone( indices );
                        m_preSelected.SetBone( indices );

                        if ( indices.Length != 0 )
                        {
                            select = indices[0];
                        }
                    }

                    // The first remaining bone, or -1 when none is left, becomes the vertex
                    // overlay's WeightBone.
                    this.Option_VertexEf.WeightBone = select;

                    if ( this.EnableWeightOnly == true )
                    {
                        this.MaskingWeightVertexIndex();
                    }

                    // Slots are cleared first and then filled in order, e.g. a selection {7,9}
                    // leaves {7,9,-1}; with more than three bones only the first three are kept.
                    for ( int i = 0; i < m_weightBoneIndices.Length; i++ )
                    {
                        m_weightBoneIndices[i] = -1;
                    }

                    if ( indices != null )
                    {
                        int n = Math.Min( m_weightBoneIndices.Length, indices.Length );
                        for ( int i = 0; i < n; i++ )
                        {
                            m_weightBoneIndices[i] = indices[i];
                        }
                    }
                }
                break;
            case SelectObjectType.Body:
                {
                    if ( this.Option_Body.SelectedIndices.Length != 0 )
                    {
                        m_preSelectBuf.SetBody( (int[])Option_Body.SelectedIndices.Clone() );
                    }

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        this.Option_Body.SetSelectedBody( new int[0] );
                        m_preSelected.SetBody( new int[0] );
                    }
                    else
                    {
                        if ( this.EnableUnvisibleSelect == false )
                        {
                            indices = indices.Intersect( Option_Body.EnumBodyVisible( true ) ).ToArray();
                        }
                        this.Option_Body.SetSelectedBody( indices );
                        m_preSelected.SetBody( indices );
                    }
                }
                break;
            case SelectObjectType.Joint:
                {
                    if ( this.Option_Joint.SelectedIndices.Length != 0 )
                    {
                        m_preSelectBuf.SetJoint( (int[])Option_Joint.SelectedIndices.Clone() );
                    }

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        this.Option_Joint.SetSelectedJoint( new int[0] );
                        m_preSelected.SetJoint( new int[0] );
                    }
                    else
                    {
                        if ( this.EnableUnvisibleSelect == false )
                        {
                            indices = indices.Intersect( Option_Joint.EnumJointVisible( true ) ).ToArray();
                        }
                        this.Option_Joint.SetSelectedJoint( indices );
                        m_preSelected.SetJoint( indices );
                    }
                }
                break;
            case SelectObjectType.AnchorVertex:
                {
                    if ( this.Option_Anchor.SelectedVertexIndices.Length != 0 )
                    {
                        m_preSelectBuf.SetAnchor( (int[])Option_Anchor.SelectedVertexIndices.Clone() );
                    }

                    if ( ( indices == null ) || ( indices.Length == 0 ) )
                    {
                        this.Option_Anchor.SetSelectedVertexIndex( new int[0] );
                        m_preSelected.SetAnchor( new int[0] );
                    }
                    else
                    {
                        this.Option_Anchor.SetSelectedVertexIndex( indices );
                        m_preSelected.SetAnchor( indices );
                    }
                }
                break;
            }

            if ( ( callEv == true ) && ( m_preSelected.SelectedChangedObject != 0 ) )
            {
                if ( this.SelectedChanged != null )
                {
                    this.SelectedChanged( this, new SelectedChangedEventArgs( obj ) );
                }
            }
        }

        /// <summary>
        /// 直前の操作を元に戻す
        /// </summary>
        public virtual void UndoSelected()
        {
            // Restores the saved selection only for kinds that are currently selectable; the other
            // kinds keep their current selection.
            var temp = new SelectedObjectBuffer();
            if ( EnableSelect_Vertex == true )
            {
                temp.SetVertex( m_preSelectBuf.Vertex );
            }
            if ( EnableSelect_Face == true )
            {
                temp.SetFace( m_preSelectBuf.Face );
            }
            if ( EnableSelect_Bone == true )
            {
                temp.SetBone( m_preSelectBuf.Bone );
            }
            if ( EnableSelect_Body == true )
            {
                temp.SetBody( m_preSelectBuf.Body );
            }
            if ( EnableSelect_Joint == true )
            {
                temp.SetJoint( m_preSelectBuf.Joint );
            }
            if ( EnableSelect_Anchor == true )
            {
                temp.SetAnchor( m_preSelectBuf.Anchor );
            }

            temp.SelectObject( this );
        }

        /// <summary>
        /// Point picks under the cursor, Box uses a dragged rectangle, Arc and Phi a circle of
        /// SelectArcSize pixels, Face picks triangles, and Free uses a free-hand outline.
        /// </summary>
        public enum SelectModeType
        {
            None = 0,
            Point,
            Box,
            Face,
            Arc,
            Phi,
            Free,
        }

        protected SelectModeType m_selectMode = SelectModeType.None;
        protected SelectModeType m_preSelectMode = SelectModeType.None;
        /// <summary>
        /// 選択方法
        /// </summary>
        public virtual SelectModeType SelectMode
        {
            get
            {
                return m_selectMode;
            }
            set
            {
                // With AutoFace_SelectFace on, entering Face mode saves the face display and face
                // selection flags and forces both on, and any other mode writes the saved values
                // back. The circle frame is shown only in Arc and Phi, and the view redraws.
                if ( m_selectMode == value ) return;
                m_selectMode = value;

                if ( this.AutoFace_SelectFace == true )
                {
                    if ( m_selectMode == SelectModeType.Face )
                    {
                        m_enableFaceSelect = Option_SelectedFace.Enable;
                        m_enableFaceVisible = EnableSelect_Face;
                        Option_SelectedFace.Enable = true;
                        EnableSelect_Face = true;
                    }
                    else
                    {
                        Option_SelectedFace.Enable = m_enableFaceSelect;
                        EnableSelect_Face = m_enableFaceVisible;
                    }
                }
                // 座標を視界に沿って調整してるので、選択モードを変えたらリセット
                this.m_pPosManager.Reset();


                ArcFrame.Enable = ( m_selectMode == SelectModeType.Arc || m_selectMode == SelectModeType.Phi );

                this.UpdateDraw();

                if ( SelectModeChanged != null )
                {
                    SelectModeChanged( this, EventArgs.Empty );
                }
            }
        }
        public event EventHandler SelectModeChanged;
        public bool PrimaryMoveBoneAtSelect { get; set; }
        public bool PhiSelectCancel { get; set; }
        private bool m_enableFaceSelect = false;
        private bool m_enableFaceVisible = false;
        protected bool m_autoFace_SelectFace = true;
        public bool AutoFace_SelectFace
        {
            get
            {
                return m_autoFace_SelectFace;
            }
            set
            {
                // Raises SelectModeChanged so listeners refresh, although the mode itself does not
                // change.
                m_autoFace_SelectFace = value;
                if ( SelectModeChanged != null) { SelectModeChanged( this, EventArgs.Empty ); }
            }
        }
        /// <summary>
        /// Circle radius in pixels at startup and after an Alt and middle-button double-click.
        /// </summary>
        public const int DefaultArcSize = 20;
        private int m_selectArcSize = DefaultArcSize;
        public int SelectArcSize
        {
            get
            {
                return m_selectArcSize;
            }
            set
            {
                // Resizes the on-screen circle and redraws at once; the wheel handler keeps the
                // value at 1 or more.
                m_selectArcSize = value;
                ArcFrame.Size = m_selectArcSize;
                this.UpdateDraw();
                if ( SelectModeChanged != null ) { SelectModeChanged( this, EventArgs.Empty ); }
            }
        }

        /// <summary>
        /// アンカー選択を要求
        /// </summary>
        public event EventHandler<AnchorSelectedEventArgs> AnchorSelected;

        public class AnchorSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the anchor hit by the ray in PointSelect_Anchor.
            /// </summary>
            public int Anchor { get; private set; }
            public AnchorSelectedEventArgs( int ax )
            {
                this.Anchor = ax;
            }
        }
        #endregion

        #region メソッド: Selected

        /// <summary>
        /// 全ての選択項目を解除
        /// </summary>
        public void ClearSelected()
        {
            // Each of the six calls can raise SelectedChanged separately.
            this.SetSelectedIndex( SelectObjectType.Vertex, -1 );
            this.SetSelectedIndex( SelectObjectType.Face, -1 );
            this.SetSelectedIndex( SelectObjectType.Bone, -1 );
            this.SetSelectedIndex( SelectObjectType.Body, -1 );
            this.SetSelectedIndex( SelectObjectType.Joint, -1 );
            this.SetSelectedIndex( SelectObjectType.AnchorVertex, -1 );
        }

        /// <summary>
        /// 非選択可能なものの選択を全解除
        /// </summary>
        public void ClearNonSelect()
        {
            // Called on each left press, so kinds that can no longer be selected do not keep an
            // old selection.
            if ( this.EnableSelect_Vertex == false )
            {
                this.SetSelectedIndex( SelectObjectType.Vertex, -1 );
            }
            if ( this.EnableSelect_Face == false )
            {
                this.SetSelectedIndex( SelectObjectType.Face, -1 );
            }
            if ( this.EnableSelect_Bone == false )
            {
                this.SetSelectedIndex( SelectObjectType.Bone, -1 );
            }
            if ( this.EnableSelect_Body == false )
            {
                this.SetSelectedIndex( SelectObjectType.Body, -1 );
            }
            if ( this.EnableSelect_Joint == false )
            {
                this.SetSelectedIndex( SelectObjectType.Joint, -1 );
            }
            if ( this.EnableSelect_Anchor == false )
            {
                this.SetSelectedIndex( SelectObjectType.AnchorVertex, -1 );
            }
        }
        public bool ExistSelectedObject()
        {
            // Only kinds that are currently selectable count; a selection in a kind that is
            // switched off is ignored.
            if ( ( this.EnableSelect_Vertex == true )
                && ( this.GetSelectedCount( SelectObjectType.Vertex ) > 0 ) )
            {
                return true;
            }

            if ( ( this.EnableSelect_Face == true )
                 && ( this.GetSelectedCount( SelectObjectType.Face ) > 0 ) )
            {
                return true;
            }

            if ( ( this.EnableSelect_Bone == true )
                && ( this.GetSelectedCount( SelectObjectType.Bone ) > 0 ) )
            {
                return true;
            }

            if ( ( this.EnableSelect_Body == true )
                && ( this.GetSelectedCount( SelectObjectType.Body ) > 0 ) )
            {
                return true;
            }

            if ( ( this.EnableSelect_Joint == true )
                && ( this.GetSelectedCount( SelectObjectType.Joint ) > 0 ) )
            {
                return true;
            }

            if ( (this.EnableSelect_Anchor == true )
                && ( this.GetSelectedCount( SelectObjectType.AnchorVertex ) > 0 ) )
            {
                return true;
            }
            return false;
        }
        #endregion

        #region メソッド: 選択処理

        protected enum AppendObject
        {
            New = 0,
            Add,
            Remove,
            /// <summary>
            /// None is an alias of New; both mean the hit list replaces the selection.
            /// </summary>
            None = New,
        }

        protected AppendObject GetAppendState()
        {
            // Shift adds, Control removes and neither replaces; with both held, Shift wins.
            var append = AppendObject.New;
            if ( (Windows.Forms.Control.ModifierKeys & Windows.Forms.Keys.Shift) == Windows.Forms.Keys.Shift )
            {
                append = AppendObject.Add;
            }
            else if ( (Windows.Forms.Control.ModifierKeys & Windows.Forms.Keys.Control) == Windows.Forms.Keys.Control )
            {
                append = AppendObject.Remove;
            }
            return append;
        }

        /// <summary>
        /// 面が完全に一致しているかどうか
        /// 面の選択時に使う
        /// </summary>
        /// <param name="pmx">描画中のモデル</param>
        /// <param name="fx">先頭の面インデックス</param>
        public bool IsEnableFace( PmxS pmx, int fx )
        {
            // Rounds fx down to the triangle's first corner, e.g. 7 becomes 6, and accepts the
            // face only when all three corners are shown by the mask. The faces are read from
            // m_pmx; the pmx argument is not used.
            fx = fx / 3 * 3;

            return ( VertexIndexTable.ContainsKey( m_pmx.FaceList[fx + 0] )
                && VertexIndexTable.ContainsKey( m_pmx.FaceList[fx + 1] )
                && VertexIndexTable.ContainsKey( m_pmx.FaceList[fx + 2] ) );
        }
        protected int[] GetVertexFromFace( int[] faces )
        {
            // Turns face-list positions into distinct vertex indices in first-seen order, e.g.
            // positions naming vertices 4, 5 and 4 give {4,5}.
            var l = new List<int>();
            var t = new Dictionary<int, int>();
            for ( int i = 0; i < faces.Length; i++ )
            {
                var v = m_pmx.FaceList[faces[i]];
                if ( t.ContainsKey( v ) == false )
                {
                    t.Add( v, 0 );
                    l.Add( v );
                }
            }
            return l.ToArray();
        }

        protected Drawing.Rectangle GetSelectArea( Drawing.Point p1, Drawing.Point p2 )
        {
            // Makes an inclusive rectangle from two corners in any order: (10,20) and (5,30) give
            // x 5, y 20, width 6, height 11. Two equal points give a 1 by 1 rectangle.
            var xx = Math.Min( p1.X, p2.X );
            var yy = Math.Min( p1.Y, p2.Y );
            var width = Math.Abs( p1.X - p2.X ) + 1;
            var height = Math.Abs( p1.Y - p2.Y ) + 1;
                
            var rrr = new Drawing.Rectangle( xx, yy, width, height );
            return rrr;
        }

        #region メソッド: 全選択

        public virtual void SelectAllObject( bool update = true )
        {
            // Selects every visible vertex, the faces CE.GetFaceIndex_Vertex returns for them,
            // every bone index (SetSelectedIndices then drops hidden bones unless allowed), every
            // visible body and joint and all anchor vertices. Kinds that are not selectable are
            // cleared. Each kind may raise SelectedChanged on its own.
            if ( this.EnableSelect_Vertex == true )
            {
                this.SetSelectedIndices( SelectObjectType.Vertex, Option_VertexEf.EnumVisible( true ).ToArray() );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.Vertex, -1 );
            }
            if ( this.EnableSelect_Face == true )
            {
                this.SetSelectedIndices( SelectObjectType.Face, CE.GetFaceIndex_Vertex( m_pmx, Option_VertexEf.EnumVisible( true ).ToArray() ) );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.Face, -1 );
            }
            if ( this.EnableSelect_Bone == true )
            {
                this.SetSelectedIndices( SelectObjectType.Bone, CreateAllIndices( m_pmx.BoneList.Count ) );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.Bone, -1 );
            }
            if ( this.EnableSelect_Body == true )
            {
                this.SetSelectedIndices( SelectObjectType.Body, Option_Body.EnumBodyVisible( true ).ToArray() );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.Body, -1 );
            }
            if ( this.EnableSelect_Joint == true )
            {
                this.SetSelectedIndices( SelectObjectType.Joint, Option_Joint.EnumJointVisible( true ).ToArray() );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.Joint, -1 );
            }
            if ( this.EnableSelect_Anchor == true )
            {
                this.SetSelectedIndices( SelectObjectType.AnchorVertex, Option_Anchor.GetAllVertexIndices( true ) );
            }
            else
            {
                this.SetSelectedIndex( SelectObjectType.AnchorVertex, -1 );
            }

            if ( update == true ) this.UpdateDraw();
        }

        protected int[] CreateAllIndices( int count )
        {
            var l = new int[count];
            for ( int i = 0; i < l.Length; i++ ) l[i] = i;
            return l;
        }

        #endregion

        #region メソッド: 0次選択系
        /// <summary>
        /// 選択された頂点を含む面を選択
        /// </summary>
        public void SelectFace_SelectVertex()
        {
            // Selects every FaceList position whose flag in the array from CE.IsExistVertex_InList
            // is true, given the corner list and the selected vertices. With no selected vertex
            // the face selection is cleared. Errors are swallowed.
            try
            {
                var vx = GetSelectedIndices( SelectObjectType.Vertex );
                if ( vx.Length == 0 )
                {
                    this.SetSelectedIndex( SelectObjectType.Face, -1 );
                }
                else
                {
                    var f = new List<int>();
                    int c = m_pmx.FaceList.Count;
                    for ( int i = 0; i < c; i++ )
                    {
                        f.Add( m_pmx.FaceList[i] );
                    }

                    var hit = CE.IsExistVertex_InList( f, vx, true );

                    var idx1 = new List<int>();
                    c = hit.Length;
                    for ( int i = 0; i < c; i++ )
                    {
                        if ( hit[i] == true )
                        {
                            idx1.Add( i );
                        }
                    }

                    this.SetSelectedIndices( SelectObjectType.Face, idx1.ToArray() );
                }

                this.UpdateDraw();
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        public void SelectBone_Child()
        {
            // Collects each selected bone followed by whatever CE.GetChildBoneList adds for it,
            // then replaces the bone selection with that list. Does nothing without a model or a
            // selected bone.
            try
            {
                if ( m_pmx == null ) return;


                var bonesCount = this.Option_Bone.SelectedIndices.Length;
                if ( bonesCount <= 0 ) return;


                var li = new List<int>();
                for ( int i = 0; i < bonesCount; i++ )
                {
                    int ix = this.Option_Bone.SelectedIndices[i];
                    li.Add( ix );

                    CE.GetChildBoneList( m_pmx.BoneList, ix, li );
                }

                this.SetSelectedIndices( SelectObjectType.Bone, li.ToArray() );
                this.UpdateDraw();
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        #endregion
        #region メソッド: 1次選択系

        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Vertex( Drawing.Point p, AppendObject app )
        {
            // Hits a 1 by 1 rectangle at the click through the vertex overlay's own picking, not
            // the position cache. For Add and Remove, the current selection and the hits go to
            // CP.ComposeIndices and CP.RemoveIndices.
            var vindex = Option_VertexEf.GetVertexIndices_VertexIndex( new Drawing.Rectangle( p, new Drawing.Size( 1, 1 ) ) );

            switch ( app )
            {
            case AppendObject.Add:
                vindex = CP.ComposeIndices( Option_VertexEf.EnumSelected( true ).ToArray(), vindex );
                break;
            case AppendObject.Remove:
                vindex = CP.RemoveIndices( Option_VertexEf.EnumSelected( true ).ToArray(), vindex );
                break;
            }

            this.SetSelectedIndices( SelectObjectType.Vertex, vindex );
        }
        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Face( Drawing.Point p, AppendObject app )
        {
            // The pick uses the vertex overlay and returns the first corner position of a
            // triangle. A face with any masked corner is rejected. The three corner positions form
            // the selection, e.g. a face at 6 gives {6,7,8}. A miss clears the face selection only
            // when replacing; Add and Remove keep it.
            m_pPosManager.CreateVertexPosition();

            var index = Option_VertexEf.GetFaceIndex( p );
            if ( index >= 0 )
            {
                if ( IsEnableFace( m_pmx, index ) == false )
                {
                    index = -1;
                }
            }
            if ( index >= 0 )
            {
                var n = new int[] { index, index + 1, index + 2 };
                switch ( app )
                {
                case AppendObject.Add:
                    n = CP.ComposeIndices( Option_SelectedFace.FaceIndex, n );
                    break;
                case AppendObject.Remove:
                    n = CP.RemoveIndices( Option_SelectedFace.FaceIndex, n );
                    break;
                }

                this.SetSelectedIndices( SelectObjectType.Face, n );
            }
            else if ( app == AppendObject.New )
            {
                this.SetSelectedIndex( SelectObjectType.Face, -1 );
            }
        }
        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Bone( Drawing.Point p, AppendObject app )
        {
            // primary is true unless PrimaryMoveBoneAtSelect is set. When that is set and the
            // click hits several bones, the first one with the Translation flag wins, or else the
            // first hit, so exactly one bone is picked.
            var curr = GetSelectedIndex( SelectObjectType.Bone );

            this.m_pPosManager.CreateBonePosition();

            var primary = !PrimaryMoveBoneAtSelect;
            var n = Option_Bone.GetIndexList( m_pPosManager.BonePosition, new Drawing.Rectangle( p, new Drawing.Size( 1, 1 ) )
                , primary, curr, this.Option_Bone.ShowUnVisibleBone, true ).ToArray();

            // 移動可能ボーンがあったらそれのみを返す
            if ( primary == false && n.Length > 1 )
            {
                var l = new List<int>();
                for ( int i = 0; i < n.Length; i++ )
                {
                    var b = m_pmx.BoneList.SafeGet( n[i] );

                    if ( b != null && b.GetFlag( PmxBone.BoneFlags.Translation ) )
                    {
                        l.Add( n[i] );
                    }
                }

                if ( l.Count > 0 )
                {
                    n = new int[1];
                    n[0] = l[0];
                }
                else if ( n.Length > 1 )
                {
                    n = new int[] { n[0] };
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Bone.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Bone.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Bone, n );
        }
        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Body( Drawing.Point p, AppendObject app )
        {
            // Takes the index CE.GetMostNearIndex returns for the click from the projected body
            // centres and the body visibility test; a negative index means no body. A found body
            // is then confirmed by a ray test, and a failed test selects nothing.
            m_pPosManager.CreateBodyPosition();

            var px = (float)p.X;
            var py = (float)p.Y;

            var c = m_pPosManager.BodyPosition.Length;
            var b = new Vector3[c];
            for ( int i = 0; i < c; i++ )
            {
                b[i] = this.m_pPosManager.BodyPosition[i];
            }

            var n = new int[] 
            {
                CE.GetMostNearIndex( b, px, py, Option_Body.GetBodyVisible ) 
            };
            if ( n.Length != 0 )
            {
                if ( n[0] < 0 )
                {
                    n = new int[0];
                }
                else
                {
                    var device = m_manager.Direct3DDevice;
                    var world = device.GetTransform( TransformState.World );
                    var index = n[0];
                    // Only the world transform is replaced while CE.GetScreenZRay builds the ray,
                    // so the ray comes out in that body's own frame; the original world transform
                    // is set back before anything else draws.
                    device.SetTransform( TransformState.World, Option_Body.SolidObject[index].WorldMatrix * world );

                    Vector3 org, ray;
                    CE.GetScreenZRay( device, p, out org, out ray );
                    device.SetTransform( TransformState.World, world );

                    if ( Option_Body.IsRayCrossBody( org, ray, index, true ) == false )
                    {
                        n = new int[0];
                    }
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Body.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Body.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Body, n );
        }
        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Joint( Drawing.Point p, AppendObject app )
        {
            // Same nearest-then-ray check for joints; the ray is only tried when the found joint
            // is visible.
            m_pPosManager.CreateJointPosition();

            var px = (float)p.X;
            var py = (float)p.Y;

            var c = m_pPosManager.JointPosition.Length;
            var b = new Vector3[c];
            for ( int i = 0; i < c; i++ )
            {
                b[i] = this.m_pPosManager.JointPosition[i];
            }

            var n = new int[] 
            {
                CE.GetMostNearIndex( b, px, py, Option_Joint.GetJointVisible ) 
            };
            if ( n.Length != 0 )
            {
                if ( n[0] < 0 )
                {
                    n = new int[0];
                }
                else if ( Option_Joint.GetJointVisible( n[0] ) == true )
                {
                    if ( Option_Joint.IsRayCrossJoint( m_manager.Direct3DDevice, p, n[0] ) == false )
                    {
                        n = new int[0];
                    }
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Joint.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Joint.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Joint, n );
        }
        /// <summary>
        /// 1点選択
        /// </summary>
        protected void PointSelect_Anchor( Drawing.Point p, AppendObject app )
        {
            // Looks for anchor vertices in a square of PointSize pixels around the click and keeps
            // only the first hit. With no hit, a ray through the click is tested against the
            // anchors; a hit raises AnchorSelected and selects that anchor's vertices, leaving out
            // the last one for an IRAnchor with FixR set.
            m_pPosManager.CreateAnchorVertexPosition();

            int size = (int)Option_Anchor.PointSize;
            // For example, PointSize 8 at (100,50) gives a square starting at (96,46), 8 pixels
            // wide and high.
            var rect = new Drawing.Rectangle( p - new Drawing.Size( size / 2, size / 2 ), new Drawing.Size( size, size ) );
            var tix = Option_Anchor.GetIndices_HighLevel( rect, m_pPosManager.AnchorVertexPosition );

            if ( tix.Length > 1 )
            {
                var ix = tix[0];
                tix = new int[] { ix };
            }
            // 頂点が選択されていない場合のみ
            if ( tix.Length == 0 )
            {
                SlimDX.Vector3 org, normal;
                CE.GetScreenZRay( m_manager.Direct3DDevice, p, out org, out normal );

                var ahit = this.Option_Anchor.GetRayCrossAnchor( org, normal );

                if ( ahit >= 0 )
                {
                    var anchorManager = this.Option_Anchor.Pmx.Skeleton.AnchorManager;

                    if ( anchorManager.AnchorList.InRange( ahit ) == true )
                    {
                        var anchorInstance = anchorManager[ahit];

                        if ( anchorInstance != null )
                        {
                            if ( this.AnchorSelected != null )
                            {
                                this.AnchorSelected( this, new AnchorSelectedEventArgs( ahit ) );
                            }

                            tix = anchorManager.GetAnchorVertexIndices( ahit );

                            // 回転アンカーなら
                            if ( anchorInstance is IRAnchor && ( anchorInstance as IRAnchor).FixR == true )
                            {
                                // 原点は外す
                                var resT = new int[tix.Length - 1];
                                for ( int i = 0; i < resT.Length; i++ )
                                {
                                    resT[i] = tix[i];
                                }
                                tix = resT;
                            }
                        }
                    }
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                tix = CP.ComposeIndices( Option_Anchor.SelectedVertexIndices, tix );
                break;
            case AppendObject.Remove:
                tix = CP.RemoveIndices( Option_Anchor.SelectedVertexIndices, tix );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.AnchorVertex, tix );
        }
        #endregion
        #region メソッド: 2次選択系
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void BoxSelect_Vertex( Drawing.Rectangle r, AppendObject app )
        {
            // Tests the cached projected positions against the rectangle; they are recomputed
            // first if the camera or the mask changed.
            m_pPosManager.CreateVertexPosition();

            var vindex = Option_VertexEf.GetVertexIndices( r, m_pPosManager.VertexPosition );

            switch ( app )
            {
            case AppendObject.Add:
                vindex = CP.ComposeIndices( Option_VertexEf.EnumSelected( true ).ToArray(), vindex );
                break;
            case AppendObject.Remove:
                vindex = CP.RemoveIndices( Option_VertexEf.EnumSelected( true ).ToArray(), vindex );
                break;
            }

            this.SetSelectedIndices( SelectObjectType.Vertex, vindex );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void BoxSelect_Bone( Drawing.Rectangle r, AppendObject app )
        {
            // Unlike the point pick this passes false for primary, so every bone in the box is
            // kept.
            var curr = GetSelectedIndex( SelectObjectType.Bone );

            this.m_pPosManager.CreateBonePosition();

            var n = Option_Bone.GetIndexList( m_pPosManager.BonePosition, r
                , false, curr, this.Option_Bone.ShowUnVisibleBone, true ).ToArray();

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Bone.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Bone.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Bone, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void BoxSelect_Body( Drawing.Rectangle r, AppendObject app )
        {
            // Keeps visible bodies whose projected centre lies inside the box and whose depth is
            // between 0 and 1; a depth outside that range lies before the near plane or beyond the
            // far plane.
            m_pPosManager.CreateBodyPosition();

            var l = new List<int>( m_pPosManager.BodyPosition.Length );
            for ( int i = 0; i < m_pPosManager.BodyPosition.Length; i++ )
            {
                if ( Option_Body.GetBodyVisible( i ) == false ) continue;

                // 見えないならスルー
                if ( 0f > m_pPosManager.BodyPosition[i].Z || 1f < m_pPosManager.BodyPosition[i].Z ) continue;

                if ( CMath.InBoxPosition( ref m_pPosManager.BodyPosition[i], ref r ) )
                {
                    l.Add( i );
                }
            }

            var n = l.ToArray();

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Body.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Body.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Body, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void BoxSelect_Joint( Drawing.Rectangle r, AppendObject app )
        {
            // Same box test for joint positions.
            m_pPosManager.CreateJointPosition();

            var l = new List<int>( m_pPosManager.JointPosition.Length );
            for ( int i = 0; i < m_pPosManager.JointPosition.Length; i++ )
            {
                if ( Option_Joint.GetJointVisible( i ) == false ) continue;

                // 見えないならスルー
                if ( 0f > m_pPosManager.JointPosition[i].Z || 1f < m_pPosManager.JointPosition[i].Z ) continue;

                if ( CMath.InBoxPosition( ref m_pPosManager.JointPosition[i], ref r ) )
                {
                    l.Add( i );
                }
            }

            var n = l.ToArray();

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Joint.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Joint.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Joint, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void BoxSelect_Anchor( Drawing.Rectangle r, AppendObject app )
        {
            // The anchor overlay does the rectangle test against the cached anchor vertex
            // positions.
            m_pPosManager.CreateAnchorVertexPosition();

            var n = Option_Anchor.GetIndices_HighLevel( r, m_pPosManager.AnchorVertexPosition );
            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.AnchorVertex, n );
        }

        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void ArcSelect_Vertex( Drawing.Point o, int r, AppendObject app, bool center = false )
        {
            // The radius is SelectArcSize; r is not used. Without center, every hit from
            // CE.ArcRangeVertex.GetIndexList_ArcRange is selected. With center only the hit with
            // the smallest D2 is kept, e.g. D2 values 9, 4 and 16 keep the second, and no hit
            // gives an empty result.
            m_pPosManager.CreateVertexPosition();

            var l = CE.ArcRangeVertex.GetIndexList_ArcRange( o, this.SelectArcSize, m_pPosManager.VertexPosition );
            var c = l.Count;
            var n = center == false ? new int[c] : new int[1];

            if ( center == true )
            {
                var size = float.MaxValue;
                n[0] = -1;
                for ( int i = 0; i < c; i++ )
                {
                    if ( l[i].D2 < size )
                    {
                        n[0] = l[i].Index;
                        size = l[i].D2;
                    }
                }
                if ( n.Length == 1 && n[0] == -1 ) n = new int[0];
            }
            else
            {
                for ( int i = 0; i < c; i++ )
                {
                    n[i] = l[i].Index;
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_VertexEf.EnumSelected( true ).ToArray(), n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_VertexEf.EnumSelected( true ).ToArray(), n );
                break;
            }

            this.SetSelectedIndices( SelectObjectType.Vertex, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void ArcSelect_Bone( Drawing.Point o, int r, AppendObject app, bool center = false )
        {
            // Collects visible bones with depth between 0 and 1 for which CMath.InArcPosition
            // accepts the point, given r squared, e.g. r 20 passes 400. With
            // PrimaryMoveBoneAtSelect, bones with the Translation flag replace the list whenever
            // there is at least one. Then the same all-or-smallest-D2 choice as for vertices
            // follows.
            this.m_pPosManager.CreateBonePosition();

            var px = (float)o.X;
            var py = (float)o.Y;
            var pr2 = r * r;
            float d2;
            
            var l = new List<CE.ArcRangeVertex>();
            for ( int i = 0; i < m_pPosManager.BonePosition.Length; i++ )
            {
                if ( Option_Bone.GetBoneVisible( i ) == false ) continue;

                // 見えないならスルー
                if ( 0f > m_pPosManager.BonePosition[i].Z || 1f < m_pPosManager.BonePosition[i].Z ) continue;

                if ( CMath.InArcPosition( ref m_pPosManager.BonePosition[i], px, py, pr2, out d2 ) )
                {
                    l.Add( new CE.ArcRangeVertex( i, d2 ) );

                }
            }

            if ( PrimaryMoveBoneAtSelect == true )
            {
                var l2 = new List<CE.ArcRangeVertex>( l.Count );

                for ( int i = 0; i < l.Count; i++ )
                {
                    var temp = l[i];
                    var b = m_pmx.BoneList.SafeGet( temp.Index );
                    if ( ( b != null ) && b.GetFlag( PmxBone.BoneFlags.Translation ) == true )
                    {
                        l2.Add( temp );
                    }
                }
                if ( l2.Count > 0 )
                {
                    l = l2;
                }
            }

            int c = l.Count;
            var n = center == false ? new int[c] : new int[1];

            if ( center == true )
            {
                var size = float.MaxValue;
                n[0] = -1;
                for ( int i = 0; i < c; i++ )
                {
                    if ( l[i].D2 < size )
                    {
                        n[0] = l[i].Index;
                        size = l[i].D2;
                    }
                }
                if ( n.Length == 1 && n[0] == -1 ) n = new int[0];
            }
            else
            {
                for ( int i = 0; i < c; i++ )
                {
                    n[i] = l[i].Index;
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Bone.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Bone.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Bone, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void ArcSelect_Body( Drawing.Point o, int r, AppendObject app, bool center = false )
        {
            // Same circle test for body centres, without the Translation filter.
            m_pPosManager.CreateBodyPosition();

            var px = (float)o.X;
            var py = (float)o.Y;
            var pr2 = r * r;
            float d2;

            var l = new List<CE.ArcRangeVertex>();
            for ( int i = 0; i < m_pPosManager.BodyPosition.Length; i++ )
            {
                if ( Option_Body.GetBodyVisible( i ) == false ) continue;

                // 見えないならスルー
                if ( 0f > m_pPosManager.BodyPosition[i].Z || 1f < m_pPosManager.BodyPosition[i].Z ) continue;

                if ( CMath.InArcPosition( ref m_pPosManager.BodyPosition[i], px, py, pr2, out d2 ) )
                {
                    l.Add( new CE.ArcRangeVertex( i, d2 ) );
                }
            }

            int c = l.Count;
            var n = center == false ? new int[c] : new int[1];

            if ( center == true )
            {
                var size = float.MaxValue;
                n[0] = -1;
                for ( int i = 0; i < c; i++ )
                {
                    if ( l[i].D2 < size )
                    {
                        n[0] = l[i].Index;
                        size = l[i].D2;
                    }
                }
                if ( n.Length == 1 && n[0] == -1 ) n = new int[0];
            }
            else
            {
                for ( int i = 0; i < c; i++ )
                {
                    n[i] = l[i].Index;
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Body.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Body.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Body, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void ArcSelect_Joint( Drawing.Point o, int r, AppendObject app, bool center = false )
        {
            // Same circle test for joint positions.
            m_pPosManager.CreateJointPosition();

            var px = (float)o.X;
            var py = (float)o.Y;
            var pr2 = r * r;
            float d2;

            var l = new List<CE.ArcRangeVertex>();
            for ( int i = 0; i < m_pPosManager.JointPosition.Length; i++ )
            {
                if ( Option_Joint.GetJointVisible( i ) == false ) continue;

                // 見えないならスルー
                if ( 0f > m_pPosManager.JointPosition[i].Z || 1f < m_pPosManager.JointPosition[i].Z ) continue;

                if ( CMath.InArcPosition( ref m_pPosManager.JointPosition[i], px, py, pr2, out d2 ) )
                {
                    l.Add( new CE.ArcRangeVertex( i, d2 ) );
                }
            }

            int c = l.Count;
            var n = center == false ? new int[c] : new int[1];

            if ( center == true )
            {
                n[0] = -1;
                var size = float.MaxValue;
                for ( int i = 0; i < c; i++ )
                {
                    if ( l[i].D2 < size )
                    {
                        n[0] = l[i].Index;
                        size = l[i].D2;
                    }
                }
                if ( n.Length == 1 && n[0] == -1 ) n = new int[0];
            }
            else
            {
                for ( int i = 0; i < c; i++ )
                {
                    n[i] = l[i].Index;
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Joint.SelectedIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Joint.SelectedIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Joint, n );
        }
        /// <summary>
        /// 範囲選択
        /// </summary>
        protected void ArcSelect_Anchor( Drawing.Point o, int r, AppendObject app, bool center = false )
        {
            // Like the vertex version, the radius is SelectArcSize and r is not used.
            m_pPosManager.CreateAnchorVertexPosition();

            var l = CE.ArcRangeVertex.GetIndexList_ArcRange( o, this.SelectArcSize, m_pPosManager.AnchorVertexPosition );

            var c = l.Count;
            var n = center == false ? new int[c] : new int[1];

            if ( center == true )
            {
                var size = float.MaxValue;
                n[0] = -1;
                for ( int i = 0; i < c; i++ )
                {
                    if ( l[i].D2 < size )
                    {
                        n[0] = l[i].Index;
                        size = l[i].D2;
                    }
                }
                if ( n.Length == 1 && n[0] == -1 ) n = new int[0];
            }
            else
            {
                for ( int i = 0; i < c; i++ )
                {
                    n[i] = l[i].Index;
                }
            }

            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.AnchorVertex, n );
        }

        /// <summary>
        /// 投影した座標の値が背景画像の色と類似値なインデックス一覧を返す
        /// </summary>
        /// <param name="pos">ビューポート座標</param>
        protected int[] GetFreeSelectIndices( Drawing.Bitmap imag, PmxEditor.VertexIndexPosition[] pos )
        {
            // The bitmap holds the free-hand area in black on white. Each position with depth
            // between 0 and 1 inside the image is truncated to a pixel and kept when the first
            // byte of that pixel is 0, i.e. black. Bytes per pixel come from stride over width,
            // e.g. stride 3200 on an 800-pixel row gives 4. This version returns each entry's own
            // Index.
            var l = new List<int>( pos.Length );

            var bitmap = imag.LockBits( new Drawing.Rectangle( Drawing.Point.Empty, imag.Size ), 
                Drawing.Imaging.ImageLockMode.ReadOnly, imag.PixelFormat );

            if ( bitmap != null )
            {
                var size = bitmap.Height * bitmap.Stride;
                var rgbValues = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy( bitmap.Scan0, rgbValues, 0, size );

                var bpp = bitmap.Stride / bitmap.Width;
                var testArea = new Drawing.Rectangle( 0, 0, imag.Width, imag.Height );
                for ( int i = 0; i < pos.Length; i++ )
                {
                    if ( 0f > pos[i].Position.Z || 1f < pos[i].Position.Z ) continue;

                    var x = (int)pos[i].Position.X;
                    var y = (int)pos[i].Position.Y;
                    if ( testArea.Contains( x, y ) )
                    {
                        var p = y * bitmap.Stride + x * bpp;
                        if ( rgbValues.InRange( p ) && rgbValues[p] <= 0 )
                        {
                            l.Add( pos[i].Index );
                        }
                    }
                }

                imag.UnlockBits( bitmap );
            }

            return l.ToArray();
        }
        /// <summary>
        /// 投影した座標の値が背景画像の色と類似値なインデックス一覧を返す
        /// </summary>
        /// <param name="pos">ビューポート座標</param>
        protected int[] GetFreeSelectIndices( Drawing.Bitmap imag, Vector3[] pos, Func<int, bool> func = null )
        {
            // Same pixel test for plain position arrays, where the array position is the item
            // index. func can skip items before the test, e.g. hidden bones.
            var l = new List<int>( pos.Length );

            var bitmap = imag.LockBits( new Drawing.Rectangle( Drawing.Point.Empty, imag.Size ) ,
                Drawing.Imaging.ImageLockMode.ReadOnly, imag.PixelFormat);

            if ( bitmap != null )
            {
                var size = bitmap.Height * bitmap.Stride;
                var rgbValues = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy( bitmap.Scan0, rgbValues, 0, size );

                var bpp = bitmap.Stride / bitmap.Width;
                var testArea = new Drawing.Rectangle( 0, 0, imag.Width, imag.Height );
                for ( int i = 0; i < pos.Length; i++ )
                {
                    if ( func != null && func.Invoke( i ) == false ) continue;

                    if ( 0f > pos[i].Z || 1f < pos[i].Z ) continue;

                    var x = (int)pos[i].X;
                    var y = (int)pos[i].Y;
                    if ( testArea.Contains( x, y ) )
                    {
                        var p = y * bitmap.Stride + x * bpp;
                        if ( rgbValues.InRange( p ) && rgbValues[p] <= 0 )
                        {
                            l.Add( i );
                        }
                    }
                }

                imag.UnlockBits( bitmap );
            }

            return l.ToArray();
        }

        /// <summary>
        /// 多角形選択
        /// </summary>
        protected void FreeSelect_Vertex( Drawing.Bitmap imag, AppendObject app )
        {
            // The bitmap is the filled outline made by MouseUp, one pixel per view pixel.
            m_pPosManager.CreateVertexPosition();

            var idx = GetFreeSelectIndices( imag, m_pPosManager.VertexPosition );

            switch ( app )
            {
            case AppendObject.Add:
                idx = CP.ComposeIndices( Option_VertexEf.EnumSelected( true ).ToArray(), idx );
                break;
            case AppendObject.Remove:
                idx = CP.RemoveIndices( Option_VertexEf.EnumSelected( true ).ToArray(), idx );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Vertex, idx );
        }
        /// <summary>
        /// 多角形選択
        /// </summary>
        protected void FreeSelect_Bone( Drawing.Bitmap imag, AppendObject app )
        {
            // GetBoneVisible skips hidden bones before the pixel test.
            m_pPosManager.CreateBonePosition();

            var idx = GetFreeSelectIndices( imag, m_pPosManager.BonePosition, Option_Bone.GetBoneVisible );

            switch ( app )
            {
            case AppendObject.Add:
                idx = CP.ComposeIndices( Option_Bone.SelectedIndices, idx );
                break;
            case AppendObject.Remove:
                idx = CP.RemoveIndices( Option_Bone.SelectedIndices, idx );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Bone, idx );
        }
        /// <summary>
        /// 多角形選択
        /// </summary>
        protected void FreeSelect_Body( Drawing.Bitmap imag, AppendObject app )
        {
            m_pPosManager.CreateBodyPosition();

            var idx = GetFreeSelectIndices( imag, m_pPosManager.BodyPosition, Option_Body.GetBodyVisible );

            switch ( app )
            {
            case AppendObject.Add:
                idx = CP.ComposeIndices( Option_Body.SelectedIndices, idx );
                break;
            case AppendObject.Remove:
                idx = CP.RemoveIndices( Option_Body.SelectedIndices, idx );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Body, idx );
        }
        /// <summary>
        /// 多角形選択
        /// </summary>
        protected void FreeSelect_Joint( Drawing.Bitmap imag, AppendObject app )
        {
            m_pPosManager.CreateJointPosition();

            var idx = GetFreeSelectIndices( imag, m_pPosManager.JointPosition, Option_Joint.GetJointVisible );

            switch ( app )
            {
            case AppendObject.Add:
                idx = CP.ComposeIndices( Option_Joint.SelectedIndices, idx );
                break;
            case AppendObject.Remove:
                idx = CP.RemoveIndices( Option_Joint.SelectedIndices, idx );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.Joint, idx );
        }
        /// <summary>
        /// 多角形選択
        /// </summary>
        protected void FreeSelect_Anchor( Drawing.Bitmap imag, AppendObject app )
        {
            m_pPosManager.CreateAnchorVertexPosition();

            var n = GetFreeSelectIndices( imag, m_pPosManager.AnchorVertexPosition );
            switch ( app )
            {
            case AppendObject.Add:
                n = CP.ComposeIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            case AppendObject.Remove:
                n = CP.RemoveIndices( Option_Anchor.SelectedVertexIndices, n );
                break;
            }
            this.SetSelectedIndices( SelectObjectType.AnchorVertex, n );
        }

        #endregion
        #region 高次選択
        public void SelectNearObject( bool mostOnly )
        {
            // Narrows each selectable kind's selection by depth from the cached positions.
            // mostOnly keeps only the item with the smallest depth, the nearest to the camera.
            // Otherwise items below the midpoint depth stay, e.g. depths 0.2, 0.5 and 0.8 give a
            // cut of 0.5 and keep only 0.2, and an empty result leaves the selection as it was.
            // Faces follow the new vertex selection; anchors are not handled.
            float min, max;
            if ( this.EnableSelect_Vertex == true )
            {
                var selected = GetSelectedIndices( SelectObjectType.Vertex );
                if ( selected.Length != 0 )
                {
                    min = float.MaxValue;
                    max = float.MinValue;
                    int minIndex = -1;

                    var l = new List<int>( selected.Length );

                    // The vertex cache lists entries with their own vertex index, so it is turned
                    // into a lookup first, and selected vertices missing from it are skipped.
                    var map = new Dictionary<int, Vector3>( m_pPosManager.VertexPosition.Length );
                    for ( int i = 0; i < m_pPosManager.VertexPosition.Length; i++ )
                    {
                        map.Add( m_pPosManager.VertexPosition[i].Index, m_pPosManager.VertexPosition[i].Position );
                    }

                    for ( int i = 0; i < selected.Length; i++ )
                    {
                        if ( map.ContainsKey( selected[i] ) == true )
                        {
                            var p = map[selected[i]];
                            if ( p.Z < min )
                            {
                                min = p.Z;
                                minIndex = selected[i];
                            }
                            max = Math.Max( max, p.Z );

                            l.Add( selected[i] );
                        }
                    }
                    if ( mostOnly == true )
                    {
                        if ( minIndex >= 0 )
                        {
                            this.SetSelectedIndex( SelectObjectType.Vertex, minIndex );
                        }
                    }
                    else
                    {
                        var cut = ( min + max ) * 0.5f;
                        var l2 = new List<int>( l.Count );
                        for ( int i = 0; i < l.Count; i++ )
                        {
                            if ( map[l[i]].Z < cut )
                            {
                                l2.Add( l[i] );
                            }
                        }

                        if ( l2.Count > 0 )
                        {
                            this.SetSelectedIndices( SelectObjectType.Vertex, l2.ToArray() );
                        }
                    }
                }

                if ( this.EnableSelect_Face == true )
                {
                    this.SelectFace_SelectVertex();
                }
            }
            if ( this.EnableSelect_Bone == true )
            {
                var selected = GetSelectedIndices( SelectObjectType.Bone );
                if ( selected.Length != 0 )
                {
                    min = float.MaxValue;
                    max = float.MinValue;
                    int minIndex = -1;

                    for ( int i = 0; i < selected.Length; i++ )
                    {
                        // Bones, bodies and joints index their cache directly by item index.
                        var p = m_pPosManager.BonePosition[selected[i]];

                        if ( p.Z < min )
                        {
                            min = p.Z;
                            minIndex = selected[i];
                        }
                        max = Math.Max( max, p.Z );
                    }
                    if ( mostOnly == true )
                    {
                        if ( minIndex >= 0 )
                        {
                            this.SetSelectedIndex( SelectObjectType.Bone, minIndex );
                        }
                    }
                    else
                    {
                        var cut = ( min + max ) * 0.5f;
                        var l2 = new List<int>( selected.Length );
                        for ( int i = 0; i < selected.Length; i++ )
                        {
                            if ( m_pPosManager.BonePosition[selected[i]].Z < cut )
                            {
                                l2.Add( selected[i] );
                            }
                        }

                        if ( l2.Count > 0 )
                        {
                            this.SetSelectedIndices( SelectObjectType.Bone, l2.ToArray() );
                        }
                    }
                }
            }
            if ( this.EnableSelect_Body == true )
            {
                var selected = GetSelectedIndices( SelectObjectType.Body );
                if ( selected.Length != 0 )
                {
                    min = float.MaxValue;
                    max = float.MinValue;
                    int minIndex = -1;

                    for ( int i = 0; i < selected.Length; i++ )
                    {
                        var p = m_pPosManager.BodyPosition[selected[i]];

                        if ( p.Z < min )
                        {
                            min = p.Z;
                            minIndex = selected[i];
                        }
                        max = Math.Max( max, p.Z );
                    }
                    if ( mostOnly == true )
                    {
                        if ( minIndex >= 0 )
                        {
                            this.SetSelectedIndex( SelectObjectType.Body, minIndex );
                        }
                    }
                    else
                    {
                        var cut = ( min + max ) * 0.5f;
                        var l2 = new List<int>( selected.Length );
                        for ( int i = 0; i < selected.Length; i++ )
                        {
                            if ( m_pPosManager.BodyPosition[selected[i]].Z < cut )
                            {
                                l2.Add( selected[i] );
                            }
                        }

                        if ( l2.Count > 0 )
                        {
                            this.SetSelectedIndices( SelectObjectType.Body, l2.ToArray() );
                        }
                    }
                }
            }
            if ( this.EnableSelect_Joint == true )
            {
                var selected = GetSelectedIndices( SelectObjectType.Joint );
                if ( selected.Length != 0 )
                {
                    min = float.MaxValue;
                    max = float.MinValue;
                    int maxIndex = -1;

                    for ( int i = 0; i < selected.Length; i++ )
                    {
                        var p = m_pPosManager.JointPosition[selected[i]];

                        if ( p.Z < min )
                        {
                            min = p.Z;
                            maxIndex = selected[i];
                        }
                        max = Math.Max( max, p.Z );
                    }
                    if ( mostOnly == true )
                    {
                        if ( maxIndex >= 0 )
                        {
                            this.SetSelectedIndex( SelectObjectType.Joint, maxIndex );
                        }
                    }
                    else
                    {
                        var cut = ( min + max ) * 0.5f;
                        var l2 = new List<int>( selected.Length );
                        for ( int i = 0; i < selected.Length; i++ )
                        {
                            if ( m_pPosManager.JointPosition[selected[i]].Z < cut )
                            {
                                l2.Add( selected[i] );
                            }
                        }

                        if ( l2.Count > 0 )
                        {
                            this.SetSelectedIndices( SelectObjectType.Joint, l2.ToArray() );
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region イベント: マウス操作

        /// <summary>
        ///  複数画面が有効な場合は、選択中の画面をクリックした場合のみ操作可能とする
        /// </summary>
        public bool EnableMouseSelect { get; set; }

        protected virtual void Event_MouseClick( object sender, Windows.Forms.MouseEventArgs e )
        {
            try
            {
                if ( this.EnableMouseSelect == false ) return;
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        /// <summary>
        /// 現在編集中の描画領域を変更する
        /// </summary>
        protected void SetCurrentEditTarget( object sender, bool onlyChange )
        {
            // With one view, the edit target is 0 and the view is refreshed. With several,
            // rendering switches to the camera of the control under the mouse and the box and
            // circle frames are pointed at it; with onlyChange nothing happens if that camera is
            // already the edit target.
            if ( this.IsMultiCamera == false )
            {
                this.MultiEditTarget = 0;
                m_manager.Camera.UpdateView();
                return;
            }

            int newTarget = GetTargetCameraIndex( sender as Windows.Forms.Control );

            if ( ( onlyChange == true ) && ( this.MultiEditTarget == newTarget ) ) return;

            this.SetMultiCameraTarget( newTarget );
            this.MultiEditTarget = newTarget;

            BoxFrame.DrawTargetInMulti = this.MultiEditTarget;
            ArcFrame.DrawTargetInMulti = this.MultiEditTarget;
        }

        protected virtual void Event_MouseDown( object sender, Windows.Forms.MouseEventArgs e )
        {
            // A left press starts a selection. Box mode selects the item under the cursor at once,
            // so a click without drag still selects, and the box itself is applied on move and
            // release. Arc and Phi select inside the circle straight away. Face mode picks a
            // triangle, selects its vertices and clears bone, body and joint selection. Free mode
            // only starts the trail. The drag start is recorded last, so a failure before it
            // starts no drag.
            try
            {
                if ( this.EnableMouseSelect == false ) return;

                // 複数画面ある場合は現在処理中の描画領域をセットする
                SetCurrentEditTarget( sender, false );

                // Select
                if ( e.Button == Windows.Forms.MouseButtons.Left )
                {
                    if ( this.EnableSelectObject == false ) return;

                    ClearNonSelect();

                    var p = new Drawing.Rectangle( e.X, e.Y, 1, 1 );
                    BoxFrame.ClearFrame();

                    var app = GetAppendState();
                    // With MultiSelect off, presses with Shift or Control are ignored entirely.
                    if ( MultiSelect == false && app != AppendObject.New ) return;

                    var mode = this.SelectMode;
                    switch ( mode )
                    {
                    default:
                    case PmxViewForm.PMXDraw.SelectModeType.None:
                        break;
                    case PmxViewForm.PMXDraw.SelectModeType.Point:
                        {
	                        if ( EnableSelect_Vertex ) PointSelect_Vertex( e.Location, app );
	                        if ( EnableSelect_Bone ) PointSelect_Bone( e.Location, app );
	                        if ( EnableSelect_Body ) PointSelect_Body( e.Location, app );
	                        if ( EnableSelect_Joint ) PointSelect_Joint( e.Location, app );
                            if ( EnableSelect_Anchor ) PointSelect_Anchor( e.Location, app );
                        }
                        break;
                    case PmxViewForm.PMXDraw.SelectModeType.Box:
                        {
	                        if ( EnableSelect_Vertex ) PointSelect_Vertex( e.Location, app );
                            // Clears the face selection when the point pick left no vertex
                            // selected, since SelectFace_SelectVertex clears on an empty vertex
                            // set.
                            if ( EnableSelect_Face && this.GetSelectedCount( SelectObjectType.Vertex )  <= 0 )
                            {
                                this.SelectFace_SelectVertex();
                            }
	                        if ( EnableSelect_Bone ) PointSelect_Bone( e.Location, app );
	                        if ( EnableSelect_Body ) PointSelect_Body( e.Location, app );
	                        if ( EnableSelect_Joint ) PointSelect_Joint( e.Location, app );
                            if ( EnableSelect_Anchor ) PointSelect_Anchor( e.Location, app );
                        }
                        break;
                    case PmxViewForm.PMXDraw.SelectModeType.Arc:
                    case PmxViewForm.PMXDraw.SelectModeType.Phi:
                        {
                            // The press always selects everything in the circle; the nearest-only
                            // rule of Phi applies on move.
                            var cFlag = false;
                            if ( EnableSelect_Vertex )
                            {
                                ArcSelect_Vertex( e.Location, this.SelectArcSize, app, cFlag );
                            }
                            if ( EnableSelect_Bone )
                            {
                                ArcSelect_Bone( e.Location, this.SelectArcSize, app, cFlag );
                            }
                            if ( EnableSelect_Body )
                            {
                                ArcSelect_Body( e.Location, this.SelectArcSize, app, cFlag );
                            }
                            if ( EnableSelect_Joint )
                            {
                                ArcSelect_Joint( e.Location, this.SelectArcSize, app, cFlag );
                            }
                            if ( EnableSelect_Anchor )
                            {
                                ArcSelect_Anchor( e.Location, this.SelectArcSize, app, cFlag );
                            }
                        }
                        break;
                    case PmxViewForm.PMXDraw.SelectModeType.Face:
                        {
                            if ( EnableSelect_Face )
                            {
                                PointSelect_Face( e.Location, app );
                            }
                            if ( EnableSelect_Vertex )
                            {
                                if ( GetSelectedCount( SelectObjectType.Face ) > 0 )
                                {
                                    // In Face mode the vertex selection follows the face
                                    // selection, and no face selected clears it.
                                    this.SetSelectedIndices( SelectObjectType.Vertex, GetVertexFromFace( Option_SelectedFace.FaceIndex ) );
                                }
                                else
                                {
                                    this.SetSelectedIndices( SelectObjectType.Vertex, null );
                                }
                            }
                            if ( Option_Bone.SelectedIndices.Length != 0 )
                            {
                                this.SetSelectedIndex( SelectObjectType.Bone, -1 );
                            }
	                        if ( Option_Body.SelectedIndices.Length != 0 )
	                        {
                                this.SetSelectedIndex( SelectObjectType.Body, -1 );
	                        }
	                        if ( Option_Joint.SelectedIndices.Length != 0 )
	                        {
                                this.SetSelectedIndex( SelectObjectType.Joint, -1 );
	                        }
                        }
                        break;
                    // 多角形選択は今のペイント領域に直接描画してるので、終了時に選択処理
                    case PmxViewForm.PMXDraw.SelectModeType.Free:
                        {
                            if ( m_freePosList == null )
                            {
                                m_freePosList = new List<Drawing.Point>( 10000 );
                            }
                            m_freePosList.Clear();
                            m_freePosList.Add( e.Location );
                        }
                        break;
                    }

                    this.m_manager.ResetRenderTarget();
                    this.UpdateDraw();

                    m_dragFlag = true;
                    m_dragStartPos = e.Location;
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        protected virtual void Event_MouseMove( object sender, Windows.Forms.MouseEventArgs e )
        {
            // Moves the circle frame with the cursor and, while dragging or in Phi mode, updates
            // the selection live. Box selects bones, bodies and joints as the rectangle changes
            // (vertices wait for the release) and updates the frame. Arc and Phi reselect around
            // the cursor, Phi with the nearest-only rule unless PhiSelectCancel is set. Face keeps
            // picking triangles, and Free draws the trail over the rendered image. A redraw
            // follows when the frame or the selection changed.
            bool needDraw = true;
            try
            {
                if ( this.EnableMouseSelect == false ) return;

                bool redraw = false;
                // 複数画面ある場合は現在処理中の描画領域をセットする
                SetCurrentEditTarget( sender, false );

                // Select
                // 選択枠
                if ( ArcFrame.Enable == true )
                {
                    ArcFrame.Position = e.Location;
                    redraw |= needDraw;
                }
                
                // ドラッグ中選択
                if ( m_dragFlag || SelectMode == SelectModeType.Phi )
                {
                    if ( EnableSelectObject )
                    {
                        var p = GetSelectArea( this.m_dragStartPos, e.Location );
                        redraw |= needDraw;

                        var app = GetAppendState();
                        if ( MultiSelect == true || app == AppendObject.New )
                        {
                            var mode = SelectMode;
                            switch ( mode )
                            {
                            default:
                            case PmxViewForm.PMXDraw.SelectModeType.None:
                            case PmxViewForm.PMXDraw.SelectModeType.Point:
                                // Do Nothing
                                break;
                            case PmxViewForm.PMXDraw.SelectModeType.Box:
                                BoxFrame.Enable = true;
                                BoxFrame.ClearFrame();
                                if ( EnableSelect_Bone ) BoxSelect_Bone( p, app );
                                if ( EnableSelect_Body ) BoxSelect_Body( p, app );
                                if ( EnableSelect_Joint ) BoxSelect_Joint( p, app );
                                if ( this.BoxFrame.LineMode == true )
                                {
                                    this.BoxFrame.P0 = this.m_dragStartPos;
                                    this.BoxFrame.P1 = e.Location;
                                }
                                else
                                {
                                    this.BoxFrame.FrameRectangle = p;
                                }
                                break;
                            case PmxViewForm.PMXDraw.SelectModeType.Arc:
                            case PmxViewForm.PMXDraw.SelectModeType.Phi:
                                bool cFlag = false;
                                bool cancel = true;
                                if ( mode == SelectModeType.Phi )
                                {
                                    cFlag = true;
                                    if ( this.PhiSelectCancel == true ) cancel = false;
                                }
                                if ( cancel == true )
                                {
                                    if ( EnableSelect_Vertex ) ArcSelect_Vertex( e.Location, this.SelectArcSize, app, cFlag );
                                    if ( EnableSelect_Bone ) ArcSelect_Bone( e.Location, this.SelectArcSize, app, cFlag );
                                    if ( EnableSelect_Body ) ArcSelect_Body( e.Location, this.SelectArcSize, app, cFlag );
                                    if ( EnableSelect_Joint ) ArcSelect_Joint( e.Location, this.SelectArcSize, app, cFlag );
                                    if ( EnableSelect_Anchor ) ArcSelect_Anchor( e.Location, this.SelectArcSize, app, cFlag );
                                }
                                break;
                            case PmxViewForm.PMXDraw.SelectModeType.Face:
                                if ( EnableSelect_Face ) PointSelect_Face( e.Location, app );
                                if ( EnableSelect_Vertex )
                                {
                                    this.SetSelectedIndices( SelectObjectType.Vertex, GetVertexFromFace( Option_SelectedFace.FaceIndex ) );
                                }
                                break;
                            case PmxViewForm.PMXDraw.SelectModeType.Free:
                                {
                                    var pic = sender as Windows.Forms.PictureBox;
                                    if ( ( m_freePosList != null ) && pic != null )
                                    {
                                        // The scene is rendered first and the trail painted onto
                                        // the PictureBox afterwards, so the trail is not part of
                                        // the render; redraw is cleared so the closing redraw does
                                        // not wipe it.
                                        this.UpdateDraw();
                                        redraw = false;
                                        // 現在描画領域にマウスカーソルの軌跡を描く
                                        m_freePosList.Add( e.Location );
                                        using ( var gl = pic.CreateGraphics() )
                                        {
                                            gl.DrawLines( Drawing.Pens.Red, m_freePosList.ToArray() );
                                            var t = new Drawing.Point[2];
                                            t[0] = m_freePosList[m_freePosList.Count - 1];
                                            t[1] = m_freePosList[0];
                                            // The closing segment from the last point back to the
                                            // first is black on a gray background and gray on any
                                            // other.
                                            var q = new Drawing.Pen( this.Manager.BackColor == Drawing.Color.Gray ? Drawing.Color.Black : Drawing.Color.Gray );
                                            gl.DrawLines( q, t );
                                            q.Dispose();
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                if ( redraw == true )
                {
                    this.Manager.ResetRenderTarget();
                    this.UpdateDraw();
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }

        protected virtual void Event_MouseUp( object sender, Windows.Forms.MouseEventArgs e )
        {
            // Finishes a left drag. Unless face selection is on or the mode is Free, a release at
            // the press point does nothing more, so the press's own point selection stands. Box
            // applies every kind over the final rectangle and rebuilds faces from the vertices.
            // Free fills the trail as a black polygon on a white bitmap of the view's size and
            // tests each kind against it. m_dragFlag is cleared in finally on every path.
            try
            {
                if ( this.EnableMouseSelect == false ) return;

                // 複数画面ある場合は現在処理中の描画領域をセットする
                SetCurrentEditTarget( sender, false );

                // Select
                if ( e.Button != Windows.Forms.MouseButtons.Left ) return;

                if ( EnableSelectObject && m_dragFlag )
                {
                    bool cnt = true;
                    if ( EnableSelect_Face == false && SelectMode != SelectModeType.Free )
                    {
                        // For example, press and release both at (40,40) in Box mode with faces
                        // not selectable: nothing more happens on release.
                        cnt = m_dragStartPos != e.Location;
                    }

                    if ( cnt == true )
                    {
                        var p = GetSelectArea( m_dragStartPos, e.Location );
                        var app = GetAppendState();

                        if ( MultiSelect == false && app != AppendObject.New ) return;

                        switch ( SelectMode )
                        {
                        case SelectModeType.Box:
                            BoxFrame.Enable = false;
                            BoxFrame.ClearFrame();
                            if ( EnableSelect_Vertex ) BoxSelect_Vertex( p, app );
                            if ( EnableSelect_Face ) SelectFace_SelectVertex();
                            if ( EnableSelect_Bone ) BoxSelect_Bone( p, app );
                            if ( EnableSelect_Body ) BoxSelect_Body( p, app );
                            if ( EnableSelect_Joint ) BoxSelect_Joint( p, app );
                            if ( EnableSelect_Anchor ) BoxSelect_Anchor( p, app );
                            break;
                        case SelectModeType.Free:
                            var pic = sender as Windows.Forms.PictureBox;
                            if ( pic == null )
                            {
                                return;
                            }
                            // One bitmap pixel per view pixel, so projected positions index it
                            // directly.
                            var bitmap = new Drawing.Bitmap( pic.ClientRectangle.Width, pic.ClientRectangle.Height );
                            try
                            {
                                using ( var gl = Drawing.Graphics.FromImage( bitmap ) )
                                {
                                    gl.Clear( Drawing.Color.White );
                                    if ( m_freePosList != null && m_freePosList.Count > 1 )
                                    {
                                        // 選択エリア描画
                                        var type = new byte[m_freePosList.Count];
                                        // Every point is a line point, so FillPath fills the
                                        // closed polygon through the trail with winding fill; a
                                        // figure eight fills both of its loops.
                                        for ( int i = 0; i < type.Length; i++ ) type[i] = (byte)Drawing.Drawing2D.PathPointType.Line;
                                        var path = new Drawing.Drawing2D.GraphicsPath( m_freePosList.ToArray(), type, Drawing.Drawing2D.FillMode.Winding );
                                        var brush = new Drawing.SolidBrush( Drawing.Color.Black );
                                        gl.FillPath( brush, path );
                                        brush.Dispose(); brush = null;
                                        path.Dispose(); path = null;
                                    }
                                    if ( EnableSelect_Vertex )
                                    {
                                        FreeSelect_Vertex( bitmap, app );
                                    }
                                    if ( EnableSelect_Face ) SelectFace_SelectVertex();
                                    if ( EnableSelect_Bone )
                                    {
                                        FreeSelect_Bone( bitmap, app );
                                    }
                                    if ( EnableSelect_Body )
                                    {
                                        FreeSelect_Body( bitmap, app );
                                    }
                                    if ( EnableSelect_Joint )
                                    {
                                        FreeSelect_Joint( bitmap, app );
                                    }
                                    if ( EnableSelect_Anchor )
                                    {
                                        FreeSelect_Anchor( bitmap, app );
                                    }
                                }
                            }
                            finally
                            {
                                if ( bitmap != null )
                                {
                                    bitmap.Dispose();
                                }
                            }
                            m_freePosList = null;
                            break;
                        }
                        this.UpdateDraw();
                    }
                }
            }
            catch ( Exception )
            {
                // No Action
            }
            finally
            {
                m_dragFlag = false;
            }
        }

        /// <summary>
        /// ダブルクリック系
        /// </summary>
        protected virtual void Event_MouseDoubleClick( object sender, Windows.Forms.MouseEventArgs e )
        {
            // A right double-click with Control sets camera 0's rotation origin to the point
            // CE.GetRayCrossFacePoint finds for the ray through the cursor, tested on the shown
            // faces with the current transformed vertex positions, and to the world origin when it
            // returns 0 or less. A middle double-click with Alt in Arc or Phi mode resets the
            // circle size. A left double-click with bones selected and no modifier adds their
            // child bones. With MultiSelect off, left double-clicks do nothing.
            try
            {
                if ( this.EnableMouseSelect == false ) return;

                // 複数画面ある場合は現在処理中の描画領域をセットする
                SetCurrentEditTarget( sender, false );

                if ( e.Button == Windows.Forms.MouseButtons.Right )
                {
                    // カメラオリジナル設定系
                    if ( ( Windows.Forms.Control.ModifierKeys & Windows.Forms.Keys.Control ) == Windows.Forms.Keys.Control )
                    {
                        UpdateDraw();

                        Vector3 org, ray;
                        CE.GetScreenZRay( m_manager.Direct3DDevice, e.Location, out org, out ray );
                        var varr = this.TransformedVertex.GetCurrentPostion();
                        Vector3 cross;
                        if ( CE.GetRayCrossFacePoint( m_pmx, org, ray, CurrentFaces, this.OnlyFrontFaceSelect, out cross, varr ) > 0 )
                        {
                            this.SetCameraOrigin( cross );
                        }
                        else
                        {
                            this.SetCameraOrigin( CameraOriginType.Init );
                        }
                    }
                }
                else if ( (SelectMode == SelectModeType.Arc || SelectMode == SelectModeType.Phi ) && ( e.Button == Windows.Forms.MouseButtons.Middle ) )
                {
                    if ( ( Windows.Forms.Control.ModifierKeys & Windows.Forms.Keys.Alt ) == Windows.Forms.Keys.Alt )
                    {
                        this.SelectArcSize = DefaultArcSize;
                    }
                }
                else if ( !MultiSelect ) return;
                else if ( e.Button == Windows.Forms.MouseButtons.Left )
                {
                    if ( this.EnableSelectObject == false ) return;

                    if ( Option_Bone.Enable && EnableSelect_Bone )
                    {
                        if ( GetAppendState() != AppendObject.New ) return;
                        if ( GetSelectedIndex( SelectObjectType.Bone ) >= 0 )
                        {
                            SelectBone_Child();
                        }
                    }
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        protected virtual void Event_MouseWheel( object sender, Windows.Forms.MouseEventArgs e )
        {
            // With Alt held in Arc or Phi mode the wheel resizes the circle by 5 pixels per
            // 120-unit notch, e.g. a delta of -240 shrinks 20 to 10, and never below 1. The camera
            // controllers subscribe to the same wheel event separately, so they receive it as
            // well.
            try
            {
                if ( this.EnableMouseSelect == false ) return;

                if ( ( SelectMode == SelectModeType.Arc || SelectMode == SelectModeType.Phi )
                    && ( Windows.Forms.Control.ModifierKeys & Windows.Forms.Keys.Alt ) == Windows.Forms.Keys.Alt )
                {
                    int size = this.SelectArcSize + ( e.Delta * 5 / 120 );
                    this.SelectArcSize = Math.Max( size, 1 );
                }
            }
            catch ( Exception )
            {
                // No Action
            }
        }
        #endregion
    }
}
