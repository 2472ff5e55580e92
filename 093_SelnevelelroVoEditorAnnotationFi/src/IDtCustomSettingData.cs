namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 注釈のカスタマイズ設定ファイル (CustomSettings.xml) の読み込み。<br/>
    /// Reads the annotation's CustomSettings.xml (implemented by CDtCustomSettingData).
    /// </summary>
    public interface IDtCustomSettingData
    {
        /// <summary>項目の値を読む (無ければ null)。</summary>
        /// <param name="i_tagInquiry">項目</param>
        /// <returns>値</returns>
        string Read(DtCustomSettingData i_tagInquiry);

        /// <summary>項目の値を型に変換して読む。</summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="i_tagInquiry">項目</param>
        /// <param name="i_defaultValue">読めないときの値</param>
        /// <returns>値</returns>
        T GetValue<T>(DtCustomSettingData i_tagInquiry, T i_defaultValue);
    }
}
