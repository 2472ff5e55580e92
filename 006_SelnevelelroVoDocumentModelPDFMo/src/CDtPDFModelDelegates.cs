using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// テキストを生成できなかった場合に呼び出されるコールバック。
    /// </summary>
    /// <param name="ex">発生した例外</param>
    /// <returns>処理を続ける場合true、中断する場合false</returns>
    public delegate bool TellCreateTextExceptionHandler(Exception ex);

    /// <summary>
    /// 画像を出力できなかった場合に呼び出されるコールバック。
    /// </summary>
    /// <param name="ex">発生した例外</param>
    /// <returns>処理を続ける場合true、中断する場合false</returns>
    public delegate bool TellExportImageExceptionHandler(Exception ex);

    /// <summary>
    /// 処理の進捗を通知するコールバック。
    /// </summary>
    /// <param name="i_processingCount">処理中の位置</param>
    public delegate void UpdateProgressCallBack(int i_processingCount);

    /// <summary>
    /// 更新されたページを通知するコールバック。
    /// </summary>
    /// <param name="i_updatePages">更新されたページのリスト</param>
    public delegate void NotifyUpdatePageCallbackDelegate(IList<int> i_updatePages);
}
