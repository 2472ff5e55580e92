/*
 * Carries the outcome of an image update: the input history, the image information list, the
 * update effect, the first and last placement positions and the chapter number that holds a cutoff
 * line. The constructor gives every reference property a fresh empty object, so readers start from
 * non-null values. SetInformationList is the only way to replace the list after construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// 差分配置エフェクト取得結果クラスです。
    /// </summary>
    public class CDtImageUpdateInformation
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtImageUpdateInformation()
        {
            // Effect is not assigned in the constructor, so it keeps the default value of its enum
            // type, while CutoffImageNo starts at 0.
            ImageHistory = new CDtHistory();
            InformationList = new List<CDtImageInformation>();
            FirstPlace = new CDtCompositionPlace();
            LastPlace = new CDtCompositionPlace();
            CutoffImageNo = 0;
        }

        /// <summary>
        /// 画像情報一覧を設定します。
        /// </summary>
		public void SetInformationList(IList<CDtImageInformation> i_informationList)
        {
			// Rejecting null keeps InformationList non-null, unlike ImageHistory, FirstPlace and
			// LastPlace, whose public setters accept null.
			if (i_informationList == null)
			{
				throw new ArgumentNullException("i_informationList");
			}

			// Keeps the caller's list object, so changes the caller later makes to that list show
			// through this property.
			InformationList = i_informationList;
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
			// Formats with the current culture; the history, list and place values appear through
			// their own ToString.
			return String.Format(CultureInfo.CurrentCulture, "Base: {0} ImageHistory: {1} InformationList: {2} Effect: {3} CutoffImageNo: {4} FirstPlace: {5} LastPlace: {6}", base.ToString() 
                                                                                                                                                                            , ImageHistory 
                                                                                                                                                                            , InformationList
                                                                                                                                                                            , Effect
                                                                                                                                                                            , CutoffImageNo
                                                                                                                                                                            , FirstPlace
                                                                                                                                                                            , LastPlace);
        }

		/// <summary>
		/// 入力過程情報を取得、設定します。
		/// </summary>
		public CDtHistory ImageHistory { get; set; }

		/// <summary>
		/// 画像情報一覧を取得、設定します。
		/// </summary>
		public IList<CDtImageInformation> InformationList { get; private set; }

		/// <summary>
		/// 画像更新方法を取得、設定します。
		/// </summary>
		public DtImageUpdateEffect Effect { get; set; }

		/// <summary>
		/// 起点ページを取得、設定します。
		/// </summary>
		public CDtCompositionPlace FirstPlace { get; set; }

		/// <summary>
		/// 最終起点ページを取得、設定します。
		/// </summary>
		public CDtCompositionPlace LastPlace { get; set; }

		/// <summary>
		/// カットオフ線が設定されている章番号を取得、設定します。
		/// </summary>
		public int CutoffImageNo { get; set; }
	}
}
