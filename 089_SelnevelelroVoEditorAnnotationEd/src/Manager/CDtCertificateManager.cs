/*
 * Creates self-signed RSA signing certificates and manages them in the current user's certificate
 * stores. CreateCertificate returns a certificate whose private key is loaded so that it stays
 * with the certificate in a store. AddCertificateToCurrentUserStore then places that certificate
 * in the personal (My) store. Both getters scan the listed stores through one helper that keeps
 * only certificates with a private key, and optionally only those whose subject equals their
 * issuer. Each method logs its start and its end in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 署名用証明書の管理 (自己署名証明書の作成、現在のユーザーの証明書ストアへの登録・取得・削除)
    /// </summary>
    internal static class CDtCertificateManager
    {
        #region Constants
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtCertificateManager";

        /// <summary>作成する鍵の長さ (ビット)</summary>
        private const int KEY_SIZE = 2048;

        /// <summary>作成する証明書の有効年数</summary>
        private const int VALID_YEARS = 5;
        #endregion

        #region Methods
        /// <summary>
        /// 発行者名を主体とする署名用の自己署名証明書を作成する (秘密鍵付き、ストアへ保存できる形)
        /// </summary>
        /// <param name="i_issuerName">発行者名</param>
        /// <param name="i_notBefore">有効期間の開始日時 (UTC)</param>
        /// <returns>作成した証明書</returns>
        internal static X509Certificate2 CreateCertificate(string i_issuerName, DateTime i_notBefore)
        {
            // Stays null if creation throws, so the end log then shows null.
            X509Certificate2 result = null;
            try
            {
                // i_issuerName must be non-null because of the Replace below. An embedded quote is
                // doubled, so a"b becomes CN="a""b".
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".CreateCertificate",
                    "Argument1 = {0} : Argument2 = {1}", i_issuerName, i_notBefore);

                // 名前は引用符で囲み、区切り文字を含んでも一つの CN として扱う
                X500DistinguishedName subject = new X500DistinguishedName(
                    "CN=\"" + i_issuerName.Replace("\"", "\"\"") + "\"");

                // The 2048-bit key is disposed after the certificate has been exported and
                // reloaded.
                using (RSA key = RSA.Create(KEY_SIZE))
                {
                    // Signed with SHA-256 and PKCS#1 v1.5 padding.
                    CertificateRequest request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    // Marks the certificate as not a certificate authority, with no path length
                    // limit, as a non-critical extension.
                    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                    // Limits the key to digital signature and non-repudiation, as a critical
                    // extension.
                    request.CertificateExtensions.Add(new X509KeyUsageExtension(
                        X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
                    // Adds a subject key identifier derived from the request's public key.
                    request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));

                    // SpecifyKind only relabels the value; it does no time-zone conversion. A
                    // Local 09:00 stays 09:00 and is read as 09:00 UTC.
                    DateTimeOffset notBefore = new DateTimeOffset(DateTime.SpecifyKind(i_notBefore, DateTimeKind.Utc));
                    // The validity period ends exactly VALID_YEARS (5) calendar years after
                    // notBefore.
                    using (X509Certificate2 created = request.CreateSelfSigned(notBefore, notBefore.AddYears(VALID_YEARS)))
                    {
                        // 一時的な鍵のままではストアに残らないため、PFX を経由して保存可能な鍵として読み直す
                        byte[] pfx = created.Export(X509ContentType.Pfx, string.Empty);
                        // The PFX with an empty password is reloaded with a persisted, user-level,
                        // exportable key. This is the certificate that is returned.
                        result = new X509Certificate2(pfx, string.Empty,
                            X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable);
                    }
                }
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CreateCertificate", "Return = {0}", result);
            }
        }

        /// <summary>
        /// 証明書を現在のユーザーの個人ストアに登録する
        /// </summary>
        /// <param name="i_certificate">登録する証明書</param>
        internal static void AddCertificateToCurrentUserStore(X509Certificate2 i_certificate)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".AddCertificateToCurrentUserStore", "Argument1 = {0}", i_certificate);

                // Always targets the personal (My) store. The delete method, by contrast, takes
                // the store name from the caller.
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                try
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(i_certificate);
                }
                finally
                {
                    // The store is closed even when Open or Add throws.
                    store.Close();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".AddCertificateToCurrentUserStore");
            }
        }

        /// <summary>
        /// 現在のユーザーのストアから署名に使える (秘密鍵を持つ) 証明書を取得する
        /// </summary>
        /// <param name="i_storeNames">検索するストア名</param>
        /// <returns>証明書</returns>
        internal static X509Certificate2Collection GetCurrentUserCertificates(IList<StoreName> i_storeNames)
        {
            // Any certificate with a private key qualifies, whoever issued it.
            return getCurrentUserCertificates(i_storeNames, false);
        }

        /// <summary>
        /// 現在のユーザーのストアから自己署名の (主体と発行者が同じで秘密鍵を持つ) 証明書を取得する
        /// </summary>
        /// <param name="i_storeNames">検索するストア名</param>
        /// <returns>証明書</returns>
        internal static X509Certificate2Collection GetCurrentUserSelfSignCertificates(IList<StoreName> i_storeNames)
        {
            // Adds the subject-equals-issuer test on top of the private-key filter.
            return getCurrentUserCertificates(i_storeNames, true);
        }

        /// <summary>
        /// 証明書を現在のユーザーのストアから削除する
        /// </summary>
        /// <param name="i_certificate">削除する証明書</param>
        /// <param name="i_storeName">ストア名</param>
        internal static void DeleteCurrentUserCertificate(X509Certificate2 i_certificate, StoreName i_storeName)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".DeleteCurrentUserCertificate",
                    "Argument1 = {0} : Argument2 = {1}", i_certificate, i_storeName);

                // The same certificate may sit in other stores; it is removed only from the named
                // one.
                X509Store store = new X509Store(i_storeName, StoreLocation.CurrentUser);
                try
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(i_certificate);
                }
                finally
                {
                    store.Close();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".DeleteCurrentUserCertificate");
            }
        }

        /// <summary>
        /// 現在のユーザーのストアから証明書を集める
        /// </summary>
        /// <param name="i_storeNames">検索するストア名</param>
        /// <param name="i_isSelfSignOnly">自己署名証明書だけを集めるか</param>
        /// <returns>証明書</returns>
        private static X509Certificate2Collection getCurrentUserCertificates(IList<StoreName> i_storeNames, bool i_isSelfSignOnly)
        {
            // Returned empty when i_storeNames is null or no store holds a match.
            X509Certificate2Collection result = new X509Certificate2Collection();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getCurrentUserCertificates",
                    "Argument1 = {0} : Argument2 = {1}", i_storeNames, i_isSelfSignOnly);

                if (i_storeNames != null)
                {
                    foreach (StoreName storeName in i_storeNames)
                    {
                        X509Store store = new X509Store(storeName, StoreLocation.CurrentUser);
                        try
                        {
                            // OpenExistingOnly makes a missing store throw a
                            // CryptographicException. The catch below logs it and the loop moves
                            // on to the next name.
                            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                            foreach (X509Certificate2 certificate in store.Certificates)
                            {
                                // A certificate without a private key cannot sign, so it is always
                                // skipped.
                                if (!certificate.HasPrivateKey)
                                {
                                    continue;
                                }
                                if (i_isSelfSignOnly && !isSelfSigned(certificate))
                                {
                                    continue;
                                }
                                // Results from several stores are collected together. A
                                // certificate held in two listed stores appears twice.
                                result.Add(certificate);
                            }
                        }
                        catch (CryptographicException ex)
                        {
                            // 存在しないストアは飛ばして次を探す
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                        finally
                        {
                            store.Close();
                        }
                    }
                }
                return result;
            }
            finally
            {
                // Logs only the number of certificates found.
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getCurrentUserCertificates", "Return = {0}", result.Count);
            }
        }

        /// <summary>
        /// 自己署名証明書か (主体と発行者が同じ)
        /// </summary>
        /// <param name="i_certificate">証明書</param>
        /// <returns>自己署名証明書なら true</returns>
        private static bool isSelfSigned(X509Certificate2 i_certificate)
        {
            // Compares the encoded subject and issuer names byte for byte. The signature is not
            // checked.
            return i_certificate.SubjectName.RawData.SequenceEqual(i_certificate.IssuerName.RawData);
        }
        #endregion
    }
}
