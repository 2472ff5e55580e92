namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィードウィンドウ表示用データ（XML）のカラム１件の情報クラス
    /// </summary>
    /// <remarks>
    /// One child of the ColumnStatus node of FeederWindow.xml: the element name is the column ID
    /// and its Width attribute the column width.
    /// </remarks>
    public class CDtColumnXmlInfo
    {
        #region Property

        /// <summary>
        /// カラム名（カラムID）プロパティ
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// カラムの幅プロパティ
        /// </summary>
        public double Width { get; set; }

        #endregion Property
    }
}
