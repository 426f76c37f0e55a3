using PEPlugin.Pmd;

namespace PEPlugin.View
{
    /// <summary>
    /// The host's vertex edit window. The methods without argument run the window's action with
    /// the values in its fields; the ones with an argument use that value.
    /// </summary>
    public interface IPEVertexEditConnector : IPEBaseWindowConnector
    {
        VertexEditObject EditObject { get; set; }

        bool MirrorMode { get; set; }
        bool CenterOrigin { get; set; }
        IPEVector3 CenterValue { get; set; }
        bool ControlYDirection { get; set; }
        bool NormalControlXDirection { get; set; }

        float MoveOffset { get; set; }
        IPEVector3 MoveValue { get; set; }
        void Move();
        void Move(IPEVector3 val);

        float RotateOffset { get; set; }
        IPEVector3 RotateValue { get; set; }
        void Rotate();
        void Rotate(IPEVector3 rot);

        float ScaleOffset { get; set; }
        IPEVector3 ScaleValue { get; set; }
        void Scaling();
        void Scaling(IPEVector3 val);

        float NormalAxisMoveOffset { get; set; }
        float MoveNormalAxisValue { get; set; }
        void MoveNormalAxis();
        void MoveNormalAxis(float val);

        float RotateNormalOffset { get; set; }
        IPEVector3 RotateNormalValue { get; set; }
        void RotateNormal();
        void RotateNormal(IPEVector3 rot);

        /// <summary>
        /// Vertex index sets kept in the window's numbered memory slots.
        /// </summary>
        int[] GetVertexMemory(int num);
        void SetVertexMemory(int num, int[] indices);
    }
}
