namespace PEPlugin.Pmd
{
    /// <summary>
    /// The host's model in PMD form. GetCurrentState returns a copy; Update writes a copy back,
    /// either whole or for the listed indices of one part. LockUndo stops undo records until
    /// UnlockUndo.
    /// </summary>
    public interface IPEPmdConnector
    {
        string CurrentPath { get; set; }

        IPEPmd GetCurrentState();
        IPEXPmd GetCurrentStateEx();

        void Update(IPEPmd pe);
        void Update(IPEPmd pe, UpdateObject obj, int index);
        void Update(IPEPmd pe, UpdateObject obj, int[] indices);
        void UpdateEx(IPEXPmd pex);

        void LockUndo();
        void UnlockUndo();
    }
}
