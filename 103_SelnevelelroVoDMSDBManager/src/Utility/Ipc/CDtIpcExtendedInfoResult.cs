/*
 * Carries document analysis results from the server back to a client. Each internal factory starts
 * from a new, empty instance and copies only the fields one kind of request needs from the
 * handler's CDtExtendedInfo. So a thumbnail result carries no texts, and a document result carries
 * no thumbnails. A null input gives an empty instance whose State is the enum's default and whose
 * other members are null. Setters are internal, so clients outside the assembly can read the
 * values but not change them, and the internal arrays are read through Get methods.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// ドキュメント分析結果取得用構造体
    /// </summary>
    [Serializable]
    public class CDtIpcExtendedInfoResult
    {
        /// <summary>
        /// ドキュメント作成
        /// </summary>
        /// <param name="ext">ドキュメント分析結果</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateDocument(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            // The handler returns null for methods it does not handle, so every factory must
            // accept null rather than dereference it.
            if (ext == null)
            {
                return ret;
            }

            // Copies the flags, the page count, the memo and the conversion candidates, but no
            // texts or thumbnails.
            ret.HasAnnotation = ext.HasAnnotation;
            ret.TotalPages = ext.TotalPages;
            ret.HasMemo = ext.HasMemo;
            ret.Memo = ext.Memo;
            ret.MemoColor = ext.MemoColor;
            ret.ConvertCategory1 = ext.ConvertCategory1;
            ret.ConvertCategory2 = ext.ConvertCategory2;
            ret.ConvertCategory3 = ext.ConvertCategory3;
            ret.ConvertTag = ext.ConvertTag;
            ret.ConvertAuthor = ext.ConvertAuthor;
            ret.ConvertComment = ext.ConvertComment;
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">サムネイル(L,M,S)</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateThumbnailAll(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // All three sizes are copied, and each may be null when that size was not produced.
            ret.ThumbnailL = ext.GetThumbnailL();
            ret.ThumbnailM = ext.GetThumbnailM();
            ret.ThumbnailS = ext.GetThumbnailS();
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">サムネイル(L)</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateThumbnailL(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // Copies only the L thumbnail and State; M and S stay null even when ext holds them.
            ret.ThumbnailL = ext.GetThumbnailL();
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">サムネイル(M)</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateThumbnailM(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // Copies only the M thumbnail and State.
            ret.ThumbnailM = ext.GetThumbnailM();
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">サムネイル(S)</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateThumbnailS(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // Copies only the S thumbnail and State.
            ret.ThumbnailS = ext.GetThumbnailS();
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">アノテーション文字列</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateAnnotation(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // Texts is copied through GetTexts, while OrgTexts is copied directly as the
            // StringCollection that ext holds.
            ret.Texts = ext.GetTexts();
            ret.OrgTexts = ext.OrgTexts;
            ret.HasAnnotation = ext.HasAnnotation;
            ret.TotalPages = ext.TotalPages;
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">ドキュメント分析結果</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateAnnotationAtt(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // The same flag and page count as CreateDocument, without the memo or conversion
            // fields.
            ret.HasAnnotation = ext.HasAnnotation;
            ret.TotalPages = ext.TotalPages;
            ret.State = ext.State;

            return ret;
        }

        /// <summary>
        /// ドキュメント分析結果作成
        /// </summary>
        /// <param name="ext">ドキュメント分析結果</param>
        /// <returns></returns>
        internal static CDtIpcExtendedInfoResult CreateUserIndexes(CDtExtendedInfo ext)
        {
            CDtIpcExtendedInfoResult ret = new CDtIpcExtendedInfoResult();

            if (ext == null)
            {
                return ret;
            }

            // Only this factory fills UserIndexes.
            ret.UserIndexes = ext.GetUserIndexes();
            ret.State = ext.State;

            return ret;
        }

        /// <summary>状態フラグ</summary>
        public DtExtendedInfoState State { get; set; }

        /// <summary>
        /// アノテーション有無
        /// </summary>
        public bool? HasAnnotation { get; internal set; }

        /// <summary>
        /// 検索用文字列
        /// </summary>
        internal string[] Texts { get; set; }

        /// <summary>
        /// PDFから取得した文字列
        /// </summary>
        public StringCollection OrgTexts { get; internal set; }

        /// <summary>総数(ページ数)</summary>
        public long? TotalPages { get; internal set; }

        /// <summary>サムネイル(L)</summary>
        internal byte[] ThumbnailL { get; set; }

        /// <summary>サムネイル(M)</summary>
        internal byte[] ThumbnailM { get; set; }

        /// <summary>サムネイル(S)</summary>
        internal byte[] ThumbnailS { get; set; }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public string[] GetTexts()
        {
            // Public read access to the internal Texts, which is filled only by CreateAnnotation.
            return this.Texts;
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetThumbnailL()
        {
            return this.ThumbnailL;
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetThumbnailM()
        {
            return this.ThumbnailM;
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetThumbnailS()
        {
            return this.ThumbnailS;
        }

        /// <summary>メモ有無</summary>
        public bool? HasMemo { get; internal set; }

        /// <summary>メモ</summary>
        public string Memo { get; internal set; }

        /// <summary>メモカラー</summary>
        public string MemoColor { get; internal set; }

        /// <summary>変換候補:カテゴリ1</summary>
        public string ConvertCategory1 { get; internal set; }

        /// <summary>変換候補:カテゴリ2</summary>
        public string ConvertCategory2 { get; internal set; }

        /// <summary>変換候補:カテゴリ3</summary>
        public string ConvertCategory3 { get; internal set; }

        /// <summary>変換候補:タグ</summary>
        public string ConvertTag { get; internal set; }

        /// <summary>変換候補:作成者</summary>
        public string ConvertAuthor { get; internal set; }

        /// <summary>変換候補:コメント</summary>
        public string ConvertComment { get; internal set; }

        /// <summary>
        /// Holds ext.GetUserIndexes() as filled by CreateUserIndexes, and is null in every other
        /// result.
        /// </summary>
        internal CDtIwzProperty[] UserIndexes { get; set; }
        public CDtIwzProperty[] GetUserIndexes()
        {
            return this.UserIndexes;
        }

        /// <summary>
        /// ToString出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Nullable values are boxed when appended, so a null prints as empty brackets. The
            // arrays and the StringCollection print as their type names, and Texts is not written
            // at all.
            StringBuilder sb = new StringBuilder();
            sb.Append("State=[").Append(this.State).Append("]");
            sb.Append("HasAnnotation=[").Append(this.HasAnnotation).Append("]");
            sb.Append("OrgTexts=[").Append(this.OrgTexts).Append("]");
            sb.Append("TotalPages=[").Append(this.TotalPages).Append("]");
            sb.Append("ThumbnailL=[").Append(this.ThumbnailL).Append("]");
            sb.Append("ThumbnailM=[").Append(this.ThumbnailM).Append("]");
            sb.Append("ThumbnailS=[").Append(this.ThumbnailS).Append("]");
            sb.Append("HasMemo=[").Append(this.HasMemo).Append("]");
            sb.Append("Memo=[").Append(this.Memo).Append("]");
            sb.Append("MemoColor=[").Append(this.MemoColor).Append("]");
            sb.Append("ConvertCategory1=[").Append(this.ConvertCategory1).Append("]");
            sb.Append("ConvertCategory2=[").Append(this.ConvertCategory2).Append("]");
            sb.Append("ConvertCategory3=[").Append(this.ConvertCategory3).Append("]");
            sb.Append("ConvertTag=[").Append(this.ConvertTag).Append("]");
            sb.Append("ConvertAuthor=[").Append(this.ConvertAuthor).Append("]");
            sb.Append("ConvertComment=[").Append(this.ConvertComment).Append("]");
            sb.Append("UserIndexes=[").Append(this.UserIndexes).Append("]");
            return sb.ToString();
        }
    }
}
