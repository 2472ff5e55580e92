/*
 * Lets the user pick one client certificate from the current user's certificate stores, using the
 * system certificate selection dialog. One of the SetCertificates overloads must run first. It
 * fills the candidate collection either from every store name except AddressBook and Disallowed,
 * or from one given store, optionally limited to self-signed certificates, and it returns whether
 * any were found. OpenDialog then shows those candidates, parented to Owner's window handle when
 * Owner is set, and keeps the single chosen certificate for the Certificate property. Until
 * SetCertificates runs, the candidate collection is empty.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Interop;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.NoneWPF
{
    /// <summary>
    /// CDtSelectCertificateDialog クラス
    /// </summary>
    public sealed class CDtSelectCertificateDialog
    {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtSelectCertificateDialog";
        #region メンバー変数

        /// <summary>
        /// 選択したクライアント証明書
        /// </summary>
        private X509Certificate2 _certificate;

        /// <summary>
        /// コレクション
        /// </summary>
        private X509Certificate2Collection m_targetCertificates;
        #endregion メンバー

        #region プロパティ

        /// <summary>
        /// Owner
        /// </summary>
        public Window Owner { get; set; }

        /// <summary>
        /// 選択したクライアント証明書
        /// </summary>
        public X509Certificate2 Certificate
        {
            // Holds the last selection. It is null before any selection, and a cancelled
            // OpenDialog leaves it as it was.
            get { return _certificate; }
        }
        #endregion プロパティ

        /// <summary>
        /// CDtSelectCertificateDialog クラスのデフォルト コンストラクタ
        /// </summary>
        public CDtSelectCertificateDialog()
        {
            // Starts empty, so calling OpenDialog before SetCertificates offers no certificates.
            this.m_targetCertificates = new X509Certificate2Collection();
        }

        /// <summary>
        /// クライアント証明書選択ダイアログを表示して、選択されたクライアント証明書を保持する。
        /// </summary>
        /// <param name="i_title">表示タイトル</param>
        /// <param name="i_message">表示メッセージ</param>
        /// <returns>結果</returns>
        [System.Security.SecurityCritical]
        public bool OpenDialog(string i_title,
                        string i_message)
        {
            // The collection prepared by the last SetCertificates call.
            X509Certificate2Collection targetCertificates = this.m_targetCertificates;
            // Replaced by whichever SelectFromCollection call runs below.
            X509Certificate2Collection certificates       = new X509Certificate2Collection();
            ///ウィンドウハンドルの指定有り
            if (this.Owner != null)
            {
                //ウィンドウハンドルを取得
                IntPtr owner = (new WindowInteropHelper(this.Owner)).Handle;

                // Passing the owner's window handle makes the picker a child of that window; the
                // handle is zero if that window has not been shown yet.
                certificates = X509Certificate2UI.SelectFromCollection(targetCertificates,
                                                                       i_title, i_message,
                                                                       X509SelectionFlag.SingleSelection,
                                                                       owner);
            }
            else
            {
                // Without an Owner, the picker opens with no parent window.
                certificates = X509Certificate2UI.SelectFromCollection(targetCertificates,
                                                                       i_title, i_message,
                                                                       X509SelectionFlag.SingleSelection);

            }
            //証明書の選択が完了している場合
            if (0 < certificates.Count)
            {
                // SingleSelection allows at most one item. A cancelled picker returns an empty
                // collection, which leads to false.
                this._certificate = certificates[0];
                return true;
            }
            return false;
        }
        #region Internal APIs

        /// <summary>
        /// クライアント証明書を設定する
        /// </summary>
        internal bool SetCertificates()
        {
            // Searches every store from getTargetStoreNames, without the self-signed filter.
            bool isSucceeded = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSelectCertificateDialog.SetCertificates");



                //全ての証明書ストア名を取得
                IList<StoreName> targetStoreNameList = CDtSelectCertificateDialog.getTargetStoreNames();
                //証明書を登録する
                isSucceeded = this.setCertificates(targetStoreNameList, false);
                return isSucceeded;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSelectCertificateDialog.SetCertificates", "Return = {0}", isSucceeded);
            }
        }

        /// <summary>
        /// クライアント証明書を設定する
        /// </summary>
        /// <param name="i_targetStoreName">i_targetStoreName</param>
        /// <param name="i_isSelfSignOnly">i_isSelfSignOnly</param>
        internal bool SetCertificates(StoreName i_targetStoreName,
                                      bool      i_isSelfSignOnly)
        {
            // Wraps the single store in a list so that one private loader serves both overloads.
            bool isSucceeded = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSelectCertificateDialog.SetCertificates",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_targetStoreName, i_isSelfSignOnly);

                //ストア名を生成
                List<StoreName> targetStoreNames = new List<StoreName>();
                //ストア名を追加
                targetStoreNames.Add(i_targetStoreName);

                //証明書を登録
                isSucceeded = this.setCertificates(targetStoreNames, i_isSelfSignOnly);
                return isSucceeded;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSelectCertificateDialog.SetCertificates", "Return = {0}", isSucceeded);
            }
        }

        #endregion Internal APIs

        #region Private methods

        /// <summary>
        /// 全ての証明書ストア名を取得する
        /// </summary>
        private static IList<StoreName> getTargetStoreNames()
        {
            // Builds the list from every StoreName value in declared order, leaving out
            // AddressBook and Disallowed.
            List<StoreName> list = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSelectCertificateDialog.getTargetStoreNames");

                list = new List<StoreName>();

                StoreName[] targetStoreNames = (StoreName[])Enum.GetValues(typeof(StoreName));

                foreach (StoreName targetStoreName in targetStoreNames)
                {
                    switch (targetStoreName)
                    {
                        // These two stores are skipped: continue moves on to the next value
                        // without adding it.
                        case StoreName.AddressBook:
                        case StoreName.Disallowed:
                            continue;

                        default:
                            break;
                    }
                    list.Add(targetStoreName);
                }
                return list;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSelectCertificateDialog.getTargetStoreNames", "Return = {0}", list);
            }
        }

        /// <summary>
        /// クライアント証明書を設定する
        /// </summary>
        /// <param name="i_targetStoreNameList">i_targetStoreNameList</param>
        /// <param name="i_isSelfSignOnly">i_isSelfSignOnly</param>
        private bool setCertificates(IList<StoreName> i_targetStoreNameList,
                                     bool             i_isSelfSignOnly)
        {
            // Replaces the candidate collection on each call, so the last SetCertificates call
            // decides what OpenDialog offers. The result is true only for a non-null, non-empty
            // collection.
            bool isSucceeded = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSelectCertificateDialog.setCertificates",
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        i_targetStoreNameList, i_isSelfSignOnly);

                //自己署名証明書抽出指定の場合
                if (i_isSelfSignOnly == true)
                {
                    // With the self-signed filter, the certificate manager loads only the current
                    // user's self-signed certificates from the listed stores.
                    this.m_targetCertificates = CDtCertificateManager.GetCurrentUserSelfSignCertificates(i_targetStoreNameList);
                }
                //自己署名証明書抽出指定以外の場合
                else
                {
                    this.m_targetCertificates = CDtCertificateManager.GetCurrentUserCertificates(i_targetStoreNameList);
                }

                // A null result and an empty result both give false, and m_targetCertificates
                // keeps that result in either case.
                if (this.m_targetCertificates != null && 0 < this.m_targetCertificates.Count)
                {
                    isSucceeded = true;
                }
                return isSucceeded;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSelectCertificateDialog.setCertificates", "Return = {0}", isSucceeded);
            }

        }

        #endregion Private methods
    }
}
