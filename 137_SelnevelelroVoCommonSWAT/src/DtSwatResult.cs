namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// アプリケーション処理結果（シリアライズ可能な値であること）
    /// </summary>
    public enum DtSwatResult
    {
        /// <summary>
        /// 正常終了
        /// </summary>
        Success,

        /// <summary>
        /// 処理が中断しました
        /// </summary>
        JobAborted,

        /// <summary>
        /// 未定義のエラーが 起こりました
        /// </summary>
        Unknown = -5000,

        /// <summary>
        /// 入力（チケット以外） に関するパラメータが不正です
        /// </summary>
        InputParameter = -5001,

        /// <summary>
        /// 入力（チケット以外） に関する内容が不適切です
        /// </summary>
        InputContents = -5002,

        /// <summary>
        /// チケットに関するパラメータが不正です
        /// </summary>
        TicketParameter = -5003,

        /// <summary>
        /// チケットに関する内容が不適切です
        /// </summary>
        TicketContents = -5004,

        /// <summary>
        /// システムリソース（書式フォーム、指標フォームなど） に関するパラメータが不正です
        /// </summary>
        ResourceParameter = -5005,

        /// <summary>
        /// システムリソース（書式フォーム、指標フォームなど） に関する内容が不適切です
        /// </summary>
        ResourceContents = -5006,

        /// <summary>
        /// 出力に関するパラメータが不正です
        /// </summary>
        OutputParameter = -5007,

        /// <summary>
        /// メモリに関するエラー が起こりました
        /// </summary>
        Memory = -5008,

        /// <summary>
        /// ページ解析
        /// </summary>
        Analyze = -5009,

        /// <summary>
        /// 影像処理に関するエラー が起こりました
        /// </summary>
        Imageprocess = -5010,

        /// <summary>
        /// SWATが正しくインストール されていません
        /// </summary>
        Installation = -5011,

        /// <summary>
        /// インターナル エラー
        /// </summary>
        Internal = -5012,

        /// <summary>
        /// 入出力ファイルに関するファイルアクセスで、問題がおこりました
        /// </summary>
        InputFileaccess = -5013,

        /// <summary>
        /// These continue the file-access codes, from InputFileaccess at -5013 through -5017.
        /// Native calls return int values that are compared with these numbers, so the numbers must
        /// not change.
        /// </summary>
        OutputFileaccess = -5014,

        TempFileaccess = -5015,

        TicketFileaccess = -5016,

        ResourceFileaccess = -5017,

        /// <summary>
        /// Values from 1000 up lie outside the negative native range. The next two members take
        /// 1001 and 1002 implicitly, so inserting a member here shifts them.
        /// </summary>
        NotDefined = 1000,

        /// <summary>
        /// 未対応バージョン
        /// </summary>
        NonSupportVersion,

        /// <summary>
        /// 非対応のレポートファイル形式
        /// </summary>
        InvalidResultXml
    }
}
