namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD bone kind, numbered as in the PMD file. The later names are other spellings that
    /// plugins and the editor use for the same kinds.
    /// </summary>
    public enum BoneKind
    {
        Rotate = 0,
        RotateMove = 1,
        IK = 2,
        Unknown = 3,
        IKChild = 4,
        RotateChild = 5,
        IKTarget = 6,
        Invisible = 7,
        Twist = 8,
        RotateRatio = 9,

        Rotation = Rotate,
        RotationMove = RotateMove,
        RotationInfluence = RotateChild,
        IKConnection = IKTarget,
        Hidden = Invisible,
        TwistCancel = Twist,
        RotActionLinked = RotateRatio,
        IK影響下 = IKChild,
        IK接続先 = IKTarget,
        回転付与 = RotateRatio,
    }
}
