namespace PmxLib
{
    /// <summary>
    /// The kinds of model objects and of their parts. BoneMorph is another name for
    /// Morph_BoneMorph.
    /// </summary>
    public enum PmxObjectType
    {
        None = 0,
        Header,
        ModelInfo,
        Vertex,
        Material,
        Bone,
        Morph,
        Node,
        Body,
        Joint,
        SoftBody,
        Material_Face,
        Bone_IKLink,
        Morph_VertexMorph,
        Morph_UVMorph,
        Morph_BoneMorph,
        Morph_MaterialMorph,
        Morph_GroupMorph,
        Morph_ImpulseMorph,
        Node_NodeItem,
        SoftBody_Anchor,
        SoftBody_Pin,
        WEIGHT,
        All,

        BoneMorph = Morph_BoneMorph,
    }
}
