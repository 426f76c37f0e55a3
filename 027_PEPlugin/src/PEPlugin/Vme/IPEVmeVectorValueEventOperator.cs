/*
 * Schedules Vector3 changes at one frame or from frameSt to frameEd for the value and its V and A
 * counterparts, each from a fixed value or a state proc. V and A also accept a Matrix or a
 * StateMatrixProc, matching IPEVmeVectorValue, where V and A are Matrix-typed, while the value
 * itself takes only Vector3. The SetZero forms need only a frame and an id; the rest also take an
 * OpType defaulting to Set.
 */
using SlimDX;

namespace PEPlugin.Vme
{
    public interface IPEVmeVectorValueEventOperator
    {
        void SetZero(int frame, int id = 0);
        void SetZeroV(int frame, int id = 0);
        void SetZeroA(int frame, int id = 0);

        void Set(int frame, Vector3 val, OpType op = OpType.Set, int id = 0);
        void Set(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        /// <summary>
        /// This Vector3 form of SetV sits beside a Matrix form, so a caller may give V either as a
        /// vector or as a full matrix.
        /// </summary>
        void SetV(int frame, Vector3 v, OpType op = OpType.Set, int id = 0);
        void SetV(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frame, Matrix m, OpType op = OpType.Set, int id = 0);
        void SetV(int frame, StateMatrixProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frame, Vector3 a, OpType op = OpType.Set, int id = 0);
        void SetA(int frame, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frame, Matrix m, OpType op = OpType.Set, int id = 0);
        void SetA(int frame, StateMatrixProc proc, OpType op = OpType.Set, int id = 0);


        /// <summary>
        /// The range forms repeat the single-frame overload set with frameSt and frameEd in place
        /// of frame.
        /// </summary>
        void Set(int frameSt, int frameEd, Vector3 trans, OpType op = OpType.Set, int id = 0);
        void Set(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frameSt, int frameEd, Vector3 v, OpType op = OpType.Set, int id = 0);
        void SetV(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void SetV(int frameSt, int frameEd, Matrix m, OpType op = OpType.Set, int id = 0);
        void SetV(int frameSt, int frameEd, StateMatrixProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frameSt, int frameEd, Vector3 a, OpType op = OpType.Set, int id = 0);
        void SetA(int frameSt, int frameEd, StateVectorProc proc, OpType op = OpType.Set, int id = 0);

        void SetA(int frameSt, int frameEd, Matrix m, OpType op = OpType.Set, int id = 0);
        void SetA(int frameSt, int frameEd, StateMatrixProc proc, OpType op = OpType.Set, int id = 0);
    }
}
