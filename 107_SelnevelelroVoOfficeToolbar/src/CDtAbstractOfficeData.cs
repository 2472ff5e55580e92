/*
 * Represents one Office version, and at construction keeps the subset of the given application
 * objects whose executable for this version is found. Subclasses provide the registry version
 * string, the assembly version and the registry entry lists. The two Execute...Task hooks do
 * nothing unless a subclass overrides them. The support list is filled once, in the constructor.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// Officeを表すAbstractクラス
	/// </summary>
	/// <remarks>
	/// Office2013 or Office2010などのOfficeバージョン、対象のアプリケーションのリストの情報、
	/// アセンブリのバージョンなどを格納する
	/// このクラスは、サブクラスが存在すること前提としている
	/// </remarks>
	internal abstract class CDtAbstractOfficeData
	{
		/// <summary>
		/// Filled only by the constructor, in the same order as the input array, so an application
		/// is listed only if its executable was found.
		/// </summary>
		private IList<CDtAbstractAppData> m_supportAppDataList = new List<CDtAbstractAppData>();
		private const string LOG_CATEGORY = "Selnevel.elroVo.OfficeToolbar.Util";
		private const int LOG_LEVEL = 1;
		internal static CIwLogger s_logger = CIwLogManager.GetLogger(LOG_CATEGORY);

		/// <summary>
		///  レジストリに記録されているバージョンを取得する
		/// </summary>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns>レジストリに記録されているバージョン</returns>
		public abstract String GetRegistryVersionValue();

		/// <summary>
		/// インストール対象のレジストリ情報を取得する
		/// </summary>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns>インストール対象のレジストリ情報</returns>
		public abstract IList<CDtRegistryData> GetInstallRegistryList();

		/// <summary>
		/// 対象のアプリケーションがアクセスされるアセンブリの情報を取得する
		/// </summary>
		/// <param name="i_appData">対象のアプリケーション</param>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns>対象のアプリケーションがアクセスされるアセンブリの情報</returns>
		public abstract IList<CDtRegistryData> GetEnabledRegistryList(CDtAbstractAppData i_appData);

		/// <summary>
		/// Officeが使用するPIAアセンブリのバージョンを取得する
		/// </summary>
		/// <remarks>サブクラスで処理を実装する</remarks>
		/// <returns>Officeが使用するPIAアセンブリのバージョン</returns>
		public abstract String GetPiaAssmblyVersion();
		internal static void Write(String i_message)
		{
			s_logger.LogComment(LOG_LEVEL, i_message);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_appDatas"></param>
		public CDtAbstractOfficeData(CDtAbstractAppData[] i_appDatas)
		{
			//サポート対象のアプリケーションすべてを取得し、サポートしているかどうか確認する
			for (int i = 0; i < i_appDatas.Length; ++i)
			{
				// This passes the instance to the application object before any subclass
				// constructor body has run, so an override that IsSupportedOfficeData reaches must
				// not rely on state set in such a body.
				if (i_appDatas[i].IsSupportedOfficeData(this))
				{					
					Write("[" + this.GetType().FullName + "] is installed office app at [" + i_appDatas[i].GetType().FullName + "]");
					m_supportAppDataList.Add(i_appDatas[i]);
				}
			}
		}

		/// <summary>
		/// サポートしている各アプリケーションのリストを返す
		/// </summary>
		/// <returns>サポートしている各アプリケーションのリスト</returns>
		public IList<CDtAbstractAppData> GetSupportAppDataList()
		{
			// The field itself is returned, so any caller that adds or removes entries changes
			// what every later caller sees.
			return this.m_supportAppDataList;
		}

		/// <summary>インストールする前に実行する処理</summary>
		public virtual void ExecuteInstallTask()
		{
		}

		/// <summary>アンインストールする前に実行する処理</summary>
		public virtual void ExecuteUninstallTask()
		{
		}
	}
}
