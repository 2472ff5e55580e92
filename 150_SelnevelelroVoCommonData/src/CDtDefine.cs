using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// 認証タイプ。
    /// </summary>
    public enum DtAuthentificationType
    {
        /// <summary>
        /// 資格情報
        /// </summary>
        Credential = 0,

        /// <summary>
        /// Windows統合認証
        /// </summary>
        WNet,

        /// <summary>
        /// 不明。
        /// </summary>
        UnKnown,
    }

    /// <summary>
    /// 上書きチェックインのコメント入力タイプ
    /// </summary>
    public enum DtCheckinCommentType
    {
        /// <summary>
        /// 入力不要
        /// </summary>
        None = 0,

        /// <summary>
        /// 必須入力
        /// </summary>
        Mondatory,

        /// <summary>
        /// 任意入力
        /// </summary>
        Optional,

        /// <summary>
        /// 入力不可
        /// </summary>
        Disabled,

        /// <summary>
        /// 既定のコメントを入力 (未入力ならライブラリの既定コメント)
        /// </summary>
        DefaultInput,
    }

    /// <summary>
    /// イベントハンドラ区分
    /// </summary>
    public enum DtEventHandlerType
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// サービス状態変更
        /// </summary>
        ServiceChange,

        /// <summary>
        /// プリンタ属性変化通知
        /// </summary>
        PrinterConfig,

        /// <summary>
        /// プリンタ属性作成通知
        /// </summary>
        PrinterCreate,

        /// <summary>
        /// プリンタ削除通知
        /// </summary>
        PrinterDelete,

        /// <summary>
        /// 出力装置状態変化
        /// </summary>
        DeviceStatus,

        /// <summary>
        /// ジョブ属性変化通知
        /// </summary>
        JobStatus,

        /// <summary>
        /// ジョブ完了通知
        /// </summary>
        JobCompleted,

        /// <summary>
        /// ジョブ一覧属性変化通知
        /// </summary>
        JobListStatus,

        /// <summary>
        /// ジョブ投入通知
        /// </summary>
        JobCreate,

        /// <summary>
        /// ジョブ削除通知
        /// </summary>
        JobDelete,

        /// <summary>
        /// FAX受信
        /// </summary>
        FaxReceive
    }

    /// <summary>
    /// 拡張プロパティ種別定義enum。
    /// </summary>
    public enum DtExtensionPropertyType
    {
        /// <summary>
        /// None。
        /// </summary>
        None = 0,

        /// <summary>
        /// C-Cab汎用数値区分。
        /// </summary>
        CCabDecimal = 1,

        /// <summary>
        /// C-Cab汎用選択区分。
        /// </summary>
        CCabChoice = 2,

        /// <summary>
        /// 複数選択区分。
        /// </summary>
        MultiChoice = 3,

    }

    /// <summary>
    /// FAX送信先番号種別
    /// </summary>
    public enum DtFaxNumberType
    {
        /// <summary>
        /// Giving None the value -1 leaves NUMBER at 0. So default(DtFaxNumberType), including an
        /// unset field, reads as NUMBER, not None.
        /// </summary>
        None = -1,

        /// <summary>
        /// 電話番号
        /// </summary>
        NUMBER = 0,

        /// <summary>
        /// URI
        /// </summary>
        URI = 1
    }

    /// <summary>
    /// FAX通信プロトコル種別
    /// </summary>
    public enum DtFaxProtocol
    {
        /// <summary>
        /// Giving None the value -1 leaves G3_G4 at 0. An unset DtFaxProtocol field therefore reads
        /// as G3_G4.
        /// </summary>
        None = -1,

        /// <summary>
        /// G3/G4プロトコル
        /// </summary>
        G3_G4 = 0,

        /// <summary>
        /// IPFAXプロトコル（社内）
        /// </summary>
        IPFAX_INTRANET = 1,

        /// <summary>
        /// IPFAXプロトコル（ＮＧＮ）
        /// </summary>
        IPFAX_NGN = 2,

        /// <summary>
        /// マイ番号方式でのIPFAX（ＮＧＮ）
        /// </summary>
        IPFAX_NGN_MYNUMBER = 3,

        /// <summary>
        /// IPFAXプロトコル（VoIP）
        /// </summary>
        IPFAX_VOIP = 4,

        /// <summary>
        /// サブアドレス
        /// </summary>
        SUB = 5,

        /// <summary>
        /// CIFS (フォルダ送信)
        /// </summary>
        CIFS = 6
    }

    /// <summary>
    /// FAX送信結果
    /// </summary>
    public enum DtFaxStatus
    {
        /// <summary>
        /// None is 0 and so is the default. The other values are fixed with gaps, so an integer
        /// such as 30 cast to this type is not a defined member.
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功
        /// </summary>
        OK = 10,

        /// <summary>
        /// 異常
        /// </summary>
        NG = 20,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel = 80,

        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 90,

        /// <summary>
        /// 処理中
        /// </summary>
        Processing = 100,

        /// <summary>
        /// 送信結果なし
        /// </summary>
        NoResult = 110,

        /// <summary>
        /// 一部送信済み
        /// </summary>
        Partial = 120,

        /// <summary>
        /// プレビュー完了
        /// </summary>
        PreviewComplete = 130,

        /// <summary>
        /// 待機
        /// </summary>
        Waiting = 140,

        /// <summary>
        /// 結果通知中
        /// </summary>
        Notifying = 150,

        /// <summary>
        /// 予約中 (宛先一覧の並べ替え順 1)
        /// </summary>
        Reserve = 160,

        /// <summary>
        /// 送信処理中 (宛先一覧の並べ替え順 2)
        /// </summary>
        TransmitProcess = 170,

        /// <summary>
        /// 送信待ち (宛先一覧の並べ替え順 3)
        /// </summary>
        WaitTransmit = 180,

        /// <summary>
        /// 送信済み (宛先一覧の並べ替え順 4)
        /// </summary>
        Transmitted = 190,

        /// <summary>
        /// 送信エラー (宛先一覧の並べ替え順 5)
        /// </summary>
        TransmitError = 200,

        /// <summary>
        /// 送信警告 (宛先一覧の並べ替え順 6)
        /// </summary>
        TransmitAlert = 210,
    }

    /// <summary>
    /// アイテムプロパティの種類を定義します。
    /// </summary>
    public enum DtItemProprtyType
    {
        /// <summary>
        /// 基本プロパティ。
        /// </summary>
        BASIC_ITEM_PROPERTY,

        /// <summary>
        /// 拡張プロパティ。
        /// </summary>
        EXTENSION_ITEM_PROPERTY,
    }

    /// <summary>
    /// 電帳票Webのアイテムの種別を定義します。
    /// </summary>
    public enum DtItemType
    {
        /// <summary>
        /// ファイル。
        /// </summary>
        FILE = 0,

        /// <summary>
        /// フォルダ。
        /// </summary>
        FOLDER,

        /// <summary>
        /// 不明。
        /// </summary>
        UNKNOWN,

        /// <summary>
        /// ライブラリ。
        /// </summary>
        LIBRARY,

        /// <summary>
        /// サイト。
        /// </summary>
        SITE,

        /// <summary>
        /// サイトコレクション。
        /// </summary>
        SITECOLLECTION,

        /// <summary>
        /// WEBアプリケーション。
        /// </summary>
        WEBAPPLICATION,

        /// <summary>
        /// Categorysearch。
        /// </summary>
        CATEGORYSEARCH,

        /// <summary>
        /// 文書。
        /// </summary>
        DOCUMENT,

        /// <summary>
        /// 章。
        /// </summary>
        CHAPTER,

        /// <summary>
        /// グループ(一覧の展開/折りたたみ行)。
        /// </summary>
        GROUP,

        /// <summary>
        /// メールフォルダ。
        /// </summary>
        MAIL,

        /// <summary>
        /// 親フォルダ。
        /// </summary>
        PARENTFOLDER,

        /// <summary>
        /// WBSフォルダ。
        /// </summary>
        FOLDERWBS,

        /// <summary>
        /// フォルダ階層の終わり。
        /// </summary>
        FOLDERHIERARCHYEND,

        /// <summary>
        /// アーカイブライブラリ。
        /// </summary>
        ARCHIVE,

        /// <summary>
        /// ワークボックスライブラリ。
        /// </summary>
        WORKBOX,

        /// <summary>
        /// システム。
        /// </summary>
        SYSTEM,
    }

    /// <summary>
    /// SkyのID情報を管理する区分。
    /// </summary>
    public enum DtLibraryMode
    {
        /// <summary>
        /// 固有情報利用（デフォルト値）。
        /// </summary>
        Default = 0,

        /// <summary>
        /// DBから取得した値利用。
        /// </summary>
        UsedDB,
    }

    /// <summary>
    /// ネットワーク共有を利用したゴミ箱機能。
    /// </summary>
    public enum DtNetworkRecycleMode
    {
        /// <summary>
        /// ゴミ箱機能不使用。
        /// </summary>
        None = 0,

        /// <summary>
        /// ローカルゴミ箱機能使用。
        /// </summary>
        UseLocal = 1,

        /// <summary>
        /// ネットワークゴミ箱機能使用。
        /// </summary>
        UseNetwork = 2,
    }

    /// <summary>
    /// デスクトップドロップされたファイルの種別
    /// </summary>
    public enum DtOuterFileType
    {
        /// <summary>
        /// デスクトップドロップされた対象ではない
        /// </summary>
        None = 0,

        /// <summary>
        /// ライブラリエクスプローラ内のアイテム
        /// </summary>
        Library,

        /// <summary>
        /// 閲覧ファイル
        /// </summary>
        New,

        /// <summary>
        /// エクスプローラ内のアイテム
        /// </summary>
        Windows
    }

    /// <summary>
    /// 用紙サイズ
    /// </summary>
    public enum DtPaperSize
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// レター(アメリカ)
        /// </summary>
        Letter = 1,

        /// <summary>
        /// Tabloid(アメリカ)
        /// </summary>
        Tabloid = 3,

        /// <summary>
        /// Ledger(アメリカ)
        /// </summary>
        Ledger = 4,

        /// <summary>
        /// リーガル(アメリカ)
        /// </summary>
        Legal = 5,

        /// <summary>
        /// A3
        /// </summary>
        A3 = 8,

        /// <summary>
        /// A4
        /// </summary>
        A4 = 9,

        /// <summary>
        /// A5
        /// </summary>
        A5 = 11,

        /// <summary>
        /// B4
        /// </summary>
        B4 = 12,

        /// <summary>
        /// B5
        /// </summary>
        B5 = 13,

        /// <summary>
        /// S1 1 X 17
        /// </summary>
        S11X17 = 17,

        /// <summary>
        /// 混在
        /// </summary>
        Mixture = 99,

        /// <summary>
        /// ステートメント (Windows の用紙番号)
        /// </summary>
        Statement = 6,

        /// <summary>
        /// エグゼクティブ (Windows の用紙番号)
        /// </summary>
        Executive = 7,

        /// <summary>
        /// フォリオ (Windows の用紙番号)
        /// </summary>
        Folio = 14,

        /// <summary>
        /// レター横 (Windows の用紙番号)
        /// </summary>
        LetterRotated = 75,

        /// <summary>
        /// A5横 (Windows の用紙番号)
        /// </summary>
        A5Rotated = 78

    }

    /// <summary>
    /// どのタイプのアイテムに紐付くPropertyなのか
    /// フラグの組み合わせで定義する
    /// </summary>
    [Flags]
    public enum DtPropertyOwner
    {
        /// <summary>
        /// ファイル所属
        /// </summary>
        FILE = 0x01,
        /// <summary>
        /// フォルダ所属
        /// </summary>
        FOLDER = 0x02,
        /// <summary>
        /// ライブラリ所属
        /// </summary>
        LIBRARY = 0x04,
        /// <summary>
        /// サイト所属
        /// </summary>
        SITE = 0x08,
        /// <summary>
        /// ユーザー所属 (メタデータファイルに記述された項目)
        /// </summary>
        User = 0x10
    }

    /// <summary>
    /// 削除中断機能戻り値
    /// </summary>
    public enum DtRecycleCancelResult
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 中断
        /// </summary>
        Cancel,
        /// <summary>
        /// 中止
        /// </summary>
        Suspend
    }

    /// <summary>
    /// 検検種類の値を定義します。
    /// </summary>
    public enum DtSearchItemTypeValue
    {
        /// <summary>
        /// なし。
        /// </summary>
        NONE = 0,

        /// <summary>
        /// フォルダを対象に検索を行います。
        /// </summary>
        FOLDER = 1,

        /// <summary>
        /// ファイルを対象に検索を行います。
        /// </summary>
        DOCUMENT = 2,

        /// <summary>
        /// フォルダ及びファイルを対象に検索を行います。
        /// </summary>
        ALL = 3,
    }

    /// <summary>
    /// 検索時の演算子を定義します。
    /// </summary>
    public enum DtSearchOperator
    {
        /// <summary>
        /// 含む 比較対象は文字列型。
        /// </summary>
        Contains = 0,

        /// <summary>
        /// で始まる 比較対象は文字列型。
        /// </summary>
        StartWith = 1,

        /// <summary>
        /// で終わる 比較対象は文字列型。
        /// </summary>
        EndWith = 2,

        /// <summary>
        /// と等しい
        /// </summary>
        Equals = 3,

        /// <summary>
        /// と等しくない
        /// </summary>
        NotEquals = 4,

        /// <summary>
        ///  以上
        /// </summary>
        GreaterThanOrEqual = 5,

        /// <summary>
        ///  以下
        /// </summary>
        LessThanOrEqual = 6,

        /// <summary>
        ///  より大きい
        /// </summary>
        GreaterThan = 7,

        /// <summary>
        ///  未満
        /// </summary>
        LessThan = 8,
    }

    /// <summary>
    /// 並び替え方向
    /// </summary>
    public enum DtSortDirection
    {
        /// <summary>
        /// ASC is 0 and therefore the default. GroupByDirection and OrderByDirection read ASC until
        /// AddGroupBy or AddOrderBy sets them.
        /// </summary>
        ASC = 0,    // 昇順
        /// <summary>
        /// DESC is 1 by implicit numbering. Inserting a member before it would change that stored
        /// value.
        /// </summary>
        DESC,       // 降順
    }

    /// <summary>
    /// 及び属性タイプ区分。
    /// </summary>
    public enum DtTextType
    {
        /// <summary>
        /// テキストなし。
        /// </summary>
        None = 0,

        /// <summary>
        /// テキスト。
        /// </summary>
        Text,

        /// <summary>
        /// 注釈。
        /// </summary>
        Note,

        /// <summary>
        /// 注記。
        /// </summary>
        Annotation,

        /// <summary>
        /// リスト。
        /// </summary>
        List,

        /// <summary>
        /// 一行の文字列。
        /// </summary>
        String,

        /// <summary>
        /// 真偽値。
        /// </summary>
        Boolean,

        /// <summary>
        /// 選択肢リストのあるテキスト。
        /// </summary>
        TextList,
    }
}
