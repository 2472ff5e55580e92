/*
 * Collects the outcome of several upgrade steps into one result and turns it into a printable
 * error code. Callers report each step through AddResult. An NG report is sticky, and its result
 * and file flags are OR-ed together. The UpgradeResult property then builds a fresh
 * CDtUpgradeResult from that stored state, so callers never get the internal object.
 */
using System.Globalization;
using Selnevel.elroVo.Common.Configuration.Upgrade;
namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>アップグレード処理実行時に生成したエラーコードクラス</summary>
    internal class CDtUpgradeResultEx
    {
        /// <summary>
        /// Only its Result field is read back by the getter; the error code is always rebuilt from
        /// the two flag fields below.
        /// </summary>
        private CDtUpgradeResult m_upgradeResult;
        private UpgradeResultAttributes m_errorResult;
        private UpgradeFileAttributes m_errorFileResult;

        /// <summary>
        /// Chosen in the getter: the first prefix marks a constraint-only failure, the second any
        /// other failure.
        /// </summary>
        private const string s_szWorningPrefix = "WAEU";
        private const string s_szErrorPrefix = "EAEU";
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtUpgradeResultEx()
        {
            // 初期化
            m_upgradeResult = makeUpgradeResult();
            m_errorResult = UpgradeResultAttributes.None;
            m_errorFileResult = UpgradeFileAttributes.None;

        }

        /// <summary>
        /// アップグレード処理結果取得
        /// </summary>
        /// <value>アップグレード処理結果</value>
        public CDtUpgradeResult UpgradeResult
        {
            // Returns a new object on each read, so changing the returned value never alters this
            // accumulator.
            get
            {
                // 新しいオブジェクトを作る
                CDtUpgradeResult newUpgradeResult = makeUpgradeResult();

                // 実行結果コードのみ取得
                newUpgradeResult.Result = m_upgradeResult.Result;

                // エラーの場合のみエラーコードをセットする
                if (newUpgradeResult.Result == UpgradeResultKinds.NG)
                {
                    string szPrefix;
                    // Exact equality: if InvalidDataException is combined with any other result
                    // flag, the code gets the error prefix instead.
                    if (m_errorResult == UpgradeResultAttributes.InvalidDataException)
                    {
                        szPrefix = s_szWorningPrefix;
                    }
                    else
                    {
                        szPrefix = s_szErrorPrefix;
                    }

                    // The file flags fill the hundreds and up, the result flags the last two
                    // digits (they total at most 63). Example: EsealDataFile (2) with IOException
                    // (2) gives 2*100+2 = 202, written "EAEU00202". Larger file flags simply
                    // produce more than five digits.
                    newUpgradeResult.ErrorCode = szPrefix + ((int)m_errorFileResult * 100 + (int)m_errorResult).ToString("00000", CultureInfo.InvariantCulture);
                }

                return newUpgradeResult;
            }
        }

        /// <summary>
        /// 処理実行結果の追加
        /// </summary>
        /// <param name="kind">処理結果</param>
        /// <param name="errorFile">対象ファイル属性</param>
        /// <param name="result">処理実行結果属性</param>
        public void AddResult(UpgradeResultKinds kind, UpgradeFileAttributes errorFile, UpgradeResultAttributes result)
        {
            switch (kind)
            {
                // Once NG, later OK or None reports can no longer change the result.
                case UpgradeResultKinds.NG:
                    // エラーコードセット
                    m_upgradeResult.Result = UpgradeResultKinds.NG;

                    // Unknownエラーの場合は処理終了
                    if (result == UpgradeResultAttributes.Unknown)
                    {
                        // Unknown replaces the result flags collected so far rather than adding to
                        // them.
                        m_errorResult = UpgradeResultAttributes.Unknown;

                        // The file is reset too, so an Unknown code has a file part of zero.
                        m_errorFileResult = UpgradeFileAttributes.None;
                        return;
                    }

                    // Noneの場合はエラー理由をセットしない
                    if (result != UpgradeResultAttributes.None)
                    {
                        // エラー理由セット
                        m_errorResult |= result;
                    }

                    // Flags from several NG reports add up, so one code can name several files.
                    if (errorFile != UpgradeFileAttributes.None)
                    {
                        // エラーファイルセット
                        m_errorFileResult |= errorFile;
                    }                    
                    break;
                case UpgradeResultKinds.OK:
                    // OK is recorded only while nothing has been reported yet; it also clears any
                    // flags left from earlier None reports.
                    if (m_upgradeResult.Result == UpgradeResultKinds.None)
                    {
                        // エラーコードセット
                        m_upgradeResult.Result = UpgradeResultKinds.OK;

                        //ワーニング時はエラーコードは出力しない
                        m_upgradeResult.ErrorCode = null;

                        // エラー理由クリア
                        m_errorResult = UpgradeResultAttributes.None;
                        m_errorFileResult = UpgradeFileAttributes.None;
                    }
                    break;
                case UpgradeResultKinds.None:
                    // None resets the flags only while the result is still unset, leaving an
                    // earlier OK or NG untouched.
                    if (m_upgradeResult.Result == UpgradeResultKinds.None)
                    {
                        // エラーコードクリア
                        m_upgradeResult.ErrorCode = null;

                        // エラー理由クリア
                        m_errorResult = UpgradeResultAttributes.None;
                        m_errorFileResult = UpgradeFileAttributes.None;
                    }
                    break;
                default:
                    break;
            }
        }

        #region ユーティリティメソッド

        /// <summary>
        /// CDtUpgradeResultオブジェクトを生成し返却
        /// </summary>
        /// <returns>アップグレード実行結果クラス</returns>
        private static CDtUpgradeResult makeUpgradeResult()
        {
            // Starts in the neutral state that the OK and None branches of AddResult check for.
            CDtUpgradeResult tmpResult =new CDtUpgradeResult();
            tmpResult.Result = UpgradeResultKinds.None;
            tmpResult.ErrorCode = null;

            return tmpResult;
        }

        #endregion
    }
}
