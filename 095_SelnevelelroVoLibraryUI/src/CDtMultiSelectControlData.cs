/*
 * Holds one selectable entry for the multi-select controls (name, icon, selection flag and integer
 * ID) and raises PropertyChanged for each of these properties whenever a setter stores a different
 * value. The PROPERTY_NAME constants are the names sent in those notifications and used in
 * ToString, so other code can raise or listen for the same names.
 */
using System;

using System.Globalization;
using System.ComponentModel;
using System.Windows.Media;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// マルチセレクトコントロールデータクラス。
	/// </summary>
	public class CDtMultiSelectControlData : INotifyPropertyChanged
	{
		/// <summary>
		/// Nameプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_NAME = "Name";
		/// <summary>
		/// IconSourceプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_ICON_SOURCE = "IconSource";
		/// <summary>
		/// Selectedプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_SELECTED = "Selected";
		/// <summary>
		/// IDプロパティ名。
		/// </summary>
		public static readonly string PROPERTY_NAME_ID = "ID";

		private string m_name;
		private ImageSource m_iconSource;
		private bool m_selected;
		private int m_id;

		/// <summary>
		/// プロパティ変更通知ハンドラーを取得します。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 初期化します。
		/// </summary>
		public CDtMultiSelectControlData() {}

		/// <summary>
		/// 名称を取得または設定します。
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}

			set 
			{
				// Setting the same value again raises no event; string.Equals compares ordinally
				// and treats two nulls as equal.
				if (!string.Equals(m_name, value)) {
					m_name = value;
					OnPropertyChanged(PROPERTY_NAME_NAME);
				}
			}
		}

		/// <summary>
		/// アイコンソースを取得または設定します。
		/// </summary>
		public ImageSource IconSource
		{
			get
			{
				return m_iconSource;
			}

			set 
			{
				if (!object.Equals(m_iconSource, value)) {
					m_iconSource = value;
					OnPropertyChanged(PROPERTY_NAME_ICON_SOURCE);
				}
			}
		}

		/// <summary>
		/// 選択済みかどうかを取得または設定します。
		/// </summary>
		public bool Selected
		{
			get 
			{
				return m_selected;
			}

			set 
			{
				// object.Equals boxes both values and compares them by value, so only a real
				// change from false to true or back raises Selected.
				if (!object.Equals(m_selected, value)) {
					m_selected = value;
					OnPropertyChanged(PROPERTY_NAME_SELECTED);
				}
			}
		}

		/// <summary>
		/// 一意になるIDを取得または設定します。
		/// </summary>
		public int ID
		{
			get 
			{
				return m_id;
			}

			set 
			{
				if (!object.Equals(m_id, value)) {
					m_id = value;
					OnPropertyChanged(PROPERTY_NAME_ID);
				}
			}
		}

		/// <summary>
		/// 文字列表現を返します。
		/// </summary>
		/// <returns>文字列表現。</returns>
		public override string ToString() {
			// For example, an entry named "A" with no icon, selected, with ID 3 gives
			// "base:Selnevel.elroVo.Library.UI.CDtMultiSelectControlData,Name:A,IconSource:,Selected:True,ID:3",
			// where the base part is the type name from object.ToString.
			return string.Format(CultureInfo.CurrentCulture, "base:{0}," + PROPERTY_NAME_NAME + ":{1}," + PROPERTY_NAME_ICON_SOURCE + ":{2}," + PROPERTY_NAME_SELECTED + ":{3}," + PROPERTY_NAME_ID + ":{4}", base.ToString(), Name, IconSource, Selected, ID);
		}

		/// <summary>
		/// プロパティが変更されたイベントを通知する。
		/// </summary>
		/// <param name="i_info">変更されたプロパティ名。</param>
		protected void OnPropertyChanged(string i_info) {
			// The event is raised only when at least one handler is attached; with none, the new
			// value is stored silently.
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(i_info));
			}
		}
	}
}
