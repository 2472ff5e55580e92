namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// ページ回転の角度（時計回り、90度単位）。
    /// </summary>
    public enum DtRotateAngle
    {
        /// <summary>90度</summary>
        Rotate90 = 1,

        /// <summary>180度</summary>
        Rotate180,

        /// <summary>270度</summary>
        Rotate270,

        /// <summary>回転なし</summary>
        None,
    }
}
