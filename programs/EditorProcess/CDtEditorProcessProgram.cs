/*
 * Process entry point marked STAThread, so the main thread is in a single-threaded COM apartment
 * when CDtEditorProcessMain.Main receives the unchanged argument array.
 */
using System;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// elroVo.Editor.Integrate.EditorProcess.exe の起動クラス。
    /// エディタプロセス本体(050 CDtEditorProcessMain)はコアにあり、ライタ取込(195)がリモートオブジェクトの型を共有するため、
    /// このプログラムは引数(/standby やファイルパスなど)をそのまま渡して起動するだけ。
    /// </summary>
    internal static class CDtEditorProcessProgram
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CDtEditorProcessMain.Main(args);
        }
    }
}
