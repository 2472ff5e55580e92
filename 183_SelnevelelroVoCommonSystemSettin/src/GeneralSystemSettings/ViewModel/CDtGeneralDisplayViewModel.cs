/*
 * Adapts the general display settings model for data binding. One boolean is passed straight
 * through to the model. Two mutually exclusive radio-button booleans are both derived from the
 * model's single preview scaling mode. The constructor subscribes to the model's PropertyChanged,
 * and the handler turns model property names into view-model names. A change of the scaling mode
 * raises both radio properties, which is how the button that became unchecked also refreshes.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using System.Windows.Media;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
	/// <summary>
	/// ビューモデルクラス
	/// </summary>
	class CDtGeneralDisplayViewModel : ViewModelBase, IViewModelInterFace
	{
		
		/// <summary>
		/// プロパティ名
		/// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_EXTENSION_CHECKED = "IsExtensionChecked";
        public const string SYSTEM_SETTING_PROPERTY_PICTURE_PRIORITY_MODE_RADIOBUTTON_IS_CHECKED = "PicturePriorityModeRadioButtonIsChecked";
        public const string SYSTEM_SETTING_PROPERTY_OUTLINE_SHARP_MODE_RADIOBUTTON_IS_CHECKED = "OutlineSharpModeRadioButtonIsChecked";

		private CDtGeneralDisplayModel m_generalDisplayModel;

        /// <summary>
		/// 拡張子表示
		/// </summary>
		public bool IsExtensionChecked
		{
			get { return this.m_generalDisplayModel.IsExtensionChecked; }
			set { this.m_generalDisplayModel.IsExtensionChecked = value; }
		}

		/// <summary>
		/// 原稿プレビュー表示モード 画質優先
		/// </summary>
        public bool PicturePriorityModeRadioButtonIsChecked
		{
			// True only while the mode is HighQuality; any other mode, including one that neither
			// button stands for, leaves both buttons unchecked.
			get { return this.m_generalDisplayModel.PreviewImageScalingMode == BitmapScalingMode.HighQuality; }
			set
			{
				// A false value is ignored, so unchecking a button never changes the mode; only
				// the button being checked writes a value.
				if (value)
				{
					this.m_generalDisplayModel.PreviewImageScalingMode = BitmapScalingMode.HighQuality;
				}
			}
		}

		/// <summary>
		/// 原稿プレビュー表示モード 輪郭シャープ
		/// </summary>
        public bool OutlineSharpModeRadioButtonIsChecked
		{
			get { return this.m_generalDisplayModel.PreviewImageScalingMode == BitmapScalingMode.NearestNeighbor; }
			set
			{
				if (value)
				{
					this.m_generalDisplayModel.PreviewImageScalingMode = BitmapScalingMode.NearestNeighbor;
				}
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_model">一般設定　表示の情報モデル</param>
		public CDtGeneralDisplayViewModel(CDtGeneralDisplayModel i_model)
        {
			m_generalDisplayModel = i_model;
			m_generalDisplayModel.PropertyChanged += new PropertyChangedEventHandler(generalDisplayModel_PropertyChanged);
        }

		/// <summary>
		/// データの有効性を検証する
		/// </summary>
		/// <returns>有効な場合はtrue、そうでない場合はfalse</returns>
		public bool IsValid()
		{
			// No checks are made; the result is always true.
			return true;
		}

		/// <summary>
		/// PropertyChangedイベントハンドラ
		/// </summary>
		/// <param name="i_sender">イベント発生オブジェクト（一般設定　表示の情報モデル）</param>
		/// <param name="i_args">イベント引数</param>
		private void generalDisplayModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
		{
			switch (i_args.PropertyName)
			{
				case CDtGeneralDisplayViewModel.SYSTEM_SETTING_PROPERTY_IS_EXTENSION_CHECKED:
					NotifyPropertyChanged(CDtGeneralDisplayViewModel.SYSTEM_SETTING_PROPERTY_IS_EXTENSION_CHECKED);
					break;
				// The model's property name differs from the view-model names, so it is matched as
				// a literal and fanned out to both radio properties.
				case "PreviewImageScalingMode":
					NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_PICTURE_PRIORITY_MODE_RADIOBUTTON_IS_CHECKED);
					NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_OUTLINE_SHARP_MODE_RADIOBUTTON_IS_CHECKED);
					break;
			}
		}

	}
}
