using System.Windows;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Library;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;
using iw = Selnevel.elroVo.CommonUI.FaxSendDialog;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// DTローカルユーザXMLファイル識別ID
    /// </summary>
    enum DtLocalUserXmlFileId
    {
        /// <summary>アドレスバー情報 </summary>
        AddressBar = 11001,
        /// <summary>キャビネット情報 </summary>
        Cabinets = 11101,
        /// <summary>キャッシュ管理設定</summary>
        CacheManage = 11201,
        /// <summary>チェックアウトフォルダ設定 </summary>
        CheckoutFolderMgn = 11301,
        /// <summary>ホットフォルダ登録情報 </summary>
        HotFolderList = 11401,
        /// <summary>入力バー情報 </summary>
        InputBarList = 11402,
        /// <summary>作業中フォルダホットフォルダ一覧</summary>
        WorkingFolderHFList = 11403,
        /// <summary>メインウィンドウサイズ </summary>
        MainWindow = 11501,
        /// <summary>システム設定 </summary>
        SystemSetting = 11502,
        /// <summary>プレビュー非表示（拡張子） </summary>
        PreviewNonDisplayExtensionList = 11503,
        /// <summary>ツールバー登録情報 </summary>
        ToolBarList = 11504,
        /// <summary>送信確認ダイアログ設定</summary>
        FaxSendDialogSetting = 11601,
        /// <summary>出力バー情報 </summary>
        UserOutputBarList = 11602,
        /// <summary>ユーザ出力設定 </summary>
        UserOutputSetting = 11603,
        /// <summary>WorkIcon情報 </summary>
        WorkIconList = 11604,
        /// <summary>スキャン設定 </summary>
        ScanSetting = 11801,
        /// <summary>検索ペイン情報</summary>
        SearchPane = 11901,
        /// <summary>検索条件履歴 </summary>
        SearchHistory = 11902,
        /// <summary>検索条件 </summary>
        SearchCondition = 11903,
        /// <summary>プレビューペイン情報 </summary>
        PreviewPane = 12001,
        /// <summary>ファイル一覧表示列（キャビネット） </summary>
        FileListViewCabinetColumnInfo = 12101,
        /// <summary>ファイル一覧表示列（チェックアウトフォルダ） </summary>
        FileListViewCheckoutFolderColumnInfo = 12102,
        /// <summary>ファイル一覧表示列（ごみ箱） </summary>
        FileListViewRecycleBinColumnInfo = 12103,
        /// <summary>ファイル一覧表示列（サイト） </summary>
        FileListViewSiteColumnInfo = 12104,
        /// <summary>ファイル一覧表示列（作業中フォルダ） </summary>
        FileListViewWorkingFolderColumnInfo = 12105,
        /// <summary>その他のファイル </summary>
        OtherFile = 11000,
        /// <summary>値なしを表す定数 </summary>
        None = 0
    }

    /// <summary>
    /// DTニュートラルXMLファイル識別ID
    /// </summary>
    enum DtNeutralXmlFileId
    {
        /// <summary>Device設定情報 </summary>
        DeviceSetting = 999,
        /// <summary>その他のファイル </summary>
        OtherFile = 1000,
        /// <summary>値なしを表す定数 </summary>
        None = 0
    }

    /// <summary>
    /// DT出力バーBool型データ識別ID
    /// </summary>
    enum DtOutputBarBooleanData
    {
        /// <summary> 値なし </summary>
        None = 0,
        /// <summary> FAX送信時アドレス帳追加 </summary>
        FaxSendDialogAddressAdd = 1
    }

    /// <summary>
    /// DT出力バー文字列/Int型テーブルデータ識別ID
    /// </summary>
    enum DtOutputBarStringIntTableData
    {
        /// <summary> 値なし </summary>
        None = 0,
        /// <summary> 文字列/Int型テーブルであることを示す定数 </summary>
        AbkFileTransTable = 1
    }

    /// <summary>
    /// DPW側で拡入力パスワードダイアログを表示する場合のダイアログタイプ識別
    /// </summary>
    public enum DtOutputPasswordDialogType
    {
        /// <summary> 値なし</summary>
        None = 0,

        /// <summary> 文書を閉じるパスワード</summary>
        OpenDocumentPassword = 1
    }

    /// <summary>
    /// Kinds of fax address book a recipient list can come from. Only None has an explicit value.
    /// The other members take their numbers from their position, so adding a member in the middle
    /// or reordering them changes the integer of every member after that point. That matters
    /// wherever these values are stored, sent or compared as numbers rather than by name, because
    /// an old number would then map to a different member.
    /// </summary>
    public enum FaxAddressBookType
    {
        /// <summary>
        /// None is 0, so it is also default(FaxAddressBookType): a field that was never assigned,
        /// or a value cast from 0, reads as None. The members after it count up by one: FaxDriver
        /// is 1, FaxDevice is 2, FaxAbkFile is 3 and Resend is 4. A cast from any other integer
        /// still succeeds, but it yields a value that matches no member, and Enum.IsDefined returns
        /// false for it.
        /// </summary>
        None = 0
        , FaxDriver
        , FaxDevice
        , FaxAbkFile
        , Resend
    }


    #region ドライバアドレス帳取得WebAPI応答イベントデリゲート宣言
    /// <summary>
    /// コミュニケータバージョン取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetCommunicatorVersionCompletedEventHandler(object sender, GetCommunicatorVersionCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetFaxAddressListCompletedEventHandler(object sender, GetFaxAddressListCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetFaxAddressListWithAccessCodeCompletedEventHandler(object sender, GetFaxAddressListWithAccessCodeCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetFaxAddressListWithFCodeCompletedEventHandler(object sender, GetFaxAddressListWithFCodeCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetFaxAddressListWithIPCompletedEventHandler(object sender, GetFaxAddressListWithIPCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetFaxAddressListWithPhoneticSymbolsCompletedEventHandler(object sender, GetFaxAddressListWithPhoneticSymbolsCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetOneTouchAddresListCompletedEventHandler(object sender, GetOneTouchAddresListCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetOneTouchAddresListWithIPCompletedEventHandler(object sender, GetOneTouchAddresListWithIPCompletedEventArgs e);
    /// <summary>
    /// ドライバアドレス帳取得WebAPI応答イベントデリゲート
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetOneTouchAddresListWithPhoneticSymbolsCompletedEventHandler(object sender, GetOneTouchAddresListWithPhoneticSymbolsCompletedEventArgs e);


    #endregion
}
