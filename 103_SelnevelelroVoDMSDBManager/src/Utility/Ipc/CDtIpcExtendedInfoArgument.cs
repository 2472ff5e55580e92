/*
 * Carries one document's identity from a client to the server and, for store calls, its analysis
 * data too. Method selects the lookup branch in CDtExtendedInfoIpcProvider, while Path, Extension,
 * the timestamps and the size identify the file. A store reads TotalPages, HasAnnotation, the
 * texts and the thumbnails, and a TotalPages of -1 tells the server that no information could be
 * produced. The class is serializable, so the server works on its own copy.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// パス割り込み用構造体
    /// </summary>
    [Serializable]
    public class CDtIpcExtendedInfoArgument
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">ドキュメントパス</param>
        /// <param name="created">作成日時</param>
        /// <param name="modified">更新日時</param>
        /// <param name="fileSize">ファイルサイズ</param>
        public CDtIpcExtendedInfoArgument(string path, long created, long modified, long fileSize)
        {
            // This shorter form always asks for the Pdf method with an empty extension, which the
            // provider routes to the annotation lookup.
            this.Method = DtExtendedInfoMethod.Pdf;
            this.Path = path;
            this.Extension = "";
            this.Created = created;
            this.Modified = modified;
            this.FileSize = fileSize;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="method">取得方法</param>
        /// <param name="path">ドキュメントパス</param>
        /// <param name="extension">拡張子</param>
        /// <param name="created">作成日時</param>
        /// <param name="modified">更新日時</param>
        /// <param name="fileSize">ファイルサイズ</param>
        public CDtIpcExtendedInfoArgument(DtExtendedInfoMethod method, string path, string extension, long created, long modified, long fileSize)
        {
            // The provider's get handler answers only Annotation, Pdf, Iwe and All; any other
            // value yields an empty result.
            this.Method = method;
            this.Path = path;
            this.Extension = extension;
            this.Created = created;
            this.Modified = modified;
            this.FileSize = fileSize;
        }

        /// <summary>
        /// 取得方法
        /// </summary>
        public DtExtendedInfoMethod Method { get; set; }

        /// <summary>
        /// ドキュメントパス
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 拡張子
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// 作成日時
        /// </summary>
        public long Created { get; set; }

        /// <summary>
        /// 更新日時
        /// </summary>
        public long Modified { get; set; }

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// アノテーション有無
        /// </summary>
        public bool? HasAnnotation { get; set; }

        /// <summary>
        /// 検索用文字列
        /// </summary>
        internal string[] Texts { get; set; }

        /// <summary>数(ページ数)</summary>
        public long? TotalPages { get; set; }

        /// <summary>サムネイル(L)</summary>
        internal byte[] ThumbnailL { get; set; }

        /// <summary>サムネイル(M)</summary>
        internal byte[] ThumbnailM { get; set; }

        /// <summary>サムネイル(S)</summary>
        internal byte[] ThumbnailS { get; set; }

        /// <summary>
        /// ToString出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // HasAnnotation and TotalPages are boxed when appended, so a null value prints as
            // empty brackets. The arrays print as their type names, not their contents.
            StringBuilder sb = new StringBuilder();
            sb.Append("Method=[").Append(this.Method).Append("]");
            sb.Append("Path=[").Append(this.Path).Append("]");
            sb.Append("Extension=[").Append(this.Extension).Append("]");
            sb.Append("Created=[").Append(this.Created).Append("]");
            sb.Append("Modified=[").Append(this.Modified).Append("]");
            sb.Append("FileSize=[").Append(this.FileSize).Append("]");
            sb.Append("HasAnnotation=[").Append(this.HasAnnotation).Append("]");
            sb.Append("Texts=[").Append(this.Texts).Append("]");
            sb.Append("TotalPages=[").Append(this.TotalPages).Append("]");
            sb.Append("ThumbnailL=[").Append(this.ThumbnailL).Append("]");
            sb.Append("ThumbnailM=[").Append(this.ThumbnailM).Append("]");
            sb.Append("ThumbnailS=[").Append(this.ThumbnailS).Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public string[] GetTexts()
        {
            // Public access to the internal Texts property, which a store passes on to the
            // server's own record.
            return this.Texts;
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="i_value"></param>
        public void SetTexts(string[] i_value)
        {
            this.Texts = i_value;
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetThumbnailL()
        {
            // A null thumbnail means there is none at that size; when all three are null on a
            // store, the server marks the thumbnails as deleted.
            return this.ThumbnailL;
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="i_value"></param>
        public void SetThumbnailL(byte[] i_value)
        {
            this.ThumbnailL = i_value;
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
        /// 値設定
        /// </summary>
        /// <param name="i_value"></param>
        public void SetThumbnailM(byte[] i_value)
        {
            this.ThumbnailM = i_value;
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetThumbnailS()
        {
            return this.ThumbnailS;
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="i_value"></param>
        public void SetThumbnailS(byte[] i_value)
        {
            // Stores the reference as given; remoting serializes it when the argument is sent.
            this.ThumbnailS = i_value;
        }
    }
}
