namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings
{
	/// <summary>
	/// アプリケーションタイプ。
	/// </summary>
	public enum DtApplicationType
    {
		/// <summary>
		/// 画像エディタ
		/// </summary>
		EditorOption = 0,

		/// <summary>
		/// アノテーション
		/// </summary>
		Annotation = 1,

        /// <summary>
        /// ブラウザ
        /// </summary>
        Browser = 2,

        /// <summary>
        /// 文書監視機能
        /// </summary>
        DocumentMonitor = 3,

        /// <summary>
        /// 一般
        /// </summary>
        General = 4,

        /// <summary>
        /// Fax連携
        /// </summary>
        FaxCooperation = 5,

        /// <summary>
        /// 不一致
        /// </summary>
        None = 6,

        /// <summary>
        /// iW feeder
        /// </summary>
        Feeder = 7,
	}

	/// <summary>
	/// システム設定変更通知デリゲート
	/// </summary>
	/// <param name="apps">変更されたアプリケーションタイプのリスト<see cref="DtApplicationType"/></param>
	public delegate void ChangedEventHandler(System.Collections.ObjectModel.Collection<DtApplicationType> apps);
}
