/*
 * Renders the loaded model's bones over the 3D view. Each bone gets a small marker sprite, chosen
 * by its draw kind and by whether it is selected or transformed, plus a thin wedge pointing toward
 * its target bone or offset point. InitializeImag paints the markers with GDI+ and uploads them as
 * TextureSet triples, GetBoneDrawType classifies each bone, and SetTransformedMatrix moves the
 * cached positions by per-bone matrices. DrawBoneLine and DrawBoneImag take one array of
 * screen-projected positions indexed by bone. They skip bones that are hidden or outside the 0–1
 * depth range, and they need the sprite, line and textures that InitializeImag creates.
 */
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;
using PmxEditor;
using SDXLib;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace PmxViewForm
{
    internal partial class DrawBone
    {
        /// <summary>
        /// ボーン画像を返す
        /// </summary>
        class TextureSet : IDisposable
        {
            /// <summary>
            /// ボーンの種類
            /// </summary>
            public enum TextureType
            {
                /// <summary>
                /// 一般
                /// </summary>
                Default,
                /// <summary>
                /// 選択されている
                /// </summary>
                Select,
                /// <summary>
                /// モーフィング中
                /// </summary>
                Transform,
            }

            /// <summary>
            /// Each texture is created from a bitmap in the constructor and owned by this set until
            /// Dispose; the three fields match the three TextureType values.
            /// </summary>
            public Texture Default;
            public Texture Select;
            public Texture Transform;

            /// <summary>
            /// Each bitmap is uploaded to the device through TextureManager, in default, select,
            /// transform order, as InitializeImag passes them.
            /// </summary>
            public TextureSet(Device dev, Bitmap d, Bitmap s, Bitmap t)
            {
                Default = TextureManager.CreateFromBitmap(dev, d);
                Select = TextureManager.CreateFromBitmap(dev, s);
                Transform = TextureManager.CreateFromBitmap(dev, t);
            }

            /// <summary>
            /// Returns null for a value outside the three enum members, and also for a texture that
            /// Dispose has already released.
            /// </summary>
            public Texture GetTexture(TextureType type)
            {
                Texture t = null;
                switch (type)
                {
                    case TextureType.Default:
                        t = Default;
                        break;
                    case TextureType.Select:
                        t = Select;
                        break;
                    case TextureType.Transform:
                        t = Transform;
                        break;
                }
                return t;
            }

            /// <summary>
            /// Each texture is released once and its field nulled, so a second Dispose does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                if(Default != null)
                {
                    Default.Dispose();
                    Default = null;
                }
                if(Select != null)
                {
                    Select.Dispose();
                    Select = null;
                }
                if(Transform != null)
                {
                    Transform.Dispose();
                    Transform = null;
                }
            }
        }

        /// <summary>
        /// Marker shape classes produced by GetBoneDrawType. None is used only for bones without
        /// the Visible flag; such bones never get a line and get a marker only when
        /// ShowUnVisibleBone is set.
        /// </summary>
        public enum BoneTypeKind
        {
            None,
            Rotate,
            Move,
            IK,
            IKChild,
            Twist,
        }

        /// <summary>
        /// 設定された変形行列をボーン表示に反映する
        /// </summary>
        public void SetTransformedMatrix(Matrix[] m)
        {
            // Only the bones covered by both arrays are updated; with fewer matrices than bones,
            // the remaining bones keep their previous CurrentPositions.
            int count = Math.Min(m.Length, CurrentPositions.Length);
            Matrix a;
            for (int i = 0; i < count; i++)
            {
                a = m[i];
                // The rest position goes through the bone's matrix with a homogeneous divide
                // (TransformCoordinate), giving the deformed position in model space.
                CurrentPositions[i] = Vector3.TransformCoordinate(BonePositions[i], a);
                // The deformed end point is only kept for bones that point at a coordinate; bones
                // pointing at another bone take their end from that bone's position at draw time.
                if (IsToOffsets[i])
                {
                    CurrentToOffsets[i] = Vector3.TransformCoordinate(ToOffsets[i], a);
                }
            }
            // Once this is set, Draw stops resetting CurrentPositions to the rest pose.
            IsTransformSet = true;
        }

        /// <summary>
        /// These defaults are copied into the public color fields at construction. InitializeImag
        /// reads the public fields, so a changed color only appears after InitializeImag runs
        /// again.
        /// </summary>
        static private Color DefaultNormalColor = Color.FromArgb(100, 100, 230);
        static private Color DefaultIKColor = Color.FromArgb(247, 148, 29);
        static private Color DefaultSelectColor = Color.FromArgb(255, 50, 50);
        static private Color DefaultTransformColor = Color.FromArgb(100, 255, 100);
        static private Color DefaultUnvisibleColor = Color.FromArgb(160, 160, 160);

        /// <summary>
        /// ボーン画像の更新
        /// </summary>
        public void InitializeImag()
        {
            // Builds eighteen bitmaps, one per shape and state. The IK and IK-child sets pass
            // IKColor as the second color. The normal None marker uses UnvisibleColor, while its
            // selected and transformed versions use the usual state colors.
            var b_normal_rot = CreateBoneImag(NormalColor, NormalColor
                , m_boneRectSize, BoneTypeKind.Rotate);
            var b_select_rot = CreateBoneImag(SelectColor, SelectColor
                , m_boneRectSize, BoneTypeKind.Rotate);
            var b_trans_rot = CreateBoneImag(TransformColor, TransformColor
                , m_boneRectSize, BoneTypeKind.Rotate);

            var b_normal_mov = CreateBoneImag(NormalColor, NormalColor
                , m_boneRectSize, BoneTypeKind.Move);
            var b_select_mov = CreateBoneImag(SelectColor, SelectColor
                , m_boneRectSize, BoneTypeKind.Move);
            var b_trans_mov = CreateBoneImag(TransformColor, TransformColor
                , m_boneRectSize, BoneTypeKind.Move);


            var b_normal_ik = CreateBoneImag(NormalColor, IKColor
                , m_boneRectSize, BoneTypeKind.IK);
            var b_select_ik = CreateBoneImag(SelectColor, IKColor
                , m_boneRectSize, BoneTypeKind.IK);
            var b_trans_ik = CreateBoneImag(TransformColor, IKColor
                , m_boneRectSize, BoneTypeKind.IK);

            var b_normal_ikc = CreateBoneImag(NormalColor, IKColor
                , m_boneRectSize, BoneTypeKind.IKChild);
            var b_select_ikc = CreateBoneImag(SelectColor, IKColor
                , m_boneRectSize, BoneTypeKind.IKChild);
            var b_trans_ikc = CreateBoneImag(TransformColor, IKColor
                , m_boneRectSize, BoneTypeKind.IKChild);

            var b_normal_twi = CreateBoneImag(NormalColor, NormalColor
                , m_boneRectSize, BoneTypeKind.Twist);
            var b_select_twi = CreateBoneImag(SelectColor, SelectColor
                , m_boneRectSize, BoneTypeKind.Twist);
            var b_trans_twi = CreateBoneImag(TransformColor, TransformColor
                , m_boneRectSize, BoneTypeKind.Twist);

            var b_normal_nor = CreateBoneImag(UnvisibleColor, UnvisibleColor
                , m_boneRectSize, BoneTypeKind.None);
            var b_select_nor = CreateBoneImag(SelectColor, SelectColor
                , m_boneRectSize, BoneTypeKind.None);
            var b_trans_nor = CreateBoneImag(TransformColor, TransformColor
                , m_boneRectSize, BoneTypeKind.None);

            // Releases the textures, sprite and line from any earlier call before replacing them;
            // on the first call from the constructor every field is still null.
            Dispose();
            m_rotate = new TextureSet(Manager.Direct3DDevice
                , b_normal_rot, b_select_rot, b_trans_rot);
            m_move = new TextureSet(Manager.Direct3DDevice
                , b_normal_mov, b_select_mov, b_trans_mov);
            m_twist = new TextureSet(Manager.Direct3DDevice
                , b_normal_twi, b_select_twi, b_trans_twi);
            m_IK = new TextureSet(Manager.Direct3DDevice
                , b_normal_ik, b_select_ik, b_trans_ik);
            m_IKChild = new TextureSet(Manager.Direct3DDevice
                , b_normal_ikc, b_select_ikc, b_trans_ikc);
            m_unvisible = new TextureSet(Manager.Direct3DDevice
                , b_normal_nor, b_select_nor, b_trans_nor);

            // The sprite and line must be recreated because the Dispose call above released them
            // too.
            m_sprite = new Sprite(Manager.Direct3DDevice);
            // Source rectangle for every sprite draw: the whole marker bitmap, starting at the
            // origin.
            m_boneRect = new Rectangle(new Point(), m_boneRectSize);
            m_line = new Line(Manager.Direct3DDevice);
            m_line.Width = 1;
            m_line.Antialias = true;
        }

        private Sprite m_sprite;
        private Rectangle m_boneRect;
        private Line m_line;

        /// <summary>
        /// Paints one marker on a transparent bitmap: an outline in the outer rectangle r1 and, for
        /// most kinds, a filled core in r2, which is inset by a fifth of the size on each side. For
        /// the default 10×10 size, sw = sh = 2, r1 is (0,0,9,9) and r2 is (2,2,5,5).
        /// </summary>
        private Bitmap CreateBoneImag(Color col1, Color col2, Size size, BoneTypeKind type)
        {
            Bitmap b = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                Brush m;
                double sw = size.Width / 5.0;
                double sh = size.Height / 5.0;
                // One pixel smaller than the bitmap so that the 1-pixel outline stays inside it.
                Rectangle r1 = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
                Rectangle r2 = new Rectangle((int)sw, (int)sh
                    , (int)Math.Ceiling(m_boneRectSize.Width - (sw * 2) - 1)
                    , (int)Math.Ceiling(m_boneRectSize.Height - (sh * 2) - 1));

                Pen pen1 = new Pen(col1, 1);
                Pen pen2 = new Pen(col2, 1);
                Brush brush1 = new SolidBrush(col1);
                switch (type)
                {
                    // Circle outline with a filled disc.
                    case BoneTypeKind.Rotate:
                        g.DrawArc(pen1, r1, 0, 360);
                        g.FillPie(brush1, r2, 0, 360);
                        break;
                        
                    // Square outline with a filled square core.
                    case BoneTypeKind.Move:
                        g.DrawRectangle(pen1, r1);
                        g.FillRectangle(brush1, r2);
                        break;

                    // The whole bitmap is filled with col2 first, then the col1 outline and core
                    // are drawn on top, so the band between them shows the IK color.
                    case BoneTypeKind.IK:
                        m = new SolidBrush(col2);
                        g.FillRectangle(m, new Rectangle(new Point(), m_boneRectSize));
                        g.DrawRectangle(pen1, r1);
                        g.FillRectangle(brush1, r2);
                        break;

                    // Same shape as Rotate, but the outline uses col2, which is the IK color.
                    case BoneTypeKind.IKChild:
                        g.DrawArc(pen2, r1, 0, 360);
                        g.FillPie(brush1, r2, 0, 360);
                        break;

                    // Circle with an X whose ends touch the circle at 45°. l is the inset where a
                    // diagonal meets a circle of diameter wv: wv/2·(1 − 1/√2). For a 10-pixel
                    // marker, wv = 9, l ≈ 1.32 and p ≈ 8.68, so the strokes run from (1,1) to
                    // (8,8) and from (1,8) to (8,1).
                    case BoneTypeKind.Twist:
                        double wv, p, l;
                        wv = size.Width - 1;
                        l = (1 - 1 / Math.Sqrt(2)) * wv * 0.5;
                        p = wv - l + 1;

                        g.DrawArc(pen1, r1, 0, 360);
                        g.DrawLine(pen1, new Point((int)(l + 0.5), (int)(l + 0.5))
                            , new Point((int)(p), (int)(p)));
                        g.DrawLine(pen1, new Point((int)(l + 0.5), (int)(p))
                            , new Point((int)(p), (int)(l + 0.5)));
                        break;

                    // Two concentric circle outlines with no fill.
                    case BoneTypeKind.None:
                        g.DrawArc(pen1, r1, 0, 360);
                        g.DrawArc(pen1, r2, 0, 360);
                        break;
                }
            }
            return b;
        }


        /// <summary>
        /// Three screen points that Line.Draw renders as one connected strip: base corner, apex at
        /// the target, other base corner. Two sides of a thin triangle appear and the base is not
        /// drawn. Enable marks entries with real points; default-constructed entries are
        /// placeholders that keep a list aligned with bone indices.
        /// </summary>
        internal class BoneLine
        {
            public Vector2[] Pos;
            public bool Enable;

            public BoneLine()
            {
                Pos = new Vector2[3];
            }
            public BoneLine(Vector2 p1, Vector2 p2, Vector2 p3)
                : this()
            {
                Pos[0] = p1;
                Pos[1] = p2;
                Pos[2] = p3;
            }

            /// <summary>
            /// ラインデータの作成
            /// カメラと交差した時にnullを返す
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="child"></param>
            /// <returns></returns>
            public static BoneLine CreateBoneLine(
                Vector3 parent, Vector3 child, int boneWidth)
            {
                // A point with negative projected depth is rejected here, and the caller stores a
                // disabled placeholder instead.
                if (parent.Z < 0 || child.Z < 0)
                {
                    return null;
                }

                // The direction is computed in 3D, but only its X and Y feed the perpendicular, so
                // l is normalized again to get a unit screen-space vector.
                Vector3 r = child - parent;
                r.Normalize();
                Vector2 l = new Vector2(r.Y, -r.X);
                l.Normalize();
                // Half the width goes on each side: with width 10, the base corners sit 5 pixels
                // either side of the parent point.
                float width = boneWidth / 2f;
                Vector2 p1 = new Vector2(parent.X, parent.Y) - (l * width);
                Vector2 p2 = new Vector2(child.X, child.Y);
                Vector2 p3 = new Vector2(parent.X, parent.Y) + (l * width);

                BoneLine nb = new BoneLine(p1, p2, p3);
                return nb;
            }
        }

        /// <summary>
        /// 線の形式のボーンパスを返す
        /// カメラに交差した場合はこの関数で返すものは無効
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private BoneLine[] CreateBoneLineList(Vector3[] pos)
        {
            // Produces exactly one BoneLine per bone in Pmx.BoneList, so index i always refers to
            // bone i.
            List<BoneLine> bl = new List<BoneLine>();
            int boneCount = Pmx.BoneList.Count;
            PmxBone b;
            bool isToOffset;
            for (int i = 0; i < boneCount; i++)
            {
                b = Pmx.BoneList[i];

                isToOffset = false;
                // IsToOffsets can be shorter than the bone list before SetPMX has run; bones past
                // its end are treated as pointing at a bone.
                if (IsToOffsets.InRange(i))
                {
                    isToOffset = IsToOffsets[i];
                }

                // A bone-targeted bone whose To_Bone index lies outside the list has nothing to
                // point at.
                if (isToOffset == false && Pmx.BoneList.InRange(b.To_Bone) == false)
                {
                    bl.Add(new BoneLine());
                }
                else if (isToOffset == true && b.To_Offset == Vector3.Zero)
                {
                    // A zero offset would put the apex on the bone itself.
                    bl.Add(new BoneLine());
                }
                else
                {
                    try
                    {
                        Vector3 p1, p2;
                        p1 = pos[i];
                        p2 = p1;

                        // CE.BeginProjected runs before the single-point GetProjectedPosition
                        // calls below.
                        CE.BeginProjected(Manager.Direct3DDevice);
                        if (isToOffset)
                        {
                            //座標指定
                            if (IsTransformSet == true)
                            {
                                // The offset point is projected here because pos only holds bone
                                // positions. After SetTransformedMatrix the deformed point is
                                // used; otherwise the rest point is used.
                                p2 = CE.GetProjectedPosition(CurrentToOffsets[i]);
                            }
                            else
                            {
                                p2 = CE.GetProjectedPosition(ToOffsets[i]);
                            }
                        }
                        else
                        {
                            //Bone指定
                            if (Pmx.BoneList.InRange(b.To_Bone) == true)
                            {
                                // A bone target reuses the already projected position of the
                                // target bone.
                                p2 = pos[b.To_Bone];
                            }
                        }

                        // The marker width doubles as the wedge's base width.
                        BoneLine l = BoneLine.CreateBoneLine(p1, p2, m_boneRectSize.Width);
                        
                        if (l != null)
                        {
                            l.Enable = true;
                            bl.Add(l);
                        }
                        else
                        {
                            bl.Add(new BoneLine());
                        }
                    }
                    catch
                    {
                        // Any exception, for example from a pos array shorter than the bone list,
                        // still adds a placeholder so later indices stay aligned.
                        bl.Add(new BoneLine());
                    }
                }
            }
            return bl.ToArray();
        }

        /// <summary>
        /// ボーン画像を表示する
        /// </summary>
        /// <param name="pos"></param>
        private void DrawBoneImag(Vector3[] pos
            , Dictionary<int, int> selectedTable
            , Dictionary<int, int> transformedTable)
        {
            // Only bones present in both pos and the model are drawn.
            int count = Math.Min(pos.Length, Pmx.BoneList.Count);

            m_sprite.Begin(SpriteFlags.None);
            // Half the marker size is the sprite center, so each marker is centered on its bone's
            // projected point (5,5 for the default 10×10).
            int cx = m_boneRectSize.Width / 2;
            int cy = m_boneRectSize.Height / 2;
            for (int i = 0; i < count; i++)
            {
                //深度の範囲外
                float z = pos[i].Z;
                // Projected depth outside 0–1 lies in front of the near plane or beyond the far
                // plane.
                if (z < 0 || 1 < z)
                {
                    continue;
                }
                if (GetBoneVisible(i) == false)
                {
                    continue;
                }

                //テクスチャの選択
                var t = BoneType[i];
                Texture tex = null;
                TextureSet.TextureType type = TextureSet.TextureType.Default;
                // Selection wins over transformation when a bone is in both tables.
                if (selectedTable.ContainsKey(i))
                {
                    type = TextureSet.TextureType.Select;
                }
                else if (transformedTable.ContainsKey(i))
                {
                    type = TextureSet.TextureType.Transform;
                }
                switch (t)
                {
                    case BoneTypeKind.Rotate:
                        tex = m_rotate.GetTexture(type);
                        break;
                    case BoneTypeKind.Move:
                        tex = m_move.GetTexture(type);
                        break;
                    case BoneTypeKind.IK:
                        tex = m_IK.GetTexture(type);
                        break;
                    case BoneTypeKind.IKChild:
                        tex = m_IKChild.GetTexture(type);
                        break;
                    case BoneTypeKind.Twist:
                        tex = m_twist.GetTexture(type);
                        break;
                    case BoneTypeKind.None:
                        // A None bone gets no texture, and therefore no marker, unless
                        // ShowUnVisibleBone is set.
                        if (ShowUnVisibleBone == true)
                        {
                            tex = m_unvisible.GetTexture(type);
                        }
                        break;
                }
                //表示
                if (tex != null)
                {
                    // The sprite is placed at screen X,Y with z 0 and tinted White, so the
                    // texture's own colors show unchanged.
                    m_sprite.Draw(tex
                        , m_boneRect
                        , new Vector3((float)(cx), (float)cy, 0f)
                        , new Vector3(pos[i].X, pos[i].Y, 0f)
                        , Color.White);
                }
            }
            m_sprite.End();
        }

        private void DrawBoneLine(Vector3[] pos
            , Dictionary<int, int> selectedTable
            , Dictionary<int, int> transformedTable)
        {
            // The wedge list has one entry per bone; each bone is then filtered as in
            // DrawBoneImag, plus the disabled-entry and None checks.
            BoneLine[] bl = CreateBoneLineList(pos);
            int count = Math.Min(bl.Length, Pmx.BoneList.Count);

            m_line.Begin();
            for (int i = 0; i < count; i++)
            {
                if (bl[i].Enable == false)
                {
                    continue;
                }

                //深度の範囲外
                float z = pos[i].Z;
                if (z < 0 || 1 < z)
                {
                    continue;
                }
                if (GetBoneVisible(i) == false)
                {
                    continue;
                }

                //ボーンの線を表示
                Color col = NormalColor;
                var t = BoneType[i];
                // None bones never get a line, even when ShowUnVisibleBone is set.
                if (t == BoneTypeKind.None)
                {
                    continue;
                }
                // IK-child bones use IKColor; the selection and transform colors below override
                // it.
                if (t == BoneTypeKind.IKChild)
                {
                    col = IKColor;
                }
                if (selectedTable.ContainsKey(i))
                {
                    col = SelectColor;
                }
                else if (transformedTable.ContainsKey(i))
                {
                    col = TransformColor;
                }

                m_line.Draw(bl[i].Pos, col);
            }
            m_line.End();
        }

        /// <summary>
        /// Converts the kind number from PmxConvert.GetNearPmdBoneKind into a marker shape, but
        /// only for bones with the Visible flag. Kinds 3, 6, 7, 9 and any unlisted value give None,
        /// which the fallback below replaces. As a result, a visible bone always ends as Rotate,
        /// Move, IK, IK-child or Twist, and only bones without the Visible flag stay None.
        /// </summary>
        private BoneTypeKind GetBoneDrawType(PmxBone bone)
        {
            BoneTypeKind result = BoneTypeKind.None;

            int kind = 0;
            if (bone.GetFlag(PmxBone.BoneFlags.Visible))
            {
                kind = (int)PmxConvert.GetNearPmdBoneKind(bone);
                switch (kind)
                {
                    case 0:
                        result = BoneTypeKind.Rotate;
                        break;
                    case 1:
                        result = BoneTypeKind.Move;
                        break;
                    case 2:
                        result = BoneTypeKind.IK;
                        break;
                    case 3:
                        result = BoneTypeKind.None;
                        break;
                    case 4:
                        result = BoneTypeKind.IKChild;
                        break;
                    case 5:
                        result = BoneTypeKind.Rotate;
                        break;
                    case 6:
                    case 7:
                        result = BoneTypeKind.None;
                        break;
                    case 8:
                        result = BoneTypeKind.Twist;
                        break;
                    case 9:
                        result = BoneTypeKind.None;
                        break;
                }
            }

            // Visible bones left as None fall back to Move if the Translation flag is set,
            // otherwise to Rotate.
            if (result == BoneTypeKind.None)
            {
                if (bone.GetFlag(PmxBone.BoneFlags.Visible))
                {
                    if (bone.GetFlag(PmxBone.BoneFlags.Translation))
                    {
                        result = BoneTypeKind.Move;
                    }
                    else
                    {
                        result = BoneTypeKind.Rotate;
                    }
                }
            }
            return result;
        }
    }
}
