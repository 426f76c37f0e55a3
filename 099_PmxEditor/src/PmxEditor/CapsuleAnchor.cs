/*
 * Models a capsule-shaped anchor region from three points: the two ends of a central axis and a
 * radius handle. It answers containment tests and weight-guide queries against that region.
 * SetRegion and the UpdatePosition overloads write Position, and each ends in the parameterless
 * UpdatePosition. That method either derives R from the handle or, when FixR is set, places the
 * handle on the axis extension at distance R, then calls UpdateGuidePos. UpdateGuidePos caches the
 * unit axis direction and two guide points, and the query methods read these cached values.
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
    /// Position[0] and Position[1] are the axis ends and Position[2] is the radius handle; the
    /// methods below index these slots directly.
    /// </summary>
    internal class CapsuleAnchor : Anchor, IRAnchor, ICloneable
    {
        public const int PositionCount = 3;
        public override AnchorShape Shape { get { return AnchorShape.Capsule; } }

        /// <summary>
        /// R and R2 (its square) are written together everywhere they change, and IsContain
        /// compares squared distances against R2.
        /// </summary>
        public float R { get; private set; }
        public float R2 { get; private set; }

        public Vec3 GuidePos1 { get; private set; }
        public Vec3 GuidePos2 { get; private set; }
        /// <summary>
        /// Unit axis direction cached by UpdateGuidePos; a zero value disables the body test in
        /// IsContain.
        /// </summary>
        Vec3 m_guideDir = Vec3.Zero;
        public bool EnableGuidePos { get; private set; }
        public enum GuidePos : int
        {
            GuidePos1 = 0,
            GuidePos2 = 1,
        }
        /// <summary>
        /// Chooses the guide point used by CalcWeightGuideValue and GetSDEFGuidePos;
        /// SetNearGuidePos sets it from a picked location.
        /// </summary>
        public GuidePos SelectGuidePos { get; set; }


        bool m_fixR = false;
        public bool FixR
        {
            get
            {
                return m_fixR;
            }
            // Any assignment, even of the current value, reruns UpdatePosition, so toggling FixR
            // immediately snaps the handle onto the axis or re-derives R from it.
            set
            {
                m_fixR = value;
                UpdatePosition();
            }
        }

        /// <summary>
        /// FixR is set last so that UpdatePosition moves the handle to the new radius. Example:
        /// with ends (0,0,0) and (0,10,0), SetR(3) puts Position[2] at (0,13,0).
        /// </summary>
        public void SetR(float r)
        {
            R = r;
            R2 = r * r;
            FixR = true;
        }



        public CapsuleAnchor(PmxS pmx)
            : base(pmx)
        {
            // Require 3 positions
            Position = new Vec3[PositionCount];
            GuidePos1 = Vec3.Zero;
            GuidePos2 = Vec3.Zero;
            EnableGuidePos = false;
            FixR = true;
        }

        /// <summary>
        /// A null or wrong-length array makes SetRegion fail, and the constructor then throws.
        /// </summary>
        public CapsuleAnchor(PmxS pmx, Vec3[] pos)
            : this(pmx)
        {
            if (!SetRegion(pos, true)) {
                throw new Exception("");
            }
        }

        /// <summary>
        /// Cached guide state is copied rather than recomputed, and m_fixR is written directly so
        /// the copy does not run UpdatePosition.
        /// </summary>
        public CapsuleAnchor(CapsuleAnchor ac)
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



        /// <summary>
        /// 先にPointAnchor(IsPointWeightじゃない方)のpositionを入れておくこと
        /// </summary>
        public override bool SetRegion(Vec3[] pos, bool bkup=true)
        {
            if (pos == null || pos.Length != PositionCount) { return false; }
            // With bkup false, pos is only length-checked and the existing Position array is used;
            // the UpdatePosition overloads re-enter this way.
            if (bkup) {
                Position = CP.CloneArray_ValueType(pos);
            }
            // Both flag arrays are replaced on every call, so any current point selection is
            // cleared.
            PositionSelected = new bool[Position.Length];
            PositionEnable = new bool[Position.Length];

            // Clearing FixR forces R to come from the handle, and restoring it through the setter
            // reruns UpdatePosition. Example: ends (0,0,0) and (0,10,0) with handle (3,10,0) give
            // R=3; with FixR on, the handle then moves to (0,13,0).
            var tmp_fix = FixR;
            FixR = false;
            UpdatePosition();
            FixR = tmp_fix;

            return true;
        }


        /// <summary>
        /// Only the leading points both arrays share are copied, so a shorter array leaves the rest
        /// unchanged.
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
            // With a fixed radius, moving an axis end keeps R; the handle follows it.
            if (FixR && ix != 2) { UpdatePosition(); return; }
            // Moving the handle, or any point with FixR off, re-derives R from the handle; with
            // FixR on, SetRegion then snaps the handle back onto the axis at that new radius.
            SetRegion(Position, false);
        }


        public void UpdateGuidePos()
        {
            // ガイドは中心軸
            m_guideDir = Position[1] - Position[0];
            m_guideDir.Normalize();

            // Coincident axis ends leave no direction, so the guide points are cleared and
            // disabled.
            if (m_guideDir == Vec3.Zero) {
                GuidePos1 = Vec3.Zero;
                GuidePos2 = Vec3.Zero;
                EnableGuidePos = false;
                return;
            }

            // The guide points are the outer tips, pushed R beyond each end. Example: ends (0,0,0)
            // and (0,10,0) with R=3 give (0,-3,0) and (0,13,0).
            Vec3 tmp = m_guideDir * R;
            GuidePos1 = Position[0] - tmp;
            GuidePos2 = Position[1] + tmp;
            EnableGuidePos = true;
        }


        public override void UpdatePosition()
        {
            for (int i = 0; i < PositionEnable.Length; i++) { PositionEnable[i] = true; }

            if (FixR) {
                // The handle's previous location is discarded; only R carries over.
                var dir = Position[1] - Position[0];
                dir.Normalize();
                Position[2] = Position[1] + R * dir;

                if (PositionEnable.Length > 2) {
                    PositionEnable[2] = false;
                }
            }
            else {
                // R is the distance from Position[1] to the handle, not its distance from the axis
                // line.
                R2 = Vec3.DistanceSquared(Position[1], Position[2]);
                R = (float)Math.Sqrt(R2);
            }

            UpdateGuidePos();
        }

        public override bool IsContain(Vec3 p)
        {
            bool ret = false;

            // A point is inside if it lies within R of either end or within R of the axis segment.
            // Example: ends (0,0,0) and (0,10,0), R=3, p=(2,5,0): both end distances squared are
            // 29, the projection 5 lies in [0,10], and the foot (0,5,0) is 4 away squared, so p is
            // inside.
            if (Vec3.DistanceSquared(Position[0], p) <= R2) {
                ret = true;
            }
            else if (Vec3.DistanceSquared(Position[1], p) <= R2) {
                ret = true;
            }
            else if (m_guideDir != Vec3.Zero)
            {
                float dot = Vec3.Dot(p - Position[0], m_guideDir);
                float d = Vec3.Dot(Position[1] - Position[0], m_guideDir);
                if (0 <= dot && dot <= d)
                {
                    // c->p
                    Vec3 ps = m_guideDir * dot + Position[0];
                    if (Vec3.DistanceSquared(ps, p) <= R2)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }



        ///// calculate weight guide value /////
        public override float CalcWeightGuideValue(Vec3 pos)
        {
            // -1 results when no branch applies, such as Axis guidance with the guide points
            // disabled.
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
                    // p is projected onto the axis line and its distance to the selected tip is
                    // returned. Example: tips (0,-3,0) and (0,13,0), p=(2,1,0) projects to
                    // (0,1,0), giving 4 for GuidePos1 or 12 for GuidePos2.
                    float dot = Vec3.Dot(pos - Position[0], m_guideDir);
                    Vec3 ps = m_guideDir * dot + Position[0];
                    ret = Vec3.Distance(ps, p);
                }

            }
            else if (GuideType == AnchorGuideType.Distance)
            {
                // A zero radius yields -1; otherwise the result is the distance to the nearer tip.
                if (R == 0) { return ret; }
                float a = Vec3.Distance(GuidePos1, pos);
                float b = Vec3.Distance(GuidePos2, pos);
                if (a < b) { ret = a; } else { ret = b; }
            }

            return ret;
        }

        /// <summary>
        /// r == 0 の場合、 center を返す
        /// </summary>
        public override Vec3 GetGuideOriginPos()
        {
            Vec3 center;
            if (GuideType == AnchorGuideType.Axis && EnableGuidePos) {
                // Both branches give the axis midpoint, because the tips extend symmetrically by
                // R.
                center = 0.5f * (GuidePos1 + GuidePos2);
            }
            else {
                center = 0.5f * (Position[0] + Position[1]);
            }
            return center;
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
            // org and axis are not read; the stored tip for the current selection is returned with
            // success.
            pos = Vec3.Zero;
            if (SelectGuidePos == GuidePos.GuidePos1) {
                pos = GuidePos1;
            }
            else if (SelectGuidePos == GuidePos.GuidePos2) {
                pos = GuidePos2;
            }
            return true;
        }

        public CapsuleAnchor Clone() { return new CapsuleAnchor(this); }
        object ICloneable.Clone() { return new CapsuleAnchor(this); }
    }
}
