/*
 * Multi-binding converter that builds the property pane's list of CDtPropertyItemControl from
 * CDtPropertyPaneData. Convert validates the four inputs and stores the check command once in a
 * shared event handler. createPropertyControls then walks the pane's property ids in order. It
 * reuses controls already in the ScrollViewer's ItemsControl by id, or creates new ones tied to
 * that handler, and configures each with binding paths into ItemPropertyDataDictionary. Properties
 * registered for extraction on the same library are passed a flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;


namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プロパティペイン作成クラス
	/// </summary>
	public class CDtPropertyDataConverter : IMultiValueConverter
	{

		/// <summary>
		/// イベントハンドルクラス
		/// </summary>
		CDtPropertyItemsControlEventHandler m_controlEventHandler = new CDtPropertyItemsControlEventHandler();

		#region IMultiValueConverter メンバ

		/// <summary>
		/// コンバータ
		/// </summary>
		/// <param name="values">値</param>
		/// <param name="targetType">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>PropertyItem</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Exactly four values are required, and a wrong count throws instead of returning
			// DoNothing.
			if (values == null || values.Length != 4)
			{
				throw new NotSupportedException();
			}

			//プロパティペインデータ
			CDtPropertyPaneData propertyPaneData = values[0] as CDtPropertyPaneData;

			//プロパティ編集可能フラグ
			bool isEditable = false;
			if (values[1] != DependencyProperty.UnsetValue)
			{
				// The cast throws if the bound value is set but is not a bool.
				isEditable = (bool)values[1];
			}

			//ベースコントロール
			ScrollViewer baseControl = values[2] as ScrollViewer;

			//プロパティ入力チェックコマンド
			if (this.m_controlEventHandler.PropertyCheckCommand == null)
			{
				// The command is taken only once. Later conversions keep the first ICommand even
				// if values[3] changes.
				this.m_controlEventHandler.PropertyCheckCommand = values[3] as ICommand;
			}

			// Without pane data, a ScrollViewer or a command, the pane is left unchanged.
			if (propertyPaneData == null || baseControl == null || this.m_controlEventHandler.PropertyCheckCommand == null)
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			return this.createPropertyControls(baseControl, propertyPaneData, isEditable);
		}

		/// <summary>
		/// プロパティアイテムを作成する。
		/// </summary>
		/// <param name="i_baseControl">ベースコントロール</param>
		/// <param name="i_propertyPaneData">プロパティペインデータ</param>
		/// <param name="i_isEditProperty">プロパティ編集可能フラグ</param>
		private IList<CDtPropertyItemControl> createPropertyControls(ScrollViewer i_baseControl, CDtPropertyPaneData i_propertyPaneData, bool i_isEditProperty)
		{
			// The ScrollViewer must host an ItemsControl directly as its Content; otherwise null
			// is returned as the list.
			ItemsControl itemsControl = i_baseControl.Content as ItemsControl;
			if (itemsControl == null)
			{
				return null;
			}

			System.Collections.ObjectModel.Collection<CDtPropertyItemControl> result
				= new System.Collections.ObjectModel.Collection<CDtPropertyItemControl>();

			ItemCollection collection = itemsControl.Items;

			//ライブラリフォルダの抽出情報を含む拡張プロパティを抽出する
			IList<CDtExtractSettingsData> librarySummaryPropertyInfoList
				= CDtExtractManager.Instance.GetSameLibraryPathExtractData(i_propertyPaneData.RootLibraryLocation);

			foreach (string id in i_propertyPaneData.PropertyItemList)
			{
				// Indexing throws if an id in PropertyItemList has no dictionary entry, while a
				// null entry is skipped.
				CDtItemPropertyInfo targetProperty = i_propertyPaneData.ItemPropertyDataDictionary[id];
				if (targetProperty != null)
				{
					CDtPropertyItemControl targetControl = null;

					// The loop does not break, so if several controls share an id, the last match
					// is reused.
					foreach (Object itemObj in collection)
					{
						CDtPropertyItemControl control = itemObj as CDtPropertyItemControl;
						if (control != null && control.PropertyId.Equals(id))
						{
							targetControl = control;
						}
					}

					if (targetControl == null)
					{
						targetControl = new CDtPropertyItemControl(this.m_controlEventHandler);
					}

					bool isExtractProperty = false;
					if (targetProperty.ItemProperty != null)
					{
						isExtractProperty = CDtExtractManager.IsRegistedPropertyId(librarySummaryPropertyInfoList, targetProperty.ItemProperty.Item);
					}

					// Paths are built as strings. An id of Title gives
					// "ItemPropertyDataDictionary[Title].ItemProperty" and
					// "ItemPropertyDataDictionary[Title]", resolved against the DataContext set
					// next.
					targetControl.GetItemControl(i_baseControl, i_propertyPaneData, targetProperty.ItemProperty,
						"ItemPropertyDataDictionary[" + id + "].ItemProperty", "ItemPropertyDataDictionary[" + id + "]", i_isEditProperty, isExtractProperty);

					targetControl.DataContext = i_propertyPaneData;

					result.Add(targetControl);
				}
			}

			return result;
		}

		/// <summary>
		/// コンバータ逆変換
		/// </summary>
		/// <param name="value">PropertyItem</param>
		/// <param name="targetTypes">ターゲットタイプ</param>
		/// <param name="parameter">パラメータ</param>
		/// <param name="culture">カルチャ</param>
		/// <returns>値</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// 逆変換はありえないはず
			throw new NotSupportedException();
		}
		#endregion
	}
}
