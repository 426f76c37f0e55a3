/*
 * Describes a PMD rigid body in the object-linked model form, where Bone holds the bone object
 * itself rather than an index into the bone list.
 */
namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD rigid body attached to a bone object.
    /// </summary>
    public interface IPEXBody : System.ICloneable
    {
        string Name { get; set; }
        IPEXBone Bone { get; set; }
        int Group { get; set; }
        /// <summary>
        /// PassGroup has only a getter, so collision flags are changed inside the returned array
        /// rather than by assigning a new one.
        /// </summary>
        bool[] PassGroup { get; }
        BodyBoxKind BoxKind { get; set; }
        IPEVector3 BoxSize { get; set; }
        IPEVector3 Position { get; set; }
        IPEVector3 Rotation { get; set; }
        float Mass { get; set; }
        float PositionDamping { get; set; }
        float RotationDamping { get; set; }
        float Restitution { get; set; }
        float Friction { get; set; }
        BodyMode Mode { get; set; }
    }
}
