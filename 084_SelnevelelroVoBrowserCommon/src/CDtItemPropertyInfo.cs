/*
 * Pairs an item property object with the display type it is shown as, plus a flag for whether
 * gathering the information has finished. The pair is fixed at construction because both getters
 * lack setters; only the flag can change later. The flag's field initializer makes it true, so the
 * parameterless and two-argument constructors both produce a completed state. The three-argument
 * constructor lets a caller mark the data as still being gathered. With the parameterless
 * constructor, ItemProperty is null and DisplayItemType holds the enum's default value.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.Diagnostics.CodeAnalysis;
namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// アイテムプロパティと表示種別のペアデータ
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Is not used other assembly", MessageId = "Selnevel.elroVo.Common.Data.CDtItemProperty")]
	public class CDtItemPropertyInfo
	{
		/// <summary>
		/// 属性情報
		/// </summary>
		private CDtItemProperty m_itemProperty;

		/// <summary>
		/// 表示種別
		/// </summary>
		private DtDisplayItemType m_displayItemType;

		/// <summary>
		/// 判定結果情報プロパティを取得します
		/// </summary>
		[CLSCompliant(false)]
		public CDtItemProperty ItemProperty
		{
			get
			{
				return m_itemProperty;
			}
		}

		/// <summary>
		/// 位置情報ウィンドウ種別プロパティを取得します
		/// </summary>
		public DtDisplayItemType DisplayItemType
		{
			get
			{
				return m_displayItemType;
			}
		}

		/// <summary>
		/// 情報取得完了状態[true:取得完了]
		/// </summary>
		public bool IsCompletedAcquisition
		{
			get
			{
				return m_isCompletedAcquisition;
			}
			// Setting the flag is the only way to change this object after construction.
			set
			{
				m_isCompletedAcquisition = value;
			}
		}
		/// <summary>
		/// The initializer runs before any constructor body, so the parameterless constructor
		/// leaves the flag true.
		/// </summary>
		private bool m_isCompletedAcquisition = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtItemPropertyInfo()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_itemInfo">属性情報</param>
		/// <param name="i_itemType">表示種別</param> 
		[SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", Justification = "Is not used other assembly", MessageId = "i_itemType")]
		[CLSCompliant(false)]
		public CDtItemPropertyInfo(CDtItemProperty i_itemInfo, DtDisplayItemType i_itemType)
		{
			m_itemProperty = i_itemInfo;
			m_displayItemType = i_itemType;
			m_isCompletedAcquisition = true;
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_itemInfo">属性情報</param>
		/// <param name="i_itemType">表示種別</param>
		/// <param name="i_isCompletedAcquisition">情報取得完了状態</param>
		[SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", Justification = "Is not used other assembly", MessageId = "i_itemType")]
		[CLSCompliant(false)]
		public CDtItemPropertyInfo(CDtItemProperty i_itemInfo, DtDisplayItemType i_itemType, bool i_isCompletedAcquisition)
		{
			m_itemProperty = i_itemInfo;
			m_displayItemType = i_itemType;
			// Passing false here is the only way to create an object already marked as incomplete.
			m_isCompletedAcquisition = i_isCompletedAcquisition;
		}
	}
}
