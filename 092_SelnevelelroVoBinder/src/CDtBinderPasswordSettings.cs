/*
 * Holds the password and encryption level used when encrypting, as a mutable settings object. Both
 * constructors log function start and end, and log then rethrow any exception. The log line and
 * ToString write string.Empty where the password would go, so the password text does not appear in
 * either.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Common.BinderTK;

namespace Selnevel.elroVo.Binder
{
	/// <summary>
	/// パスワード情報を取得および設定するオブジェクトを定義します。
	/// </summary>
	public class CDtBinderPasswordSettings
	{
		#region [PROPERTIES]
		/// <summary>
		/// 暗号化時のパスワードを設定 or 取得します。
		/// </summary>
		public string Password 
		{
			get { return _password; }
			set { _password = value; }
		}
		
		/// <summary>
		/// 暗号化のレベルを設定 or 取得します。
		/// </summary>
		[CLSCompliant(false)]
		public DtEncryptionLevel EncryptionLevel
		{
			get { return _encryptionLevel; }
			set { _encryptionLevel = value; }
		}
		#endregion [PROPERTIES]

        #region [FIELD]
        /// <summary>
        /// パスワードです。
        /// </summary>
        private string _password;

        /// <summary>
        /// 暗号化のレベルです。
        /// </summary>
        private DtEncryptionLevel _encryptionLevel;
        #endregion [FIELD]



        #region [METHODS]
        #region [PUBLIC]
        /// <summary>
        /// CDtBinderPasswordSettingsオブジェクトのコンストラクタです。
        /// </summary>
        public CDtBinderPasswordSettings()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				// A new object starts with an empty password and RC40BitEncryption, so the level
				// is never left at the enum's default value.
				_password = string.Empty;											// パスワード
				_encryptionLevel = DtEncryptionLevel.RC40BitEncryption;			// 暗号化のレベル
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		[CLSCompliant(false)]
		public CDtBinderPasswordSettings(string i_password, DtEncryptionLevel i_encryptionLevel)
		{
			try
			{
				// The first logged argument is string.Empty and not i_password, so the password
				// text is not written to the log.
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
												, "Argument1 = {0} : Argument2 = {1}", string.Empty, i_encryptionLevel);
				// The value is stored as given, with no null or length check, so a null password
				// stays null until Password is set again.
				_password = i_password;												// パスワード
				_encryptionLevel = i_encryptionLevel;								// 暗号化のレベル
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
        /// <summary>
        /// オブジェクトの文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの文字列です。</returns>
        public override string ToString()
		{
			// The password slot is always formatted as an empty string; only the encryption level
			// shows the object's real state.
			return string.Format(CultureInfo.CurrentCulture, "Password: {0} EncryptionLevel: {1}", string.Empty, this.EncryptionLevel);
		}
        #endregion [PUBLIC]
        #endregion [METHODS]
    }
}
