namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System.Collections.Specialized;
    using System.Text;

    /// <summary>
    /// 拡張属性情報クラス
    /// </summary>
    public class CDtExtendedInfo
    {
        /// <summary>
        /// 拡張状態
        /// </summary>
        /// <value>拡張状態 (<see cref="DtExtendedInfoState"/>)</value>
        public DtExtendedInfoState State { get; set; }

        /// <summary>
        /// アノテーション有無
        /// </summary>
        /// <value>アノテーションが有る場合、True</value>
        public bool? HasAnnotation { get; set; }

        /// <summary>
        /// アノテーションデータ 
        /// </summary>
        /// <value>アノテーションデータ</value>
        /// <remarks>文字列配列。個数は、スタンプページのアノテーションを含むページ数</remarks>
        private string[] Texts { get; set; }

        /// <summary>
        /// ページ数
        /// </summary>
        /// <value>ページ数</value>
        public long? TotalPages { get; set; }

        /// <summary>
        /// L サムネイルデータ
        /// </summary>
        /// <value>サムネイルデータ</value>
        private byte[] ThumbnailL { get; set; }

        /// <summary>
        /// M サムネイルデータ
        /// </summary>
        /// <value>サムネイルデータ</value>
        private byte[] ThumbnailM { get; set; }

        /// <summary>
        /// S サムネイルデータ
        /// </summary>
        /// <value>サムネイルデータ</value>
        private byte[] ThumbnailS { get; set; }

        /// <summary>
        /// サムネイル作成日時
        /// </summary>
        /// <value>サムネイル作成日時</value>
        public long ThumbnaiCreateTime { get; set; }

        /// <summary>
        /// 主記憶データベース上の本文テキストの取得取得
        /// </summary>
        /// <returns>本文テキスト。アノテーションが無い場合は NULL。</returns>
        /// <remarks>本文テキストのプロパティが無いIWZファイルの場合は NULL の可能性あり。</remarks>
        public string[] GetTexts()
        {
            // Returns the stored array itself, so a caller that changes an element changes this
            // object too. Null means no annotation text was read.
            return this.Texts;
        }

        /// <summary>
        /// 主記憶データベース上の本文テキストの設定
        /// </summary>
        /// <param name="i_value">設定する値</param>
        public void SetTexts(string[] i_value)
        {
            // Null is allowed. mergePdf treats a null or empty array as missing and fills it from
            // the PDF result.
            this.Texts = i_value;
        }

        /// <summary>
        /// 主記憶データベース上の L サムネイルデータの取得
        /// </summary>
        /// <returns>サムネイルデータ</returns>
        /// <remarks>サムネイルデータのプロパティが無い場合は NULL</remarks>
        public byte[] GetThumbnailL()
        {
            // Null when no L thumbnail was set. mergePdf overwrites all three sizes with the PDF
            // result, even when that result is null.
            return this.ThumbnailL;
        }

        /// <summary>
        /// 主記憶データベース上の L サムネイルデータの設定
        /// </summary>
        /// <param name="i_value">設定する値</param>
        public void SetThumbnailL(byte[] i_value)
        {
            // Stores the reference as given; the bytes are not copied.
            this.ThumbnailL = i_value;
        }

        /// <summary>
        /// 主記憶データベース上の M サムネイルデータの取得
        /// </summary>
        /// <returns>サムネイルデータ</returns>
        /// <remarks>サムネイルデータのプロパティが無い場合は NULL</remarks>
        public byte[] GetThumbnailM()
        {
            return this.ThumbnailM;
        }

        /// <summary>
        /// 主記憶データベース上の M サムネイルデータの設定
        /// </summary>
        /// <param name="i_value">設定する値</param>
        public void SetThumbnailM(byte[] i_value)
        {
            this.ThumbnailM = i_value;
        }

        /// <summary>
        /// 主記憶データベース上の S サムネイルデータの取得
        /// </summary>
        /// <returns>サムネイルデータ</returns>
        /// <remarks>サムネイルデータのプロパティが無い場合は NULL</remarks>
        public byte[] GetThumbnailS()
        {
            return this.ThumbnailS;
        }

        /// <summary>
        /// 主記憶データベース上の S サムネイルデータの設定
        /// </summary>
        /// <param name="i_value">設定する値</param>
        public void SetThumbnailS(byte[] i_value)
        {
            this.ThumbnailS = i_value;
        }

        /// <summary>
        /// メモ有無
        /// </summary>
        /// <value>メモが有る場合、True</value>
        public bool? HasMemo { get; set; }

        /// <summary>
        /// メモ
        /// </summary>
        /// <value>メモ</value>
        public string Memo { get; set; }

        /// <summary>
        /// メモアイコン
        /// </summary>
        /// <value>メモアイコン</value>
        public string MemoColor { get; set; }

        /// <summary>
        /// 分類１
        /// </summary>
        /// <value>分類１</value>
        public string ConvertCategory1 { get; set; }

        /// <summary>
        /// 分類２
        /// </summary>
        /// <value>分類２</value>
        public string ConvertCategory2 { get; set; }

        /// <summary>
        /// 分類３
        /// </summary>
        /// <value>分類３</value>
        public string ConvertCategory3 { get; set; }

        /// <summary>
        /// を入力パタン
        /// </summary>
        /// <value>入力パタン</value>
        public string ConvertTag { get; set; }

        /// <summary>
        /// 最終更新者
        /// </summary>
        /// <value>最終更新者</value>
        public string ConvertAuthor { get; set; }

        /// <summary>
        /// 所見
        /// </summary>
        /// <value>所見</value>
        public string ConvertComment { get; set; }

        /// <summary>
        /// 結果コード
        /// </summary>
        /// <value>結果コード</value>
        public int ResultCode { get; set; }

        /// <summary>
        /// ユーザーインデックス項目
        /// </summary>
        /// <value>ユーザーインデックス項目</value>
        private CDtIwzProperty[] UserIndexes { get; set; }

        /// <summary>
        /// 主記憶データベース上のユーザーインデックス項目の取得
        /// </summary>
        /// <returns>ユーザーインデックス項目</returns>
        public CDtIwzProperty[] GetUserIndexes()
        {
            // For files, this holds every property left in the dictionary after the named ones
            // were removed. For folders it is never set, so it stays null.
            return this.UserIndexes;
        }

        /// <summary>
        /// 主記憶データベース上のユーザーインデックス項目の設定
        /// </summary>
        /// <param name="i_value">設定する値</param>
        public void SetUserIndexes(CDtIwzProperty[] i_value)
        {
            this.UserIndexes = i_value;
        }

        /// <summary>
        /// フオルダ色
        /// </summary>
        /// <value>フオルダ色</value>
        public string FolderColor { get; set; }

        /// <summary>
        /// 本文テキスト探索配列の原稿テキスト
        /// </summary>
        public StringCollection OrgTexts
        {
            get;
            // Only code in this assembly can replace the collection; other callers can still add
            // to or change the one returned.
            internal set;
        }

        /// <summary>
        /// データを文字列変換する
        /// (デバッグ用。プロパティ情報を文字列に変換する情報の為
        /// アノテーションを含めると非常に多くの文字列になる可能性がある)
        /// </summary>
        /// <returns>文字列に変換したデータ</returns>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            buf.Append("State=[").Append(this.State).Append("]");
            // Appending an array writes its type name, not its elements. The same applies to the
            // three thumbnails and UserIndexes, so the log stays short.
            buf.Append("Texts=[").Append(this.Texts).Append("]");
            buf.Append("TotalPages=[").Append(this.TotalPages).Append("]");
            buf.Append("ThumbnailL=[").Append(this.ThumbnailL).Append("]");
            buf.Append("ThumbnailM=[").Append(this.ThumbnailM).Append("]");
            buf.Append("ThumbnailS=[").Append(this.ThumbnailS).Append("]");
            buf.Append("HasMemo=[").Append(this.HasMemo).Append("]");
            buf.Append("Memo=[").Append(this.Memo).Append("]");
            buf.Append("MemoColor=[").Append(this.MemoColor).Append("]");
            buf.Append("ConvertCategory1=[").Append(this.ConvertCategory1).Append("]");
            buf.Append("ConvertCategory2=[").Append(this.ConvertCategory2).Append("]");
            buf.Append("ConvertCategory3=[").Append(this.ConvertCategory3).Append("]");
            buf.Append("ConvertTag=[").Append(this.ConvertTag).Append("]");
            buf.Append("ConvertAuthor=[").Append(this.ConvertAuthor).Append("]");
            buf.Append("ConvertComment=[").Append(this.ConvertComment).Append("]");
            buf.Append("UserIndexes=[").Append(this.UserIndexes).Append("]");
            buf.Append("ResultCode=[").Append(this.ResultCode).Append("]");

            // Both GetExtended and GetIwzProperties log this text when they finish. Members not
            // appended above do not appear in it.
            return buf.ToString();
        }
    }
}
