namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 注釈のカスタマイズ設定ファイル (CustomSettings.xml) の項目。CDtCustomSettingData.Read は項目名をタグ名として値を読む。<br/>
    /// The items of the annotation's CustomSettings.xml.
    /// </summary>
    public enum DtCustomSettingData
    {
        /// <summary>テキストスタンプの角丸の比率</summary>
        TextStampRoundRatio,

        /// <summary>注釈一覧の絞込みを始めるまでの待ち時間 (ミリ秒)</summary>
        ANNOTATION_FILTER_VALIDITY_TIME,
    }
}
