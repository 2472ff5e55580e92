namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKのAPIで読み書きする設定(アイテム)のID。
    /// </summary>
    /// <remarks>
    /// SelnevelDeviceModeEx* のAPIに、対象のDEVMODEと一緒に渡す。
    /// </remarks>
    public enum IwItemID : uint
    {
        #region フィールド

        /// <summary>
        /// CCDSDKのAPIのバージョン(上位16ビットがメジャー、下位16ビットがマイナー)。
        /// </summary>
        IW_Item_API_VERSION = 1,

        /// <summary>
        /// デバイス(ドライバ)のバージョン。0x00010000未満はCCDドライバではない。
        /// </summary>
        iwDeviceVer = 2,

        /// <summary>
        /// プリンタ種別(IwPrinterTypeの範囲で判定するドライバID)。
        /// </summary>
        iwPrinterType = 3,

        /// <summary>
        /// FAXモード(1: FAXドライバ)。
        /// </summary>
        iwFaxMode = 4,

        /// <summary>
        /// 小冊子作成(ブックレットメーカ)の有無(1: あり)。
        /// </summary>
        iwBookletMakerState = 5,

        /// <summary>
        /// 製品タイプ。
        /// </summary>
        IW_ITEM_ID_PRODUCT_TYPE = 6,

        /// <summary>
        /// 製品の分類(1: FAX機)。
        /// </summary>
        IW_ITEM_ID_PRODUCTCLASSIFICATION = 7,

        /// <summary>
        /// インクジェットのプロファイルの利用可能な属性(256以上はCCDSDK非対応)。
        /// </summary>
        IW_ITEM_ID_INK_JET_PROFILE_AVAILABLE_ATTRIBUTE = 8,

        /// <summary>
        /// デバイスの種別。
        /// </summary>
        IW_ITEM_ID_DEVICE_TYPE = 9,

        /// <summary>
        /// アイテムなし(対象のアイテムがないことを表す)。
        /// </summary>
        IwItemIdNone = 0,

        /// <summary>
        /// 利用可能なアイテムの一覧。
        /// </summary>
        IWCA_AVAILABLE_ITEMID = 10,

        /// <summary>
        /// レイアウト。
        /// </summary>
        ItemLayout = 11,

        /// <summary>
        /// プリンタのプロパティ画面の表示(Execute)。
        /// </summary>
        ItemPrinterPropertyDisplayEx = 12,

        /// <summary>
        /// 部門管理の設定の確認(Execute)。
        /// </summary>
        VerifyAccountSetting = 13,

        /// <summary>
        /// 保存先の設定。
        /// </summary>
        StoreDestinationSetting = 14,

        /// <summary>
        /// 内部の部数。
        /// </summary>
        VPInternalCopyCount = 15,

        /// <summary>
        /// 排紙先。
        /// </summary>
        OutputDestination = 16,

        /// <summary>
        /// 排紙先ごとの利用可否の一覧。
        /// </summary>
        OutputDestinationEnable = 17,

        /// <summary>
        /// 排紙先の情報の取得を有効にする。
        /// </summary>
        OutputEnable = 18,

        /// <summary>
        /// 排紙先の情報の一覧。
        /// </summary>
        OutputBinInfo = 19,

        /// <summary>
        /// 総幅つきの排紙先の情報。
        /// </summary>
        OutputBinInfoWithTotalWidth = 20,

        /// <summary>
        /// 排紙手段。
        /// </summary>
        OutputMethod = 21,

        /// <summary>
        /// 排出位置(オフセット)。
        /// </summary>
        OutputOffset = 22,

        /// <summary>
        /// ステープル。
        /// </summary>
        Staple = 23,

        /// <summary>
        /// ステープル位置。
        /// </summary>
        _PF_STAPLE_POS = 24,

        /// <summary>
        /// パンチ。
        /// </summary>
        _PF_PUNCH = 25,

        /// <summary>
        /// パンチの穴数。
        /// </summary>
        _PF_PUNCH_NO = 26,

        /// <summary>
        /// パンチの表示文字列の一覧。
        /// </summary>
        _PF_PUNCH_STRING = 27,

        /// <summary>
        /// 折り。
        /// </summary>
        CiwcsetFolding = 28,

        /// <summary>
        /// 折りの表示文字列の一覧。
        /// </summary>
        CiwcsetFoldingString = 29,

        /// <summary>
        /// 折りパターン。
        /// </summary>
        ITEM_ID_FOLD_PATTERN = 30,

        /// <summary>
        /// とじ方向。
        /// </summary>
        CiwcsetBinding = 31,

        /// <summary>
        /// 製本の面付け。
        /// </summary>
        CiwcsetImpositionMode = 32,

        /// <summary>
        /// 用紙の向き。
        /// </summary>
        CiwcsetPrnOrient = 33,

        /// <summary>
        /// 出力用紙の情報の一覧。
        /// </summary>
        CiwcsetPrnTargetmedia = 34,

        /// <summary>
        /// エコステープル。
        /// </summary>
        CiwcsetEcoStapleMode = 35,

        /// <summary>
        /// エコステープル(グループ)。
        /// </summary>
        ITEM_ID_ECO_STAPLE_GROUP = 36,

        /// <summary>
        /// エコステープル(ソート)の有効化。
        /// </summary>
        EcoStapleSortEnable = 37,

        /// <summary>
        /// 集約のステープル(グループ)。
        /// </summary>
        ITEM_ID_STAPLE_GROUPING = 38,

        /// <summary>
        /// 製本印刷。
        /// </summary>
        ITEM_ID_BOOKLET_PRINT = 39,

        /// <summary>
        /// 中綴じ。
        /// </summary>
        ITEM_ID_SADDLE_STITCH = 40,

        /// <summary>
        /// 中綴じ折り。
        /// </summary>
        ITEM_ID_SADDLE_FOLD = 41,

        /// <summary>
        /// 製本印刷処理。
        /// </summary>
        ITEM_ID_BookletPrintingProcess = 42,

        /// <summary>
        /// 製本マージン(内側)。
        /// </summary>
        ITEM_ID_BookletMarginInner = 43,

        /// <summary>
        /// 製本前均等分割。
        /// </summary>
        ITEM_ID_DIVIDE = 44,

        /// <summary>
        /// 製本のセット数。
        /// </summary>
        ITEM_ID_SET = 45,

        /// <summary>
        /// 面付け。
        /// </summary>
        ITEM_ID_PAGE_SETTING_LAYOUT = 46,

        /// <summary>
        /// ユーザーレイアウト。
        /// </summary>
        ITEM_ID_LAYOUT = 47,

        /// <summary>
        /// 面付け順。
        /// </summary>
        ITEM_ID_LAYOUT_ORDER = 48,

        /// <summary>
        /// 製本の開き方向。
        /// </summary>
        ITEM_ID_BIND_DIRECT = 49,

        /// <summary>
        /// インデックス用紙の給紙元。
        /// </summary>
        ITEM_ID_TAB_PAPER_SOURCE = 50,

        /// <summary>
        /// インデックスタブの形状。
        /// </summary>
        ITEM_ID_TAB_PAPER_TYPE = 51,

        /// <summary>
        /// トラスト印刷。
        /// </summary>
        ITEM_ID_TRUST_PRINT = 52,

        /// <summary>
        /// 排紙面の回転。
        /// </summary>
        ITEM_ID_OUTPUT_PAGE_ROTATE = 53,

        /// <summary>
        /// 用紙面の裏返し。
        /// </summary>
        ITEM_ID_FACE_UP_DOWN = 54,

        /// <summary>
        /// 給紙元。
        /// </summary>
        ITEM_ID_PAPER_SOURCE = 55,

        /// <summary>
        /// 表紙の挿入。
        /// </summary>
        ITEM_ID_INSERTION_FRONT = 56,

        /// <summary>
        /// 裏表紙の挿入位置。
        /// </summary>
        ITEM_ID_INSERTION_POSITION_BACK_COVER = 57,

        /// <summary>
        /// マルチインサーター。
        /// </summary>
        ITEM_ID_MULTI_INSERTER = 58,

        /// <summary>
        /// 用紙情報のセンサー検知。
        /// </summary>
        ITEM_ID_PaperInfo_Sensor = 59,

        /// <summary>
        /// 用紙サイズ。
        /// </summary>
        ITEM_ID_PaperSize = 60,

        /// <summary>
        /// 用紙種類。
        /// </summary>
        ITEM_ID_Sheet_PaperType = 61,

        /// <summary>
        /// 用紙重量。
        /// </summary>
        ITEM_ID_PaperWeight = 62,

        /// <summary>
        /// カラーモード。
        /// </summary>
        _PF_COLOR = 63,

        /// <summary>
        /// 黒のバランスの色調整。
        /// </summary>
        _PF_COLORADJUST_BLACK_BALANCE = 64,

        /// <summary>
        /// 2色印刷の色の組み合わせ。
        /// </summary>
        _PF_COLORADJUST_COLORCOMBINATION = 65,

        /// <summary>
        /// 2色印刷。
        /// </summary>
        kOutputAttributes_DoubleOut = 66,

        /// <summary>
        /// 排紙位置。
        /// </summary>
        _PF_DELIVPOS = 67,

        /// <summary>
        /// フィニッシャーの種類。
        /// </summary>
        _PF_DEVICE_FINISHINGTYPE = 68,

        /// <summary>
        /// 混載用紙の排紙位置。
        /// </summary>
        _PF_EMS_MPAPER_DELIVPOS = 69,

        /// <summary>
        /// ページレイアウト。
        /// </summary>
        _PF_LAYOUT = 70,

        /// <summary>
        /// とじの利用可否。
        /// </summary>
        BindAvailable = 71,

        /// <summary>
        /// マルチバインダーの最大数。
        /// </summary>
        MaxMultiBinder = 72,

        /// <summary>
        /// 中綴じ折りの最大枚数。
        /// </summary>
        MaxSaddleFoldNumber = 73,

        /// <summary>
        /// 中綴じの最大枚数。
        /// </summary>
        MaxSaddleStechFoldNumber = 74,

        /// <summary>
        /// とじしろの最小値。
        /// </summary>
        MinSizeSewingMargin = 75,

        /// <summary>
        /// 用紙の最大サイズ。
        /// </summary>
        MaxExtent = 76,

        /// <summary>
        /// 用紙の最小サイズ。
        /// </summary>
        MinExtent = 77,

        /// <summary>
        /// 区切り紙の一覧。
        /// </summary>
        ADD_PAGESEPARATOR = 78,

        /// <summary>
        /// 文書の挿入。
        /// </summary>
        CDM_DOCINSERT = 79,

        /// <summary>
        /// 給紙方向。
        /// </summary>
        CDM_FEEDDIRECTION = 80,

        /// <summary>
        /// インデックスタブのIDの一覧。
        /// </summary>
        CDM_INDEXTABID = 81,

        /// <summary>
        /// インデックスタブの種類の一覧。
        /// </summary>
        CDM_INDEXTABTYPE_ALTERNATIVE = 82,

        /// <summary>
        /// 複数インサーターの情報。
        /// </summary>
        CDM_MULTIPLE_INSERTERINFO = 83,

        /// <summary>
        /// オフセットの最大部数。
        /// </summary>
        CDM_OFFSET_MAXCOPIES = 84,

        /// <summary>
        /// 給紙段の情報の一覧。
        /// </summary>
        CDM_PAPERBIN_INFO = 85,

        /// <summary>
        /// パンチのパラメータ(用紙選択)。
        /// </summary>
        CDM_PUNCH_PARAM = 86,

        /// <summary>
        /// インサーターの用紙情報。
        /// </summary>
        INSERTER_PAPERINFO = 87,

        /// <summary>
        /// 用紙情報。
        /// </summary>
        PAPERINFO = 88,

        /// <summary>
        /// インサーター1の使用。
        /// </summary>
        Sheet2InserterUse1 = 89,

        /// <summary>
        /// インサーター2の使用。
        /// </summary>
        Sheet2InserterUse2 = 90,

        /// <summary>
        /// インサーターの位置3。
        /// </summary>
        SheetInserterPos3 = 91,

        /// <summary>
        /// 白紙の課金設定。
        /// </summary>
        BlankPaperChargeSetting = 92,

        /// <summary>
        /// 混載用紙の代替。
        /// </summary>
        MixedPaper_ALTERNATIVE = 93,

        /// <summary>
        /// 混載用紙の給紙段パターン。
        /// </summary>
        MixedPaper_CASSETTE = 94,

        /// <summary>
        /// 混載用紙。
        /// </summary>
        kMixedPaper_MixedPaper = 95,

        /// <summary>
        /// 混載用紙の製本とじ位置。
        /// </summary>
        kMixedPaper_BookBindingLocation = 96,

        /// <summary>
        /// 混載用紙の製本とじ方向。
        /// </summary>
        kMixedPaper_BookBindingOrient = 97,

        /// <summary>
        /// 混載用紙の印刷範囲。
        /// </summary>
        IwItemIdMixedPaperPrintRange = 98,

        /// <summary>
        /// 混載用紙のスモール用紙の向き。
        /// </summary>
        IwItemIdMixedPaperSmallPaperOrientation = 99,

        /// <summary>
        /// モノクロ変換。
        /// </summary>
        IwItemIdMonoConversion = 100,

        /// <summary>
        /// Nアップ。
        /// </summary>
        IwItemIdNup = 101,

        /// <summary>
        /// Windows DEVMODEの永続パラメータ。
        /// </summary>
        IwItemIdWindowsDevModePermanentParameter = 102,

        /// <summary>
        /// D-Finish(DFNS)の針固定時の用紙向き。
        /// </summary>
        IwItemIdDFNSPaperOrientation = 103,

        /// <summary>
        /// PFNAの針固定時の用紙向き。
        /// </summary>
        IwItemIdPFNAPaperOrientation = 104,

        /// <summary>
        /// PFNEの針固定時の用紙向き。
        /// </summary>
        IwItemIdPFNEPaperOrientation = 105,

        /// <summary>
        /// 保存されたとじ辺。
        /// </summary>
        IwItemIdStoredBindingEdge = 106,

        /// <summary>
        /// マルチバインダー。
        /// </summary>
        IwItemId_MultiBinder = 107,

        /// <summary>
        /// 部門管理の設定の確認画面の表示。
        /// </summary>
        kDeviceInformation_DisplayingAccountSetting = 108,

        /// <summary>
        /// ステープルと中綴じのステープル。
        /// </summary>
        kFinishings_StapleAndSaddleStitch_Staple = 109,

        /// <summary>
        /// 混載用紙のステープル。
        /// </summary>
        kFinishings_StapleMixedPaper = 110,

        /// <summary>
        /// 色材。
        /// </summary>
        kIwColorant = 111,

        /// <summary>
        /// フィニッシャーの連結モード。
        /// </summary>
        kIwFinisherJoinMode = 112,

        /// <summary>
        /// 部門管理の設定。
        /// </summary>
        IW_KEY_ACCOUNTSETTING = 113,

        /// <summary>
        /// 裏表紙。
        /// </summary>
        IW_KEY_BACKCOVER = 114,

        /// <summary>
        /// カラーの種類。
        /// </summary>
        IW_KEY_COLOR_TYPE = 115,

        /// <summary>
        /// 複合ページサイズ。
        /// </summary>
        IW_KEY_COMPOSITE_PAGE_SIZES = 116,

        /// <summary>
        /// ジョブオフセットのトラスト印刷。
        /// </summary>
        IW_KEY_JOB_OFFSET_TRUST_PRINT = 117,

        /// <summary>
        /// 複数文書。
        /// </summary>
        IW_KEY_MULTIPLE_DOCS = 118,

        /// <summary>
        /// 複数サイズの調整。
        /// </summary>
        IW_KEY_MULTI_SIZE_ADJUST = 119,

        /// <summary>
        /// 複数サイズの調整の実行。
        /// </summary>
        IW_KEY_MULTI_SIZE_ADJUST_EXEC = 120,

        /// <summary>
        /// 部門管理の白黒印刷設定(オプション)。
        /// </summary>
        IW_KEY_OPT_ACCOUNT_BW_PRINT_SETTING = 121,

        /// <summary>
        /// 製本のとじしろ(オプション)。
        /// </summary>
        IW_KEY_OPT_BOOKLET_BINDER_GUTTER = 122,

        /// <summary>
        /// エコステープルの最大枚数(オプション)。
        /// </summary>
        IW_KEY_OPT_ECO_MAX_STAPLE_NUM = 123,

        /// <summary>
        /// フィニッシングの用紙制限情報(オプション)。
        /// </summary>
        IW_KEY_OPT_FINISHING_RESTRICT_MEDIA_INFO = 124,

        /// <summary>
        /// オプション情報。
        /// </summary>
        IW_KEY_OPT_INFO = 125,

        /// <summary>
        /// インサーター情報の一覧(オプション)。
        /// </summary>
        IW_KEY_OPT_INSERTER_INFO = 126,

        /// <summary>
        /// インサーターの用紙情報の一覧(オプション)。
        /// </summary>
        IW_KEY_OPT_INSERTER_PAPER_INFO = 127,

        /// <summary>
        /// インサーターの制限(オプション)。
        /// </summary>
        IW_KEY_OPT_INSERTER_RESTRICTIONS = 128,

        /// <summary>
        /// マルチバインダー(オプション)。
        /// </summary>
        IW_KEY_OPT_MULTI_BINDER = 129,

        /// <summary>
        /// シートインサーターのデバイス情報(オプション)。
        /// </summary>
        IW_KEY_OPT_SHEETINSER_DEVICEINFO = 130,

        /// <summary>
        /// サブセットステープル(オプション)。
        /// </summary>
        IW_KEY_OPT_SUBSETSTAPLE = 131,

        /// <summary>
        /// 印字位置の調整値。
        /// </summary>
        DtAdjPrintValuesAttrID = 132,

        /// <summary>
        /// アプリケーションの印刷情報フラグ。
        /// </summary>
        DtAppPrintInfoFlagID = 133,

        /// <summary>
        /// 裏表紙挿入のインサーター(小冊子)。
        /// </summary>
        DtBackCoverInsertInserterAttributeID = 134,

        /// <summary>
        /// 小冊子の折りモード。
        /// </summary>
        DtBookletFoldModeID = 135,

        /// <summary>
        /// 小冊子の挿入設定の配列。
        /// </summary>
        DtBookletInsertAttributeID = 136,

        /// <summary>
        /// 小冊子のインサーター。
        /// </summary>
        DtBookletInserterAttributeID = 137,

        /// <summary>
        /// 小冊子のその他のページの用紙選択。
        /// </summary>
        DtBookletPaperSelectElsePageID = 138,

        /// <summary>
        /// 小冊子の印刷方法。
        /// </summary>
        DtBookletPrintingMethodID = 139,

        /// <summary>
        /// CoPottの種類。
        /// </summary>
        DtCoPottTypeID = 140,

        /// <summary>
        /// カラー面。
        /// </summary>
        DtColorSurfaceAttrID = 141,

        /// <summary>
        /// 表紙の用紙選択。
        /// </summary>
        DtCoverPaperSelectID = 142,

        /// <summary>
        /// 表紙の印刷ページのマージン。
        /// </summary>
        DtCoverPrintPageMarginAttrID = 143,

        /// <summary>
        /// 文書とじの挿入位置の配列。
        /// </summary>
        DtDocBoundInsPosArrayID = 144,

        /// <summary>
        /// 文書の折りモード。
        /// </summary>
        DtDocumentFoldModeID = 145,

        /// <summary>
        /// 文書のパンチモード。
        /// </summary>
        DtDocumentPunchModeID = 146,

        /// <summary>
        /// 文書のステープルモード。
        /// </summary>
        DtDocumentStapleModeID = 147,

        /// <summary>
        /// 文書の断裁モード。
        /// </summary>
        DtDocumentTrimModeID = 148,

        /// <summary>
        /// 両面印刷。
        /// </summary>
        DtDuplexPrintID = 149,

        /// <summary>
        /// EPSSの種類。
        /// </summary>
        DtEpssTypeID = 150,

        /// <summary>
        /// FAXのプリンタ種別。
        /// </summary>
        DtFax_PrinterTypeID = 151,

        /// <summary>
        /// 部分強制課金情報。
        /// </summary>
        DtForcedJmaccountID = 152,

        /// <summary>
        /// 表紙挿入のインサーター(小冊子)。
        /// </summary>
        DtFrontCoverInsertInserterAttributeID = 153,

        /// <summary>
        /// とじ方向(とじしろ)。
        /// </summary>
        DtHoleMarginAttrID = 154,

        /// <summary>
        /// とじしろの単位。
        /// </summary>
        DtHoleMarginUnitAttrID = 155,

        /// <summary>
        /// インチ/ミリの単位。
        /// </summary>
        DtInchMillimeterAttrID = 156,

        /// <summary>
        /// 表紙挿入のインサーター。
        /// </summary>
        DtInsertInserterAttributeID = 157,

        /// <summary>
        /// 裏表紙挿入のインサーター。
        /// </summary>
        DtInsertInserterBackAttributeID = 158,

        /// <summary>
        /// 挿入紙の給紙段。
        /// </summary>
        DtInsertSheetCassetteAttrID = 159,

        /// <summary>
        /// ジョブの部数。
        /// </summary>
        DtJobCopiesID = 160,

        /// <summary>
        /// ジョブのみの部数。
        /// </summary>
        DtJobOnlyID = 161,

        /// <summary>
        /// ローカルスプールのアプリケーション種別。
        /// </summary>
        DtLocalSpoolAppTypeID = 162,

        /// <summary>
        /// マトリクスレイアウト。
        /// </summary>
        DtMatrixLayoutID = 163,

        /// <summary>
        /// 製本マージン(ミリ)。
        /// </summary>
        DtMillimeterAttrID = 164,

        /// <summary>
        /// 出力先の配布種別。
        /// </summary>
        DtOutDistribTypeID = 165,

        /// <summary>
        /// 用紙選択。
        /// </summary>
        DtPaperSelectionID = 166,

        /// <summary>
        /// 用紙サイズのトレイ自動選択。
        /// </summary>
        DtPaperSizeTrayAutoID = 167,

        /// <summary>
        /// 印刷モード。
        /// </summary>
        DtPrintModeID = 168,

        /// <summary>
        /// シート挿入位置の配列。
        /// </summary>
        DtSheetInsertPosArrayID = 169,

        /// <summary>
        /// シートのステープル選択。
        /// </summary>
        DtSheetStapleSelectID = 170,

        /// <summary>
        /// トナーセーブ。
        /// </summary>
        DtTonerSaveID = 171,

        /// <summary>
        /// FAXのカバーページのテンプレート(CIwCCDSt_CDMFaxCPTemplateの選択肢)。
        /// </summary>
        IW_ITEM_ID_FAX_COVERPAGE_TEMPLATE = 172,

        /// <summary>
        /// FAXの同報送信の仕様(CIwCCDSt_CDMFaxBroadcastSpec)。
        /// </summary>
        IW_ITEM_ID_FAX_BROADCAST_SPEC = 173,

        /// <summary>
        /// FAXの回線(CIwCCDSt_FAXLINEINFOの選択肢)。
        /// </summary>
        IW_ITEM_ID_FAX_LINE_INFO = 174,

        /// <summary>
        /// FAXのFコード送信の可否(1: 可)。
        /// </summary>
        IW_ITEM_ID_FAX_FCODE = 175,

        /// <summary>
        /// FAXのISDNサブアドレスの可否(1: 可)。
        /// </summary>
        IW_ITEM_ID_FAX_ISDN_SUBADDRESS = 176,

        /// <summary>
        /// FAXで使える通信モード(モード1～4をビット1, 2, 4, 8で表す)。
        /// </summary>
        IW_ITEM_ID_FAX_COMMUNICATION_MODE = 177,

        /// <summary>
        /// FAXドライバの送信結果通知(CIwFaxConfirmationTypeの値)。
        /// </summary>
        IW_ITEM_ID_FAX_CONFIRMATION_MODE = 178,

        /// <summary>
        /// 印刷時にFAXドライバが読むFAXデータファイルのSEED値。
        /// </summary>
        IW_ITEM_ID_FAX_DATA_SEED = 179,

        /// <summary>
        /// FAXドライバのアドレス帳ファイル(.abk)のパス。
        /// </summary>
        IW_ITEM_ID_FAX_ADDRESS_BOOK_PATH = 180

        #endregion
    }
}
