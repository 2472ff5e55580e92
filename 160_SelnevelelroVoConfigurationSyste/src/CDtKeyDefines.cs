/*
 * Defines the string keys under which default values of the system settings and the fax settings
 * are stored, and exposes two internal lists that group them. KeyList gathers the fourteen
 * system-setting keys and FAXKeyList the nine fax-setting keys listed there. KEY_SPLITCHARACTER
 * and KEY_FAXSENDKEY are declared private and appear in neither list. Both lists are built from
 * the constants on each read, so the constant values alone decide what callers get, and no state
 * is shared between reads.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
    /// <summary>
    /// 規定値情報キー定義クラス
    /// </summary>
    public static class CDtKeyDefines
    {
        // システム設定の規定値情報のデータキー定義

        /// <summary>
        /// 「拡張Officeを利用する」キー。
        /// </summary>
        public const string KEY_ISEXTENSION = "isExtension";

        /// <summary>
        /// 「印刷前にプレビューを表示する」キー。
        /// </summary>
        public const string KEY_ALWAYS_SHOW_PRINT_DIALOG = "AlwaysShowPrintDialog";

        /// <summary>
        /// 「FAX番号確認機能を使用する」キー。
        /// </summary>
        public const string KEY_FAX_NUMBER_CONFIRM_ENABLED = "FaxNumberConfirmEnabled";

        /// <summary>
        /// 「登録用紙情報をライブラリから流し込む」キー。
        /// </summary>
        public const string KEY_CUSTOM_PAPER_SETTING = "CustomPaperSetting";

        /// <summary>
        /// 「MFPを画像で印刷する」キー。
        /// </summary>
        public const string KEY_PRINTING_AS_IMAGE = "PrintingAsImage";

        /// <summary>
        /// 「MFPを画像で印刷する(解像度)」キー。
        /// </summary>
        public const string KEY_RESOLUTION_OF_PRINTING_AS_IMAGE = "ResolutionOfPrintingAsImage";

        /// <summary>
        /// 「登録用紙情報を流し込んで出力する」キー。
        /// </summary>
        public const string KEY_TRANSFER_CUSTOM_PAPER_SETTING = "TransferCustomPaperSetting";

        /// <summary>
        /// 「文書取込時の動作」キー。
        /// </summary>
        public const string KEY_WRITER_IMPORT_MODE = "WriterImportMode";

        /// <summary>
        /// 「ファイル取込時の用紙サイズ」キー。
        /// </summary>
        public const string KEY_IMPORT_PAPER_ID = "ImportPaperID";

        /// <summary>
        /// 「プレビュー表示時の文書拡大方法」キー。
        /// </summary>
        public const string KEY_PREVIEW_IMAGE_SCALING_MODE = "PreviewImageScalingMode";

        /// <summary>
        /// 「添付ファイルを白紙にしない」キー。
        /// </summary>
        public const string KEY_EXTRACTATTACHMENTS = "ExtractAttachments";

        /// <summary>
        /// 「添付文書の余白を付加する」キー。
        /// </summary>
        public const string KEY_ATTACHMENTNEWCHAPTER = "AttachmentNewChapter";

        /// <summary>
        /// 「iWand WebCenterの画面外観」キー。
        /// </summary>
        public const string KEY_BROWSER_WINDOW_COLOR = "BrowserWindowColor";

        /// <summary>
        /// 「届いたFAX編集時の画面外観」キー。
        /// </summary>
        public const string KEY_EDITOR_WINDOW_COLOR = "EditorWindowColor";

        // ファクス設定の規定値情報のデータキー定義でクラス外から使用するキー
        // （通常はクラス外からは直接、ファクス設定の規定値情報のデータキー定義を見ないので）。

        /// <summary>
        /// 「ファイル名区切りルール」キー。
        /// </summary>
        public const string KEY_DOCUMENTNAMEMATCHING = "DocumentNameMatching";

        /// <summary>
        /// 「ファイル名の区切り文字一覧 」キー。
        /// </summary>
        public const string KEY_SPLITCHARACTERLIST = "SplitCharacterList";
        
        // ファクス設定の規定値情報のデータキー定義でクラス内部のみで使用するキー
        // （共通ライブラリでは読み込みのみで、GUIから設定するため）。
        
        /// <summary>
        /// 「ファイル名の区切り文字一覧の値」キー。
        /// </summary>
        private const string KEY_SPLITCHARACTER = "SplitCharacter";

        /// <summary>
        /// 「ファイル名の区切り文字の値」キー。
        /// </summary>
        public const string KEY_SELECTEDSPLITCHARACTER = "SelectedSplitCharacter";

        /// <summary>
        /// 「ファイル名の何項目目か」キー。
        /// </summary>
        public const string KEY_SELECTEDDOCUMENTNAMEPOSITION = "SelectedDocumentNamePosition";

        /// <summary>
        /// 「The key to use when sending an FAX」キー。
        /// </summary>
        public const string KEY_FAXSENDKEYLIST = "FAXSendKeyList";

        /// <summary>
        /// 「The value of the key that is used when sending a FAX」キー。
        /// </summary>
        private const string KEY_FAXSENDKEY = "FAXSendKey";

        /// <summary>
        /// 「ファイル名情報」キー。
        /// </summary>
        public const string KEY_SELECTEDFAXSENDKEY = "SelectedFAXSendKey";

        /// <summary>
        /// 「ファイル名フォーマット」キー。
        /// </summary>
        public const string KEY_DOCUMENTNAMERULE = "DocumentNameRule";

        /// <summary>
        /// 「自分のアドレス帳に登録する」キー。
        /// </summary>
        public const string KEY_TARGETADDRESSBOOK = "TargetAddressBook";

        /// <summary>
        /// 「ファクス番号の市外局番」キー。
        /// </summary>
        public const string KEY_AREACODE = "AreaCode";

        /// <summary>
        /// システム設定の規定値キーリスト。
        /// </summary>
        internal static IList<string> KeyList
        {
            // Each read builds a new list, so a caller that adds, removes or reorders entries
            // changes only its own copy, and later reads still return the full fourteen keys.
            get
            {
                // The order here is not the declaration order: KEY_TRANSFER_CUSTOM_PAPER_SETTING
                // comes right after KEY_CUSTOM_PAPER_SETTING and before the image-printing keys,
                // and KEY_EXTRACTATTACHMENTS and KEY_ATTACHMENTNEWCHAPTER come before
                // KEY_WRITER_IMPORT_MODE, so code that walks the list by index sees this order.
                // Every public system-setting constant above appears exactly once.
                return new List<string>()
                                       {
                                           KEY_ISEXTENSION,
                                           KEY_ALWAYS_SHOW_PRINT_DIALOG,
                                           KEY_FAX_NUMBER_CONFIRM_ENABLED,
                                           KEY_CUSTOM_PAPER_SETTING,
                                           KEY_TRANSFER_CUSTOM_PAPER_SETTING,
                                           KEY_PRINTING_AS_IMAGE,
                                           KEY_RESOLUTION_OF_PRINTING_AS_IMAGE,
                                           KEY_EXTRACTATTACHMENTS,
                                           KEY_ATTACHMENTNEWCHAPTER,
                                           KEY_WRITER_IMPORT_MODE,
                                           KEY_IMPORT_PAPER_ID,
                                           KEY_PREVIEW_IMAGE_SCALING_MODE,
                                           KEY_BROWSER_WINDOW_COLOR,
                                           KEY_EDITOR_WINDOW_COLOR
                                       };
            }
        }

        /// <summary>
        /// ファクス設定の規定値キーリスト。
        /// </summary>
        internal static IList<string> FAXKeyList
        {
            // Like KeyList, each read returns a fresh list, here of nine fax-setting keys, so
            // changes a caller makes to it are not seen by other callers.
            get
            {
                // Covers the public fax-setting keys in declaration order, while the private
                // KEY_SPLITCHARACTER and KEY_FAXSENDKEY are left out, so anything iterating this
                // list never meets those two keys. The trailing comma after KEY_AREACODE is
                // allowed by C# collection initializers and adds no entry.
                return new List<string>()
                                       {
                                           KEY_DOCUMENTNAMEMATCHING,
                                           KEY_SPLITCHARACTERLIST,
                                           KEY_SELECTEDSPLITCHARACTER,
                                           KEY_SELECTEDDOCUMENTNAMEPOSITION,
                                           KEY_FAXSENDKEYLIST,
                                           KEY_SELECTEDFAXSENDKEY,
                                           KEY_DOCUMENTNAMERULE,
                                           KEY_TARGETADDRESSBOOK,
                                           KEY_AREACODE,
                                       };
            }
        }
    }
}
