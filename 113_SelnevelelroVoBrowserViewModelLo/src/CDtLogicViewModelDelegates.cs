using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 作業フォルダ決定の可否判定を行うデリゲート
    /// </summary>
    /// <param name="i_browserDialogOwnerWindowInfo">ブラウザーダイアログの親ウィンドウクラス</param>
    /// <returns>作業フォルダ決定の可否</returns>
    public delegate bool CanDialogOwnerWindowDelegate(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo);

    /// <summary>
    /// Webブラウザプレビューの表示をキャンセルするメソッドを持つデリゲート
    /// </summary>
    public delegate void CancelWebBrowserPreviewDelegate();

    /// <summary>
    /// プレビューの表示をキャンセルする委譲
    /// </summary>
    /// <param name="i_logicViewModel">y論理ビューモデル</param>
    /// <param name="i_viewItemInfo">表示アイテム情報</param>
    /// <returns>プレビューの表示をキャンセルするか？</returns>
    public delegate bool CancelPreviewDelegate(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo);

    /// <summary>
    /// 入力された情報検索用アドレスと表示していたアイテムのアドレスが同じだった場合の処理を行うメソッドを持つデリゲート
    /// </summary>
    /// <param name="i_address">アドレス</param>
    public delegate void CancelPreviewIsSameItemDelegate(string i_address);

    /// <summary>
    /// プレビュー非表示設定を行う委譲
    /// </summary>
    public delegate void CancelSetPreviewDelegate();

    /// <summary>
    /// The attribute exempts this delegate from CLS-compliance checking. The result comes back as
    /// an untyped list, so the dialog implementation and its callers must agree on the position and
    /// type of each element.
    /// </summary>
    [System.CLSCompliant(false)]
    /// <summary>
    /// チェックインダイアログ表示の委譲
    /// </summary>
    /// <param name="i_fileItem">チェックインダイアログ表示時の対象データ</param>
    /// <param name="i_isFiles">複数ファイルのチェックインか</param>
    /// <param name="i_owner">オーナーとなるWindow</param>
    /// <param name="i_checkinCommentType">コメント種類</param>
    /// <param name="i_isVisbleFileName">ファイル名表示チェック</param>
    /// <param name="i_restrictData">制限データ</param>
    /// <returns>OKなら入力したコメントが返却される</returns>
    public delegate IList<object> CheckInDialogDelegate(CDtItem i_fileItem, bool i_isFiles, Window i_owner, DtCheckinCommentType i_checkinCommentType, bool i_isVisbleFileName, CDtRestrictData i_restrictData);

    /// <summary>
    /// The attribute exempts this delegate from CLS-compliance checking. Unlike the check-in
    /// dialog, this one returns only the dialog result and no entered values.
    /// </summary>
    [System.CLSCompliant(false)]
    /// <summary>
    /// チェックイン確認ダイアログ表示の委譲
    /// </summary>
    /// <param name="i_fileItem">チェックインダイアログ表示時の対象データ</param>
    /// <param name="i_isFiles">複数ファイルのチェックインか</param>
    /// <param name="i_owner">オーナーとなるWindow</param>
    /// <param name="i_isPropertyUpdate">プロパティ更新可能か</param>
    /// <returns>ダイアログの状態（OK/Cancel）</returns>
    public delegate DtBrowserDialogResult CheckInConfirmDialogDelegate(CDtItem i_fileItem, bool i_isFiles, Window i_owner, bool i_isPropertyUpdate);

    /// <summary>
    /// The attribute exempts this delegate from CLS-compliance checking. On OK the checkbox state
    /// comes back in an untyped list, so both sides must agree on its layout.
    /// </summary>
    [System.CLSCompliant(false)]
    /// <summary>
    /// 上書き確認ダイアログ表示の委譲
    /// </summary>
    /// <param name="i_sourceItem">複製対象データ</param>
    /// <param name="i_isFiles">複数ファイルの複製か</param>
    /// <param name="i_owner">オーナーとなるWindow</param>
    /// <param name="i_isCheckedNoOverwriteCheckBox">上書きしない設定時の遷移の場合はTrue</param>
    /// <returns>OKの場合はチェック状態を返却する</returns>
    public delegate IList<object> CopyOverwriteConfirmDialogDelegate(CDtItem i_sourceItem, bool i_isFiles, Window i_owner, bool i_isCheckedNoOverwriteCheckBox);

    /// <summary>
    /// 複製ダイアログを閉じる委譲
    /// </summary>
    /// <param name="copyDialog">複製ダイアログ</param>
    public delegate void CloseCopyDialogHandleDelegate(Window copyDialog);

    /// <summary>
    /// 複製ダイアログを生成する委譲
    /// </summary>
    /// <param name="i_ownerWindowInfo">親ウィンドウ情報</param>
    /// <param name="i_fileName">チェックアウト対象のファイル名</param>
    /// <returns>生成した複製ダイアログのインスタンス</returns>
    public delegate Window CreateCopyDialogDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_fileName);

    /// <summary>
    /// 処理可否の状態
    /// </summary>
    public enum DtCanStartType
    {
        /// <summary>
        /// 監視使用時と上位ソフトの整合性が取れている場合
        /// </summary>
        MonitorOK = 0,

        /// <summary>
        /// 監視使用時に２つ以上ソフトが起動されている場合
        /// </summary>
        MultiNG = 1,

        /// <summary>
        /// 監視使用だけど上位ソフトが起動されていない
        /// </summary>
        ApplicationNG = 2,

        /// <summary>
        /// 監視不使用だけど上位ソフトが起動されている
        /// </summary>
        XmlNG = 3,

        /// <summary>
        /// 念のための監視フォルダー
        /// </summary>
        MonitorNG = 4,
    }

    /// <summary>
    /// ビューモデルのコマンドタイプ
    /// </summary>
    public enum DTActionCommandType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// アドレスツールバーの展開ボタン押下、または、アドレスツールバーのアドレス入力部分でEnter入力で実行されるハンドラ（IDT2W0003）
        /// </summary>
        AddressExpandCommand = 2001,

        /// <summary>
        /// 作業中ドキュメントの削除コマンド
        /// </summary>
        WorkingFolderItemDeleteCommand = 2002,

        /// <summary>
        /// 指定バージョンを最終版とするコマンド
        /// </summary>
        FileRestoreVersionCommand = 2003,
        /// <summary>
        /// ファイルのチェックアウト
        /// </summary>
        FileCheckOutCommand = 2004,
        /// <summary>
        /// ファイルのチェックアウト取消
        /// </summary>
        FileCheckOutCancelCommand = 2005,

        /// <summary>
        /// ファイル削除（Recycel）
        /// </summary>
        FileDeleteToRecycleCommand = 2006,

        /// <summary>
        /// プレビューエリアファイルのダウンロード
        /// </summary>
        PreviewDownloadFileCommand = 2007,

        /// <summary>
        /// 検索画面 情報検索用アドレスのセットと移動
        /// </summary>
        SearchConditionCheckLocationCommand = 2008,

        /// <summary>
        /// 自動チェックイン
        /// </summary>
        AutoCheckInCommand = 2009,

        /// <summary>
        /// プレビュー編集
        /// </summary>
        PreviewEditCommand = 2010,

        /// <summary>
        /// ドキュメントファイルのオープン
        /// </summary>
        FileOpenCommand = 3001,

        /// <summary>
        /// 作業中ドキュメントをオープン
        /// </summary>
        WorkingFolderItemOpenCommand = 3002,

        /// <summary>
        /// 指定バージョンをダウンロードするコマンド
        /// </summary>
        FileDownloadVersionCommand = 3003,

    }
}
