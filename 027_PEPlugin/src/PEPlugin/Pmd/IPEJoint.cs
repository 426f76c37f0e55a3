using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD joint between two rigid bodies given by body list index.
    /// </summary>
    public interface IPEJoint : ICloneable
    {
        string Name { get; set; }
        int BodyA { get; set; }
        int BodyB { get; set; }
        IPEVector3 Position { get; set; }
        IPEVector3 Rotation { get; set; }
        IPEVector3 Limit_MoveLow { get; set; }
        IPEVector3 Limit_MoveHigh { get; set; }
        IPEVector3 Limit_AngleLow { get; set; }
        IPEVector3 Limit_AngleHigh { get; set; }
        IPEVector3 SpringConst_Move { get; set; }
        IPEVector3 SpringConst_Rotate { get; set; }
    }
}
