namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.Generic;
    using System.Xml.XPath;

    /// <summary>
    /// 出力バーのプラグインが実装するインタフェイスです。
    /// </summary>
    public interface IDtOutputBarPlugIn
    {
        /// <summary>
        /// プラグインを初期化する
        /// </summary>
        /// <param name="i_logicVM">Logic VMインスタンス</param>
        /// <returns>アイコンのコマンドIDリスト</returns>
        IList<DtCommandId> Initialize(object i_logicVM);

        /// <summary>
        /// Icon情報を取得する
        /// </summary>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_basicXmlNode">共通XML</param>
        /// <returns>Icon情報</returns>
        object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode);

        /// <summary>
        /// Icon情報を追加する
        /// </summary>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <param name="i_basicXmlNode">共通XML</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>Icon情報</returns>
        object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId);

        /// <summary>
        /// Icon情報を編集する
        /// </summary>
        /// <param name="io_iconInfo">Icon情報</param>
        /// <param name="i_userXmlNode">ユーザXML</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>編集結果</returns>
        bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId);

        /// <summary>
        /// Icon情報を削除する
        /// </summary>
        /// <param name="io_iconInfo">Icon情報</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>削除結果</returns>
        bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId);

        /// <summary>
        /// 対象アイテムにコマンドを実行する
        /// </summary>
        /// <param name="i_iconInfo">Icon情報</param>
        /// <param name="i_targetItems">対象アイテム</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="io_userXmlNode">ユーザXML</param>
        /// <returns>実行結果</returns>
        DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode);

        /// <summary>
        /// 対象アイテムにコマンドを実行できるか判定する
        /// </summary>
        /// <param name="i_iconInfo">Icon情報</param>
        /// <param name="i_targetItems">対象アイテム</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>true：実行可能</returns>
        bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId);

        /// <summary>
        /// 中断開始処理
        /// </summary>
        void PreSuspend();

        /// <summary>
        /// 中断復帰処理
        /// </summary>
        void PreResume();

        /// <summary>
        /// プラグイン終了処理
        /// </summary>
        void Shutdown();
    }
}
