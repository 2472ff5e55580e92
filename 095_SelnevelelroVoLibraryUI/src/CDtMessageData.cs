using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// メッセージボックスに必要な情報を保持するデータクラス。
	/// </summary>
	public class CDtMessageData
	{
		/// <summary>
		/// メッセージボックスで使用するカスタムボタンの文言リスト。
		/// </summary>
		private IList<string> m_customButtonText;
		private IList<object> m_Args;

		/// <summary>
		/// MessageBoxに表示する邦訳されたメッセージ。
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		/// MessageBoxのタイトルバーに表示する邦訳されたメッセージ。
		/// </summary>
		public string Caption { get; set; }
		/// <summary>
		/// MessageBoxに表示するボタンの種類を定義している文字列。
		/// </summary>
		public string ButtonType { get; set; }
		/// <summary>
		/// MessageBoxのタイトルバー左部に表示するImage名。
		/// </summary>
		public string ImageName { get; set; }
		/// <summary>
		/// MessageBoxに表示するデフォルトボタンの種類を定義している文字列。
		/// </summary>
		public string DefaultResultValue { get; set; }
		/// <summary>
		/// MessageBoxに表示するチェックボックスの文字列。
		/// </summary>
		public string CheckBoxText { get; set; }
		/// <summary>
		/// MessageBoxに表示するカスタムボタンの数。
		/// </summary>
		public string CustomButtonNumber { get; set; }
		/// <summary>
		/// メッセージボックスで使用するカスタムボタンの文言リスト。
		/// </summary>
		public IList<string> CustomButtonText { get { return m_customButtonText; } }
		/// <summary>
		/// MessageBoxに表示するチェックボックスの初期値。
		/// ※true の場合は表示されるMessageBoxのチェックボックスがチェック状態となります。
		/// </summary>
		public bool CheckBoxDefault { get; set; }

		/// <summary>
		/// 本メッセージを定義するためのメッセージＩＤ。
		/// </summary>
		public string MessageId { get; set; }
		/// <summary>
		/// メッセージ指定引数。
		/// </summary>
		public IList<object> Args { get { return m_Args; } }

		/// <summary>
		/// メッセージ指定引数を設定します。
		/// </summary>
		/// <param name="i_args">メッセージ指定引数。</param>
		/// <exception cref="ArgumentNullException">引数に null が設定された時。</exception>
		public void SetArgs(
			object[] i_args)
		{
			// A null array throws ArgumentNullException from the List constructor. Otherwise the
			// list is a new copy, so later changes to the array do not reach Args.
			m_Args = new List<object>(i_args);
		}

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public CDtMessageData()
		{
			Message = string.Empty;
			Caption = string.Empty;
			ButtonType = string.Empty;
			ImageName = string.Empty;
			DefaultResultValue = string.Empty;
			CheckBoxText = string.Empty;
			CustomButtonNumber = string.Empty;
			initializeCustomButtonText();
			CheckBoxDefault = false;
			MessageId = string.Empty;
			// Args stays null until SetArgs is called, while every string starts empty.
			m_Args = null;
		}
		/// <summary>
		/// コピーコンストラクタ。
		/// </summary>
		/// <param name="i_messageData">コピー元になるオブジェクト。</param>
		public CDtMessageData(
			CDtMessageData i_messageData)
		{
			// With a null source nothing is assigned, so the strings and both lists stay null
			// rather than taking the empty values the parameterless constructor sets.
			if (i_messageData != null)
			{
				Message = i_messageData.Message;
				Caption = i_messageData.Caption;
				ButtonType = i_messageData.ButtonType;
				ImageName = i_messageData.ImageName;
				DefaultResultValue = i_messageData.DefaultResultValue;
				CheckBoxText = i_messageData.CheckBoxText;
				CustomButtonNumber = i_messageData.CustomButtonNumber;
				// Both lists are shared with the source, not copied: adding button text or
				// arguments through either object changes both.
				m_customButtonText = i_messageData.CustomButtonText;
				CheckBoxDefault = i_messageData.CheckBoxDefault;
				MessageId = i_messageData.MessageId;
				m_Args = i_messageData.Args;
			}
		}

		/// <summary>
		/// メッセージボックスのカスタムボタンの文言リストを初期化する。
		/// </summary>
		private void initializeCustomButtonText()
		{
			m_customButtonText = new List<string>();
		}
	}
}
