namespace PXCPlugin.Event
{
    /// <summary>
    /// This key is usable for sending events only when both ID and MaterialKey are nonzero, as
    /// Enable shows.
    /// </summary>
    class UIModelMaterialKey
    {
        /// <summary>
        /// マウスダウン時のモデル ID
        /// </summary>
        public uint ID;

        /// <summary>
        /// マウスダウン時のレイの当たり判定プロキシ
        /// </summary>
        public uint MaterialKey;

        public UIModelMaterialKey() : this(0, 0)
        {
        }

        public UIModelMaterialKey(uint id, uint m)
        {
            this.ID = id;
            this.MaterialKey = m;
        }

        /// <summary>
        /// イベント送信の有効性, モデル番号IDが0もしくはレイのあたり判定プロキシが無い場合は false を返します
        /// </summary>
        public bool Enable
        {
            get { return this.MaterialKey > 0 && this.ID != 0; }
        }
    }
}
