using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Behavior
{
	/// <summary>
	/// Ribbonコントロールの活性非活性を制御するため設定用データを使用して現在の編集モードで使用可能かを判定するIMultiValueConverter実装クラスです。
	/// </summary>
	public class CDtRibbonControlEnableConverter : IMultiValueConverter
	{
		/// <summary>
		/// インスタンスを初期化する。
		/// </summary>
		public CDtRibbonControlEnableConverter()
		{
		}

		/// <summary>
		/// ソースバインディングからターゲットバインディングの方向に、バインディングターゲットプロパティの値を生成します。
		/// </summary>
		/// <returns>
		/// 変換した値。<see cref="T:System.Windows.Data.Binding"/> でメソッドの戻り値がバインドされた場合は、既定の
		/// <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> が使用されます。これは、バインディング エンジンが
		/// フレームワーク プロパティの既定値を使用することを意味します。プロパティの既定値が存在しない場合は、バインディングのターゲット型を
		/// Null 可能型にします。それ以外の場合は <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> が返されます。これは、バインディング エンジンがフレームワーク プロパティの既定値を使用することを意味します。
		/// </returns>
		/// <param name="values">
		/// ソースの <see cref="T:System.Windows.Data.Binding"/> の値。image.
		/// </param>
		/// <param name="targetType">バインディング ターゲット プロパティの型。</param>
		/// <param name="parameter">使用するコンバーター パラメーター。</param>
		/// <param name="culture">
		/// コンバーターで使用するカルチャ。
		/// </param>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The bindings deliver three values in the order set up by
			// CDtRibbonControlEnableBinding: the control data dictionary, the current edit mode
			// key, then the control itself.
			bool isEnable = false;
			if (values == null)
			{
				return false;
			}

			var dictionary = values[0] as Dictionary<string, CDtRibbonControlData>;
			var currentEditModeKey = values[1] as string;
			var target = values[2] as DependencyObject;

			// A value of the wrong type, such as DependencyProperty.UnsetValue while a binding is
			// unresolved, fails its cast and leaves the control disabled.
			if (dictionary != null && currentEditModeKey != null && target != null)
			{
				isEnable = CDtRibbonControlEnableConverter.Convert(dictionary, currentEditModeKey, target);
			}

			return isEnable;
		}

		/// <summary>
		/// 使用可能な判定を行います。
		/// </summary>
		/// <param name="i_dictinary">Ribbonコントロールの使用モードが登録されているディクショナリ。</param>
		/// <param name="i_currentEditModeKey">現在の編集モード。</param>
		/// <param name="i_tagetControl">判定を行うRibbonコントロール。</param>
		/// <returns>使用できる場合に<c>true </c>を、使用できない場合に<c>false </c>を返す。</returns>
		public static bool Convert(Dictionary<string, CDtRibbonControlData> i_dictinary, string i_currentEditModeKey, DependencyObject i_tagetControl)
		{
			bool result = false;
			if (i_dictinary != null && i_currentEditModeKey != null && i_tagetControl != null)
			{
				var ribbonControlData = default(CDtRibbonControlData);
				// The control's quick access toolbar id is the dictionary key, so controls are
				// matched by that id, not by reference.
				var target = RibbonControlService.GetQuickAccessToolBarId(i_tagetControl) as string;
				if (i_dictinary.TryGetValue(target, out ribbonControlData))
				{
					// The control is enabled only when the current mode key appears in its
					// CanUseModeList. The comparison is ordinal and case sensitive: with a list of
					// "Edit" and "View", the key "Edit" enables the control and "edit" does not.
					foreach (string mode in ribbonControlData.CanUseModeList)
					{
						if (String.Equals(i_currentEditModeKey, mode))
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// ターゲットバインディングからソースバインディングの方向に変換を行います。
		/// </summary>
		/// <returns>
		/// 変換した値。<see cref="T:System.Windows.Data.Binding"/> でメソッドの戻り値がバインドされた場合は、既定の
		/// <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> が使用されます。
		/// これは、バインディング エンジンがフレームワーク プロパティの既定値を使用することを意味します。
		/// プロパティの既定値が見つからない場合、バインディング エンジンはターゲット型の規定値を使用します。
		/// それ以外の場合は <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> が返されます。
		/// これは、バインディング エンジンがフレームワーク プロパティの既定値を使用することを意味します。
		///</returns>
		/// <param name="value">
		/// ソース <see cref="T:System.Windows.Data.Binding"/>が生成する値。
		/// </param>
		/// <param name="targetTypes">
		/// 取得する変換中のバインディング ソース プロパティの型。メソッドから返されるオブジェクトの型は、この型と互換性がなければなりません。
		/// </param>
		/// <param name="parameter">
		/// 使用するコンバーター パラメーター。
		/// </param>
		/// <param name="culture">
		/// コンバーターで使用するカルチャ。
		/// </param>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// All three child bindings are one-way, so nothing is converted back.
			throw new InvalidProgramException();
		}
	}
}
