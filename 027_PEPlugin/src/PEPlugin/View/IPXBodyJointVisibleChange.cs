namespace PEPlugin.View
{
    /// <summary>
    /// Visibility flags of a view, one per rigid body and one per joint.
    /// </summary>
    public interface IPXBodyJointVisibleChange
    {
        bool[] GetBodyVisibles();
        void SetBodyVisibles(bool[] v);

        bool[] GetJointVisibles();
        void SetJointVisibles(bool[] v);
    }
}
