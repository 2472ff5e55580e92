/*
 * Holds the fax-specific settings of an output-bar icon on top of the base device icon info: the
 * fax name, the chosen send type, a resend flag and a list of default fax addresses. CopyTo
 * extends the base copy with these fields and deep-copies the address list. The two internal
 * methods convert the send type to and from one of four fixed strings, so text from
 * GetSpecifiedFaxSendTypeText reads back to the same value through SetSpecifiedFaxSendType.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.JobManager.Send;

namespace Selnevel.elroVo.Browser.Output.Fax
{
	/// <summary>
	/// Fax FunctionOutputBar Class
	/// </summary>
	public class CDtOutputFaxIconInfo : CDtOutputDeviceIconInfo
	{
		#region define
		/// <summary>
		/// Path of the image for the default-address case, built by appending the file name to the
		/// shared image data folder path.
		/// </summary>
		public static readonly string OUTPUT_FAX_USE_DEFAULT_ADDRESS_IMAGE = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_default.png";

		/// <summary>
		/// Fax SendType CollectivelyBinder
		/// </summary>
		private const string OUTPUT_FAX_COLLECTIVELY_BINDER = "CollectivelyBinder";

		/// <summary>
		/// Fax SendType CollectivelyBinderDisplay
		/// </summary>
		private const string OUTPUT_FAX_COLLECTIVELY_BINDER_DISPLAY = "CollectivelyBinderDisplay";

		/// <summary>
		/// Fax SendType IndividuallyBinder
		/// </summary>
		private const string OUTPUT_FAX_INDIVIDUALLY_BINDER = "IndividuallyBinder";

		/// <summary>
		/// Fax SendType Application
		/// </summary>
		private const string OUTPUT_FAX_APPLICATION = "Application";
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public CDtOutputFaxIconInfo()
		{
			this.FunctionName = "Fax";
			this.IsMenuResend = false;
			this.UseDefaultFaxAddress = false;
			// The list starts empty rather than null, and its setter is private, so callers add to
			// this instance instead of replacing it; within the class only CopyTo assigns a new
			// list, and only on the clone.
			this.DefaultFaxAddressList = new List<CDtFaxAddress>();

		}

		#region プロパティ(DTを修正可能)

		/// <summary>
		/// FaxName
		/// </summary>
		public string FaxName
		{
			get;
			set;
		}

		/// <summary>
		/// SpecifiedFaxSendType
		/// </summary>
		public DtSpecifiedFaxSendType SpecifiedFaxSendType
		{
			get;
			set;
		}

		/// <summary>
		/// 右メニューでResendを実行した
		/// </summary>
		public bool IsMenuResend
		{
			get;
			set;
		}

		/// <summary>
		/// デフォルトFax送信先を使用するかどうか
		/// </summary>
		public bool UseDefaultFaxAddress
		{
			get;
			set;
		}

		/// <summary>
		/// デフォルトFax送信先一覧
		/// </summary>
		public IList<CDtFaxAddress> DefaultFaxAddressList
		{
			get;
			private set;
		}

		#endregion

		#region protected

		/// <summary>
		/// 内部クラスのインスタンス取得
		/// </summary>
		protected override CDtOutputIconInfo CloneInstance
		{
			get { return new CDtOutputFaxIconInfo(); }
		}

		/// <summary>
		/// FunctionOutputBar情報コピー
		/// </summary>
		/// <param name="o_clone">コピー先ClassInstance</param>
		protected override void CopyTo(CDtOutputIconInfo o_clone)
		{
			base.CopyTo(o_clone);

			// If the target is not a fax icon the cast gives null, and only the fields copied by
			// the base call are carried over.
			CDtOutputFaxIconInfo clone = o_clone as CDtOutputFaxIconInfo;

			if (clone != null)
			{
				clone.FaxName = this.FaxName;
				clone.SpecifiedFaxSendType = this.SpecifiedFaxSendType;
				clone.IsMenuResend = this.IsMenuResend;
				clone.UseDefaultFaxAddress = this.UseDefaultFaxAddress;

				// The clone gets its own list filled with cloned addresses, so adding or removing
				// an entry on one instance does not change the other's list.
				clone.DefaultFaxAddressList = new List<CDtFaxAddress>();
				foreach (CDtFaxAddress faxAddress in this.DefaultFaxAddressList)
				{
					clone.DefaultFaxAddressList.Add(faxAddress.Clone() as CDtFaxAddress);
				}
			}
		}
		#endregion

		#region internal

		internal string GetSpecifiedFaxSendTypeText()
		{
			// Any send type other than the three checked below, CollectivelyBinder included,
			// yields the CollectivelyBinder text.
			string type = OUTPUT_FAX_COLLECTIVELY_BINDER;
			if (this.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.CollectivelyBinderDisplay))
			{
				type = OUTPUT_FAX_COLLECTIVELY_BINDER_DISPLAY;
			}
			else if (this.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.IndividuallyBinder))
			{
				type = OUTPUT_FAX_INDIVIDUALLY_BINDER;
			}
			else if (this.SpecifiedFaxSendType.Equals(DtSpecifiedFaxSendType.Application))
			{
				type = OUTPUT_FAX_APPLICATION;
			}

			return type;
		}

		internal void SetSpecifiedFaxSendType(string i_type)
		{
			// Starting from CollectivelyBinder makes every unrecognised string fall back to it;
			// matching is exact and case-sensitive, and a null i_type throws
			// NullReferenceException at the first Equals call.
			this.SpecifiedFaxSendType = DtSpecifiedFaxSendType.CollectivelyBinder;
			if (i_type.Equals(OUTPUT_FAX_COLLECTIVELY_BINDER_DISPLAY))
			{
				this.SpecifiedFaxSendType = DtSpecifiedFaxSendType.CollectivelyBinderDisplay;
			}
			else if (i_type.Equals(OUTPUT_FAX_INDIVIDUALLY_BINDER))
			{
				this.SpecifiedFaxSendType = DtSpecifiedFaxSendType.IndividuallyBinder;
			}
			else if (i_type.Equals(OUTPUT_FAX_APPLICATION))
			{
				this.SpecifiedFaxSendType = DtSpecifiedFaxSendType.Application;
			}
		}

		#endregion
	}
}
