/*
 * A MultiBinding that, once ModeManagerPath is set, passes three values to a shared converter. The
 * first is the ribbon-control data dictionary found under that path, the second is the current
 * editing-mode key, and the third is the bound element itself. The converter then decides whether
 * the element is enabled in the current mode.
 */
using System;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Behavior
{
	/// <summary>
	/// MultiBindingクラスを継承し、Ribbonコントロールの活性非活性を制御する
	/// ためにRibbonコントロールの設定用データ変更通知をBindingする為のコンストラクタ実装を行うクラスです。
	/// </summary>
	public class CDtRibbonControlEnableBinding : MultiBinding
	{
		/// <summary>
		/// C#の場合に設定されるIMultiValueConverterインスタンスです。
		/// </summary>
		private static CDtRibbonControlEnableConverter _converter = new CDtRibbonControlEnableConverter();

		/// <summary>
		/// ModeManagerのパスを取得または設定する。
		/// </summary>
		public string ModeManagerPath
		{
			get
			{
				return _modeManagerPath;
			}
			set
			{
				_modeManagerPath = value;
				// Clearing first means a second assignment of the path replaces the three bindings
				// instead of appending three more.
				this.Bindings.Clear();
				var dictionaryPath = _modeManagerPath + ".AvailableRibbonControlDataDictionary";
				var dictionaryBinding = new Binding(dictionaryPath);
				dictionaryBinding.Mode = BindingMode.OneWay;
				var keyPath = _modeManagerPath + ".CurrentEditingModeKey";
				var keyBinding = new Binding(keyPath);
				keyBinding.Mode = BindingMode.OneWay;
				// Binds to the target element itself, so the converter can read the ribbon id
				// attached to it.
				var selfBinding = new Binding(".");
				selfBinding.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
				selfBinding.Mode = BindingMode.OneWay;
				// The order of these adds is the contract with the converter: values[0]
				// dictionary, values[1] mode key, values[2] target element.
				this.Bindings.Add(dictionaryBinding);
				this.Bindings.Add(keyBinding);
				this.Bindings.Add(selfBinding);
			}
		}
		private string _modeManagerPath;

		/// <summary>
		/// 初期化。
		/// </summary>
		public CDtRibbonControlEnableBinding()
		{
			// Every instance shares the one static converter.
			this.Converter = _converter;
		}
	}
}
