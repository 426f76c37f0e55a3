/*
 * Models a spherical anchor region from two points, a center and a surface point whose distance
 * from it gives the radius. SetRegion and the UpdatePosition overloads write Position and end in
 * the parameterless UpdatePosition. That method derives R from the surface point or, with FixR
 * set, places the surface point at the center plus R along +Y. The guide axis comes from the
 * anchor's bone through UpdateGuideParameter, and SetGuideAxis turns it into two opposite guide
 * points on the sphere. UpdatePosition does not refresh those guide points.
 */
using System;
using System.Linq;
using PEPlugin.Pmx;
using PmxLib;

using Vec3 = SlimDX.Vector3;
using Quat = SlimDX.Quaternion;

namespace PmxEditor
{
    /// <summary>
    /// Position[0] is the center and Position[1] the surface point that sets the radius.
    /// </summary>
    internal class SphereAnchor : Anchor , IRAnchor, ICloneable
    {
        public const int PositionCount = 2;
        public override AnchorShape Shape { get { return AnchorShape.Sphere; } }

        public float R { get; private set; }
        public float R2 { get; private set; }

        public Vec3 GuidePos1 { get; private set; }
        public Vec3 GuidePos2 { get; private set; }
        /// <summary>
        /// Unit guide axis set by SetGuideAxis; zero means the guide points are disabled.
        /// </summary>
        Vec3 m_guideDir = Vec3.Zero;
        public bool EnableGuidePos { get; private set; }
        public enum GuidePos : int
        {
            GuidePos1 = 0,
            GuidePos2 = 1,
        }
        public GuidePos SelectGuidePos { get; set; }


        bool m_fixR = false;
        public bool FixR
        {
            get
            {
                return m_fixR;
            }
            // Every assignment reruns UpdatePosition, so turning FixR on immediately moves the
            // surface point.
            set
            {
                m_fixR = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// Example: center (1,2,3) with SetR(2) moves Position[1] to (1,4,3); the guide points keep
        /// their old radius until UpdateGuidePos runs.
        /// </summary>
        public void SetR(float r)
        {
            R = r;
            R2 = r * r;
            FixR = true;
        }

        public SphereAnchor(PmxS pmx)
            : base(pmx)
        {
            Position = new Vec3[PositionCount];
            GuidePos1 = Vec3.Zero;
            GuidePos2 = Vec3.Zero;
            EnableGuidePos = false;
            FixR = true;
        }

        public SphereAnchor(PmxS pmx, Vec3[] pos)
            : this(pmx)
        {
            if (!SetRegion(pos, true)) {
                throw new Exception("");
            }
        }

        /// <summary>
        /// Writing m_fixR directly avoids running UpdatePosition while the copy is being built.
        /// </summary>
        public SphereAnchor(SphereAnchor ac)
            : base(ac)
        {
            R = ac.R;
            R2 = ac.R2;

            GuidePos1 = ac.GuidePos1;
            GuidePos2 = ac.GuidePos2;
            EnableGuidePos = ac.EnableGuidePos;
            m_guideDir = ac.m_guideDir;
            SelectGuidePos = ac.SelectGuidePos;

            m_fixR = ac.m_fixR;
        }


        public override bool SetRegion(Vec3[] pos, bool bkup = true)
        {
            // Any length other than two is rejected.
            if (pos == null || pos.Length != PositionCount) { return false; }
            if (bkup) {
                Position = CP.CloneArray_ValueType(pos);
            }
            PositionSelected = new bool[Position.Length];
            PositionEnable = new bool[Position.Length];

            // R is measured with FixR off, and then the setter reruns UpdatePosition. Example:
            // center (0,0,0) and surface (3,4,0) give R=5; with FixR on, the surface point then
            // becomes (0,5,0).
            var tmp_fix = FixR;
            FixR = false;
            UpdatePosition();
            FixR = tmp_fix;

            return true;
        }

        /// <summary>
        /// Copies the overlapping prefix of pos into Position, then re-derives state in place.
        /// </summary>
        public void UpdatePosition(Vec3[] pos)
        {
            int len = Math.Min(Position.Length, pos.Length);
            for (int i = 0; i < len; i++) { Position[i] = pos[i]; }
            SetRegion(Position, false);
        }

        public void UpdatePosition(Vec3 pos, int ix)
        {
            if (!CP.InRange(Position, ix)) { return; }
            Position[ix] = pos;
            // With a fixed radius, moving the center keeps R; the surface point follows it.
            if (FixR && ix == 0) { UpdatePosition(); return; }
            // Reached when the surface point moves or FixR is off; R is re-derived, and with FixR
            // on the surface point is then re-placed above the center.
            SetRegion(Position, false);
        }



        public void SetGuideAxis(Vec3 dir)
        {
            // A zero direction is stored unnormalized and leaves the guide points disabled.
            m_guideDir = dir;
            if (m_guideDir != Vec3.Zero) {
                m_guideDir.Normalize();
            }
            UpdateGuidePos();
        }

        public void UpdateGuidePos()
        {
            if (m_guideDir == Vec3.Zero) {
                GuidePos1 = Vec3.Zero;
                GuidePos2 = Vec3.Zero;
                EnableGuidePos = false;
                return;
            }
            // The guide points are the poles where the axis meets the sphere. Example: center
            // (0,0,0), R=5, axis (0,0,1) give (0,0,5) and (0,0,-5).
            Vec3 tmp = m_guideDir * R;
            GuidePos1 = Position[0] + tmp;
            GuidePos2 = Position[0] - tmp;
            EnableGuidePos = true;
        }


        public override void UpdateGuideParameter()
        {
            // Nothing changes when the bone index yields no bone.
            var bone = CP.SafeGet(Pmx.BoneList, Bone);
            if (bone != null) {
                var dir = CE.GetBoneToAxisWithTwist(Pmx.BoneList, Bone);
                // CE.GetBoneFromParentAxis is used only when CE.GetBoneToAxisWithTwist returns a
                // zero vector.
                if (dir == Vec3.Zero) {
                    dir = CE.GetBoneFromParentAxis(Pmx.BoneList, Bone);
                }
                dir.Normalize();
                SetGuideAxis(dir);
            }
        }


        public override void UpdatePosition()
        {
            for (int i = 0; i < PositionEnable.Length; i++) { PositionEnable[i] = true; }

            if (FixR) {
                // A fixed radius places the surface point along +Y regardless of its previous
                // direction.
                Position[1] = Position[0];
                Position[1].Y += R;

                if (PositionEnable.Length > 1) {
                    PositionEnable[1] = false;
                    return;
                }
            }
            else {
                // R is the center-to-surface-point distance.
                R2 = Vec3.DistanceSquared(Position[0], Position[1]);
                R = (float)Math.Sqrt(R2);
            }

        }

        public override bool IsContain(Vec3 p)
        {
            // The boundary counts as inside.
            return Vec3.DistanceSquared(Position[0], p) <= R2;
        }



        ///// calculate weight guide value /////
        public override float CalcWeightGuideValue(Vec3 pos)
        {
            // -1 results when no branch applies, for example Axis guidance without guide points.
            float ret = -1;

            if (GuideType == AnchorGuideType.None)
            {
                ret = 1;
            }
            else if (GuideType == AnchorGuideType.Axis && EnableGuidePos)
            {
                Vec3 p = Vec3.Zero;
                if (SelectGuidePos == GuidePos.GuidePos1) { p = GuidePos1; }
                else if (SelectGuidePos == GuidePos.GuidePos2) { p = GuidePos2; }
                if (SelectGuidePos == GuidePos.GuidePos1 || SelectGuidePos == GuidePos.GuidePos2)
                {
                    // The point is projected onto the guide axis through the center, and the
                    // distance from that foot to the chosen pole is returned. Example: R=5, axis
                    // (0,0,1), pos (1,1,2) gives foot (0,0,2), so 3 for GuidePos1 or 7 for
                    // GuidePos2.
                    float dot = Vec3.Dot(pos - Position[0], m_guideDir);
                    Vec3 ps = m_guideDir * dot + Position[0];
                    ret = Vec3.Distance(ps, p);
                }
            }
            else if (GuideType == AnchorGuideType.Distance)
            {
                if (R == 0) { return 0; }
                // The falloff is linear from R at the center to 0 at the surface. Example: with
                // R=5, a distance of 2 gives 3, and a distance of 7 gives -2, which is clamped to
                // 0.
                ret = R - Vec3.Distance(GetGuideOriginPos(), pos);
                ret = ret < 0 ? 0 : ret;
                ret = ret > R ? R : ret;
            }
            return ret;
        }

        /// <summary>
        /// r == 0 の場合、 常に中心を返す
        /// </summary>
        public override Vec3 GetGuideOriginPos()
        {
            // The center is returned whatever the guide type.
            return Position[0];
        }

        /// <summary>
        /// ガイド座標をpに近い座標にする(操作用)
        /// </summary>
        public override void SetNearGuidePos(Vec3 p)
        {
            float p1 = Vec3.DistanceSquared(GuidePos1, p);
            float p2 = Vec3.DistanceSquared(GuidePos2, p);
            // Ties select GuidePos1.
            if (p1 <= p2) { SelectGuidePos = GuidePos.GuidePos1; }
            else { SelectGuidePos = GuidePos.GuidePos2; }
        }

        /// <summary>
        /// org と axis(正規化済み)を用いて、可動距離を維持したままの、 SDEF用のガイド座標が得られる
        /// </summary>
        public override bool GetSDEFGuidePos(Vec3 org, Vec3 axis, out Vec3 pos)
        {
            pos = Vec3.Zero;
            // axis is a by-value struct, so normalizing it leaves the caller's vector unchanged;
            // org and the stored guide axis are not read. Example: R=5, axis (0,2,0), GuidePos1
            // gives center plus (0,5,0).
            axis.Normalize();
            Vec3 delta = axis * R;
            if (SelectGuidePos == GuidePos.GuidePos1) {
                pos = Position[0] + delta;
            }
            else if (SelectGuidePos == GuidePos.GuidePos2) {
                pos = Position[0] - delta;
            }
            return true;
        }

        public SphereAnchor Clone() { return new SphereAnchor(this); }
        object ICloneable.Clone() { return new SphereAnchor(this); }
    }
}
