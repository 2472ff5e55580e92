using Selnevel.elroVo.Editor.Integrate.Preview;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// エディタプロセスが持つプレビュー作成クラス: ブラウザーウィンドウのプレビュー用と、検索結果のプレビュー用
    /// </summary>
    internal class CDtEditorPreviewManagerData
    {
        /// <summary>ブラウザーウィンドウのプレビュー作成クラス (プレビュースレッドが作る)</summary>
        internal CDtEditorPreviewManager EditorPreviewManager { get; set; }

        /// <summary>検索結果のプレビュー作成クラス (検索プレビュースレッドが作る)</summary>
        internal CDtEditorPreviewManager EditorPreviewManagerForSearch { get; set; }
    }
}
