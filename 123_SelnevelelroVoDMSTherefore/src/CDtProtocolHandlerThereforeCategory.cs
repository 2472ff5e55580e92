/*
 * Adapts a caller's item, property and search model to a single server-side category object,
 * covering connecting, check-in and check-out, searches, upload, download, copy, versions and the
 * recycle bin. Connect must run first: it creates m_category, through which every later server
 * call goes, and it fills m_LibrarySettings with the cabinet path, ID, capabilities and the merged
 * property definitions that the other methods read. Incoming property lists are normalized before
 * they are sent: annotation text is shortened, string, int and decimal values are fitted to their
 * definitions, and a fixed set of basic properties is always requested. Most public methods catch
 * CDtThereforeException, log it and throw the mapped exception built by convertToCDtException.
 * File and folder names from the server are cleaned against restriction rules read from embedded
 * XML resources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// CDtProtocolHandlerThereforeCategory Class
    /// </summary>
    [CDtClassIdAttribute(5, 3, 2)]
    internal class CDtProtocolHandlerThereforeCategory
    {
        /// <summary>
        /// Replacement text that the replaceFileName overloads write in place of each restricted
        /// string or character found in a summary or file name.
        /// </summary>
        private const string FILENAME_REPLACE_STRING = "_";

        /// <summary>
        /// Category connection. Connect creates it, and Disconnect or a failed path check in
        /// Connect disposes it and sets it to null. Almost every operation dereferences it, so
        /// those operations need a successful Connect first.
        /// </summary>
        private CDtCategory m_category = null;

        /// <summary>
        /// Created once in the constructor and never replaced. It holds the credential, cabinet
        /// path and ID, cabinet capability and property definitions that AuthObject, CabinetPath,
        /// CabinetId and the Get methods expose.
        /// </summary>
        private CDtLibrarySettings m_LibrarySettings = null;

        /// <summary>
        /// Filename restriction rules. The instance replaceFileName loads them from the embedded
        /// resource on first use and reuses them for the rest of this object's life.
        /// </summary>
        private CDtRestrictData m_restrictData = null;

        /// <summary>
        /// AuthObject property
        /// </summary>
        public ICredentials AuthObject
        {
            // Reading throws CDtInvalidOperationException while no credential is stored, for
            // example after Disconnect, which sets it to null. Connect casts the value to
            // NetworkCredential, so only that type can connect with a cabinet ID.
            get
            {
                if(m_LibrarySettings.Credential == null)
                {
                    throw CDtInvalidOperationException.NewInstance("AuthObject is null");
                }

                return m_LibrarySettings.Credential;
            }
            set
            {
                // Stores any value, including null. Disconnect relies on this to drop the
                // credential.
                m_LibrarySettings.Credential = value;
            }
        }


        /// <summary>
        /// CabinetPath property
        /// </summary>
        public string CabinetPath
        {
            get
            {
                return m_LibrarySettings.CabinetPath;
            }
            set
            {
                // The value goes through CDtThereforeUtilities.TrimSlash before it is stored, so
                // the getter may return something other than what was assigned. Connect compares
                // against this stored form.
                m_LibrarySettings.CabinetPath = CDtThereforeUtilities.TrimSlash(value);
            }
        }

        /// <summary>
        /// CabinetId property
        /// </summary>
        public string CabinetId
        {
            get
            {
                return m_LibrarySettings.CabinetId;
            }
            set
            {
                // Kept as a string. Connect parses it as an integer to choose which category to
                // open, and afterwards overwrites it with the server's category ID formatted in
                // the invariant culture.
                m_LibrarySettings.CabinetId = value;
            }
        }

        /// <summary>
        /// CDtProtocolHandlerThereforeCategory
        /// </summary>
        public CDtProtocolHandlerThereforeCategory()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Only the settings container is built here. No server connection exists until
                // Connect.
                m_LibrarySettings = new CDtLibrarySettings();
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetCabinetCapability method
        /// </summary>
        /// <returns>CabinetCapability</returns>
        public CDtCabinetCapability GetCabinetCapability()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Returns the same capability object that Connect edits in place, so its
                // annotation, comment, version and summary-length fields describe the server only
                // after Connect has run.
                return m_LibrarySettings.CabinetCapability;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetCabinetProperties method
        /// </summary>
        /// <returns>List of CDtItemProperty</returns>
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Connect fills this list through SetCabinetProperties. getLibraryItem uses the
                // same list, so library items share these property objects.
                return m_LibrarySettings.CabinetProperties;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetItemPropertyDefinitions method
        /// </summary>
        /// <returns>CDtCabinetItemPropertyDefinition</returns>
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // addUserIndexDefinition replaces this definition during Connect. Before that it
                // is whatever the settings object was constructed with.
                return m_LibrarySettings.CabinetItemPropertyDefinition;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetExtensionItemProperties method
        /// </summary>
        /// <returns>List of CDtItemProperty</returns>
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // The extension list is the merged set that addUserIndexDefinition built from the
                // server fields and the local definitions.
                return m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Delete method
        /// </summary>
        /// <param name="i_item">CDtItem for delete</param>
        /// <param name="i_recycleBinOperation">recycle bin operation</param>
        public void Delete(CDtItem i_item, int i_recycleBinOperation)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtArgumentValidator.ValidateItem(i_item);
                // Only FILE items are accepted. Any other item type is rejected by the validator
                // before the server is contacted.
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // The document is deleted on the server first. The optional purge below then acts
                // on the entry this delete produced.
                m_category.DeleteDoc(i_item.ID);

                // Every value other than None triggers the purge, and the exact value is not
                // examined further. None leaves the document in the recycle bin.
                if(!((int) DtRecycleBinOperation.None).Equals(i_recycleBinOperation))
                {
                    CDtRecycleBinItem recycleBinItem = new CDtRecycleBinItem();
                    recycleBinItem.ID = i_item.ID;
                    // DateTime.Today gives midnight of the current local day. It is the only field
                    // set besides the ID.
                    recycleBinItem.DeleteTime = DateTime.Today;

                    // The purge goes through the public DeleteRecycleBinItems with physical
                    // deletion set to true. That call prepares the delete-log folder itself and
                    // may retry once.
                    DeleteRecycleBinItems(new List<CDtRecycleBinItem>() { recycleBinItem }, true);
                }

            }
            catch(CDtThereforeException exception)
            {
                // Server errors from the delete or the purge are logged and reach the caller as
                // the exception type chosen by convertToCDtException.
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Connect a library.<br/>
        /// </summary>
        /// <param name="i_moveLicense">license move</param>
        public void Connect(bool i_moveLicense)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Stays 0 unless parseCabinetId succeeds. It is only used in the branch that opens
                // a specific cabinet.
                int cabinetId = 0;

                // Registers these six canonical names through a static call on CDtCategory before
                // any instance is created. The call therefore acts at class level and not just on
                // this connection.
                CDtCategory.SetExtCanonicalNameList(new List<string>
                                                    {
                                                        "CWSAnnotation",
                                                        "CWSHasAnnotation",
                                                        "CWSHasMemo",
                                                        "CWSMemo",
                                                        "CWSMemoColor",
                                                        "CWSTotalPages"
                                                    });
                // A CabinetId that parses as an integer means open that specific cabinet with the
                // stored credential. An unparsable or empty ID takes the argument-less branch
                // below.
                if(parseCabinetId(ref cabinetId))
                {
                    // A direct cast. If the credential is missing, the AuthObject getter throws.
                    // If the credential is some other ICredentials type, the cast throws
                    // InvalidCastException.
                    NetworkCredential networkCredential = (NetworkCredential)AuthObject;

                    string userName = networkCredential.UserName;
                    string password = networkCredential.Password;
                    if(!string.IsNullOrEmpty(networkCredential.Domain))
                    {
                        userName = networkCredential.Domain + @"\" + userName;
                    }

                    // An older connection is disposed before it is replaced, so calling Connect
                    // again does not keep two category objects alive.
                    if(m_category != null)
                    {
                        m_category.Dispose();
                        m_category = null;
                    }
                    // The last argument passes the caller's license-move flag straight to the
                    // category factory.
                    m_category = CDtCategory.CreateInstance(userName, password, cabinetId, i_moveLicense);
                    // The expected cabinet URL is the scheme prefix from makeServerPath, then the
                    // server path, a slash and the stored CabinetId. For example, server path
                    // "srv" and ID "12" give the http prefix followed by "srv/12".
                    string urlPath = makeServerPath(m_category.ServerPath) + CabinetId;

                    // The stored CabinetPath must contain that URL. Otherwise the settings
                    // describe a different server, so the new connection is disposed and set to
                    // null before CDtDMSNotFoundException is thrown.
                    if(!CabinetPath.Contains(urlPath))
                    {
                        m_category.Dispose();
                        m_category = null;
                        throw CDtDMSNotFoundException.NewInstance("Different settings for the server");
                    }

                    // On success the ID is rewritten from the server and the path is replaced by
                    // the URL just built. This normalizes whatever the caller stored.
                    CabinetId = m_category.ID.ToString(CultureInfo.InvariantCulture);
                    CabinetPath = urlPath;
                }
                else
                {
                    // Without a usable ID, the argument-less factory decides which category opens.
                    // Its path is then built from the category Name rather than its ID.
                    m_category = CDtCategory.CreateInstance();
                    CabinetId = m_category.ID.ToString(CultureInfo.InvariantCulture);
                    CabinetPath = makeServerPath(m_category.ServerPath) + m_category.Name;
                }

                // Server, tenant and category names are checked against the embedded path rules. A
                // match throws CDtInvalidPathException, and m_category stays set.
                checkTForeSvrPath(m_category.ServerName,m_category.TenantName, m_category.Name);

                // Categories that belong to a case definition are refused. Disconnect disposes the
                // category and clears the credential before the exception is thrown.
                if(m_category.BelongsToCaseDefinitionNo != 0)
                {
                    Disconnect();
                    throw CDtNotSupportedLibraryException.NewInstance("Belongs To CaseDefinition.");
                }
                // Recorded with the final CabinetId, so both branches above store the server's own
                // ID.
                m_LibrarySettings.SetCabinetProperties(CabinetId, m_category.Name,  m_category.Description);

                // Must run before the annotation check below, because that check looks the
                // annotation property up in the definition this call builds.
                addUserIndexDefinition();

                // If the merged definition has no annotation extension property, annotation string
                // management is switched off in the capability.
                if(null == m_LibrarySettings.CabinetItemPropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.Annotation"))
                {
                    m_LibrarySettings.CabinetCapability.AnnotationStringManagement = false;
                }
                // These three capability fields come straight from the category's server settings.
                // CheckIn, UpdateItemProperties, Upload, RestoreVersion and DocumentCopy read
                // CheckinCommentManagement to decide whether to validate the comment.
                m_LibrarySettings.CabinetCapability.CheckinCommentManagement = m_category.CheckInCommentsMode;
                m_LibrarySettings.CabinetCapability.VersionUpWithPropertyChanged = m_category.NewVersionOnIndexDataChange;
                m_LibrarySettings.CabinetCapability.SummaryMaxLength = m_category.DocumentTitleLength;
                // The summary length is capped at 123. For example, a DocumentTitleLength of 200
                // is stored as 123, while 80 stays 80.
                if(m_LibrarySettings.CabinetCapability.SummaryMaxLength > 123)
                {
                    m_LibrarySettings.CabinetCapability.SummaryMaxLength = 123;
                }
            }
            catch(CDtThereforeException exception)
            {
                // Connect logs server errors at debug level, unlike the other methods, which use
                // LogErrorException. The mapped exception is thrown the same way.
                CDtThereforeLogging.Instance.LogDebug(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Disconnect a connection to the Cabinet
        /// </summary>
        public void Disconnect()
        {
            // Does nothing when no connection exists. Only then does the credential stay
            // untouched. After a real disconnect, reading AuthObject throws until a new credential
            // is assigned.
            if(m_category != null)
            {
                m_category.Dispose();
                m_category = null;

                // Goes through the property setter, which stores null into the shared settings.
                AuthObject = null;
            }
        }

        /// <summary>
        /// Check in Item.
        /// </summary>
        /// <param name="i_item">Checked in Item instance</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        /// <returns>CDtItem</returns>
        public CDtItem CheckIn(CDtItem i_item, string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // The comment is validated only when the mode equals Optional. In every other mode
                // the comment is passed to the server without any check here.
                if(m_LibrarySettings.CabinetCapability.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional))
                {
                    // i_checkinComment Check
                    CDtArgumentValidator.ValidateString(i_checkinComment);
                }

                // DMS
                m_category.CheckIn(i_item.ID, i_checkinComment);

                // ItemProperty
                var requestedProperties = new List<CDtItemProperty>();
                // Every basic and extension definition is requested, so the returned item reflects
                // the document's state after check-in.
                requestedProperties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.BasicProperties);
                requestedProperties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties);
                // Passing false for the summary flag makes getFileItem replace the Summary
                // property with a value-less clone of its definition.
                return getItemCore(requestedProperties, null, i_item, false);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Check out Item.
        /// </summary>
        /// <param name="i_item">Checked Out Item instance</param>
        public void CheckOut(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                // Nothing is returned and i_item is not updated. A caller that needs the new
                // checkout state must read it again, for example through GetItem.
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // DMS
                m_category.CheckOut(i_item.ID);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Undo check out Item.
        /// </summary>
        /// <param name="i_item">Cancel the check out Item instance</param>
        public void UndoCheckOut(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                // If the server reports DOC_NOT_CHECKEDOUT, the caller receives it as
                // CDtUnCheckedOutException from convertToCDtException.
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // DMS
                m_category.UndoCheckOut(i_item.ID);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get versions of Item <br/>
        /// </summary>
        /// <param name="i_item">CDtItem</param>
        /// <returns>List of CDtHistoryInfo</returns>
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                // The version list comes from the category unchanged. No property normalization is
                // applied to it.
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // DMS
                return m_category.GetDocVersions(i_item.ID);

            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Reverts a soft-deleted recycle bin item.
        /// </summary>
        /// <param name="i_restoreItems">Items to restore</param>
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // A null input stays null and is handed to the server as is.
                IList<CDtRecycleBinItem> copyRestoreItems = null;
                if(i_restoreItems != null)
                {
                    // Only the list is copied. The items and their property objects are the
                    // caller's, so the annotation shortening below changes the caller's property
                    // values in place.
                    copyRestoreItems = new List<CDtRecycleBinItem>(i_restoreItems);

                    foreach(CDtRecycleBinItem recycleBinItem in copyRestoreItems)
                    {
                        // Each item must be a CDtCategoryRecycleBinItem. The as-cast gives null
                        // for any other type, and reading ItemPropertyList then throws outside the
                        // CDtThereforeException handler.
                        cutAnnotationString((recycleBinItem as CDtCategoryRecycleBinItem).ItemPropertyList);
                    }
                }

                // The copied list keeps the caller's order and items. Only annotation values may
                // have changed.
                m_category.RestoreRecycleBinItems(copyRestoreItems);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get list of Item based on the attributes<br/>
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_requestingProperties">The properties returned upon the specified acquisition Item</param>
        /// <param name="i_maxCount">Numbers of acquisitions items</param>
        /// <param name="io_pagingKey">Paging Key</param>
        /// <param name="io_cancel">flag of cancellation</param>
        /// <returns>List of CDtItem</returns>
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, IList<CDtItemProperty> i_requestingProperties, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                IList<CDtItem> itemList = null;
                // A cancel happens only when both a paging key exists and the cancel flag is set.
                // In that case no search runs and null is returned. If the flag is set but the key
                // is empty, a normal search runs and receives the flag.
                if(!string.IsNullOrEmpty(io_pagingKey) && io_cancel)
                {
                    m_category.CancelForAttributeSearch(io_pagingKey);
                    // Clearing the key tells the caller that the paged search is finished.
                    io_pagingKey = null;
                }
                else
                {
                    // Only CDtCategorySearchCondition is accepted. Any other condition type,
                    // including null, is rejected by the argument exception below.
                    CDtCategorySearchCondition searchCondition = i_searchCondition as CDtCategorySearchCondition;
                    if(searchCondition != null)
                    {
                        // Asks the server for one row beyond the condition's total limit. For
                        // example, a TotalMaxCount of 500 gives a fetch count of 501.
                        int fetchCount = searchCondition.TotalMaxCount + 1;
                        // The request always carries the fixed basic property set plus the
                        // caller's extension properties, with any values the caller supplied
                        // copied in.
                        IList<CDtItemProperty> properties = checkRequestingProperties(i_requestingProperties);
                        // The server updates io_pagingKey by reference, so the next call continues
                        // the same result set.
                        itemList = m_category.AttributeSearch(i_searchCondition, properties, i_maxCount, fetchCount, io_cancel, ref io_pagingKey);
                    }
                    else
                    {
                        // Because this is not a CDtThereforeException, it passes the catch below
                        // unchanged.
                        throw CDtArgumentException.NewInstance(string.Format(CultureInfo.InvariantCulture, "i_searchCondition is not CDtCategorySearchCondition. [{0}]", i_searchCondition));
                    }
                }

                return itemList;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Simple Seach
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_requestingProperties">The properties returned upon the specified acquisition Item</param>
        /// <param name="i_maxCount">Numbers of acquisitions items</param>
        /// <param name="io_pagingKey">Paging Key</param>
        /// <param name="io_cancel">flag of cancellation</param>
        /// <returns>List of CDtItem</returns>
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, IList<CDtItemProperty> i_requestingProperties, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                IList<CDtItem> itemList = null;
                // Same cancel rule as AttributeSearch, but it calls the full-text cancel on the
                // server.
                if(!string.IsNullOrEmpty(io_pagingKey) && io_cancel)
                {
                    // The key belongs to a full-text search, so it is released with
                    // CancelForFullTextSearch and then cleared.
                    m_category.CancelForFullTextSearch(io_pagingKey);
                    io_pagingKey = null;
                }
                else
                {
                    CDtCategorySearchCondition searchCondition = i_searchCondition as CDtCategorySearchCondition;
                    if(searchCondition != null)
                    {
                        int fetchCount = searchCondition.TotalMaxCount + 1;
                        // A fixed 0 is passed in the found-flag position. No caller can change it.
                        const int foundFlag = 0;
                        IList<CDtItemProperty> properties = checkRequestingProperties(i_requestingProperties);
                        // The search word and the contents, index and synonym flags come from the
                        // condition. The remaining arguments follow the same pattern as
                        // AttributeSearch.
                        itemList = m_category.FullTextSearch(searchCondition.SearchWord, i_maxCount, fetchCount, searchCondition.IsContentsSearch, searchCondition.IsIndexSearch, searchCondition.IsUseSynonymDictionary, foundFlag, properties, io_cancel, ref io_pagingKey);
                    }
                    else
                    {
                        throw CDtArgumentException.NewInstance(string.Format(CultureInfo.InvariantCulture, "i_searchCondition is not CDtCategorySearchCondition. [{0}]", i_searchCondition));
                    }
                }

                return itemList;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }


        /// <summary>
        /// Get List of CDtCategorySearchItem <br/>
        /// </summary>
        /// <returns>List of CDtCategorySearchItem</returns>
        public IList<CDtCategorySearchItem> GetCategorySearchItemList()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // The server returns the saved search condition list directly.
                return m_category.GetSearchConditionList();
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get Item <br/>
        /// </summary>
        /// <param name="i_categorySearchItem">CDtCategorySearchItem</param>
        /// <returns>CDtCategorySearchItem</returns>
        public CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_categorySearchItem);

                // ItemProperty
                var properties = new List<CDtItemProperty>();
                // The complete basic and extension definitions are passed, so the returned
                // condition can refer to any cabinet property.
                properties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.BasicProperties);
                properties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties);

                // DMS
                return m_category.GetSearchCondition(i_categorySearchItem, properties);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetValidOperations method
        /// </summary>
        /// <returns>List of string</returns>
        public string[] GetValidOperations()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Delegates to the category's GetValidOperators. The string array comes back
                // unchanged.
                return m_category.GetValidOperators();
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetSearchCapability method
        /// </summary>
        /// <returns>serialized search capability</returns>
        public string GetSearchCapability()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // No server call is made. The serialized string is read from the settings object.
                return m_LibrarySettings.SerializedSearchCapability;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetNameRestrict method
        /// </summary>
        /// <returns>name restriction</returns>
        public string GetNameRestrict()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // No server call is made. The restriction text is read from the settings object.
                return m_LibrarySettings.NameRestrict;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get properties and thumbnails of the specified Item.<br/>
        /// </summary>
        /// <param name="i_requestingProperties">The properties that you get from the specified item.</param>
        /// <param name="i_thumbnailsRequest">Specification of Thumbnail to acquire.<br/>
        /// Null means, will not retrieve thumbnails.</param>
        /// <param name="i_item">Item to get</param>
        /// <param name="i_isSummaryRequest">The flag which is a request for Summary</param>
        /// <returns>List of CDtItemProperty</returns>
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);

                // Goes through the public GetItem, which normalizes the request and converts
                // server errors. No catch is needed in this method.
                CDtItem item = GetItem(i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest);

                var properties = new List<CDtItemProperty>();
                // The basic properties come first, then the extension properties, all in the
                // item's own order.
                if(item != null)
                {
                    properties.AddRange(item.BasicProperties);
                    properties.AddRange(item.ExtendProperties);
                }

                // If GetItem returned null, an empty list is returned instead of null.
                return properties;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get the properties value of the specified Item.<br/>
        /// </summary>
        /// <param name="i_requestingProperties">The properties that you get from the specified item.</param>
        /// <param name="i_thumbnailsRequest">Specification of Thumbnail to acquire.<br/>
        /// Null means, will not retrieve thumbnails.</param>
        /// <param name="i_item">Get Item</param>
        /// <param name="i_isSummaryRequest">The flag which is a request for Summary</param>
        /// <returns>The item of property</returns>
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);

                // ItemProperty
                IList<CDtItemProperty> properties = checkRequestingProperties(i_requestingProperties);
                // getItemCore catches and converts server errors itself, so this method has only a
                // finally block.
                return getItemCore(properties, i_thumbnailsRequest, i_item, i_isSummaryRequest);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Update a Item property.<br/>
        /// </summary>
        /// <param name="i_item">Item for set</param>
        /// <param name="i_properties">List of CDtItemProperty that contains the properties to be registered / updated.</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // Same comment rule as CheckIn: validation runs only in the Optional mode.
                if(m_LibrarySettings.CabinetCapability.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional))
                {
                    // i_checkinComment Check
                    CDtArgumentValidator.ValidateString(i_checkinComment);
                }

                IList<CDtItemProperty> properties = null;
                if(i_properties != null)
                {
                    // A shallow list copy. The caller's list keeps its membership, but the
                    // annotation property object inside it is shortened in place.
                    properties = new List<CDtItemProperty>(i_properties);

                    // Annotation text is limited to its line count and MaxLength before the
                    // update. A null list skips this step and reaches the server as null.
                    cutAnnotationString(properties);
                }

                // DMS
                m_category.UpdateDocIndexData(i_item.ID, properties, i_checkinComment);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Upload.<br/>
        /// </summary>
        /// <param name="i_sourcePath">local file path</param>
        /// <param name="i_destItem">Destination</param>
        /// <param name="i_properties">The property of Item</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        /// <returns>CDtItem</returns>
        public CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties, string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogFunctionStart(methodName);
            try
            {
                // The source path is checked first. ValidateNullString is used here, whereas the
                // comment check below uses ValidateString.
                CDtArgumentValidator.ValidateNullString(i_sourcePath);

                // Argument Check
                CDtArgumentValidator.ValidateItem(i_destItem);
                CDtArgumentValidator.ValidateItemType(i_destItem, DtItemType.FILE);

                if(m_LibrarySettings.CabinetCapability.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional))
                {
                    // i_checkinComment Check
                    CDtArgumentValidator.ValidateString(i_checkinComment);
                }

                IList<CDtItemProperty> properties = null;
                if(i_properties != null)
                {
                    properties = new List<CDtItemProperty>(i_properties);

                    cutAnnotationString(properties);
                }

                string sourcePath = i_sourcePath;
                // The alternative path form from CDtCommonFunctions.ReplaceEnFromSlash is used
                // only if a file exists there. Otherwise the original path is sent unchanged.
                string longPath = CDtCommonFunctions.ReplaceEnFromSlash(i_sourcePath);
                // File.Exists returns false for paths it cannot check, so a bad alternative path
                // simply falls back to i_sourcePath.
                if(File.Exists(longPath))
                {
                    sourcePath = longPath;
                }

                // DMS
                string retID = m_category.UploadForBrowser(sourcePath, i_destItem.ID, properties, i_checkinComment);

                // Returns the ID that will be assigned to Item in DMS
                if(string.Compare(i_destItem.ID, "0", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Arborescent response
                    i_destItem.ID = retID;
                }
            
                // The caller's own item is returned. Its ID is replaced by the server's ID only
                // when it was "0". Otherwise the ID from the upload is discarded.
                return i_destItem;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Download Item.<br/>
        /// </summary>
        /// <param name="i_destFolderPath">Destination folder path</param>
        /// <param name="i_sourceItem">Item to download</param>
        /// <param name="i_versionValue">Version</param>
        /// <param name="i_force">Overwrite an existing file</param>
        /// <returns>CDtDownloadInfo</returns>
        public CDtDownloadInfo Download(string i_destFolderPath, CDtItem i_sourceItem, string i_versionValue, bool i_force)
        {
            // Downloads one version into a unique work folder, which is always deleted at the end.
            // A single contained file is extracted and moved to the destination under its
            // sanitized original name. Zero or several files keep the downloaded container, which
            // is moved as <summary>.thex.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            // Declared outside the try block. If validation fails before the folder is created,
            // the finally block sees null, and Directory.Exists(null) returns false.
            string workFolderPath = null;
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateNullString(i_destFolderPath);
                CDtArgumentValidator.ValidateItem(i_sourceItem);
                CDtArgumentValidator.ValidateItemType(i_sourceItem, DtItemType.FILE);

                // A unique folder under the temporary Download path, so two downloads at the same
                // time do not share files.
                workFolderPath = CDtThereforeUtilities.CreateUniqueFolderPath(Path.Combine(CDtThereforeDefines.TemporaryPath, "Download"));

                // DMS
                Tuple<string, int, string> downloadResult = m_category.DownloadThexFile(i_sourceItem.ID, i_versionValue, workFolderPath);
                // The tuple holds the container path, the count of contained documents and the
                // title. A null tuple, an empty path or a negative count is reported as not found.
                if(downloadResult == null || string.IsNullOrEmpty(downloadResult.Item1) || downloadResult.Item2 < 0)
                {
                    throw CDtDMSNotFoundException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Thex File Donwload Error. ID=[{0}],Version=[{1}],FolderPath=[{2}]", i_sourceItem.ID, i_versionValue, workFolderPath));
                }

                string thexFilePath = downloadResult.Item1;
                int documentFileCount = downloadResult.Item2;
                // The title is cleaned with the filename rules. A title that is empty or all
                // whitespace after cleaning falls back to the item ID.
                string summary = replaceFileName(downloadResult.Item3);
                // IsNullOrWhiteSpace also catches a null title, because replaceFileName returns
                // null unchanged.
                if(string.IsNullOrWhiteSpace(summary))
                {
                    summary = i_sourceItem.ID;
                }

                var downloadInfo = new CDtDownloadInfo();
                if(documentFileCount == 1)
                {
                    try
                    {
                        Dictionary<string, string> extractResult = m_category.Extract(thexFilePath, workFolderPath);
                        // Extraction must produce exactly one entry. Its key is the extracted file
                        // path and its value is the original file name.
                        if(extractResult == null || extractResult.Count != 1)
                        {
                            throw CDtDMSException.NewInstance(string.Format(CultureInfo.InvariantCulture, "extractResult is null or extractResult.Count != 1. extractResult=[{0}]", extractResult));
                        }

                        // With exactly one entry, ElementAt(0) is that entry regardless of
                        // dictionary order.
                        string extractedFilePath = extractResult.ElementAt(0).Key;
                        string originalFileName = extractResult[extractedFilePath];
                        // Only the base name is cleaned and the extension is kept. If the rules
                        // restrict some character c, then "xcy.pdf" becomes "x_y.pdf".
                        originalFileName = replaceFileName(Path.GetFileNameWithoutExtension(originalFileName)) + Path.GetExtension(originalFileName);

                        // Builds the destination path with a 255 limit. An empty result means it
                        // cannot fit, which is reported as a path that is too long.
                        string destFilePath = Selnevel.elroVo.Library.UI.CDtDragDropUtility.GetShortFilePath(i_destFolderPath, originalFileName, 255);
                        if(string.IsNullOrEmpty(destFilePath))
                        {
                            throw CDtPathTooLongException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Path too Long Error. i_destFolderPath=[{0}],originalFileName=[{1}]", i_destFolderPath, originalFileName));
                        }

                        // Without i_force an existing file is left in place, and File.Move then
                        // throws IOException, which the catch below wraps.
                        if(i_force && File.Exists(destFilePath))
                        {
                            File.Delete(destFilePath);
                        }
                        // The extracted file is moved, not copied, so the work folder cleanup in
                        // the finally block does not remove it.
                        File.Move(extractedFilePath, destFilePath);

                        downloadInfo.DownloadFilePath = destFilePath;
                        downloadInfo.OriginalFileName = originalFileName;
                        downloadInfo.Summary = summary;
                    }
                    catch(System.Exception exception)
                    {
                        // Every exception in the single-file branch is wrapped as CDtDMSException
                        // with the call arguments, including the path-too-long exception thrown
                        // just above.
                        CDtThereforeLogging.Instance.LogErrorException(exception);
                        throw CDtDMSException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Download Error. i_destFolderPath=[{0}],i_sourceItem=[{1}],i_versionValue=[{2}],i_force=[{3}]", i_destFolderPath, i_sourceItem, i_versionValue, i_force), exception);
                    }

                    return downloadInfo;
                }

                // With zero or several documents the container is delivered as is. For example,
                // the summary "Report" gives "Report.thex".
                string thexFileName = summary + ".thex";
                // The same 255 limit applies. Unlike the single-file branch, these exceptions are
                // not wrapped, so a path-too-long error reaches the caller as
                // CDtPathTooLongException.
                string thexDestFilePath = Selnevel.elroVo.Library.UI.CDtDragDropUtility.GetShortFilePath(i_destFolderPath, thexFileName, 255);
                if(string.IsNullOrEmpty(thexDestFilePath))
                {
                    throw CDtPathTooLongException.NewInstance(string.Format(CultureInfo.InvariantCulture, "Path too Long Error. i_destFolderPath=[{0}],originalFileName=[{1}]", i_destFolderPath, thexFileName));
                }

                // The same overwrite rule as the single-file branch. Without i_force, an existing
                // file makes File.Move throw.
                if(i_force && File.Exists(thexDestFilePath))
                {
                    File.Delete(thexDestFilePath);
                }
                // Moving the container out of the work folder saves it from the recursive delete
                // in the finally block.
                File.Move(thexFilePath, thexDestFilePath);

                downloadInfo.DownloadFilePath = thexDestFilePath;
                downloadInfo.OriginalFileName = thexFileName;
                downloadInfo.Summary = summary;

                return downloadInfo;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);

                // Cleanup runs on every path. A failure to delete the folder is only logged, so it
                // never replaces the method's result or its exception.
                try
                {
                    if(Directory.Exists(workFolderPath))
                    {
                        Directory.Delete(workFolderPath, true);
                    }
                }
                catch (System.Exception exception)
                {
                    CDtThereforeLogging.Instance.LogErrorException(exception);
                }
            }
        }

        /// <summary>
        /// Restore a version of Item.<br/>
        /// </summary>
        /// <param name="i_item">Item to restore</param>
        /// <param name="i_versionValue">Version to restore</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        public void RestoreVersion(CDtItem i_item, string i_versionValue, string i_checkinComment)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check
                CDtArgumentValidator.ValidateItem(i_item);
                CDtArgumentValidator.ValidateItemType(i_item, DtItemType.FILE);

                // Same comment rule as CheckIn. The version value is passed to the server without
                // any local check.
                if(m_LibrarySettings.CabinetCapability.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional))
                {
                    // i_checkinComment Check
                    CDtArgumentValidator.ValidateString(i_checkinComment);
                }

                // DMS
                m_category.RestoreVersion(i_item.ID, i_versionValue, i_checkinComment);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Create a copy of Item.（Document）<br/>
        /// </summary>
        /// <param name="i_sourceItem">Copy Document</param>
        /// <param name="i_destItem">The metadata of the new copied Document</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        /// <param name="i_isIxResetToDefaults">Reset to default register information</param>
        /// <returns>CDtItem</returns>
        private CDtItem DocumentCopy(CDtItem i_sourceItem, CDtItem i_destItem, string i_checkinComment, bool i_isIxResetToDefaults)
        {
            // Copies a document on the server. Server errors are rethrown unconverted so that
            // DocumentInnerCopy and DocumentExtensionCopy can check for INVALID_PARAMETER
            // and retry.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Argument Check 
                CDtArgumentValidator.ValidateItem(i_sourceItem);
                CDtArgumentValidator.ValidateItemType(i_sourceItem, DtItemType.FILE);

                if(m_LibrarySettings.CabinetCapability.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional))
                {
                    // i_checkinComment Check
                    CDtArgumentValidator.ValidateString(i_checkinComment);
                }

                // Only the destination's extension properties are sent. A null destination, as in
                // the first attempt of DocumentInnerCopy, sends null.
                IList<CDtItemProperty> properties = null;
                if(i_destItem != null)
                {
                    properties = i_destItem.ExtendProperties;
                }

                // DMS
                string itemId = m_category.DocumentCopy(i_sourceItem.ID, properties, i_checkinComment, i_isIxResetToDefaults);

                // The parent of the source location is kept only when the location is empty or
                // equals CabinetPath. Any other non-empty location is replaced by CabinetPath
                // itself.
                string location = CDtThereforeUtilities.GetParentItemUrlFromLocation(i_sourceItem.Location);
                if(!string.IsNullOrEmpty(i_sourceItem.Location) && !i_sourceItem.Location.Equals(CabinetPath))
                {
                    location = CabinetPath;
                }

                // ItemProperty
                var requestedProperties = new List<CDtItemProperty>();
                requestedProperties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.BasicProperties);
                requestedProperties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties);
                // getFileItem receives the definition objects, not values read from the server.
                // The new item therefore carries definitions, with Summary swapped for a
                // value-less clone.
                CDtItem newItem = (CDtItem)getFileItem(location, requestedProperties, null, false);
                // Only the ID links the returned item to the new document. The server's copy
                // result supplies nothing else.
                newItem.ID = itemId;

                return newItem;
            }
            catch (CDtThereforeException)
            {
                throw;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Create a copy of Item.（Document）<br/>
        /// </summary>
        /// <param name="i_sourceItem">Copy Document</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        /// <param name="i_isIxResetToDefaults">Reset to default register information</param>
        /// <returns>CDtItem</returns>
        public CDtItem DocumentInnerCopy(CDtItem i_sourceItem, string i_checkinComment, bool i_isIxResetToDefaults)
        {
            // Copies with no properties first. On INVALID_PARAMETER it reads the source's
            // current extension values and copies once more with them. Any other error, or a
            // failure of that second attempt, is converted and thrown.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtItem result = null;
                // The first failure is stored instead of thrown, so its error code can decide
                // whether to retry.
                CDtThereforeException exceptionSave = null;
                try
                {
                    result = DocumentCopy(i_sourceItem, null, i_checkinComment, i_isIxResetToDefaults);
                }
                catch(CDtThereforeException exception)
                {
                    // Every CDtThereforeException from the first attempt lands here. Other
                    // exception types leave the method directly.
                    exceptionSave = exception;
                }
                if(exceptionSave != null)
                {
                    try
                    {
                        if(CDtThereforeException.ErrorKind.INVALID_PARAMETER == exceptionSave.ErrorCode)
                        {
                            CDtThereforeLogging.Instance.LogDebug("Retry DocumentCopy.");
                            // Runs again because the first attempt's validation may have been the
                            // cause of the failure.
                            CDtArgumentValidator.ValidateItem(i_sourceItem);
                            CDtArgumentValidator.ValidateItemType(i_sourceItem, DtItemType.FILE);

                            // ItemProperty
                            var requestedProperties = new List<CDtItemProperty>();
                            // Only extension definitions are requested. The values read from the
                            // source become the metadata sent with the retry.
                            requestedProperties.AddRange(m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties);
                            CDtItem item = getItemCore(requestedProperties, null, i_sourceItem, false);

                            // The item read from the server serves as i_destItem, so its
                            // ExtendProperties are sent with the second copy.
                            result = DocumentCopy(i_sourceItem, item, i_checkinComment, i_isIxResetToDefaults);
                        }
                        else
                        {
                            // Thrown inside the try block so that the catch below logs and
                            // converts it the same way as a failed retry.
                            throw exceptionSave;
                        }
                    }
                    catch(CDtThereforeException exception)
                    {
                        CDtThereforeLogging.Instance.LogErrorException(exception);
                        throw convertToCDtException(exception);
                    }
                }
                // Holds the result of whichever attempt succeeded.
                return result;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Create a copy of Item.（Document）<br/>
        /// </summary>
        /// <param name="i_sourceItem">Copy Document</param>
        /// <param name="i_destItem">The metadata of the new copied Document</param>
        /// <param name="i_checkinComment">Check-in comment</param>
        /// <param name="i_isIxResetToDefaults">Reset to default register information</param>
        /// <returns>CDtItem</returns>
        public CDtItem DocumentExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, string i_checkinComment, bool i_isIxResetToDefaults)
        {
            // Copies with the destination's extension values normalized by modifyItemPropertyList.
            // On INVALID_PARAMETER, every string property with a choice list is set to its
            // first choice and the copy is tried once more.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtItem result = null;
                CDtThereforeException exceptionSave = null;
                // Declared outside the first try block so that the retry can reuse and edit the
                // same property objects.
                CDtItem newItem = null;
                try
                {
                    IList<CDtItemProperty> exProperties = null;
                    if(i_destItem != null)
                    {
                        // The list is copied so the caller's list keeps its membership. Annotation
                        // property objects are still the caller's and are shortened in place.
                        exProperties = new List<CDtItemProperty>(i_destItem.ExtendProperties);

                        cutAnnotationString(exProperties);
                    }

                    // With no destination item, null goes in and clones of every extension
                    // definition come back, so the copy sends definitions without caller values.
                    exProperties = modifyItemPropertyList(exProperties);
                    // The basic list is empty. DocumentCopy sends only extension properties
                    // anyway.
                    newItem = new CDtItem(new List<CDtItemProperty>(), exProperties);
                    result = DocumentCopy(i_sourceItem, newItem, i_checkinComment, i_isIxResetToDefaults);
                }
                catch(CDtThereforeException exception)
                {
                    exceptionSave = exception;
                }
                if(exceptionSave != null)
                {
                    try
                    {
                        if(CDtThereforeException.ErrorKind.INVALID_PARAMETER == exceptionSave.ErrorCode)
                        {
                            CDtThereforeLogging.Instance.LogDebug("Retry DocumentCopy.");

                            // Custom property out of range override
                            foreach(CDtItemProperty exDefProp in newItem.ExtendProperties)
                            {
                                // Only string properties with a choice list are reset, each to its
                                // first choice. For example, the choices Red, Blue, Green give
                                // Red. All other properties keep their values from the first
                                // attempt.
                                if(exDefProp.Format == typeof(string) && exDefProp.ChoiceItems != null && exDefProp.ChoiceItems.Count > 0)
                                {
                                    // list
                                    exDefProp.Value = exDefProp.ChoiceItems.First();
                                }
                            }

                            // Document copy retry
                            result = DocumentCopy(i_sourceItem, newItem, i_checkinComment, i_isIxResetToDefaults);
                        }
                        else
                        {
                            // Thrown inside the try block so that the catch below logs and
                            // converts it.
                            throw exceptionSave;
                        }
                    }
                    catch(CDtThereforeException exception)
                    {
                        CDtThereforeLogging.Instance.LogErrorException(exception);
                        throw convertToCDtException(exception);
                    }
                }
                return result;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// CanUseExtensionFunction
        /// </summary>
        /// <param name="i_protocolHandler">protocolHandler</param>
        /// <returns>boolean</returns>
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // A null handler is an argument error. Every other failed check returns false.
                if(i_protocolHandler == null)
                {
                    throw CDtArgumentException.NewInstance("Args protocolHanlder can't be null");
                }

                // A handler without a cabinet path cannot be compared, so it is refused without
                // further checks.
                if(string.IsNullOrEmpty(i_protocolHandler.CabinetPath))
                {
                    CDtThereforeLogging.Instance.LogDebug("CabinetPath is null or empty.");
                    return false;
                }

                try
                {
                    // If the handler is not a CDtProtocolHandlerAdapter, the adapter is null.
                    // Reading AddInFullName then throws, and the catch below turns that into
                    // false.
                    CDtProtocolHandlerAdapter adapter = i_protocolHandler as CDtProtocolHandlerAdapter;
                    // Only handlers whose add-in full name equals CDtProtocolHandlerTherefore's
                    // full type name qualify.
                    if(!typeof(CDtProtocolHandlerTherefore).FullName.Equals(adapter.AddInFullName))
                    {
                        return false;
                    }

                    var cabinetItem = new CDtItem(i_protocolHandler.CabinetPath);
                    // The other handler's capability is queried for a cabinet item built from its
                    // own path. Any failure of that call also ends in false.
                    if(!i_protocolHandler.GetCabinetCapability(cabinetItem).SupportedExtensionFunction)
                    {
                        return false;
                    }
                }
                catch (System.Exception exception)
                {
                    // Every exception in this block means false. The exception is logged, not
                    // thrown.
                    CDtThereforeLogging.Instance.LogDebug("except the Therefore Lib.");
                    CDtThereforeLogging.Instance.LogErrorException(exception);
                    return false;
                }

                // Uses this instance's server path, so this object must be connected. The other
                // handler's path must start with the same prefix.
                string prefix = makeServerPath(m_category.ServerPath);
                // The comparison is case-insensitive, so paths differing only in letter case count
                // as the same server.
                if(!i_protocolHandler.CabinetPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    CDtThereforeLogging.Instance.LogDebug("other Therefore Lib.");
                    return false;
                }

                // Both handlers must hold NetworkCredential objects. Any other credential type, or
                // none, means false.
                if(!(i_protocolHandler.AuthObject is NetworkCredential))
                {
                    CDtThereforeLogging.Instance.LogDebug("Args protocolhandler NetworkCredential is not set.");
                    return false;
                }

                // The AuthObject getter throws instead of returning null when this handler has no
                // credential.
                if(!(AuthObject is NetworkCredential))
                {
                    CDtThereforeLogging.Instance.LogDebug("This protocolhandler NetworkCredential is not set.");
                    return false;
                }
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
            // Reached only when every check above has passed.
            return true;
        }

        /// <summary>
        /// Resolve user-defined Index.<br/>
        /// </summary>
        private void addUserIndexDefinition()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            // Created before the try block and filled only with server fields. This becomes the
            // new extension definition list.
            IList<CDtItemProperty> unionList = new List<CDtItemProperty>();
            try
            {
                // The locally defined extension properties. Matching objects in this list are
                // edited in place below.
                IList<CDtItemProperty> exDefPropList = m_LibrarySettings.ExtensionItemProperties;
                // The server's field list. Its order decides the order of the merged list.
                IList<CDtItemProperty> userIndexList = getUserIndexList();

                // These canonical names form one group for removeUserIndex. If the server has only
                // part of the group, the matching fields are dropped.
                var noDefinitionUserIndexList = new List<string>
                                            {
                                                "CWSMemo",
                                                "CWSHasMemo",
                                                "CWSMemoColor"
                                            };
                var noDefinitionAnnotationIndexList = new List<string>
                                            {
                                                "CWSAnnotation",
                                                "CWSHasAnnotation"
                                            };
                // The memo group is processed first and then the annotation group. The two calls
                // are independent, so their order does not change the result.
                removeUserIndex(userIndexList, noDefinitionUserIndexList);
                removeUserIndex(userIndexList, noDefinitionAnnotationIndexList);

                // "~/ItemProperties.xml" and "Index data of DMS" to take a joint set
                foreach(CDtItemProperty userIndex in userIndexList)
                {
                    // Matching is by exact canonical name, with case-sensitive string Equals.
                    List<CDtItemProperty> findDefPropList = exDefPropList.Where(x => x.CanonicalName.Equals(userIndex.CanonicalName)).ToList();

                    // A server field with no local definition joins the merged list as the server
                    // object.
                    if(findDefPropList.Count == 0)
                    {
                        unionList.Add(userIndex);
                    }
                    else if(findDefPropList.Count == 1)
                    {
                        // The single matching definition takes the server's owner and limits, and
                        // that same object goes into the merged list, so the change is visible
                        // through ExtensionItemProperties as well.
                        CDtItemProperty userPiOnDefProp = findDefPropList[0];

                        userPiOnDefProp.Owner = userIndex.Owner;
                        userPiOnDefProp.MaxLength = userIndex.MaxLength;
                        userPiOnDefProp.MaxValue = userIndex.MaxValue;
                        userPiOnDefProp.MinValue = userIndex.MinValue;
                        userPiOnDefProp.DecimalCount = userIndex.DecimalCount;

                        unionList.Add(userPiOnDefProp);
                    }
                    else
                    {
                        // Two local definitions with the same canonical name make the merge
                        // ambiguous, so Connect fails with CDtDMSException.
                        string msg = string.Format(CultureInfo.InvariantCulture, "multi definitions. ItemProperties.xml[{0}]", userIndex.CanonicalName);
                        CDtThereforeLogging.Instance.LogError(msg);
                        throw CDtDMSException.NewInstance(msg);
                    }
                }

                // Local definitions that no server field matches are left out, and the basic
                // definitions are carried over unchanged.
                m_LibrarySettings.CabinetItemPropertyDefinition = new CDtCabinetItemPropertyDefinition(
                        m_LibrarySettings.BasicItemProperties,
                        unionList);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Obtain index information of DMS.<br/>
        /// </summary>
        /// <returns>IList<CDtItemProperty></returns>
        private IList<CDtItemProperty> getUserIndexList()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Errors are converted here. Connect's own catch only handles
                // CDtThereforeException, so converted exceptions pass through it.
                return m_category.GetCategoryFieldList();
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// CabinetId convert int and return
        /// </summary>
        /// <param name="id">out int</param>
        /// <returns>bool</returns>
        private bool parseCabinetId(ref int id)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Returns false when CabinetId is not an integer. Connect treats that as no
                // cabinet chosen.
                return CDtThereforeUtilities.TryParseStringToInt(CabinetId, out id);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// GetItem
        /// </summary>
        /// <param name="i_requestingProperties">List of CDtItemProperty</param>
        /// <param name="i_thumbnailsRequest">thumbnailsRequest</param>
        /// <param name="i_item">CDtItem</param>
        /// <param name="i_isSummaryRequest">bool</param>
        /// <returns>CDtItem</returns>
        private CDtItem getItemCore(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Defaults to the cabinet path. An item with a non-empty location that differs
                // from CabinetPath uses the parent URL of its own location instead.
                string location = CabinetPath;
                if(!string.IsNullOrEmpty(i_item.Location) && !i_item.Location.Equals(CabinetPath))
                {
                    location = CDtThereforeUtilities.GetParentItemUrlFromLocation(i_item.Location);
                }

                // Files and folders share one path: their properties are read from the server by
                // ID.
                if(DtItemType.FILE == i_item.FileType || DtItemType.FOLDER == i_item.FileType)
                {
                    // The server fills the requested properties. The list may include definitions
                    // carrying caller values from checkRequestingProperties.
                    IList<CDtItemProperty> properties = m_category.GetDocProperties(i_item.ID, i_requestingProperties);

                    CDtItem item = (CDtItem)getFileItem(location, properties, i_thumbnailsRequest, i_isSummaryRequest);

                    // Every branch sets the display name of the user who is logged on.
                    item.LogOnUserName = m_category.LogOnUserDisplayName;

                    return item;
                }
                else if(DtItemType.LIBRARY == i_item.FileType)
                {
                    // Library items are built from the cached cabinet properties and do not need a
                    // server call.
                    CDtItem item = (CDtItem)getLibraryItem(location);

                    item.LogOnUserName = m_category.LogOnUserDisplayName;

                    return item;
                }
                else if(DtItemType.CATEGORYSEARCH == i_item.FileType)
                {
                    // The cast requires that an item of this type really is a
                    // CDtCategorySearchItem. The public GetCategorySearchItem converts its own
                    // server errors.
                    CDtItem item = (CDtItem)GetCategorySearchItem((CDtCategorySearchItem)i_item);

                    item.LogOnUserName = m_category.LogOnUserDisplayName;

                    return item;
                }
                
                // Any other item type is an error. This exception is not a CDtThereforeException,
                // so the catch below does not touch it.
                throw CDtDMSException.NewInstance("Invalid Item Type.");
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// getFileItem
        /// </summary>
        /// <param name="i_location">File Path</param>
        /// <param name="i_properties">List of CDtItemProperty</param>
        /// <param name="i_thumbnailsRequest">thumbnailsRequest</param>
        /// <param name="i_isSummaryRequest">bool</param>
        /// <returns>CDtFileItem</returns>
        private CDtFileItem getFileItem(string i_location, IList<CDtItemProperty> i_properties, CDtThumbnailsRequest i_thumbnailsRequest, bool i_isSummaryRequest)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // A new file item placed at the given location. The properties below are added to
                // its lists in input order.
                var fileItem = new CDtFileItem(i_location);

                foreach(CDtItemProperty p in i_properties)
                {
                    if(DtItemProprtyType.BASIC_ITEM_PROPERTY == p.ItemProprtyTypeELROVO)
                    {
                        // When the summary is not requested, a value-less clone of the Summary
                        // definition replaces the property, so the item still has the entry but no
                        // text.
                        if(!i_isSummaryRequest && p.Item.Equals("Selnevel.elroVo.Summary"))
                        {
                            CDtItemProperty wkProp = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Summary").CloneExceptValue();
                            fileItem.BasicProperties.Add(wkProp);
                        }
                        else
                        {
                            fileItem.BasicProperties.Add(p);
                        }
                    }
                    else if(DtItemProprtyType.EXTENSION_ITEM_PROPERTY == p.ItemProprtyTypeELROVO)
                    {
                        // Extension properties are added as the same objects, not copies.
                        // Properties of any other type are dropped.
                        fileItem.ExtendProperties.Add(p);
                    }
                }

                // A null request means no thumbnails, which saves up to three server calls.
                if(i_thumbnailsRequest != null)
                {
                    setThumbnail(i_thumbnailsRequest, ref fileItem);
                }
                return fileItem;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// getLibraryItem
        /// </summary>
        /// <param name="i_location">location</param>
        /// <returns>CDtLibraryItem</returns>
        private CDtLibraryItem getLibraryItem(string i_location)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                var libraryItem = new CDtLibraryItem(i_location);

                // The list set during Connect. If it is still null, the item keeps the lists its
                // constructor created.
                IList<CDtItemProperty> itemProperties = m_LibrarySettings.CabinetProperties;
                if(itemProperties != null)
                {
                    // Cleared first so that only the cabinet's properties remain. The same objects
                    // are shared with the settings.
                    libraryItem.BasicProperties.Clear();
                    libraryItem.ExtendProperties.Clear();

                    // Properties are sorted by type into the basic or extension list. Any other
                    // type is ignored.
                    foreach(CDtItemProperty itemProperty in itemProperties)
                    {
                        if(itemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.BASIC_ITEM_PROPERTY))
                        {
                            libraryItem.BasicProperties.Add(itemProperty);
                        }
                        else if(itemProperty.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.EXTENSION_ITEM_PROPERTY))
                        {
                            libraryItem.ExtendProperties.Add(itemProperty);
                        }
                    }
                }

                return libraryItem;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// convert
        /// </summary>
        /// <param name="ex">CDtThereforeException</param>
        /// <returns>Exception</returns>
        private static System.Exception convertToCDtException(CDtThereforeException ex)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            System.Exception exception = null;

            // A null input gives a generic DMS exception. This return sits before the try block,
            // so the finally block does not run for it.
            if(ex == null)
            {
                return CDtDMSException.NewInstance("CDtThereforeException is illegal.");
            }
            try
            {
                // The message carries only the error code. The original exception is kept as the
                // inner exception in every case except USER_CANCEL.
                string message = string.Format(CultureInfo.InvariantCulture, "CDtThereforeException ErrorCode=[{0}]", ex.ErrorCode);

                // Each error code selects one caller-facing exception type. The method only
                // returns the exception, and the caller throws it.
                switch (ex.ErrorCode)
                {
                    case CDtThereforeException.ErrorKind.INVALID_PARAMETER:
                    case CDtThereforeException.ErrorKind.NULL_PARAMETER:
                        // Argument Error 
                        exception = CDtArgumentException.NewInstance(message, ex);
                        break;

                    case CDtThereforeException.ErrorKind.CREATE_FILE_ERROR:
                    case CDtThereforeException.ErrorKind.THEREFORE_API_ERROR:
                    case CDtThereforeException.ErrorKind.UNKNOWN_ERROR:
                        // To DMS.Exception like other than the above 
                        exception = CDtDMSException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.ACCOUNT_LOCKED:
                        exception = CDtAccountLockedException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND:
                        exception = CDtDMSNotFoundException.NewInstance(message, ex);
                        break;                    
                    // A session conflict records the connecting node from ErrorInfo, using an
                    // empty string when ErrorInfo is null.
                    case CDtThereforeException.ErrorKind.OTHER_SESSION:
                        var duplicatedConnectionException = CDtDuplicatedConnectionException.NewInstance(message, ex);
                        // ErrorInfo's ToString gives the node text. No further parsing is done.
                        duplicatedConnectionException.ConnectingNode = (ex.ErrorInfo == null) ? string.Empty : ex.ErrorInfo.ToString();
                        exception = duplicatedConnectionException;
                        break;
                    case CDtThereforeException.ErrorKind.INDEX_FIELD_NOT_FOUND:
                        exception = CDtIndexNotFoundException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.SEARCH_CONDITION_ERROR: // keyword
                        exception = CDtInvalidKeywordException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.DOC_CHECKEDOUT_ANOTHER_USER:
                        exception = CDtItemLockedException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.DOC_NOT_FOUND:
                        exception = CDtItemNotFoundException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_TIMEOUT:
                    // A worker job that does not end in time is reported as an operation timeout,
                    // the same as a server timeout.
                    case CDtThereforeException.ErrorKind.OPERATION_TIMEOUT:
                        exception = CDtOperationTimeoutException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_SERVER_SERVICE_ACCESS_DENIED:
                        exception = new CDtLibraryConnectionException(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_CONNECT_LIMIT_EXCEEDED:
                    case CDtThereforeException.ErrorKind.THEREFORE_CONNECT_LICENSE_ERROR:
                        exception = CDtInvalidLicenseException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.LOAD_SEARCH_CONDITION_ERROR:
                        exception = CDtLoadSearchCondtionException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.FILE_NOT_FOUND:
                        exception = CDtLocalItemNotFoundException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.USER_MUST_CHANGE_PASSWORD:
                        exception = CDtMustChangePasswordException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.REGULAR_EXPRESSION_MISSMATCH: // regex
                        exception = CDtRegexMismatchException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_NOT_INSTALLED:
                        exception = CDtThereforeClientNotInstalledException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_OLD_CLIENT:
                        exception = CDtThereforeInvalidClientVersionException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_OLD_SERVER:
                        exception = CDtThereforeInvalidServerVersionException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.THEREFORE_NOT_SUPPORTED_VERSION:
                        exception = CDtThereforeInvalidVersionException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.INVALID_LOGON_USER:
                    case CDtThereforeException.ErrorKind.ACCESS_DENIED:
                        exception = CDtUnauthorizedAccessException.NewInstance(message, ex);
                        break;
                    case CDtThereforeException.ErrorKind.DOC_NOT_CHECKEDOUT:
                        exception = CDtUnCheckedOutException.NewInstance(message, ex);
                        break;
                    // A user cancel drops the inner exception and passes 0 as the second argument.
                    case CDtThereforeException.ErrorKind.USER_CANCEL:
                        exception = new CDtOperationCanceledException(message, 0);
                        break;
                    // ErrorInfo is attached as the ItemProperty of the length-over exception, so
                    // the caller can see which field was too long.
                    case CDtThereforeException.ErrorKind.INDEX_FIELD_LENGTH_OVER:
                        var lengthOverException = CDtIndexFieldLengthOverException.NewInstance(message, ex);
                        lengthOverException.ItemProperty = ex.ErrorInfo;
                        exception = lengthOverException;
                        break;
                    // Codes not listed above become a generic DMS exception with the code in its
                    // message.
                    default:
                        // other-exceptions 'DMSException' 
                        exception = CDtDMSException.NewInstance(message, ex);
                        break;
                }
                return exception;
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// get thumbnail
        /// </summary>
        /// <param name="i_docID">thumbnailsRequest</param>
        /// <param name="i_size">size</param>
        /// <returns>CDtThumbnail</returns>
        private CDtThumbnail getThumbnail(string i_docID, int i_size)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            // Starts empty so that the finally block can call File.Exists safely even when
            // GetThumbnail throws. File.Exists returns false for an empty path.
            string filePath = string.Empty;
            try
            {
                // The server writes the thumbnail to a temporary file and returns its path.
                filePath = m_category.GetThumbnail(i_docID);

                var thumbnail = new CDtThumbnail();
                // If no file was written, the thumbnail object is returned without an image rather
                // than failing.
                if(File.Exists(filePath))
                {
                    thumbnail.Thumbnail = CDtThereforeUtilities.CreateNodeThumbnail(filePath, i_size);
                }

                return thumbnail;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                // The temporary file is always removed afterwards. A failed delete is logged and
                // does not affect the result.
                try
                {
                    if(File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (System.Exception exception)
                {
                    CDtThereforeLogging.Instance.LogErrorException(exception);
                }

                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// set thumbnail
        /// </summary>
        /// <param name="i_thumbnailsRequest">thumbnailsRequest</param>
        /// <param name="i_item">CDtFileItem</param>
        private void setThumbnail(CDtThumbnailsRequest i_thumbnailsRequest, ref CDtFileItem i_item)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // The request is checked for null here as well, so the method is safe to call
                // directly.
                if(i_thumbnailsRequest != null)
                {
                    CDtCabinetItemPropertyDefinition defData = m_LibrarySettings.CabinetItemPropertyDefinition;
                    CDtItemProperty wkProp = null;

                    // Each requested size adds its own property: large uses size 256, medium 96
                    // and small 48. A request for all three makes three separate server calls.
                    if(i_thumbnailsRequest.Thumbnails_L)
                    {
                        // The item ID from the file item is sent, so the item must already carry
                        // the document ID when this runs.
                        CDtThumbnail thumb = getThumbnail(i_item.ID, 256);
                        wkProp = defData.GetBasicItemProperty("Selnevel.elroVo.ThumbnailL").CloneExceptValue();
                        wkProp.Value = thumb;
                        i_item.BasicProperties.Add(wkProp);
                    }

                    if(i_thumbnailsRequest.Thumbnails_M)
                    {
                        CDtThumbnail thumb = getThumbnail(i_item.ID, 96);
                        wkProp = defData.GetBasicItemProperty("Selnevel.elroVo.ThumbnailM").CloneExceptValue();
                        wkProp.Value = thumb;
                        i_item.BasicProperties.Add(wkProp);
                    }

                    if(i_thumbnailsRequest.Thumbnails_S)
                    {
                        CDtThumbnail thumb = getThumbnail(i_item.ID, 48);
                        wkProp = defData.GetBasicItemProperty("Selnevel.elroVo.ThumbnailS").CloneExceptValue();
                        wkProp.Value = thumb;
                        i_item.BasicProperties.Add(wkProp);
                    }
                }
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// check RequestingProperties
        /// </summary>
        /// <param name="i_requestingProperties">List of CDtItemProperty</param>
        /// <returns>list of CDtItemProperty</returns>
        private IList<CDtItemProperty> checkRequestingProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            // A null request is treated as empty, so the fixed basic set is still returned.
            if(i_requestingProperties == null)
            {
                i_requestingProperties = new List<CDtItemProperty>();
            }

            // The fixed basic definitions are cloned without values. The caller's values are
            // copied onto these clones, so the shared definitions never change.
            CDtItemProperty wkIdBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
            CDtItemProperty wkAuthorBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Author").CloneExceptValue();
            CDtItemProperty wkCreatedBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
            CDtItemProperty wkFileSizeBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
            CDtItemProperty wkEditorBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Editor").CloneExceptValue();
            CDtItemProperty wkModifiedBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
            CDtItemProperty wkCurrentVersionBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.CurrentVersion").CloneExceptValue();
            CDtItemProperty wkFileTypeBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileType").CloneExceptValue();
            CDtItemProperty wkCheckoutUserBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.CheckoutUser").CloneExceptValue();
            CDtItemProperty wkFileExtensionBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
            CDtItemProperty wkIsCheckoutBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.IsCheckout").CloneExceptValue();
            CDtItemProperty wkIsMyCheckoutFileBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.IsMyCheckoutFile").CloneExceptValue();
            CDtItemProperty wkCheckoutDateTimeBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.CheckoutDateTime").CloneExceptValue();
            CDtItemProperty wkSummarizeBasicProperty = m_LibrarySettings.CabinetItemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Summary").CloneExceptValue();

            IList<CDtItemProperty> wkExProperty = new List<CDtItemProperty>();
            // Basic entries copy their Value onto the matching clone. Unrecognized basic names and
            // other property types are ignored.
            foreach(CDtItemProperty p in i_requestingProperties)
            {
                if(p.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.BASIC_ITEM_PROPERTY))
                {
                    // Matching is by the item key, with exact, case-sensitive string comparison.
                    switch (p.Item)
                    {
                        case "Selnevel.elroVo.Id":
                            wkIdBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.Author":
                            wkAuthorBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.Created":
                            wkCreatedBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.FileSize":
                            wkFileSizeBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.Editor":
                            wkEditorBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.Modified":
                            wkModifiedBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.CurrentVersion":
                            wkCurrentVersionBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.FileType":
                            wkFileTypeBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.CheckoutUser":
                            wkCheckoutUserBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.FileExtension":
                            wkFileExtensionBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.IsCheckout":
                            wkIsCheckoutBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.IsMyCheckoutFile":
                            wkIsMyCheckoutFileBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.CheckoutDateTime":
                            wkCheckoutDateTimeBasicProperty.Value = p.Value;
                            break;
                        case "Selnevel.elroVo.Summary":
                            wkSummarizeBasicProperty.Value = p.Value;
                            break;
                        // An unknown basic property name is silently dropped from the request.
                        default:
                            break;
                    }
                }
                else if(p.ItemProprtyTypeELROVO.Equals(DtItemProprtyType.EXTENSION_ITEM_PROPERTY))
                {
                    // Extension properties are passed on as the caller's own objects, in the
                    // caller's order.
                    wkExProperty.Add(p);
                }
            }

            // The basic part has the same entries in the same order for every call. For example, a
            // request for only Author still returns every entry listed here, with Author carrying
            // the caller's value.
            var wkAllProperty = new List<CDtItemProperty>
                                {
                                    wkIdBasicProperty,
                                    wkAuthorBasicProperty,
                                    wkCreatedBasicProperty,
                                    wkFileSizeBasicProperty,
                                    wkEditorBasicProperty,
                                    wkModifiedBasicProperty,
                                    wkCurrentVersionBasicProperty,
                                    wkCheckoutUserBasicProperty,
                                    wkFileExtensionBasicProperty,
                                    wkIsCheckoutBasicProperty,
                                    wkIsMyCheckoutFileBasicProperty,
                                    wkCheckoutDateTimeBasicProperty,
                                    wkSummarizeBasicProperty
                                };

            wkAllProperty.AddRange(wkExProperty);

            return wkAllProperty;
        }

        /// <summary>
        /// checkDeleteLogFolder
        /// </summary>
        private static void checkDeleteLogFolder()
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // The folder that DeleteRecycleBinItems hands to the server for its delete logs.
                var targetDirectory = new DirectoryInfo(CDtThereforeDefines.DeleteLogFolderPath);
                if(targetDirectory.Exists)
                {
                    foreach(var file in targetDirectory.GetFiles())
                    {
                        // Files last written more than one year before the current UTC time are
                        // removed. For example, a file written 13 months ago is deleted and one
                        // written 11 months ago is kept.
                        if(file.LastWriteTimeUtc < DateTime.UtcNow.AddYears(-1))
                        {
                            try
                            {
                                // Each file is deleted in its own try block, so one failure does
                                // not stop the rest.
                                file.Delete();
                            }
                            catch (System.Exception exception)
                            {
                                CDtThereforeLogging.Instance.LogErrorException(exception);
                            }
                        }
                    }
                }
                else
                {
                    // A missing folder is created, so the server always gets an existing folder.
                    targetDirectory.Create();
                }
            }
            catch (System.Exception exception)
            {
                // Any failure here is logged and swallowed, so the delete that follows still runs.
                CDtThereforeLogging.Instance.LogErrorException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// makeServerPath
        /// </summary>
        /// <param name="i_serverPath">server path</param>
        /// <returns>server url</returns>
        private static string makeServerPath(string i_serverPath)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Always builds an http scheme prefix: the server path S becomes the prefix, then
                // S, then a trailing slash.
                return "http://" + i_serverPath + "/";
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Delete Item that is logical deleted.<br/>
        /// </summary>
        /// <param name="i_deleteItems">Collection of CDtRecycleBinItem indicating the logical deleted Item</param>
        /// <param name="i_isDeleteForMedia">Item to be deleted physically from the physical media of true</param>
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, bool i_isDeleteForMedia)
        {
            // Prunes or creates the delete-log folder first, then deletes. For CREATE_FILE_ERROR,
            // DOC_NOT_FOUND and THEREFORE_API_ERROR, the delete is repeated once with an
            // empty log path. A second failure, or any other error, is converted and thrown.
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Runs before the delete, so old logs are pruned or the folder is created first.
                checkDeleteLogFolder();

                try
                {
                    // The delete-log folder path is passed as the log location for this delete.
                    m_category.DeleteRecycleBinItems(i_deleteItems, i_isDeleteForMedia, CDtThereforeDefines.DeleteLogFolderPath);
                }
                catch(CDtThereforeException exception)
                {
                    if(CDtThereforeException.ErrorKind.CREATE_FILE_ERROR == exception.ErrorCode
                    || CDtThereforeException.ErrorKind.DOC_NOT_FOUND == exception.ErrorCode
                    || CDtThereforeException.ErrorKind.THEREFORE_API_ERROR == exception.ErrorCode)
                    {
                        //exist file resource
                        CDtThereforeLogging.Instance.LogInformation("Retry DeleteRecycleBinItems.");
                        CDtThereforeLogging.Instance.LogErrorException(exception);
                        // The retry sits outside the inner try block, so its failure goes to the
                        // outer catch and is converted there.
                        m_category.DeleteRecycleBinItems(i_deleteItems, i_isDeleteForMedia, string.Empty);
                    }
                    else
                    {
                        // A bare throw keeps the original stack trace and hands the exception to
                        // the outer catch.
                        throw;
                    }
                }
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                // Uses the overload of the end-logging call that takes two extra arguments, both
                // passed as null.
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Acquisition of IDtRecycleBinItem.<br/>
        /// </summary>
        /// <param name="i_recycleBinItem">Acquisition Item.CDtRecycleBinItem</param>
        /// <returns>Acquire the IDtRecycleBinItem</returns>
        public CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Only CDtCategoryRecycleBinItem works. Other types, and null, reach the argument
                // exception below.
                CDtCategoryRecycleBinItem catItem = i_recycleBinItem as CDtCategoryRecycleBinItem;

                if (catItem != null)
                {
                    // Every extension definition is requested for the recycle-bin entry.
                    IList<CDtItemProperty> properties = m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties;
                    IList<CDtItemProperty> exProperties = m_category.GetRecycleBinItemProperties(i_recycleBinItem, properties);

                    // The caller's object is filled in place: its old properties are cleared and
                    // the server values added. The same instance is returned.
                    catItem.ItemPropertyList.Clear();
                    foreach (CDtItemProperty prop in exProperties)
                    {
                        catItem.Add(prop);
                    }

                    return catItem;
                }

                // Not a CDtThereforeException, so it passes the catch below unchanged.
                throw CDtArgumentException.NewInstance(string.Format(CultureInfo.InvariantCulture, "i_recycleBinItem is not CDtCategoryRecycleBinItem. [{0}]", i_recycleBinItem));
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Get the deleted recycle bin item list.<br/>
        /// </summary>
        /// <param name="i_startDateTime">Start date and time</param>
        /// <param name="i_endDateTime">End date and time</param>
        /// <returns>List of CDtRecycleBinItem</returns>
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? i_startDateTime, DateTime? i_endDateTime)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Null bounds are passed to the server as is. How the server treats them is up to
                // the category.
                return m_category.GetRecycleBinItemList(i_startDateTime, i_endDateTime);
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);

                throw convertToCDtException(exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// remove UserIndex
        /// </summary>
        /// <param name="userIndexList">user index</param>
        /// <param name="canoNames">remove target canonicalnames</param>
        private static void removeUserIndex(IList<CDtItemProperty> userIndexList, List<string> canoNames)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                // Collects the entries whose canonical name is in the group. Each name is expected
                // to match at most once.
                List<CDtItemProperty> removedList = userIndexList.Where(index => canoNames.Contains(index.CanonicalName)).ToList();

                // Entries are removed only when the group is incomplete. If the server has CWSMemo
                // and CWSHasMemo but not CWSMemoColor, then 2 ≠ 3 and both are removed. With all
                // three present, nothing is removed.
                if(removedList.Count != canoNames.Count)
                {
                    foreach(CDtItemProperty removed in removedList)
                    {
                        userIndexList.Remove(removed);
                    }
                }
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// modifyItemPropertyList
        /// </summary>
        /// <param name="i_userIndexList">CDtItemProperty</param>
        /// <returns>CDtItemProperty</returns>
        private IList<CDtItemProperty> modifyItemPropertyList(IList<CDtItemProperty> i_userIndexList)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            // Filled in definition order. Caller entries with no matching definition are dropped.
            IList<CDtItemProperty> retList = new List<CDtItemProperty>();
            try
            {
                // The merged extension definitions built during Connect drive the output list.
                IList<CDtItemProperty> exDefPropList = m_LibrarySettings.CabinetItemPropertyDefinition.ExtensionProperties;
                // Null or empty input returns clones of the definition objects in a new list, so a
                // later change to their Value does not reach the cabinet definitions.
                if(i_userIndexList == null || i_userIndexList.Count < 1)
                {
                    // all definitions
                    return exDefPropList.Select(x => x.Clone()).ToList();
                }

                // Union
                foreach(CDtItemProperty exDefProp in exDefPropList)
                {
                    // SingleOrDefault throws if the caller has two entries with the same canonical
                    // name. That exception is wrapped by the generic catch below.
                    CDtItemProperty userPropOnDefProp = i_userIndexList.SingleOrDefault(userIndex => userIndex.CanonicalName.Equals(exDefProp.CanonicalName));

                    // A definition the caller did not supply appears without a value.
                    if(userPropOnDefProp == null)
                    {
                        // not input
                        retList.Add(exDefProp.CloneExceptValue());
                        continue;
                    }

                    // String values are always normalized, even when null.
                    if(userPropOnDefProp.Format == typeof(string))
                    {
                        retList.Add(modifyItemPropertyForString(userPropOnDefProp));
                    }
                    else if(userPropOnDefProp.Format == typeof(int) && userPropOnDefProp.Value != null)
                    {
                        // int and decimal values are checked only when not null. A null number
                        // falls through to the plain clone.
                        retList.Add(modifyItemPropertyForInt(userPropOnDefProp));
                    }
                    else if(userPropOnDefProp.Format == typeof(decimal) && userPropOnDefProp.Value != null)
                    {
                        // Same null rule as int. The decimal helper parses the value's text.
                        retList.Add(modifyItemPropertyForDecimal(userPropOnDefProp));
                    }
                    else
                    {
                        // Other formats, and null numbers, are copied unchanged.
                        retList.Add(userPropOnDefProp.Clone());
                    }
                }

                return retList;
            }
            catch (CDtDMSException)
            {
                // Exceptions already wrapped by the helpers pass through without a second wrapper.
                throw;
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("modifyItemPropertyList is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// modifyItemPropertyForInt
        /// </summary>
        /// <param name="i_userIndex">CDtItemProperty</param>
        /// <returns>CDtItemProperty</returns>
        private static CDtItemProperty modifyItemPropertyForInt(CDtItemProperty i_userIndex)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtItemProperty outProp = null;
                // The value and both limits must be boxed ints. Any other boxed type throws
                // InvalidCastException, which is wrapped below.
                var value = (int)i_userIndex.Value;
                var maxValue = (int)i_userIndex.MaxValue;
                var minValue = (int)i_userIndex.MinValue;

                // A value outside the range is dropped, not clamped. For example, with range 0 to
                // 100, 150 gives a property with no value and 50 is kept.
                if (value < minValue || value > maxValue)
                {
                    outProp = i_userIndex.CloneExceptValue();
                }
                else
                {
                    outProp = i_userIndex.Clone();
                }

                return outProp;
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("modifyItemPropertyForInt is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// modifyItemPropertyForString
        /// </summary>
        /// <param name="i_userIndex">CDtItemProperty</param>
        /// <returns>CDtItemProperty</returns>
        private static CDtItemProperty modifyItemPropertyForString(CDtItemProperty i_userIndex)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtItemProperty outProp = null;
                // A blank value without ExtensionInfo becomes a value-less clone. For example, "
                // " ends up with no value.
                if(string.IsNullOrWhiteSpace(i_userIndex.Value as string) && i_userIndex.ExtensionInfo == null)
                {
                    outProp = i_userIndex.CloneExceptValue();
                }
                else if(i_userIndex.ChoiceItems != null && i_userIndex.ChoiceItems.Count > 0)
                {
                    // The value must match a choice's ToString exactly. Otherwise the first choice
                    // is used, so "Green" against the choices Red and Blue becomes Red.
                    string stringValue = i_userIndex.Value as string;
                    // Duplicate choice texts make SingleOrDefault throw, which is wrapped as
                    // CDtDMSException. Because this branch comes before the length branch, a
                    // choice value is never cut.
                    if(i_userIndex.ChoiceItems.SingleOrDefault(choiceItem => choiceItem.ToString().Equals(stringValue)) == null)
                    {
                        CDtItemProperty newProp = i_userIndex.CloneExceptValue();
                        newProp.Value = i_userIndex.ChoiceItems.First();
                        outProp = newProp;
                    }
                    else
                    {
                        outProp = i_userIndex.Clone();
                    }
                }
                else if(i_userIndex.Value != null && i_userIndex.Value.ToString().Length > i_userIndex.MaxLength)
                {
                    // It was cut at the same size as the DMS
                    string stringValue = i_userIndex.Value as string;
                    // The value is cut to MaxLength and then trailing CR and LF are trimmed. With
                    // MaxLength 5, "abc\r\nxyz" becomes "abc\r\n" and then "abc".
                    CDtItemProperty newProp = i_userIndex.CloneExceptValue();
                    newProp.Value = (stringValue.Substring(0, i_userIndex.MaxLength)).TrimEnd(new char[] { '\r', '\n' });
                    outProp = newProp;
                }
                else
                {
                    // A value that fits is copied unchanged.
                    outProp = i_userIndex.Clone();
                }

                return outProp;
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("modifyItemPropertyForString is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// modifyItemPropertyForDecimal
        /// </summary>
        /// <param name="i_userIndex">CDtItemProperty</param>
        /// <returns>CDtItemProperty</returns>
        private static CDtItemProperty modifyItemPropertyForDecimal(CDtItemProperty i_userIndex)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
            try
            {
                CDtItemProperty outProp = null;
                // The value's text is split at '.'. For example, 123.4567 gives "123" and "4567".
                // A value without a point gets "0" as its fractional part.
                string[] strArray = i_userIndex.Value.ToString().Split('.');
                string integerPartStr = strArray[0];
                // Only the first two pieces are used. Anything after a second point would be
                // ignored.
                string decimalPartStr = strArray.Length > 1 ? strArray[1] : "0";
                var integerPart = decimal.Parse(integerPartStr, CultureInfo.InvariantCulture);
                var decimalPart = decimal.Parse(decimalPartStr, CultureInfo.InvariantCulture);

                // Only the integer part is compared with the limits, which must be boxed decimals.
                // With MaxValue 999, 1000.5 is dropped.
                if(integerPart < (decimal)i_userIndex.MinValue || integerPart > (decimal)i_userIndex.MaxValue)
                {
                    // if out of range then null set
                    outProp = i_userIndex.CloneExceptValue();
                }
                else if(decimalPart != 0 && decimalPartStr.Length > i_userIndex.DecimalCount)
                {
                    // cut decinal count
                    string partStr = decimalPartStr.Substring(0, i_userIndex.DecimalCount);
                    // The fraction is truncated, not rounded: with DecimalCount 2, "123.4567"
                    // becomes 123.45. With DecimalCount 0, the empty result becomes "0", giving
                    // 123.
                    partStr = string.IsNullOrEmpty(partStr) ? "0" : partStr;
                    CDtItemProperty newProp = i_userIndex.CloneExceptValue();
                    newProp.Value = decimal.Parse(integerPartStr + "." + partStr, CultureInfo.InvariantCulture);
                    outProp = newProp;
                }
                else
                {
                    // A value in range with an allowed fraction is copied onto a fresh value-less
                    // clone.
                    CDtItemProperty newProp = i_userIndex.CloneExceptValue();
                    newProp.Value = i_userIndex.Value;
                    outProp = newProp;
                }

                return outProp;
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("modifyItemPropertyForDecimal is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// replaceFileName
        /// </summary>
        /// <param name="i_filename">filename</param>
        /// <returns>replaced filename</returns>
        private string replaceFileName(string i_filename)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);

            // Null or empty names are returned unchanged, before the rules are loaded.
            if(string.IsNullOrEmpty(i_filename))
            {
                return i_filename;
            }

            try
            {
                // The rules are loaded only once for this object. A loading failure is thrown each
                // time until a load succeeds.
                if(m_restrictData == null)
                {
                    m_restrictData = getSummaryRestrictData();
                }

                // String rules run first, then character rules, each with every pass of the static
                // overload.
                CDtStringCheckData wkReplaceStringData = m_restrictData.FileNameRules.StringCheckData;
                CDtStringCheckData wkReplaceCharData = m_restrictData.FileNameRules.CharCheckData;

                string wkFileName = i_filename;
                // Each call's result feeds the next, so a replacement made by the string rules can
                // itself be matched by the character rules.
                wkFileName = replaceFileName(wkReplaceStringData, wkFileName, FILENAME_REPLACE_STRING);
                wkFileName = replaceFileName(wkReplaceCharData, wkFileName, FILENAME_REPLACE_STRING);

                return wkFileName;
            }
            catch (CDtThereforeException exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw convertToCDtException(exception);
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("replaceFileName is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// replaceFileName
        /// </summary>
        /// <param name="i_checkData">summaryCheckData</param>
        /// <param name="i_checkFileName">check filename</param>
        /// <param name="i_replace">replaced string</param>
        /// <returns>replaced filename</returns>
        private static string replaceFileName(CDtStringCheckData i_checkData, string i_checkFileName, string i_replace)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);

            try
            {
                string retString = i_checkFileName;

                // Each rule list is sorted longest first, then alphabetically. If both "ab" and
                // "a" are restricted, "ab" is tried before "a".
                List<string> wkPartCheckStrings = i_checkData.PartCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                string wkRetFirstMatch = CDtThereforeUtilities.ReplacePartMatch(retString, wkPartCheckStrings, i_replace);

                List<string> wkFirstCheckStrings = i_checkData.PreCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                // The part-match result goes into ReplaceFirstMatch with the pre-check strings.
                string wkRetLastMatch = CDtThereforeUtilities.ReplaceFirstMatch(wkRetFirstMatch, wkFirstCheckStrings, i_replace);

                List<string> wkLastCheckStrings = i_checkData.PostCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                string wkRetPerfMatch = CDtThereforeUtilities.ReplaceLastMatch(wkRetLastMatch, wkLastCheckStrings, i_replace);

                List<string> wkPerfCheckStrings = i_checkData.PerfCheckStringsAll.ToList().OrderByDescending(s => s.Length).ThenBy(s => s).ToList();
                // The last pass applies ReplacePerfectMatch with the perf-check strings to the
                // output of the three earlier passes.
                return CDtThereforeUtilities.ReplacePerfectMatch(wkRetPerfMatch, wkPerfCheckStrings, i_replace);
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("replaceFileName is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// getSummaryRestrictData
        /// </summary>
        /// <returns>summaryRestrictData</returns>
        private static CDtRestrictData getSummaryRestrictData()
        {
            CDtRestrictData retData = null;
            string methodName = CIwLogger.GetMethodName();

            try
            {
                CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
                // Reads the embedded resource. A missing resource gives a null stream,
                // StreamReader then throws, and the catch wraps it.
                using (TextReader r = new StreamReader (Assembly.GetAssembly(typeof(CDtProtocolHandlerThereforeCategory)).GetManifestResourceStream("Selnevel.elroVo.DMS.Therefore.Define.SummaryRestrict.xml")))
                {
                    var doc = XDocument.Load(r, LoadOptions.PreserveWhitespace);
                    // XDocument.ToString leaves out the XML declaration, so the declaration is put
                    // back in front of the text.
                    retData = new CDtRestrictData(doc.Declaration + doc.ToString());
                }
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("getSummaryRestrictData Fail.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }

            return retData;
        }

        /// <summary>
        /// checkTForeSvrPath
        /// </summary>
        /// <param name="i_checkTForeSvrName">checkData TForesvrName</param>
        /// <param name="i_checkTForeTenantName">checkData TForeTenantName</param>
        /// <param name="i_checkTForeCategoryName">checkData TForeCategoryName</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed")]
        private static void checkTForeSvrPath(string i_checkTForeSvrName, string i_checkTForeTenantName, string i_checkTForeCategoryName)
        {
            string methodName = CIwLogger.GetMethodName();
            CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);

            try
            {
                // Loaded on every call, unlike the filename rules, and only the folder-name rules
                // are used.
                using (TextReader r = new StreamReader(Assembly.GetAssembly(typeof(CDtProtocolHandlerThereforeCategory)).GetManifestResourceStream("Selnevel.elroVo.DMS.Therefore.Define.ServerPathRestrict.xml")))
                {
                    var doc = XDocument.Load(r, LoadOptions.PreserveWhitespace);
                    var summaryRestrictData = new CDtRestrictData(doc.Declaration + doc.ToString());

                    var lstInvalidString = new List<string>();

                    // String and character rules are merged. Part checks use string.Contains,
                    // which compares ordinally and is case-sensitive.
                    var partCheckStrings = summaryRestrictData.FolderNameRules.StringCheckData.PartCheckStringsAll.ToList();
                    partCheckStrings.AddRange(summaryRestrictData.FolderNameRules.CharCheckData.PartCheckStringsAll.ToList());
                    foreach (string partCheckString in partCheckStrings)
                    {
                        if (i_checkTForeSvrName.Contains(partCheckString) ||
                            i_checkTForeTenantName.Contains(partCheckString) ||
                            i_checkTForeCategoryName.Contains(partCheckString))
                        {
                            if (!lstInvalidString.Contains(partCheckString)) { lstInvalidString.Add(partCheckString); };
                        }
                    }

                    // Prefix checks ignore case.
                    var preCheckStrings = summaryRestrictData.FolderNameRules.StringCheckData.PreCheckStringsAll.ToList();
                    preCheckStrings.AddRange(summaryRestrictData.FolderNameRules.CharCheckData.PreCheckStringsAll.ToList());
                    foreach (string preCheckString in preCheckStrings)
                    {
                        if (i_checkTForeSvrName.StartsWith(preCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeTenantName.StartsWith(preCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeCategoryName.StartsWith(preCheckString, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!lstInvalidString.Contains(preCheckString)) { lstInvalidString.Add(preCheckString); };
                        }
                    }

                    // Suffix checks ignore case.
                    var postCheckStrings = summaryRestrictData.FolderNameRules.StringCheckData.PostCheckStringsAll.ToList();
                    postCheckStrings.AddRange(summaryRestrictData.FolderNameRules.CharCheckData.PostCheckStringsAll.ToList());
                    foreach (string postCheckString in postCheckStrings)
                    {
                        if (i_checkTForeSvrName.EndsWith(postCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeTenantName.EndsWith(postCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeCategoryName.EndsWith(postCheckString, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!lstInvalidString.Contains(postCheckString)) { lstInvalidString.Add(postCheckString); };
                        }
                    }

                    // Whole-name checks ignore case.
                    var perfCheckStrings = summaryRestrictData.FolderNameRules.StringCheckData.PerfCheckStringsAll.ToList();
                    perfCheckStrings.AddRange(summaryRestrictData.FolderNameRules.CharCheckData.PerfCheckStringsAll.ToList());
                    foreach (string perfCheckString in perfCheckStrings)
                    {
                        if (i_checkTForeSvrName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeTenantName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeCategoryName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!lstInvalidString.Contains(perfCheckString)) { lstInvalidString.Add(perfCheckString); };
                        }
                    }

                    // Reserved value -- Strings that are used when automatically generating server path
                    if (Application.Current.Resources.Contains("GL_NAV_0002_0006"))
                    {
                        // If the application resources define this key, its value is checked as
                        // one more whole-name restriction.
                        string perfCheckString = Application.Current.Resources["GL_NAV_0002_0006"] as string;
                        if (i_checkTForeSvrName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeTenantName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase) ||
                            i_checkTForeCategoryName.Equals(perfCheckString, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!lstInvalidString.Contains(perfCheckString)) { lstInvalidString.Add(perfCheckString); };
                        }                        
                    }

                    // All offending strings are reported at once, joined with spaces. For example,
                    // offenders "x" and "y" give "x y", which is also stored in InvalidString.
                    if (lstInvalidString.Count != 0)
                    {
                        string joinedInvalidRestrictedStrings = string.Join(" ", lstInvalidString);
                        string msgInvalidSvrPath = string.Format(CultureInfo.InvariantCulture, "Server Path contains prohibited characters.[{0}]", joinedInvalidRestrictedStrings);
                        CDtThereforeLogging.Instance.LogError(msgInvalidSvrPath);
                        var invalidPathException = CDtInvalidPathException.NewInstance(msgInvalidSvrPath);
                        invalidPathException.InvalidString = joinedInvalidRestrictedStrings;
                        throw invalidPathException;
                    }
                }
            }
            catch(CDtInvalidPathException)
            {
                // Rethrown unchanged so that the generic catch below does not wrap it as a read
                // failure.
                throw;
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("Read ServerPathRestrict Fail.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// cutAnnotation
        /// </summary>
        /// <param name="io_properties">List of CDtItemProperty</param>
        private static void cutAnnotationString(IList<CDtItemProperty> io_properties)
        {
            string methodName = CIwLogger.GetMethodName();
            try
            {
                CDtThereforeLogging.Instance.LogLocalFunctionStart(methodName);
                // Looks up the annotation by item key. Two annotation entries make SingleOrDefault
                // throw, which is wrapped below.
                CDtItemProperty annotation = io_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Annotation");
                if(annotation != null)
                {
                    var originalAnnotations = annotation.Value as string;
                    // An empty or non-string value is cleared to null.
                    if(string.IsNullOrEmpty(originalAnnotations))
                    {
                        annotation.Value = null;
                    }
                    else
                    {
                        var lines = new StringBuilder();
                        // Splitting on Environment.NewLine with RemoveEmptyEntries drops blank
                        // lines. For example, "a", a blank line and "b" become two lines.
                        var originalAnnotationLines = originalAnnotations.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        // At most 100 lines are kept. Each is re-added with AppendLine, so the
                        // text ends with a newline.
                        var loopCount = Math.Min(100, originalAnnotationLines.Length);
                        for(var lineCount = 0; lineCount < loopCount; lineCount++)
                        {
                            lines.AppendLine(originalAnnotationLines[lineCount]);
                        }

                        string resultAnnotations = lines.ToString();
                        // Text over MaxLength is cut, and trailing CR and LF are trimmed.
                        if(resultAnnotations.Length > annotation.MaxLength)
                        {
                            resultAnnotations = resultAnnotations.Substring(0, annotation.MaxLength).TrimEnd(new char[] { '\r', '\n' });
                        }

                        // The check string turns every lone CR or LF into CRLF, which measures the
                        // length as if each line break took two characters.
                        string checkString = Regex.Replace(resultAnnotations, @"\r\n|\r|\n", "\r\n");
                        if(checkString.Length > annotation.MaxLength)
                        {
                            // This reduces to the check-string length minus MaxLength. With
                            // MaxLength 8, "ab\ncd\nef" (8 characters) measures 10, so 2
                            // characters are removed, leaving "ab\ncd\n".
                            int excessLength = checkString.Length - resultAnnotations.Length - (annotation.MaxLength - resultAnnotations.Length);
                            if(excessLength > 0)
                            {
                                resultAnnotations = resultAnnotations.Remove(resultAnnotations.Length - excessLength);
                            }
                        }

                        // The shortened text is written back into the same property object, so the
                        // caller's property changes too.
                        annotation.Value = resultAnnotations;
                    }
                }
            }
            catch (System.Exception exception)
            {
                CDtThereforeLogging.Instance.LogErrorException(exception);
                throw CDtDMSException.NewInstance("cutAnnotation is illegal.", exception);
            }
            finally
            {
                CDtThereforeLogging.Instance.LogLocalFunctionEnd(methodName);
            }
        }
    }
}
