/*
 * Reads every remaining record of a CSV source into a list of field arrays through a CSVStream
 * that it owns and disposes. Either constructor opens the stream at once, so Read needs no further
 * setup, and Dispose may be called more than once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// CSVファイルリーダー
    /// </summary>
    public class CSVReader : IDisposable
    {
        /// <summary>
        /// CSVストリーム
        /// </summary>
        private CSVStream csvStream;
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("FSL.UTL");
        /// <summary>
        /// 解放済みフラグ
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="stream">CSVストリーム</param>
        public CSVReader(Stream stream)
        {
            this.csvStream = new CSVStream(stream);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filePath">CSVファイルのパス</param>
        public CSVReader(string filePath)
        {
            this.csvStream = new CSVStream(filePath);
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        /// <returns>ファイルの読み込み結果</returns>
        public IList<string[]> Read()
        {
            // A malformed line throws out of Read, and the finally block still logs the exit.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // CSVファイルを全て解析し、結果リストへ代入する
                var records = new List<string[]>();
                // Loops until the parser reports no more data, with comment lines skipped by the
                // CSVStream settings. Because the stream is consumed, a second call to Read finds
                // EndOfData already true and returns an empty list.
                while (!this.csvStream.EndOfData)
                {
                    //行を読み込み、結果リストに格納する。コメント行は読み飛ばされる。
                    records.Add(this.csvStream.ReadFields());
                }
                return records;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
        #region Dispose

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // このクラスのDispose(Boolean)をコールします
            Dispose(true);
            // ファイナライザでクリーンアップ済みであるのでGCハンドラを呼ばない
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するならtrue falseならアンマネージリソース解放処理</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes Dispose idempotent, since a second call finds disposedValue set and
            // does nothing. The CSVStream is released only on the disposing path, because it is a
            // managed object.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.csvStream != null)
                    {
                        this.csvStream.Dispose();
                    }
                }
                this.disposedValue = true;
            }
        }
        #endregion
    }
}
