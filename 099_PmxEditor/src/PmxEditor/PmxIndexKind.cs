/*
 * Kinds of model element an index can refer to; Rigid aliases RigidBody.
 */
namespace PmxEditor
{
    /// <summary>
    /// PmxIndexCopy でコピーされたインデックスの種類
    /// </summary>
    public enum PmxIndexKind
    {
        Vertex,
        Material,
        Bone,
        Morph,
        RigidBody,
        Rigid = RigidBody,
    }
}
