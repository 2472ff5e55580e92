using System;
using Selnevel.iW.Common.Library.Control;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// elroVo.Binder.PrinterProperty.exe の起動クラスです.
    /// <para>プリンタープロパティーダイアログ操作クラス(<c>CDtPrinterPropertyDialog</c>)が起動する外部プロセスとして,
    /// 引数 /client:"親プロセスID" /link:"リンクID" を読み取り, 親プロセスが終了するか終了要求を受けるまで
    /// プリンタープロパティーサーバーを実行します.</para>
    /// </summary>
    internal static class CDtPrinterPropertyProgram
    {
        #region private定数メンバー

        /// <summary> クライアント(親)プロセスIDの引数名 </summary>
        private const string ARG_CLIENT = "/client:";

        /// <summary> リンクIDの引数名 </summary>
        private const string ARG_LINK = "/link:";

        /// <summary>
        /// 正常終了. 親の CDtDialogProcessManager はこれを通常の終了(Exited)とし, 自ら終了したプロセスは再開始します.
        /// </summary>
        private const int EXIT_CODE_SUCCESS = 0;

        /// <summary>
        /// 引数不正. -1, -2, -3 は親の CDtDialogProcessManager で異常終了(Failed)となり, 再開始されません.
        /// </summary>
        private const int EXIT_CODE_ARGUMENT_ERROR = -1;

        /// <summary>
        /// プリンタープロパティーサーバーの異常終了.
        /// </summary>
        private const int EXIT_CODE_ERROR = -2;

        /// <summary>
        /// メモリエラー. 親の CDtPrinterPropertyDialog は表示中のダイアログ要求をメモリエラーとして通知します.
        /// </summary>
        private const int EXIT_CODE_MEMORY_ERROR = -3;

        #endregion

        #region メソッド定義

        /// <summary>
        /// プリンタープロパティーサーバーのプロセスを実行します.
        /// </summary>
        /// <param name="args">/client:"親プロセスID" /link:"リンクID"</param>
        /// <returns>プロセスの終了コード</returns>
        [STAThread]
        private static int Main(string[] args)
        {
            // The server loop returns after answering the parent's empty exit request; it throws
            // when the link fails, which includes the parent's exit (its Exited handler disposes
            // the link). The server logs what it throws.
            int exitCode = EXIT_CODE_SUCCESS;

            CIwLib.Initialize();
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyProgram.Main", "Argument1 = {0}", string.Join(" ", args));

                // Without a client ID the server does not watch the parent; without a link it
                // cannot answer anything.
                string clientProcID = getArgument(args, ARG_CLIENT);
                string linkID = getArgument(args, ARG_LINK);
                if (string.IsNullOrEmpty(linkID))
                {
                    CDtDefines.Logger.LogError("リンクIDが指定されていません.");
                    exitCode = EXIT_CODE_ARGUMENT_ERROR;
                }
                else
                {
                    CDtPrinterPropertyDialog.RunPrinterPropertyDialogServer(clientProcID, linkID);
                }
            }
            catch (OutOfMemoryException)
            {
                exitCode = EXIT_CODE_MEMORY_ERROR;
            }
            catch (Exception)
            {
                exitCode = EXIT_CODE_ERROR;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyProgram.Main", "Return = {0}", exitCode);
                CIwLib.Shutdown();
            }

            return exitCode;
        }

        /// <summary>
        /// 指定された名前の引数の値を取得します.
        /// </summary>
        /// <param name="i_args">コマンドライン引数</param>
        /// <param name="i_name">引数名(値の前の "/name:" まで)</param>
        /// <returns>引数の値. 無い場合は null.</returns>
        private static string getArgument(string[] i_args, string i_name)
        {
            // The parent quotes each value (/client:"4120"); the command line parser drops the
            // quotes, and any left over are trimmed.
            string value = null;
            foreach (string arg in i_args)
            {
                if (arg.StartsWith(i_name, StringComparison.OrdinalIgnoreCase))
                {
                    value = arg.Substring(i_name.Length).Trim('"');
                    break;
                }
            }

            return value;
        }

        #endregion
    }
}
