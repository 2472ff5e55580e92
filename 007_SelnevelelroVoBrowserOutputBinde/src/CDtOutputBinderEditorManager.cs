/*
 * Provides the shared binder editor operations through a lazily created singleton. It builds icon
 * information from basic and user XML settings, writes icon information back into the user
 * settings element, and starts the editor. Binder turns optional file-info and fax-address XML
 * paths into a command line and runs the editor synchronously through the icon helper. It rethrows
 * output-bar exceptions unchanged and wraps all others.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.Output.BinderEditor {

	/// <classcode>CDtOutputBinderEditorManager</classcode>
	/// <summary>OutputBarBinderEditorの共通処理を提供するクラスです。</summary>
	/// <datespan>2013</datespan>
	internal class CDtOutputBinderEditorManager : CDtOutputBaseManager {

		#region フィールド

		private static CIwLogger s_logger = CIwLogManager.GetLogger( "MOB" );
		/// <summary>
		/// Created on the first GetInstance call and reused afterwards.
		/// </summary>
		private static CDtOutputBinderEditorManager s_outputBinderEditorManager = null;

		#endregion
		#region コンストラクタ

		private CDtOutputBinderEditorManager() {
		}

		#endregion
		#region メソッド

		public static CDtOutputBinderEditorManager GetInstance() {

			if (s_outputBinderEditorManager == null) {
				s_outputBinderEditorManager = new CDtOutputBinderEditorManager();
			}

			return s_outputBinderEditorManager;
		}

		/// <summary>
		/// 実行アイコンの情報(アイコン情報)の作成
		/// </summary>
		/// <param name="i_basicXml">基本設定ファイル</param>
		/// <returns>作成した実行アイコンの情報(アイコン情報)</returns>
		public CDtOutputIconInfo CreateIconInfo( IXPathNavigable i_basicXml ) {
			// Builds icon information from the basic settings alone, with no user overrides.
			try {
				s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

				CDtOutputBinderEditorIconInfo t_iconInfo = new CDtOutputBinderEditorIconInfo();

				this.SetBasicIconInfoFromXml( t_iconInfo, i_basicXml );

				return t_iconInfo;
			} finally {
				s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// BinderEditorを起動します。
		/// </summary>
		public static bool Binder( String i_fileInfoXmlPath, String i_faxAddressXmlPath, CDtEditorProcessManager i_editorProcessManager, CDtOutputIconViewModel i_iconVM ) {
			try {
				s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
				// EditorProcessManagerの確認
				if (i_editorProcessManager == null) {
					i_editorProcessManager = CDtBrowserUtility.ValidateArgument<CDtEditorProcessManager>( i_editorProcessManager, "i_editorProcessManager" );
				}

				// With an empty file-info path no arguments are added, even when a fax path is
				// given. Otherwise the configured binder option and the path come first, then
				// /faxaddress and its path when present. For example, both paths give four
				// arguments, and a fax path alone gives none.
				IList<string> t_args = new Collection<string>();
				CDtOutputBarData t_data = CDtOutputBarData.GetInstance();
				// FileInfoあり
				if (!string.IsNullOrEmpty( i_fileInfoXmlPath )) {
					t_args.Add( t_data.GetStringData( DtOutputBarStringData.BinderEditorBinderOption ) );
					t_args.Add( i_fileInfoXmlPath );
					// FaxAddressがあれば付加 「faxaddress」は字句が固定されているので保持。
					if (!string.IsNullOrEmpty( i_faxAddressXmlPath )) {
						t_args.Add( "/faxaddress" );
						t_args.Add( i_faxAddressXmlPath );
					}
				}

				// The returned flag is the result of the editor run; the import path deletes its
				// XML when it is false.
				return CDtOutputIconHelper.RunEditorWorkerSync( i_iconVM, i_editorProcessManager, CDtStartupInformation.ParseCommandLine( t_args.ToArray() ), string.Empty );
			} catch (CDtOutputBarException) {
				throw;
			} catch (Exception ex) {
				s_logger.LogErrorException( ex );
				string t_errorCode = CDtOutputBarException.GetErrorCode( "002" );
				throw new CDtOutputBarException( CDtOutputBarException.GetErrorMessage( "MG_OTB_0046", t_errorCode ), ex, t_errorCode );
			} finally {
				s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// 機能箇所アイコンの作成
		/// </summary>
		/// <param name="userNavi">設定ファイル</param>
		/// <param name="basicNavi">基本設定ファイル</param>
		/// <returns>作成した実行アイコンの情報(アイコン情報)</returns>
		public override CDtOutputIconInfo CreateIcon( IXPathNavigable userNavi, IXPathNavigable basicNavi ) {
			try {
				s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

				// Returns null unless the user node is an XmlElement. Basic settings are applied
				// first and user settings second, so user values overwrite basic ones.
				if (userNavi as XmlElement == null) {
					return null;
				}

				CDtOutputBinderEditorIconInfo t_iconInfo = new CDtOutputBinderEditorIconInfo();

				// 基本アイコン情報にBasicSettingsのアイコン情報を格納
				this.SetBasicIconInfoFromXml( t_iconInfo, basicNavi );
				// 基本アイコン情報にUserOverrideSettingsのアイコン情報を上書きする
				this.SetBasicIconInfoFromXml( t_iconInfo, userNavi );

				return t_iconInfo;
			} finally {
				s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// 機能箇所アイコンの情報の追加
		/// </summary>
		/// <param name="addIconInfo">追加するアイコン情報</param>
		/// <param name="userNavi">設定ファイル</param>
		/// <param name="basicNavi">基本設定ファイル</param>
		public override void AddIcon( CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi ) {
			try {
				s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

				XmlElement t_userXml = userNavi as XmlElement;
				CDtOutputBinderEditorIconInfo t_addIconInfo = addIconInfo as CDtOutputBinderEditorIconInfo;
				// Does nothing unless the user node is an XmlElement and the info is binder editor
				// icon information; only then is the info written into the user element.
				if ((t_userXml == null) || (t_addIconInfo == null)) {
					return;
				}

				this.SetXmlFromBasicIconInfo( addIconInfo, t_userXml );
			} finally {
				s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// 機能箇所アイコンの情報の編集
		/// </summary>
		/// <param name="editIconInfo">編集するアイコン情報</param>
		/// <param name="userNavi">設定ファイル</param>
		public override void EditIcon( CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi ) {
			try {
				s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

				XmlElement t_userXml = userNavi as XmlElement;
				CDtOutputBinderEditorIconInfo t_editIconInfo = editIconInfo as CDtOutputBinderEditorIconInfo;
				// Same guard as AddIcon: both casts must succeed before the info is written into
				// the user element.
				if ((t_userXml == null) || (t_editIconInfo == null)) {
					return;
				}

				this.SetXmlFromBasicIconInfo( editIconInfo, t_userXml );
			} finally {
				s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion
	}
}
