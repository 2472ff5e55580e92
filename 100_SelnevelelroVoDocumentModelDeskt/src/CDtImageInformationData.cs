/*
 * Pairs an input history with a list of image information as one read-only result; both values are
 * set once through the public constructor and only read afterwards, since the setters are private.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// 差分配置取得結果クラスです.
    /// </summary>
    public class CDtImageInformationData
	{
		private const string LOG_CLASS_NAME = "CDtImageInformationData";
		/// <summary>
		/// Kept private so no instance can exist without its two values being passed in.
		/// </summary>
		private CDtImageInformationData()
        {
        }

        /// <summary>
        /// 指定のパラメータで初期化したインスタンスを返します.
        /// </summary>
		/// <param name="i_imageHistory">入力過程を取得します.</param>
		/// <param name="i_imageInformationList">画像情報一覧を取得します.</param>
		public CDtImageInformationData(CDtHistory i_imageHistory, IList<CDtImageInformation> i_imageInformationList)
        {
			// Neither argument is checked, so either property may be null, and the list is kept as
			// the caller's own reference.
			ImageHistory = i_imageHistory;
			ImageInformationList = i_imageInformationList;
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
			// Uses the current culture; each value is printed through its own ToString.
			return String.Format(CultureInfo.CurrentCulture, "Base: {0} ImageHistory: {1} ImageInformationList: {2} ", base.ToString()
                                                                                                                    , ImageHistory
                                                                                                                    , ImageInformationList); 
        }

		/// <summary>
		/// 入力過程情報を取得します。
		/// </summary>
		public CDtHistory ImageHistory { get; private set;}

		/// <summary>
		/// 画像情報一覧を取得します。
		/// </summary>
		public IList<CDtImageInformation> ImageInformationList { get; private set;}
	}
}
