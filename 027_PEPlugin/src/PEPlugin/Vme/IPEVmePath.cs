/*
 * Builds a Linear or Spline path from points that are set, appended, or taken from an IPEPmd
 * model's bones or vertices, then samples it between RangeMin and RangeMax by parameter, step,
 * velocity function or frame range. The sampled Vector3 arrays fit the pos argument of
 * RegisterPositionEvent and of CreateFrontDirections, whose output fits the dir argument of
 * RegisterDirectionEvent, so one path can feed both a position and a direction operator.
 */
using System;
using SlimDX;
using PEPlugin.Pmd;

namespace PEPlugin.Vme
{
    public interface IPEVmePath
    {
        PEVmePathType PathType { get; set; }

        double RangeMin { get; }
        double RangeMax { get; }

        void Clear();
        void SetPoint(Vector3[] pos);
        void AddPoint(Vector3 pos);

        Vector3 GetPathPoint(double d);
        Vector3[] GetPathPoints(double v);
        Vector3[] GetPathPoints(double st, double ed, double v);
        Vector3[] GetPathPoints(Func<double, double> velProc);
        Vector3[] GetPathPoints(double st, double ed, Func<double, double> velProc);
        Vector3[] GetPathPoints(int frameSt, int frameEd, Func<int, double> proc);

        void SetPointFromBone(IPEPmd pmd, int maxCount = -1);
        void SetPointFromVertex(IPEPmd pmd, int maxCount = -1);

        double GetDistanceAtPoint(int pos);


        void RegisterPositionEvent(IPEVmePositionEventOperator op, int frame, Vector3[] pos, int id = 0);

        Vector3[] CreateFrontDirections(Vector3[] pos, int interval, bool sameLength = true);
        void RegisterDirectionEvent(IPEVmeDirectionEventOperator op, int frame, Vector3[] dir, int id = 0);
    }
}
