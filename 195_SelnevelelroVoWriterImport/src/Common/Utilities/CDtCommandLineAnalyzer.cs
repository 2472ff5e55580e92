using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.Writer.Import.Common.Defines;

namespace Selnevel.elroVo.Writer.Import.Common.Utilities
{
    /// <summary>
    /// コマンドラインアナライザ
    /// </summary>
    /// <remarks>
    /// Reads the import's command line, "&lt;file&gt;" "&lt;document name&gt;" [/importbinder]
    /// (as the Office toolbar dialog, 126, starts it): the first argument other than the switch is
    /// the file to import, the second the name of the document it becomes (the file's name
    /// without its extension when absent). /importbinder (case ignored) sends the file to a
    /// binder editor document; without it the user chooses the destination.
    /// </remarks>
    public class CDtCommandLineAnalyzer
    {
        #region Const

        /// <summary>
        /// Binderエディタへのインポートを指定するスイッチ
        /// </summary>
        private const string SWITCH_IMPORT_BINDER = "/importbinder";

        /// <summary>
        /// ファイル名に使えない文字の置換文字
        /// </summary>
        private const char REPLACEMENT_CHARACTER = '_';

        /// <summary>
        /// ファイル名に使えない文字(Windowsのファイル名規則)
        /// </summary>
        private static readonly char[] INVALID_FILE_NAME_CHARACTERS = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        #endregion

        #region Property

        /// <summary>
        /// インポートするファイルのパス
        /// </summary>
        public string AditionalFilePath
        {
            get;
            private set;
        }

        /// <summary>
        /// インポート先のドキュメント名
        /// </summary>
        public string EditDocumentName
        {
            get;
            private set;
        }

        /// <summary>
        /// インポート先のドキュメント名(インポートするファイルの拡張子付き)
        /// </summary>
        public string EditDocumentNameWithExtension
        {
            get
            {
                return this.EditDocumentName + Path.GetExtension(this.AditionalFilePath ?? string.Empty);
            }
        }

        /// <summary>
        /// コマンドラインで指定されたインポート先(指定が無い場合はnull)
        /// </summary>
        public DtExternalAccessType? ExternalAccessType
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_arguments">コマンドライン引数(実行ファイル名を含まない)</param>
        public CDtCommandLineAnalyzer(string[] i_arguments)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", (i_arguments == null) ? null : string.Join(" ", i_arguments));

                List<string> values = new List<string>();
                if (i_arguments != null)
                {
                    foreach (string argument in i_arguments)
                    {
                        if (string.Equals(argument, SWITCH_IMPORT_BINDER, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ExternalAccessType = DtExternalAccessType.DocumentBinder;
                        }
                        else if (!string.IsNullOrEmpty(argument))
                        {
                            values.Add(argument);
                        }
                    }
                }

                this.AditionalFilePath = (0 < values.Count) ? values[0] : string.Empty;
                this.EditDocumentName = (1 < values.Count) ? values[1] : getFileNameWithoutExtension(this.AditionalFilePath);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", this);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// ドキュメント名のうちファイル名に使えない文字を置き換える
        /// </summary>
        /// <remarks>
        /// The document name becomes a file name in the Browser's library, so each character that
        /// a Windows file name may not hold (\ / : * ? " &lt; &gt; | and control characters) is
        /// replaced by "_".
        /// </remarks>
        public void ReplaceEditDocumentName()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "EditDocumentName = {0}", this.EditDocumentName);

                StringBuilder builder = new StringBuilder(this.EditDocumentName ?? string.Empty);
                for (int i = 0; i < builder.Length; i++)
                {
                    if (char.IsControl(builder[i]) || (0 <= Array.IndexOf(INVALID_FILE_NAME_CHARACTERS, builder[i])))
                    {
                        builder[i] = REPLACEMENT_CHARACTER;
                    }
                }
                this.EditDocumentName = builder.ToString();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "EditDocumentName = {0}", this.EditDocumentName);
            }
        }

        /// <summary>
        /// 現在の値を文字列にする
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "AditionalFilePath : {0} EditDocumentName : {1} ExternalAccessType : {2}",
                this.AditionalFilePath, this.EditDocumentName, this.ExternalAccessType);
        }

        /// <summary>
        /// パスから拡張子なしのファイル名を取得する(取得できない場合は空文字列)
        /// </summary>
        /// <param name="i_filePath">パス</param>
        /// <returns>拡張子なしのファイル名</returns>
        private static string getFileNameWithoutExtension(string i_filePath)
        {
            try
            {
                return Path.GetFileNameWithoutExtension(i_filePath) ?? string.Empty;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
