namespace PmxEditor
{
    // リストの編集種別 (the *IndexAdjust classes rewrite the indices that point into the list)

    public enum BoneEditType
    {
        Add,
        Remove,
        MoveUp,
        MoveDown,
    }

    public enum MorphEditType
    {
        Add,
        Remove,
        MoveUp,
        MoveDown,
    }

    public enum MaterialEditType
    {
        Add,
        Remove,
        MoveUp,
        MoveDown,
        // a material split into two: the new one is inserted, as Add does
        InsertMaterial = Add,
    }

    public enum BodyEditType
    {
        Add,
        Remove,
        MoveUp,
        MoveDown,
    }
}
