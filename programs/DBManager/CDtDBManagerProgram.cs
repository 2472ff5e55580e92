/*
 * Process entry point that runs on a single-threaded apartment and forwards the argument array
 * unchanged to CDtDBManager.Main, which does all the work.
 */
using System;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// elroVo.DMS.DBManager.exe の起動クラス。
    /// DBManager本体(146 CDtDBManager)はコアにあり、FAX送信ログジョブモニタ(158)も同じクラスをFAXモードで動かすため、
    /// このプログラムは引数(親プロセスID、パイプハンドル)をそのまま渡して起動するだけ。
    /// </summary>
    internal static class CDtDBManagerProgram
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CDtDBManager.Main(args);
        }
    }
}
