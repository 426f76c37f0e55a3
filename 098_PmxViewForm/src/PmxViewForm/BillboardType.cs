namespace PmxViewForm
{
    /// <summary>
    /// IPXUIModel.SetBillboard に渡すビルボード種別
    /// </summary>
    static class BillboardType
    {
        /// <summary>
        /// エディタ上の全方向ビルボード (PmxModelEf.BillboardType.Enable)
        /// </summary>
        public const int IfEditor = (int)PmxEditor.PmxModelEf.BillboardType.Enable;
    }
}
