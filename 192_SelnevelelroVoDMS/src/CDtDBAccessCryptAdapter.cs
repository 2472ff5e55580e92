/*
 * Public entry point for account storage. It picks the connection-info store or the connection
 * cache at construction, forwards each call to it, and protects credentials on the way in and out.
 * User name, password and domain are encrypted with Windows DPAPI for the current user and stored
 * as Base64 text. The cabinet ID stays readable because the inner store matches entries on it. On
 * reads, text that is not valid Base64 or cannot be decrypted causes the whole store to be reset
 * and null to be returned.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS
{
    
    public class CDtDBAccessCryptAdapter : IDtDBAccess
    {
        /// <summary>
        /// The inner store chosen by the constructor; every public method delegates to it.
        /// </summary>
        internal IDtDBAccess DBAccessor { get; set; }

        /// <summary>
        /// Passed to both Protect and Unprotect. The same value must be used in both directions or
        /// decryption fails.
        /// </summary>
        internal byte[] AdditionalEntropy { get; private set; }
    
        /// <summary>
        /// With no argument the adapter works on the connection-info store.
        /// </summary>
        public CDtDBAccessCryptAdapter()
            : this(DtDBType.ConnectionInfoDB)
        {
        }

        public CDtDBAccessCryptAdapter(DtDBType i_dbType)
        {
            switch (i_dbType)
            {
                case DtDBType.ConnectionInfoDB:
                    DBAccessor = new CDtDBAccessor();
                    break;

                case DtDBType.ConnectionCache:
                    DBAccessor = new CDtCacheDBAccessor();
                    break;

                default:
                    // Any other DtDBType is rejected here, so construction never leaves DBAccessor
                    // null.
                    throw CDtArgumentException.NewInstance("Invalid DBtype.");
            }

            //暗号化用要素
            AdditionalEntropy = new byte[] { 0x00, 0x00, 0x00, 0x00 };
        }
    
        public void AddCache(string i_cabinetId, string i_connectorAddinTokenName, IDtAccount i_account)
        {
            CDtLoggerBasics.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            CDtLoggerBasics.LogComment(2u, "cabinetId:{0}, authType:{1}", i_cabinetId, i_connectorAddinTokenName);

            // Both checks run before anything is encrypted, so a null or empty cabinet ID or a
            // null account throws and leaves the store unchanged.
            validateCabinetId(i_cabinetId);
            vaildateAccount(i_account);

            // A fresh CDtCabinetAccount is built so that encryption does not modify the caller's
            // account object.
            CDtCabinetAccount encryptAccount = new CDtCabinetAccount();
            encryptAccount.CabinetId = i_cabinetId;
            if (i_account != null)
            {
                encryptAccount.UserName = encrypt(i_account.UserName);
                encryptAccount.Password = encrypt(i_account.Password);
                encryptAccount.Domain = encrypt(i_account.Domain);
            }

            // The cabinet ID is passed in plain text because the inner store matches entries by
            // it.
            DBAccessor.AddCache(i_cabinetId, i_connectorAddinTokenName, encryptAccount);
            CDtLoggerBasics.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }

        public void RemoveCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            CDtLoggerBasics.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            CDtLoggerBasics.LogComment(2u, "cabinetId:{0}, authType:{1}", i_cabinetId, i_connectorAddinTokenName);

            validateCabinetId(i_cabinetId);

            DBAccessor.RemoveCache(i_cabinetId, i_connectorAddinTokenName);

            CDtLoggerBasics.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }

        public virtual IDtAccount GetCache(string i_cabinetId, string i_connectorAddinTokenName)
        {
            CDtLoggerBasics.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            CDtLoggerBasics.LogComment(2u, "cabinetId:{0}, authType:{1}", i_cabinetId, i_connectorAddinTokenName);

            validateCabinetId(i_cabinetId);

            IDtAccount result = DBAccessor.GetCache(i_cabinetId, i_connectorAddinTokenName);

            // Only CDtCabinetAccount results are decrypted; a null result (no match) passes
            // through unchanged.
            CDtCabinetAccount plainAccount = result as CDtCabinetAccount;
            try
            {
                if (plainAccount != null)
                {
                    // Decryption works on the object the inner store just built from the file, so
                    // the stored ciphertext is not affected.
                    plainAccount.Password = decrypt(plainAccount.Password);
                    plainAccount.UserName = decrypt(plainAccount.UserName);
                    plainAccount.Domain = decrypt(plainAccount.Domain);
                }
            }
            catch (FormatException ex /*復号化できず*/)
            {
                CDtLoggerBasics.LogException(ex);

                RemoveAllCache();
                result = null;
            }
            catch (CryptographicException ex /*復号化できず*/)
            {
                CDtLoggerBasics.LogException(ex);

                RemoveAllCache();
                result = null;
            }
            CDtLoggerBasics.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "");

            return result;
        }

        public void RemoveAllCache()
        {
            CDtLoggerBasics.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "");

            DBAccessor.RemoveAllCache();

            CDtLoggerBasics.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }

        /// <summary>
        /// 文字列を暗号化する。
        /// </summary>
        /// <param name="i_target">暗号化前文字列</param>
        /// <returns>暗号化後文字列</returns>
        private string encrypt(string i_target)
        {
            // windows標準の暗号化処理を行う
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(i_target), AdditionalEntropy, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// 文字列を複合化する。
        /// </summary>
        /// <param name="i_target">復号化前文字列</param>
        /// <returns>復号化後文字列</returns>
        private string decrypt(string i_target)
        {
            // windows標準の復号化処理を行う
            byte[] target = ProtectedData.Unprotect(Convert.FromBase64String(i_target), AdditionalEntropy, DataProtectionScope.CurrentUser);
            // Decoding with UTF-8 mirrors the UTF-8 encoding in encrypt, so any Unicode text
            // round-trips.
            return Encoding.UTF8.GetString(target);
        }

        /// <summary>
        /// cabinetIdを検証する。
        /// </summary>
        /// <param name="cabinetId">cabinetId</param>
        /// <exception cref="CDtException">cabinetIdが不正</exception>
        private static void validateCabinetId(string cabinetId)
        {
            // Empty IDs are rejected as well as null ones, since the inner store lowercases the ID
            // and builds an XPath literal from it.
            if (string.IsNullOrEmpty(cabinetId))
            {
                throw CDtArgumentException.NewInstance("Expected i_cabinetID isn't null or empty, but not.");
            }
        }

        /// <summary>
        /// accountを検証する。
        /// </summary>
        /// <param name="account">account</param>
        /// <exception cref="CDtException">accountが不正</exception>
        private static void vaildateAccount(IDtAccount account)
        {
            if (null == account)
            {
                throw CDtArgumentException.NewInstance("Expected i_account isn't null, but not.");
            }
        }

    }

}
