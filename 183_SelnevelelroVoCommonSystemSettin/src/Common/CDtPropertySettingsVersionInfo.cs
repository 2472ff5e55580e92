/*
 * Holds the three-part version that the writers put into the "version" element. The default
 * constructor fills it from the running product's version, which versionCheck accepts as equal.
 * The settable properties let callers write a different version.
 */
using Selnevel.elroVo.Common.Configuration;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{
	/// <summary>
	/// BizファイルのMajorVersion、・Minorバージョン等を扱うクラスです。
	/// </summary>
	public class CDtPropertySettingsVersionInfo
	{
		/// <summary>
		/// Majorバージョン。
		/// </summary>
		public int MajorVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Minorバージョン。
		/// </summary>
		public int MinorVersion
		{
			get;
			set;
		}

		/// <summary>
		/// リビジョン。
		/// </summary>
		public int Revision
		{
			get;
			set;
		}

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPropertySettingsVersionInfo()
        {
            // The product version is read once, when the object is constructed.
            Selnevel.iW.Common.Library.Data.CIwProductInfo iwProductInfo = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetProductInfo();
            this.MajorVersion = iwProductInfo.MajorVersion;
            this.MinorVersion = iwProductInfo.MinorVersion;
            this.Revision = iwProductInfo.Revision;
        }
    }
}
