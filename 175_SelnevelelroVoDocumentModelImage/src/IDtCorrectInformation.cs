namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using System.Threading;

    /// <summary>
    ///     <para>補正情報インターフェース。</para>
    ///     <para>CDtCorrectProcessor がページごとの補正情報を取得し、補正結果を通知する先。</para>
    /// </summary>
    public interface IDtCorrectInformation
    {
        /// <summary>
        ///     <para>プロパティ CancelToken。</para>
        ///     <para>補正処理のキャンセルを伝えるトークン。</para>
        /// </summary>
        CancellationToken CancelToken
        {
            get;
        }

        /// <summary>
        ///     <para>指定ページの補正情報を取得する。</para>
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>補正情報。補正対象でないページは null。</returns>
        CDtCorrectInformationData GetInformationData(int i_pageIndex);

        /// <summary>
        ///     <para>回転済み画像を取得する。</para>
        /// </summary>
        /// <param name="i_imageKey">画像Key</param>
        /// <returns>回転済み画像。無い場合は null。</returns>
        byte[] GetRotateImage(object i_imageKey);

        /// <summary>
        ///     <para>傾きと用紙方向から補正に使う回転角度を算出する。</para>
        /// </summary>
        /// <param name="i_imageKey">画像Key</param>
        /// <param name="i_skew">検知した傾き角度</param>
        /// <param name="i_orientation">検知した用紙方向の角度</param>
        /// <returns>回転角度</returns>
        double CalculateRotation(object i_imageKey, double i_skew, double i_orientation);

        /// <summary>
        ///     <para>1ページの補正結果を通知する。</para>
        /// </summary>
        /// <param name="i_data">補正結果</param>
        void NotifyCorrectResult(CDtCorrectResultData i_data);

        /// <summary>
        ///     <para>補正処理の完了を通知する。</para>
        /// </summary>
        void NotifyComplete();
    }
}
