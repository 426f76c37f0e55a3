/*
 * Describes a PMD joint in the object-linked model form, where BodyA and BodyB hold the two rigid
 * body objects rather than body list indices.
 */
namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD joint between two rigid body objects.
    /// </summary>
    public interface IPEXJoint : System.ICloneable
    {
        string Name { get; set; }
        IPEXBody BodyA { get; set; }
        IPEXBody BodyB { get; set; }
        IPEVector3 Position { get; set; }
        IPEVector3 Rotation { get; set; }
        /// <summary>
        /// Movement and angle limits each come as a low and a high vector, one pair for movement
        /// and one for angle.
        /// </summary>
        IPEVector3 Limit_MoveLow { get; set; }
        IPEVector3 Limit_MoveHigh { get; set; }
        IPEVector3 Limit_AngleLow { get; set; }
        IPEVector3 Limit_AngleHigh { get; set; }
        IPEVector3 SpringConst_Move { get; set; }
        IPEVector3 SpringConst_Rotate { get; set; }
    }
}
