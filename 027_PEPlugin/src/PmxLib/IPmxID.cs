namespace PmxLib
{
    /// <summary>
    /// An element with an ID that stays with it while the lists are reordered. Copies made with
    /// Clone keep the ID; PmxIDObject.NormalizeCID gives a fresh one to later duplicates.
    /// </summary>
    public interface IPmxID
    {
        uint CID { get; }
    }
}
