using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// 新規文書の名前を作る。
    /// </summary>
    /// <remarks>
    /// Each creator reserves the lowest number not used by another live creator in this process
    /// (one editor window or one output job each), so two new documents open at the same time
    /// never get the same name; Dispose gives the number back. The default file name of a
    /// document is its document name with the characters a file name cannot hold replaced.
    /// </remarks>
    public sealed class CDtDocumentNameCreator : IDisposable
    {
        #region 定数

        /// <summary>新規文書名の基になる名前</summary>
        private const string NEW_DOCUMENT_BASE_NAME = "Document";

        /// <summary>ファイル名に使えない文字の置き換え文字</summary>
        private const char INVALID_CHAR_REPLACEMENT = '_';

        #endregion

        #region フィールド

        /// <summary>使用中の番号</summary>
        private static readonly HashSet<int> s_usedNumbers = new HashSet<int>();

        /// <summary>使用中の番号の排他用</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>この作成者が予約した番号 (未予約は 0)</summary>
        private int m_number;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 新規文書名を取得する (初回に番号を予約し、以後は同じ名前を返す)
        /// </summary>
        /// <returns>新規文書名</returns>
        public string GetNewDocumentName()
        {
            lock (s_lockObject)
            {
                if (this.m_number == 0)
                {
                    int number = 1;
                    while (s_usedNumbers.Contains(number))
                    {
                        number++;
                    }

                    s_usedNumbers.Add(number);
                    this.m_number = number;
                }

                return string.Format(CultureInfo.InvariantCulture, "{0}{1}", NEW_DOCUMENT_BASE_NAME, this.m_number);
            }
        }

        /// <summary>
        /// ドキュメントの既定のファイル名 (拡張子なし) を作る
        /// </summary>
        /// <param name="i_documentModel">ドキュメントモデル</param>
        /// <returns>ファイル名 (拡張子なし)</returns>
        [CLSCompliant(false)]
        public static string MakeNewFileName(CDtDesktopDocumentModel i_documentModel)
        {
            if (i_documentModel == null)
            {
                throw new ArgumentNullException("i_documentModel");
            }

            string documentName = i_documentModel.DocumentName ?? string.Empty;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(documentName.Select(c => invalidChars.Contains(c) ? INVALID_CHAR_REPLACEMENT : c).ToArray());
        }

        /// <summary>
        /// 予約した番号を返す
        /// </summary>
        public void Dispose()
        {
            lock (s_lockObject)
            {
                if (this.m_number != 0)
                {
                    s_usedNumbers.Remove(this.m_number);
                    this.m_number = 0;
                }
            }
        }

        #endregion
    }
}
