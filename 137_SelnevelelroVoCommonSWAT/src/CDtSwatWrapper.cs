/*
 * Static facade over the native job functions: StartSwat and EndSwat bracket any job calls, and
 * the Execute methods run a job from file or memory input to file or memory output. A shared
 * counter under a lock makes only the first StartSwat start the native side, and only the EndSwat
 * that brings the counter back to zero shuts it down, so callers must pair the two. Every native
 * result goes through verifyResult, which turns error codes into CDtSwatException and lets success
 * and cancellation pass. A missing entry point in an Execute call becomes a CDtSwatException with
 * NonSupportVersion.
 */
using System;

using Selnevel.elroVo.Common.SWAT.Internal;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// Swat.dllのラッパークラスです。
    /// </summary>
    public static class CDtSwatWrapper
    {
        /// <summary>
        /// SWAT処理の多重実行をしないためのカウンターです。
        /// </summary>
        private static int s_swatJobCounter = 0;

        /// <summary>
        /// 排他制御を行うロックオブジェクト。
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// SWAT処理を開始します。
        /// </summary>
        /// <param name="i_resourceDirectory">リソースディレクトリ。</param>
        public static void StartSwat(string i_resourceDirectory)
        {
            // The lock puts the counter change and the native start in one step, so a second
            // thread can't get past StartSwat before the first call has finished starting the
            // native side.
            lock (s_lockObject)
            {
                s_swatJobCounter++;
                // Example: three callers call StartSwat in turn. The counter goes 1, 2, 3 and only
                // the first reaches the native start, so the i_resourceDirectory of the later
                // calls is ignored.
                if (s_swatJobCounter == 1)
                {
                    var exception = verifyResult(NativeMethods.StartSwat(i_resourceDirectory));
                    if (exception != null)
                    {
                        throw exception;
                    }
                }
            }
        }

        /// <summary>
        /// ジョブを実行します。
        /// </summary>
        /// <param name="i_ticketPath">ジョブチケットファイルパス。</param>
        /// <param name="i_inputPath">入力ファイルパス。</param>
        /// <param name="i_outputPath">出力ファイルパス。</param>
        /// <param name="i_progress">進捗率返却コールバック関数。</param>
        /// <param name="i_context">コールバック関数呼び出し時の引数に返却する値。</param>
        public static void ExecuteSwatJob(
            string i_ticketPath, string i_inputPath, string i_outputPath,
            SWATProgressCallBack i_progress, IntPtr i_context)
        {
            try
            {
                // Runs without the lock, so several jobs may be inside the native call at once
                // after StartSwat has returned.
                var exception = verifyResult(
                    NativeMethods.ExecuteSwatJob(i_ticketPath, i_inputPath, i_outputPath,
                    i_progress, i_context));
                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (EntryPointNotFoundException ex)
            {
                // Raised when the loaded library lacks this export. The CDtSwatException thrown
                // from verifyResult above is not of this type, so it passes through unchanged.
                throw new CDtSwatException("swat.dll ExecuteSwatJobが見つからない。",
                    DtSwatResult.NonSupportVersion, ex);
            }
        }

        /// <summary>
        /// メモリを入力データとする方法でジョブを実行します。
        /// </summary>
        /// <param name="i_ticketPath">ジョブチケットファイルパス。</param>
        /// <param name="i_inputMemorySize">メモリ入力データのメモリサイズ。</param>
        /// <param name="i_inputMemory">メモリ入力データのメモリの先頭アドレス。</param>
        /// <param name="o_outputMemorySize">メモリ出力データのメモリサイズ。</param>
        /// <param name="o_outputMemory">メモリ出力データのメモリの先頭アドレス。</param>
        /// <param name="i_progress">進捗率返却コールバック関数。</param>
        /// <param name="i_context">コールバック関数呼び出し時の引数に返却する値。</param>
        public static void ExecuteSwatJobMemory(
            string i_ticketPath, long i_inputMemorySize, IntPtr i_inputMemory,
            out IntPtr o_outputMemorySize, out IntPtr o_outputMemory,
            SWATProgressCallBack i_progress, IntPtr i_context)
        {
            // Both outputs start at IntPtr.Zero; after a successful call they hold what the native
            // function returned.
            o_outputMemory = IntPtr.Zero;
            o_outputMemorySize = IntPtr.Zero;
            try
            {
                // The long size is cast to an unsigned 32-bit value to match the native signature.
                var exception = verifyResult(NativeMethods.ExecuteSwatJobMemory(
                    i_ticketPath, (uint)i_inputMemorySize, i_inputMemory,
                    out o_outputMemorySize, out o_outputMemory, i_progress, i_context));
                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (EntryPointNotFoundException ex)
            {
                // Same translation as in ExecuteSwatJob, with this entry point named in the
                // message.
                throw new CDtSwatException("swat.dll ExecuteSwatJobMemoryが見つからない。",
                    DtSwatResult.NonSupportVersion, ex);
            }
        }

        /// <summary>
        /// メモリを入力データとする方法でジョブを実行し、出力データはファイルとする。
        /// </summary>
        /// <param name="i_ticketPath">ジョブチケットファイルパス。</param>
        /// <param name="i_inputMemorySize">メモリ入力データのメモリサイズ。</param>
        /// <param name="i_inputMemory">メモリ入力データのメモリの先頭アドレス。</param>
        /// <param name="i_outputFilePath">出力ファイルパス。</param>
        /// <param name="i_progress">進捗率返却コールバック関数。</param>
        /// <param name="i_context">コールバック関数呼び出し時の引数に返却する値。</param>
        public static void ExecuteSwatJobFromMemoryToFile(
            string i_ticketPath, long i_inputMemorySize, IntPtr i_inputMemory,
            string i_outputFilePath, SWATProgressCallBack i_progress, IntPtr i_context)
        {
            try
            {
                // Memory input with file output; the size is cast the same way as in
                // ExecuteSwatJobMemory.
                var exception = verifyResult(NativeMethods.ExecuteSwatJobFromMemoryToFile(
                    i_ticketPath, (uint)i_inputMemorySize, i_inputMemory,
                    i_outputFilePath, i_progress, i_context));
                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (EntryPointNotFoundException ex)
            {
                throw new CDtSwatException(
                    "swat.dll ExecuteSwatJobFromMemoryToFileが見つからない。",
                    DtSwatResult.NonSupportVersion, ex);
            }
        }

        /// <summary>
        /// 渡されたメモリを解放する。
        /// </summary>
        /// <param name="i_memory">解放するメモリ。</param>
        public static void FreeSwatMemory(IntPtr i_memory)
        {
            // Goes straight to the native routine, with no result check and no entry-point
            // translation, unlike the Execute methods.
            NativeMethods.FreeSwatMemory(i_memory);
        }

        /// <summary>
        /// SWAT処理を終了します。
        /// </summary>
        public static void EndSwat()
        {
            // Shares the lock with StartSwat, so a decrement can't interleave with an increment
            // and the native start.
            lock (s_lockObject)
            {
                s_swatJobCounter--;
                // Only the last outstanding caller shuts the native side down: after three
                // StartSwat calls, the first two EndSwat calls return without a native call.
                if (s_swatJobCounter == 0)
                {
                    var exception = verifyResult(NativeMethods.EndSwat());
                    if (exception != null)
                    {
                        throw exception;
                    }
                }
            }
        }

        /// <summary>
        /// SWAT処理の結果値を検証し、エラーの場合は例外を生成します。
        /// </summary>
        /// <param name="i_swatResult">結果パラメータ。</param>
        /// <returns>生成した例外。エラーでない場合はnull。</returns>
        private static Exception verifyResult(int i_swatResult)
        {
            var retException = default(Exception);
            // The raw int is cast without a range check, so any code that matches no case label
            // below falls to default.
            DtSwatResult resultType = (DtSwatResult)i_swatResult;
            switch (resultType)
            {
                case DtSwatResult.ResourceFileaccess:
                case DtSwatResult.TicketFileaccess:
                case DtSwatResult.TempFileaccess:
                case DtSwatResult.OutputFileaccess:
                case DtSwatResult.InputFileaccess:
                case DtSwatResult.Internal:
                case DtSwatResult.Installation:
                case DtSwatResult.Imageprocess:
                case DtSwatResult.Analyze:
                case DtSwatResult.Memory:
                case DtSwatResult.OutputParameter:
                case DtSwatResult.ResourceContents:
                case DtSwatResult.ResourceParameter:
                case DtSwatResult.TicketContents:
                case DtSwatResult.TicketParameter:
                case DtSwatResult.InputContents:
                case DtSwatResult.InputParameter:
                case DtSwatResult.Unknown:
                    // These 18 failure results keep their own value in the exception, with the
                    // table message for the raw code.
                    retException = new CDtSwatException(
                        CDtSwatException.ConvertResultCodeToMessage(i_swatResult), resultType);
                    break;

                // swat.dllのAPIでは正常終了情報として実装されているので、
                // 戻り値が正常終了の場合は例外としない
                case DtSwatResult.Success:
                    break;

                // キャンセルの場合は正常終了と同様に例外としない
                case DtSwatResult.JobAborted:
                    break;

                default:
                    // Any other code, named in the enum or not, is reported as NotDefined, while
                    // the message still shows the raw number, for example the fallback text
                    // followed by (42).
                    retException = new CDtSwatException(
                        CDtSwatException.ConvertResultCodeToMessage(i_swatResult),
                        DtSwatResult.NotDefined);
                    break;
            }

            return retException;
        }
    }
}
