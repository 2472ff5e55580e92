using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>印刷面プレビュー情報のプロバイダ</summary>
    internal interface IDtPreviewSource
    {
        /// <summary>画像No</summary>
        int ImageNo { get; }

        /// <summary>画像情報</summary>
        CDtImageInformation ImageInformation { get; }

        /// <summary>画像が表示領域内に入るかどうか</summary>
        bool IsWithinViewport { get; }

        /// <summary>リトライカウントを1つ足す</summary>
        void IncrementRetryCount();

        /// <summary>リトライ可能かチェック</summary>
        /// <remarks>回数オーバーしたらfalse(リトライさせない)</remarks>
        bool CanRetry();
    }
}
