namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Collections.Generic;
    using System.Xml.XPath;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// 外部連携の出力バーのプラグインが実装するインタフェイスです。
    /// </summary>
    [CLSCompliant(false)]
    public interface IDtOuterOutputBarPlugIn : IDtOutputBarPlugIn
    {
        /// <summary>
        /// Icon情報を取得する
        /// </summary>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_basicXmlNode">共通XML</param>
        /// <param name="i_isOuter">外部連携か否か</param>
        /// <returns>Icon情報</returns>
        object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, bool i_isOuter);

        /// <summary>
        /// 競合チェック
        /// </summary>
        /// <param name="i_iconInfo">アイコンインフォ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <returns>判定結果</returns>
        CDtResultData CheckCompeting(object i_iconInfo, IList<CDtOuterOutputIconData> i_outerIconDataList);

        /// <summary>
        /// 競合チェック
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <returns>判定結果</returns>
        CDtResultData CheckCompeting(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList);

        /// <summary>
        /// 実行前に行う準備処理
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_outerIconDataList">外部アイコンリスト</param>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <returns>処理結果</returns>
        CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList, CDtOuterFileData i_outerFileData);

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="i_outerIconData">外部アイコンデータ</param>
        /// <param name="i_runWorkerArgumentCollection">引数</param>
        /// <returns>処理結果</returns>
        CDtResultData Execute(CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection);
    }
}
