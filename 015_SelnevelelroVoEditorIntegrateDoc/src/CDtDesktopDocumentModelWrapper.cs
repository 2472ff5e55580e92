using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.DocumentModel
{
	/// <summary>
	/// Document model adapter wapper
	/// </summary>
	/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
	/// <seealso cref="CDtDesktopDocumentModelAdapter" />
	public class CDtDesktopDocumentModelWrapper : CDtDesktopDocumentModelAdapter
	{

		#region :: Fields ::

		/// <summary>
		/// Image warnings that have already occurred.
		/// </summary>
		private DtPageImageWarning m_occuredImageWarning = DtPageImageWarning.None;

		#endregion :: Fields ::

		#region :: Constructors ::

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtDesktopDocumentModelWrapper" /> class.
		/// </summary>
		/// <param name="i_previewWindow">Target Window Type for Preview.</param>
		public CDtDesktopDocumentModelWrapper(DtPreviewWindow i_previewWindow)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}",i_previewWindow);
				PreviewWindowType = i_previewWindow;
				// A new wrapper starts with no usage mode. SaveFilePath and DocumentFilePath are
				// left to the caller to set.
				DocumentUsageMode = DtDocumentUsageMode.None;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion :: Constructors ::

		#region :: Properties ::

		/// <summary>
		/// Gets the source document model.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		/// <value>The source document model.</value>
		public CDtDesktopDocumentModel SourceInstance
		{
			get
			{
				return Source;
			}
		}

		/// <summary>
		/// Gets or sets the document usage.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		/// <value>The document usage.</value>
		public DtDocumentUsageMode
			DocumentUsageMode
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the save file path.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		/// <value>The save file path.</value>
		public string
			SaveFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type of the preview window.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		/// <value>
		/// The type of the preview window.
		/// </value>
		public DtPreviewWindow
			PreviewWindowType
		{
			get;
			set;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clears the installed printers information.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		public static void ClearInstalledPrintersInformation()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				CDtDesktopDocumentModel.ClearInstalledPrintersInformation();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Open document file.
		/// </summary>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		public override void Open()
		{
			// Opens with a null password. A document that requires one is then logged by the
			// overload below instead of throwing.
			Open(DocumentFilePath, null);
		}

		/// <summary>
		/// Open document file.
		/// </summary>
		/// <param name="i_password">The password.</param>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		public override void Open(string i_password)
		{
			Open(DocumentFilePath, i_password);
		}

		/// <summary>
		/// Open document file.
		/// </summary>
		/// <param name="i_documentFilePath">The document file path.</param>
		/// <param name="i_password">The password.</param>
		/// <permission cref="PTDT-WFWID-FUN-0042">Document model integrated proxy service.</permission>
		public override void Open(string i_documentFilePath, string i_password)
		{
			try
			{
				// Only the need-password, wrong-password and unsupported-security failures are
				// caught here. They are logged and swallowed, so the caller gets no exception for
				// them. Every other exception propagates.
				base.Open(i_documentFilePath, i_password);
			}
			catch (CDtNeedPasswordException)
			{
				CDtDefines.Logger.LogError("Need password. {0}",DocumentFilePath);
			}
			catch (CDtWrongPasswordException)
			{
				CDtDefines.Logger.LogError("Wrong password. {0}", DocumentFilePath);
			}
			catch (CDtPdfUnsupportedSecurityException)
			{
				CDtDefines.Logger.LogError("Unsupported. {0}", DocumentFilePath);
			}
		}

		#region BitmapCache thumbnail gets
		/// <summary>
		/// Gets the cached bitmap.
		/// </summary>
		/// <param name="i_source">The i_source.</param>
		/// <param name="i_angle">The i_angle.</param>
		/// <returns>Cached Bitmap</returns>
		public BitmapSource GetCachedBitmap(BitmapSource i_source, DtRotateAngleType i_angle)
		{
			BitmapSource ret = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_source);
				// Source is null-checked and handed to the scheduler under the same lock.
				lock (LockObject)
				{
					// Without a model, nothing is scheduled and the method returns null.
					if (Source == null) return ret;

					// The enum's numeric value is passed straight to RotateTransform as degrees.
					// The result is frozen so that it can be read on threads other than the one
					// that built it.
					Action action = () =>
					{
						// A null source leaves ret null, so the caller receives null.
						if (i_source == null)
							return;

						//キャッシュ作成
						CachedBitmap cachedBitmap = new CachedBitmap(i_source, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

						//キャッシュにRotateTransform適用
						ret = BitmapFrame.Create(new TransformedBitmap(cachedBitmap
							, new RotateTransform((int)i_angle)))
							;
						//ロックの除去処理
						ret.Freeze();
					};
					// ret is only assigned inside the action. The method returns whatever the
					// action has set by the time RunNew returns.
					CDtModelTaskFactory.RunNew(Source.TaskScheduler, action);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
			}
			return ret;
		}

		#endregion		

		/// <summary>
		/// RegistNotifyChangedDeviceCapabilities
		/// </summary>
		/// <param name="i_notifyChangedDeviceCapabilities">NotifyChangedDeviceCapabilities</param>
		public void RegistNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
		{
			var funcName = "CDtDesktopDocumentModelWrapper." + CIwLogger.GetMethodName("RegistNotifyChangedDeviceCapabilities");
			try
			{
				CDtDefines.Logger.LogFunctionStart(funcName,"Argument1 = {0}",i_notifyChangedDeviceCapabilities);
				// Registration on the model is made under the same lock used for bitmap
				// scheduling.
				lock (LockObject)
				{
					SourceInstance.RegistNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(funcName);
			}
		}

		/// <summary>
		/// Image情報で表示し損なった情報をキャッチして
		/// その情報が最初の発生なら
		/// true
		/// そうではないならfalseを返します。
		/// 情報の発生は保持しておきます。
		/// </summary>
		/// <returns>true if the warning occurs for the first time; otherwise false.</returns>
		public bool IsFirstImageWarning(DtPageImageWarning i_imageWarning)
		{
			bool ret = false;

			// HasFlag is true only when every bit of the argument is already recorded. A combined
			// warning therefore counts as first if any of its bits is new, and then all of its
			// bits are recorded. None is zero, so it always tests as present and never returns
			// true. Example: with A recorded, A|B returns true and records B, and a second A|B
			// returns false.
			if (!m_occuredImageWarning.HasFlag(i_imageWarning))
			{
				m_occuredImageWarning |= i_imageWarning;
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Provides a string representation for the current <see cref="CDtDesktopDocumentModelWrapper"/>.
		/// </summary>
		/// <returns>
		///  A string representation for the current <see cref="CDtDesktopDocumentModelWrapper"/>.
		/// </returns>
		/// <remarks>This method is intended to be used for diagnostic purposes only.The content and format are not defined and may change with different versions of the framework.</remarks>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Source: {1}, DocumentFilePath: {2}, SaveFilePath: {3}, DocumentUsageMode: {4}", base.ToString(), Source, DocumentFilePath, SaveFilePath, DocumentUsageMode);
		}
		#endregion
	}
}
