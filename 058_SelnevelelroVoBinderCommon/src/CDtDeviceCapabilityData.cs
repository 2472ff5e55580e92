/*
 * Pairs a device capability identifier with the dictionary of conditions used to fetch it. The
 * public constructor logs the call and stores both values, which outside code can then only read;
 * ToString formats them through the shared formatter.
 */
namespace Selnevel.elroVo.Binder.Common
{
	using System.Collections.Generic;
	using System.Globalization;

	using iW.Common.Library.Log;

	/// <summary>
	/// デバイスケーパビリティデータ管理に関する処理されます。
	/// </summary>
	public class CDtDeviceCapabilityData
	{
		/// <summary>
		/// ログクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtDeviceCapabilityData";

		/// <summary>
		/// デバイスケーパビリティ識別子を取得します
		/// </summary>
		public DtDeviceCapabilityIdentifier DeviceCapabilityIdentifier { get; private set; }

		/// <summary>
		/// フェッチ条件を取得します
		/// </summary>
		public Dictionary<DtAttribute, object> Conditions { get; private set; }

		/// <summary>
		/// コンストラクタ。内部管理用の各変数を初期化します。
		/// </summary>
		private CDtDeviceCapabilityData()
		{
			
		}

		/// <summary>
		/// デバイスキャパシティデータを作成する。
		/// </summary>
		public CDtDeviceCapabilityData(DtDeviceCapabilityIdentifier i_deviceCapabilityIdentifier, Dictionary<DtAttribute, object> i_conditions)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_deviceCapabilityIdentifier, i_conditions);
				this.DeviceCapabilityIdentifier = i_deviceCapabilityIdentifier;
				// The dictionary is stored as passed, not copied, so later changes by the caller
				// also appear through Conditions.
				this.Conditions = i_conditions;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// データオブジェクト全体を文字列化した文字列を返します
		/// </summary>
		/// <returns>文字列化されたクラス情報</returns>
		public override string ToString()
		{
			// The base text, identifier and conditions are formatted as labeled name-value pairs.
			return
				CIwToStringFormatter.Format(
					CultureInfo.CurrentCulture,
					"Base", base.ToString(),
					"DeviceCapabilityIdentifier", this.DeviceCapabilityIdentifier,
					"Conditions", this.Conditions
				   );
		}
	}
}
