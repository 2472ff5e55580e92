/*
 * Declares the progress callback type and the P/Invoke entry points into swat.dll, all using the
 * Cdecl convention, with string arguments marshaled as UTF-16 through CharSet.Unicode. By the doc
 * comments' convention, the integer results are DtSwatResult values, with Success meaning the call
 * worked.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.SWAT
{
    #region SWATDLLラッパー

    /// <summary>
    /// SWATのデリゲート定義
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool SWATProgressCallBack(int i_phase, int i_step, int i_totalStep, IntPtr i_context);

    #endregion SWATDLLラッパー
}

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    #region SWATDLLP/Invoke定義

    /// <summary>
    /// SWATのDLLのラッパー
    /// </summary>
    internal static class NativeMethods
    {
        #region SWAT全体を扱うDLLメソッド

        /// <summary>
        /// SWATの初期化メソッド
        /// </summary>
        /// <param name="i_resourceDirectory">リソースディレクトリ名</param>
        /// <returns>成功時:(int)DtSwatResult.Success/失敗時:エラー値</returns>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int StartSwat(string i_resourceDirectory);

        /// <summary>
        /// Runs a job from a ticket file with file input and output. The caller must keep the
        /// delegate passed as i_progress referenced until the call returns, because the marshaled
        /// function pointer does not keep it alive.
        /// </summary>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int ExecuteSwatJob(string i_ticketPath, string i_inputPath, string i_outputPath, [MarshalAs(UnmanagedType.FunctionPtr)] SWATProgressCallBack i_progress, IntPtr i_context);

        /// <summary>
        /// In this memory form the input is a native buffer of i_inputMemorySize bytes, and the
        /// output size and buffer come back as pointer-sized values. FreeSwatMemory is the declared
        /// routine for releasing memory the library allocated.
        /// </summary>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int ExecuteSwatJobMemory(string i_ticketPath, uint i_inputMemorySize, IntPtr i_inputMemory, out IntPtr i_outputMemorySize, out IntPtr i_outputMemory, [MarshalAs(UnmanagedType.FunctionPtr)] SWATProgressCallBack i_progress, IntPtr i_context);

        /// <summary>
        /// Mixes the two forms: input comes from a native buffer and output is written to a file
        /// path.
        /// </summary>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int ExecuteSwatJobFromMemoryToFile(string i_ticketPath, uint i_inputMemorySize, IntPtr i_inputMemory, string i_outputFilePath, [MarshalAs(UnmanagedType.FunctionPtr)] SWATProgressCallBack i_progress, IntPtr i_context);

        /// <summary>
        /// SWATが確保したメモリの解放処理
        /// </summary>
        /// <param name="memory">解放するメモリ</param>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void FreeSwatMemory(IntPtr memory);

        /// <summary>
        /// SWATの解放処理
        /// </summary>
        /// <returns>成功時:(int)DtSwatResult.Success/失敗時:エラー値</returns>
        [DllImport("swat.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int EndSwat();

        #endregion SWAT全体を扱うDLLメソッド
    }

    #endregion SWATDLLP/Invoke定義
}
