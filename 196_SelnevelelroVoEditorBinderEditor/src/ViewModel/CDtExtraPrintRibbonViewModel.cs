/*
 * Supplies one ribbon tab for the Binder editor. The tab key is fixed, and the constructor
 * supplies the status view and the view model component. The resource dictionary arrives
 * afterwards through SetRibbonTabResource. RibbonGroupList reads four groups by key from that
 * dictionary the first time it is read, then keeps returning the same collection.
 * SetRibbonTabResource therefore has to run before the first read of RibbonGroupList, because
 * indexing a dictionary that was never set throws a NullReferenceException.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel {
	/// <summary>
	/// Binder列印典型設定のリボン ViewModel
	/// </summary>
	public class CDtExtraPrintRibbonViewModel :
		CDtViewModelBase, IDtRibbonTabViewModel	{
		/// <summary>
		/// クラス名
		/// </summary>
		private const string CLASS_NAME = "CDtExtraPrintRibbonViewModel";
		
		/// <summary>
		/// リボンタブID Binderリボン
		/// </summary>
		private const string BINDER_RIBBONTAB_KEY = "BinderExtraPrintRibbonTab";

		/// <summary>
		/// Binderビジネスステータスの公開ビュー
		/// </summary>
		private CDtBinderStatusViewModel m_binderStatusViewModel;
		
		/// <summary>
		/// 表示可否
		/// </summary>
		private bool _isVisible;
		
		/// <summary>
		/// Binder ViewModelコンポーネントのインスタンス
		/// </summary>
		private CDtBinderViewModelComponent m_binderViewModelComponent;
		
		/// <summary>
		/// リボングループのコレクション
		/// </summary>
		private ObservableCollection<RibbonGroup> _ribbonGroupList;
		
		/// <summary>
		/// リボンタブのリソース辞書
		/// </summary>
		private ResourceDictionary _ribbonTabResource;

		#region プロパティ

		/// <summary>
		/// Binder ViewModelコンポーネントのインスタンスを返す
		/// </summary>
		public CDtBinderViewModelComponent Component {
			get {
				return m_binderViewModelComponent;
			}
		}

		/// <summary>
		/// Binderビジネスステータスの公開ビューのインスタンスを返す
		/// </summary>
		public CDtBinderStatusViewModel BinderStatusViewModel {
			get {
				return m_binderStatusViewModel;
			}
		}

		/// <summary>
		/// リボンタブID Binderリボン取得
		/// </summary>
		/// <returns>取得したリボンタブID Binderリボンの値</returns>
		public string RibbonTabID {
			get {
				return CDtExtraPrintRibbonViewModel.BINDER_RIBBONTAB_KEY;
			}

			// Assigned values are discarded, so RibbonTabID always returns the same key.
			set {
				// 設定処理は実装しない
			}
		}
		
		/// <summary>
		/// 表示可否の取得・設定
		/// </summary>
		/// <returns>取得した表示可否</returns>
		public bool IsVisible {
			get { 
				return _isVisible; 
			}
			
			// No change notification is raised here, so a bound view sees the new value only when
			// it reads the property again.
			set {
				_isVisible = value; 
			}
		}
		
		/// <summary>
		/// リボングループのリストの取得
		/// </summary>
		/// <returns>取得したリボングループのリスト</returns>
		public ObservableCollection<RibbonGroup> RibbonGroupList {
			get {
				// The list is built once, so a dictionary passed to SetRibbonTabResource later
				// does not rebuild it.
				if (_ribbonGroupList == null) {
					// A key the dictionary lacks, or a value that is not a RibbonGroup, becomes a
					// null entry through the as cast rather than an exception.
					_ribbonGroupList = new ObservableCollection<RibbonGroup> {
						RibbonTabResource["BinderModeRibbon_GROUP_MANUSCRIPT"] as RibbonGroup,
						RibbonTabResource["BinderModeRibbon_GROUP_CHAPTER"] as RibbonGroup,
						RibbonTabResource["BinderModeRibbon_GROUP_CONTENTS"] as RibbonGroup,
						RibbonTabResource["BinderModeRibbon_GROUP_OPTION"] as RibbonGroup
					};
					// This notification is raised only once, on the first build inside the getter.
					this.NotifyPropertyChanged("RibbonGroupList");
				}
				return _ribbonGroupList;
			}
		}
		
		/// <summary>
		/// リボンタブのリソース辞書の取得
		/// </summary>
		/// <returns>取得したリボンタブのリソース辞書</returns>
		public ResourceDictionary RibbonTabResource {
			get {
				return _ribbonTabResource;
			}
		}

		#endregion // プロパティ
		
		#region メソッド

		/// <summary>
		/// 初回処理のため外部には提供しない
		/// </summary>
		private CDtExtraPrintRibbonViewModel() : base() {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_binderStatusViewModel">Binderビジネスステータスの公開ビュー。</param>
		/// <param name="i_binderViewModelComponent">Binder ViewModelコンポーネント。</param>
		internal CDtExtraPrintRibbonViewModel(
			CDtBinderStatusViewModel i_binderStatusViewModel,
			CDtBinderViewModelComponent i_binderViewModelComponent
		) : this() {
			// The try/finally writes the end log entry even when the start log or an assignment
			// throws.
			try {
				CDtDefines.Logger.LogFunctionStart(
					CLASS_NAME + ".コンストラクタ",
					"Argument1 = {0} : Argument2 = {1}",
					i_binderStatusViewModel, i_binderViewModelComponent);

				// Both arguments are stored without a null check, and Component and
				// BinderStatusViewModel return them as given.
				m_binderStatusViewModel = i_binderStatusViewModel;
				m_binderViewModelComponent = i_binderViewModelComponent;

			} finally {
				CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".コンストラクタ");
			}
		}

		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns>自クラスの情報を示す文字列</returns>
		public override string ToString() {
			// Adds nothing beyond the base text, so the result is "Base: " followed by
			// base.ToString().
			return string.Format(
				CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		/// <summary>
		/// リボンタブのリソース辞書の設定
		/// </summary>
		/// <param name="i_ribbonTabResource">リボンのリソース辞書</param>
		internal void SetRibbonTabResource(ResourceDictionary i_ribbonTabResource) {
			try {
				CDtDefines.Logger.LogFunctionStart(
					CLASS_NAME + ".SetRibbonTabResource",
					"Argument1 = {0}",
					i_ribbonTabResource);
				
				// Only the dictionary is replaced, and RibbonGroupList keeps any groups it already
				// took from an earlier one.
				_ribbonTabResource = i_ribbonTabResource;

			} finally {
				CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".SetRibbonTabResource");
			}
		}
		#endregion // メソッド
	}
}
