namespace PEPlugin.Pmd
{
    /// <summary>
    /// Which part of the model an update or list refresh concerns. All is 1; the value 0 names no
    /// part. Bone, Morph and Body are other names plugins use for Bones, Morphs and RigidBodies.
    /// </summary>
    public enum UpdateObject
    {
        All = 1,
        Header,
        Vertices,
        Faces,
        Materials,
        Bones,
        IKs,
        Morphs,
        BoneGroups,
        BoneGroupBoneList,
        RigidBodies,
        Joints,
        SurfaceOfMaterial,
        FrameExpressions,
        FrameBones,

        Bone = Bones,
        Morph = Morphs,
        Body = RigidBodies,
    }
}
