/*
 * Drives a scanner through the TWAIN protocol using the calls exposed by m_libraryMethods. It
 * opens and closes the Data Source Manager and a data source, finds a source whose product name
 * matches a configured driver name, turns on the feeder capabilities, enables the source's modal
 * UI, passes window messages to the source, and pulls native-transfer pages into temporary BMP
 * files. Every call shares two identity structures, m_appId and m_dataSourceId; their nonzero Id
 * fields, with m_openDS and m_enableDS, record which open steps succeeded, so the matching close
 * steps skip work that was never done. The manager is opened before a source is located or opened,
 * and a source is opened before capabilities, enabling or transfers. Most failures are logged and
 * thrown as CDtTwainControllerException carrying a message looked up by ID, while close, disable
 * and reset steps only log.
 */
using System;
using System.Threading;
using System.IO;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Scan;
using Selnevel.elroVo.Library.UI;

using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Collections;
using System.Reflection;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// TWAIN制御用クラス
    /// </summary>

    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    class CDtTwain
    {
        /// <summary>
        /// Constant values used to fill the application identity and to convert resolutions between
        /// units; INCH_TO_CM and CONVFACTOR always appear together, so x / 254 * 100 * 100 turns a
        /// per-inch value into a per-meter value and the reverse expression in saveTemporaryFile
        /// turns it back.
        /// </summary>
        internal static class ConstantNumber
        {
            /// <summary>
            /// ProtocolMajor and ProtocolMinor together report protocol version 1.9 in the
            /// application identity built by the constructor.
            /// </summary>
            internal const ushort ProtocolMinor = 9;
            internal const ushort ProtocolMajor = 1;
            internal const ushort CountryConstantsUSA = 1;
            internal const ushort LanguageConstantsUSA = 13;
            /// <summary>
            /// Kept as 254 rather than 2.54: dividing by it and multiplying by CONVFACTOR twice
            /// gives the factor 10000 / 254, about 39.37 inches per meter, so 300 per inch becomes
            /// about 11811 per meter.
            /// </summary>
            internal const float INCH_TO_CM = 254.0F;
            internal const uint CONVFACTOR = 100;
            internal const uint BITS_PER_PIXEL = 16;
            internal const uint ONE_KILO_BYTE = 1024;
        }

        /// <summary>
        /// Identity of this application, passed by reference to every TWAIN call. Its Id starts at
        /// 0 and is filled in by the manager when OpenDataSourceManager succeeds; a nonzero Id is
        /// what CloseDataSourceManager and getConditionCode test before talking to the manager.
        /// </summary>
        DT_TW_IDENTITY m_appId;
        /// <summary>
        /// Identity of the current data source. ExecuteSelect or SettingSelect fill it with the
        /// chosen source, OpenDataSource opens that source, and its nonzero Id tells
        /// CloseDataSource, DisableDataSource and getConditionCode that a source is in play. Each
        /// enumeration step overwrites it, so after a search without a match it holds the last
        /// entry read.
        /// </summary>
        DT_TW_IDENTITY m_dataSourceId;

        /// <summary>
        /// Set only after MSG.OpenDS succeeds and cleared by CloseDataSource, so closing is
        /// attempted only for a source this instance opened.
        /// </summary>
        bool m_openDS;
        /// <summary>
        /// Set only after MSG.EnableDS returns success; a canceled enable leaves it false, which
        /// makes DisableDataSource skip the disable call.
        /// </summary>
        bool m_enableDS;
        /// <summary>
        /// Read-only view of m_enableDS for code that needs to know whether the source UI was
        /// enabled by this instance.
        /// </summary>
        internal bool EnableDS
        {
            get { return m_enableDS; }
        }

        /// <summary>
        /// Every method logs its start and end through this logger inside try/finally, so the end
        /// entry is written even when an exception escapes.
        /// </summary>
        CIwLogger m_logger = CIwLogManager.GetLogger("MST");
        /// <summary>
        /// Window handle given to OpenDataSourceManager; it is passed by reference to MSG.OpenDSM
        /// and MSG.CloseDSM and reused as the parent of the source UI in EnableDataSource and
        /// DisableDataSource. It is reset to zero if opening the manager fails.
        /// </summary>
        IntPtr m_hwnd = IntPtr.Zero;

        /// <summary>
        /// Supplies the random numbers in temporary file names; one instance is kept so successive
        /// names in a transfer come from a single sequence.
        /// </summary>
        System.Random m_rand = new System.Random();
        /// <summary>
        /// Issues every TWAIN and memory call made by this class; assigned once in the constructor.
        /// </summary>
        CDtLibraryMethods m_libraryMethods = null;

        /// <summary>
        /// Product name that ExecuteSelect looks for among the installed sources; string.Equals
        /// makes the comparison exact and case-sensitive.
        /// </summary>
        string m_twainDriverName = string.Empty;
        /// <summary>
        /// Prepares the application identity reported to the manager and an empty source identity;
        /// no TWAIN call happens here, so OpenDataSourceManager is the first step that touches the
        /// manager.
        /// </summary>
        internal CDtTwain(string i_driverName, CDtLibraryMethods i_libraryMethods)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_appId = new DT_TW_IDENTITY();
                // Id stays 0 so the manager can assign one on MSG.OpenDSM; the rest of the class
                // reads 0 as not opened.
                m_appId.Id = 0;
                m_appId.Version.MajorNum = 1;
                m_appId.Version.MinorNum = 0;
                m_appId.Version.Language = ConstantNumber.LanguageConstantsUSA;
                m_appId.Version.Country = ConstantNumber.CountryConstantsUSA;
                m_appId.Version.Info = "1";
                m_appId.ProtocolMajor = ConstantNumber.ProtocolMajor;
                m_appId.ProtocolMinor = ConstantNumber.ProtocolMinor;
                // Declares support for both the image and the control data groups, the two groups
                // this class sends operations in.
                m_appId.SupportedGroups = (uint)DG.Image | (uint)DG.Control;
                m_appId.Manufacturer = "Selnevel Inc.";
                m_appId.ProductFamily = "elroVo";
                m_appId.ProductName = "Selnevel imageWARE Desktop";

                m_dataSourceId = new DT_TW_IDENTITY();
                // Id 0 marks that no source has been chosen yet; the selection methods fill this
                // structure.
                m_dataSourceId.Id = 0;

                m_twainDriverName = i_driverName;

                m_libraryMethods = i_libraryMethods;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the Data Source Manager with i_hwnd as the parent window; on success m_appId.Id
        /// holds the id the manager assigned, which later calls depend on. On failure the condition
        /// code is logged, Id and m_hwnd are reset to zero and an exception is thrown. Because the
        /// MST04010 exception is itself caught by the general handler below, callers receive
        /// MST04011 with the MST04010 exception as its inner exception.
        /// </summary>
        internal void OpenDataSourceManager(IntPtr i_hwnd)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_hwnd = i_hwnd;

                if (TWRC.Success != m_libraryMethods.DataSourceManagerAccess(ref m_appId, IntPtr.Zero, DG.Control, DAT.Parent, MSG.OpenDSM, ref m_hwnd))
                {
                    m_logger.LogError("Open DSM NG");
                    // The condition code is read before Id is cleared, because getConditionCode
                    // returns 0 without querying anything once m_appId.Id is 0.
                    getConditionCode();
                    // Clearing the id and the window keeps CloseDataSourceManager from sending
                    // CloseDSM for a manager that never opened.
                    m_appId.Id = 0;
                    m_hwnd = IntPtr.Zero;
                    string messageId = "MST04010";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                m_logger.LogComment(15u, "m_appId.Id = 0x{0:X}", m_appId.Id);
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04011";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Closes the manager only when m_appId.Id is nonzero and clears the id whatever the
        /// result, so calls after the first do nothing. Errors are logged and never thrown, which
        /// lets it run in cleanup paths.
        /// </summary>
        internal void CloseDataSourceManager()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (0 != m_appId.Id)
                {
                    TWRC rc = m_libraryMethods.DataSourceManagerAccess(ref m_appId, IntPtr.Zero, DG.Control, DAT.Parent, MSG.CloseDSM, ref m_hwnd);
                    // Cleared before rc is checked, so a failed close is not attempted again on
                    // the next call.
                    m_appId.Id = 0;
                    if (TWRC.Success != rc)
                    {
                        m_logger.LogError("Close DSM NG");
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the source described by m_dataSourceId, which ExecuteSelect or SettingSelect fill
        /// beforehand. It returns true on success and sets m_openDS; failures are thrown rather
        /// than returned as false, and the general handler wraps them as MST04021.
        /// </summary>
        internal bool OpenDataSource()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (TWRC.Success != m_libraryMethods.DataSourceManagerIdentity(ref m_appId, IntPtr.Zero, DG.Control, DAT.Identity, MSG.OpenDS, ref m_dataSourceId))
                {
                    m_logger.LogError("Open DS NG");
                    // The condition code is read before Id is cleared, since getConditionCode only
                    // queries the source while m_dataSourceId.Id is nonzero.
                    getConditionCode();
                    m_dataSourceId.Id = 0;
                    string messageId = "MST04020";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                m_openDS = true;
                m_logger.LogComment(15u, "m_dataSourceId.Id = 0x{0:X}", m_dataSourceId.Id);
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04021";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sends CloseDS only when a source id exists and this instance opened it, then clears both
        /// markers regardless of the result; errors are logged and swallowed.
        /// </summary>
        internal void CloseDataSource()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (0 != m_dataSourceId.Id && m_openDS)
                {
                    TWRC rc = m_libraryMethods.DataSourceManagerIdentity(ref m_appId, IntPtr.Zero, DG.Control, DAT.Identity, MSG.CloseDS, ref m_dataSourceId);
                    m_dataSourceId.Id = 0;
                    m_openDS = false;
                    if (TWRC.Success != rc)
                    {
                        m_logger.LogError("Close DS NG");
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enables the source with its own user interface shown modally over m_hwnd; scan events
        /// then arrive through the window messages that CheckTwainEvent forwards. A cancel is
        /// logged as a warning and returns normally with m_enableDS still false. Any other
        /// non-success result throws MST04030, which the general handler wraps as MST04031.
        /// </summary>
        internal void EnableDataSource()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                DT_TW_USERINTERFACE userInterface = new DT_TW_USERINTERFACE();
                // ShowUI and ModalUI are both 1, so the source displays its own dialog as a modal
                // child of the stored parent window.
                userInterface.ShowUI = 1;
                userInterface.ModalUI = 1;
                userInterface.hParent = m_hwnd;

                // The operation is addressed to the source, so both identities go with the call.
                TWRC rc = m_libraryMethods.DataSourceUserInterface(ref m_appId, ref m_dataSourceId, DG.Control, DAT.UserInterface, MSG.EnableDS, ref userInterface);

                if (TWRC.Cancel == rc)
                {
                    m_logger.LogWarning("Enable DS Cancel at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    return;
                }
                else if (TWRC.Success != rc)
                {
                    m_logger.LogError("Enable DS NG");
                    getConditionCode();
                    string messageId = "MST04030";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                m_enableDS = true;
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04031";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Disables the source only if a source id exists and EnableDataSource succeeded; errors
        /// are only logged.
        /// </summary>
        internal void DisableDataSource()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (0 != m_dataSourceId.Id && m_enableDS)
                {
                    DT_TW_USERINTERFACE userInterface = new DT_TW_USERINTERFACE();
                    userInterface.ShowUI = 255;
                    userInterface.hParent = m_hwnd;

                    TWRC rc = m_libraryMethods.DataSourceUserInterface(ref m_appId, ref m_dataSourceId, DG.Control, DAT.UserInterface, MSG.DisableDS, ref userInterface);
                    // Cleared even when the call fails, so a repeated DisableDataSource does not
                    // send the disable again.
                    m_enableDS = false;
                    if (TWRC.Success != rc)
                    {
                        m_logger.LogError("Disable DS NG");
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the manager's source-selection dialog, which writes the chosen identity into
        /// m_dataSourceId, and returns that source's product name. A cancel returns an empty
        /// string; a failed call or an empty product name throws. There is no general catch here,
        /// so other exceptions reach the caller unwrapped, though the method's end is still logged.
        /// </summary>
        internal string SettingSelect()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // m_dataSourceId is passed by reference, so the dialog's choice replaces any
                // earlier selection even if the name check below then throws.
                TWRC rc = m_libraryMethods.DataSourceManagerIdentity(ref m_appId, IntPtr.Zero, DG.Control, DAT.Identity, MSG.UserSelect, ref m_dataSourceId);

                if (TWRC.Cancel == rc)
                {
                    m_logger.LogWarning("UserSelect Cancel at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    return "";
                }
                else if (TWRC.Success != rc)
                {
                    m_logger.LogError("UserSelect return NG");
                    getConditionCode();
                    string messageId = "MST04040";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }

                // A selection that succeeds but yields no product name is an error, since the name
                // is the method's result and the empty string is reserved for cancel.
                if (string.IsNullOrEmpty(m_dataSourceId.ProductName))
                {
                    m_logger.LogError("UserSelect ProductName NG");
                    getConditionCode();
                    string messageId = "MST04041";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }

                m_logger.LogComment(15u, "m_dataSourceId.Id = 0x{0:X}", m_dataSourceId.Id);
                m_logger.LogComment(15u, "SettingSelected:{0}", m_dataSourceId.ProductName);

                return m_dataSourceId.ProductName;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Searches the installed sources for one whose product name equals m_twainDriverName,
        /// leaving the match in m_dataSourceId for OpenDataSource. It returns true on a match. It
        /// returns false after showing a message box when the first query fails with condition code
        /// 3 or when the list ends without a match. Other failures throw;
        /// CDtTwainControllerException and CDtMessageBoxHelperException are logged and rethrown
        /// unchanged, and anything else is wrapped as MST04055.
        /// </summary>
        internal bool ExecuteSelect(IntPtr i_ownerWindowHandle)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                string selectDriverName = m_twainDriverName;

                // GetFirst starts the enumeration and writes the first source into m_dataSourceId.
                TWRC rc = m_libraryMethods.DataSourceManagerIdentity(ref m_appId, IntPtr.Zero, DG.Control, DAT.Identity, MSG.GetFirst, ref m_dataSourceId);

                if (TWRC.Success != rc)
                {
                    m_logger.LogError("Driver Find NG (First)");
                    // Only condition code 3 takes the message-box path and returns false; any
                    // other code throws. If getConditionCode cannot read a status it returns 0,
                    // which also leads to the exception.
                    if (3 == getConditionCode())
                    {
                        //ドライバが見つからない場合のエラー処理
                        string messageId = "MST04056";
                        CDtMessageData messageData = new CDtMessageData(
                            CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0007", messageId)
                            );
                        // The message box uses the caller's owner window, and the method reports
                        // the missing driver as false instead of throwing.
                        CDtMessageBoxHelper.ShowMessageBox(i_ownerWindowHandle, CDtMessageBoxHelper.CreateMessageData(messageData));
                        return false;
                    }
                    else
                    {
                        //ドライバ検索のエラー処理
                        string messageId = "MST04050";
                        throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                    }
                }
                if (string.IsNullOrEmpty(m_dataSourceId.ProductName))
                {
                    m_logger.LogError("Driver ProductName NG (First)");
                    getConditionCode();
                    string messageId = "MST04051";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                m_logger.LogComment(15u, "m_dataSourceId.Id = 0x{0:X}", m_dataSourceId.Id);

                // The first entry may already be the wanted driver, in which case the search stops
                // without calling GetNext.
                if (selectDriverName.Equals(m_dataSourceId.ProductName))
                {
                    m_logger.LogComment(15u, "ExecuteSelected:{0}", m_dataSourceId.ProductName);
                    return true;
                }
                m_logger.LogComment(15u, "First:{0}", m_dataSourceId.ProductName);

                // Each GetNext overwrites m_dataSourceId; the loop returns false on EndOfList,
                // throws on other errors, or breaks on a name match. With sources named A, B and C
                // and a driver name of C, GetFirst reads A, two GetNext calls read B and C, and
                // the loop breaks on C.
                while (true)
                {
                    rc = m_libraryMethods.DataSourceManagerIdentity(ref m_appId, IntPtr.Zero, DG.Control, DAT.Identity, MSG.GetNext, ref m_dataSourceId);

                    // EndOfList is tested before the general success check because it is a
                    // non-success code that means the list ran out rather than that the call
                    // failed.
                    if (TWRC.EndOfList == rc)
                    {
                        m_logger.LogError("Driver Find NG (Last)");
                        string messageId = "MST04052";
                        CDtMessageData messageData = new CDtMessageData(
                            CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0007", messageId)
                            );
                        CDtMessageBoxHelper.ShowMessageBox(i_ownerWindowHandle, CDtMessageBoxHelper.CreateMessageData(messageData));
                        return false;
                    }
                    if (TWRC.Success != rc)
                    {
                        m_logger.LogError("Driver Find NG (Next)");
                        getConditionCode();
                        string messageId = "MST04053";
                        throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                    }
                    if (string.IsNullOrEmpty(m_dataSourceId.ProductName))
                    {
                        m_logger.LogError("Driver ProductName NG (Next)");
                        getConditionCode();
                        string messageId = "MST04054";
                        throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                    }
                    m_logger.LogComment(15u, "m_dataSourceId.Id = 0x{0:X}", m_dataSourceId.Id);

                    if (selectDriverName.Equals(m_dataSourceId.ProductName))
                    {
                        m_logger.LogComment(15u, "ExecuteSelected:{0}", m_dataSourceId.ProductName);
                        break;
                    }
                    m_logger.LogComment(15u, "Next:{0}", m_dataSourceId.ProductName);
                }
                return true;
            }
            catch (CDtTwainControllerException cdtce)
            {
                m_logger.LogErrorException(cdtce);
                throw;
            }
            catch (CDtMessageBoxHelperException cdtme)
            {
                m_logger.LogErrorException(cdtme);
                throw;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04055";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Turns on the document feeder and then automatic feeding, returning false as soon as
        /// either step cannot be set or confirmed; the autofeed step is not attempted when the
        /// feeder step fails. Exceptions from either step already arrive as
        /// CDtTwainControllerException and are rethrown unchanged.
        /// </summary>
        internal bool SetAdfCapability()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (!setFeederEnable())
                {
                    return false;
                }
                if (!setAutoFeedEnable())
                {
                    return false;
                }
                return true;
            }
            catch(CDtTwainControllerException)
            {
                throw;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reports whether the source's current transfer mechanism is native. It returns false when
        /// the query fails, when no container comes back, when the container cannot be locked, or
        /// when the value is any other mechanism; only exceptions are thrown, wrapped as MST04160.
        /// </summary>
        internal bool GetXferMech()
        {
            IntPtr handleItem = IntPtr.Zero;
            IntPtr lockPointer = IntPtr.Zero;
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // capabilitySet leaves hContainer zero, so on success the container comes back
                // from the source and is freed in finally.
                DT_TW_CAPABILITY capability = capabilitySet((ushort)CAP.XferMech, (ushort)TWON.CurrentValue);
                //スキャン転送方式の取得
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.GetCurrent, ref capability))
                {
                    return false;
                }
                handleItem = capability.hContainer;
                if (handleItem != IntPtr.Zero)
                {
                    lockPointer = m_libraryMethods.GlobalLock(handleItem);
                    if (lockPointer == IntPtr.Zero)
                    {
                        return false;
                    }
                    // The container is read as a one-value structure because the request asked for
                    // the current value only.
                    DT_TW_ONE_VALUE oneValue = (DT_TW_ONE_VALUE)Marshal.PtrToStructure(lockPointer, typeof(DT_TW_ONE_VALUE));
                    if ((ushort)TWSX.Native == oneValue.Item)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04160";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                // Unlock is issued only if the lock succeeded, but the handle is freed whenever
                // one was returned, so a failed lock still releases the container.
                if (handleItem != IntPtr.Zero)
                {
                    if (lockPointer != IntPtr.Zero)
                    {
                        m_libraryMethods.GlobalUnlock(handleItem);
                    }
                    m_libraryMethods.GlobalFree(handleItem);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Discards any pending transfers on the source. Failures are logged with the condition
        /// code and exceptions are swallowed, so NativeTransferImage can call it on its error paths
        /// and still return its own result.
        /// </summary>
        internal void XferReset()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                DT_TW_PENDINGXFERS pendingXfer = new DT_TW_PENDINGXFERS();
                if (TWRC.Success != m_libraryMethods.DataSourceXfer(ref m_appId, ref m_dataSourceId, DG.Control, DAT.PendingXfers, MSG.Reset, ref pendingXfer))
                {
                    m_logger.LogError("Xfer Reset NG");
                    getConditionCode();
                }
                return;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Passes one window message to the source so it can recognize its own events while its UI
        /// is enabled. The message is copied into unmanaged memory referenced from the event
        /// structure. The result is the TWAIN message the source reports back, or ushort.MaxValue
        /// when the source says the message was not one of its events. The buffer is freed in
        /// finally on every path, and any exception is wrapped as MST04071.
        /// </summary>
        internal ushort CheckTwainEvent(DT_WIN_MESSAGE i_winMessage)
        {
            DT_TW_EVENT twainEvent = new DT_TW_EVENT();
            IntPtr eventBuff = IntPtr.Zero;
            try
            {
                //TW_EVENTのメモリ確保
                eventBuff = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DT_WIN_MESSAGE)));
                if (eventBuff == IntPtr.Zero)
                {
                    m_logger.LogError("eventBuff = 0");
                    string messageId = "MST04070";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                twainEvent.pEvent = eventBuff;
                // false is passed because the buffer was just allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(i_winMessage, twainEvent.pEvent, false);

                // Preset to NullX so that if the source leaves the field unchanged the caller
                // receives NullX.
                twainEvent.TWMessage = (ushort)MSG.NullX;
                TWRC rc = m_libraryMethods.DataSourceEvent(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Event, MSG.ProcessEvent, ref twainEvent);
                if (TWRC.NotDSEvent == rc)
                {
                    // ushort.MaxValue serves as the not-a-source-event marker, kept apart from the
                    // message value returned below.
                    return ushort.MaxValue;
                }

                return twainEvent.TWMessage;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04071";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                if (eventBuff != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(eventBuff);
                }
            }
        }

        /// <summary>
        /// Deletes one file when the path is non-empty and the file exists. The four exception
        /// types caught below are logged and swallowed so that a failure on one file does not stop
        /// fileListDelete from trying the rest; other exception types propagate.
        /// </summary>
        internal void fileDelete(string i_deleteFileName)
        {
            if (!string.IsNullOrEmpty(i_deleteFileName) && File.Exists(i_deleteFileName))
            {
                try
                {
                    m_logger.LogComment(15u, "DeleteFile:{0} at {1}", i_deleteFileName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    File.Delete(i_deleteFileName);
                }
                catch (ArgumentException ae)
                {
                    m_logger.LogComment(15u, "Delete_NG:{0}", i_deleteFileName);
                    m_logger.LogErrorException(ae);
                }
                catch (IOException ie)
                {
                    m_logger.LogComment(15u, "Delete_NG:{0}", i_deleteFileName);
                    m_logger.LogErrorException(ie);
                }
                catch (NotSupportedException ne)
                {
                    m_logger.LogComment(15u, "Delete_NG:{0}", i_deleteFileName);
                    m_logger.LogErrorException(ne);
                }
                catch (UnauthorizedAccessException ue)
                {
                    m_logger.LogComment(15u, "Delete_NG:{0}", i_deleteFileName);
                    m_logger.LogErrorException(ue);
                }
            }
        }

        /// <summary>
        /// Deletes every path in the list through fileDelete; a null list is ignored. The list
        /// itself is left unchanged, so callers clear it separately, and each element is cast to
        /// string.
        /// </summary>
        internal void fileListDelete(ArrayList i_deleteFileList)
        {
            if (i_deleteFileList != null)
            {
                foreach (string deleteFileName in i_deleteFileList)
                {
                    fileDelete(deleteFileName);
                }
            }
        }

        /// <summary>
        /// Converts a TWAIN fixed-point value to float by adding the whole part to the fraction
        /// divided by 65536; for example Whole 300 and Frac 32768 give 300 + 0.5 = 300.5.
        /// </summary>
        static private float FIX32ToFloat(DT_TW_FIX32 i_fix32)
        {
            return (float)i_fix32.Whole + (float)((double)i_fix32.Frac / 65536.0);
        }

        /// <summary>
        /// Builds a request with no container so that on a get the source returns one in
        /// hContainer, which the callers here then free.
        /// </summary>
        static private DT_TW_CAPABILITY capabilitySet(ushort i_capValue, ushort i_conType)
        {
            return new DT_TW_CAPABILITY() { Cap = i_capValue, ConType = i_conType, hContainer = IntPtr.Zero };
        }

        /// <summary>
        /// Builds a set request whose container is the caller's buffer i_workBuff and writes a
        /// one-value structure with i_itemType and i_item into it. The buffer is locked only while
        /// writing and unlocked in finally. It is not freed here, because the returned capability
        /// still refers to it and the caller frees it after the set call. When i_workBuff is zero
        /// the capability carries no container and nothing is written.
        /// </summary>
        private DT_TW_CAPABILITY capabilityOneValueSet(ushort i_capValue, ushort i_conType, IntPtr i_workBuff, ushort i_itemType, uint i_item)
        {
            IntPtr lockPointer = IntPtr.Zero;
            DT_TW_CAPABILITY capability;

            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                capability = new DT_TW_CAPABILITY();
                capability.Cap = i_capValue;
                capability.ConType = i_conType;
                capability.hContainer = i_workBuff;

                if (i_workBuff != IntPtr.Zero)
                {
                    lockPointer = m_libraryMethods.GlobalLock(i_workBuff);
                    if (lockPointer == IntPtr.Zero)
                    {
                        m_logger.LogError("lockPointer = 0");
                        string messageId = "MST04080";
                        throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                    }

                    DT_TW_ONE_VALUE oneVal = new DT_TW_ONE_VALUE();
                    oneVal.ItemType = i_itemType;
                    oneVal.Item = i_item;
                    // false is passed because the buffer comes straight from allocation and holds
                    // no earlier structure to release.
                    Marshal.StructureToPtr(oneVal, lockPointer, false);
                }
                return capability;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04081";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                if (lockPointer != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalUnlock(i_workBuff);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enables the feeder in three calls: read the current value, set a one-value TRUE, then
        /// read it back and return true only if the source reports TRUE. A failed allocation or
        /// call, a missing container or a lock failure returns false; exceptions are wrapped as
        /// MST04140.
        /// </summary>
        private bool setFeederEnable()
        {
            IntPtr buffer = IntPtr.Zero;
            IntPtr handleItem = IntPtr.Zero;
            IntPtr handleFeeder = IntPtr.Zero;
            IntPtr lockPointer = IntPtr.Zero;
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Allocation flag value passed as it stands to GlobalAlloc; the buffer is sized
                // for exactly one DT_TW_ONE_VALUE.
                uint gHND = 0x0042;
                buffer = m_libraryMethods.GlobalAlloc(gHND, Marshal.SizeOf(typeof(DT_TW_ONE_VALUE)));
                if (buffer == IntPtr.Zero)
                {
                    m_logger.LogError("workBuffer = 0");
                    return false;
                }
                //フィーダ有効化状態の取得
                DT_TW_CAPABILITY capability = capabilitySet((ushort)CAP.Feederenabled, (ushort)TWON.CurrentValue);
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Get, ref capability))
                {
                    return false;
                }
                // The container from the first read is kept only so finally can free it; its value
                // is not examined.
                handleItem = capability.hContainer;

                //フィーダ有効化状態の設定
                DT_TW_CAPABILITY setCapability = capabilityOneValueSet((ushort)CAP.Feederenabled, (ushort)TWON.OneValue, buffer, (ushort)TWTY.BOOL, (uint)TWBOOL.True);
                // setCapability refers to buffer, which stays owned by this method and is freed in
                // finally.
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Set, ref setCapability))
                {
                    return false;
                }
                //フィーダ有効化状態の確認
                DT_TW_CAPABILITY getCapability = capabilitySet((ushort)CAP.Feederenabled, (ushort)TWON.CurrentValue);
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Get, ref getCapability))
                {
                    return false;
                }
                // The read-back checks the value the source now reports, so a set that returned
                // success but left the feeder off still yields false.
                handleFeeder = getCapability.hContainer;
                if (handleFeeder != IntPtr.Zero)
                {
                    lockPointer = m_libraryMethods.GlobalLock(handleFeeder);
                    if (lockPointer == IntPtr.Zero)
                    {
                        m_logger.LogError("pFeeder = 0");
                        return false;
                    }
                    DT_TW_ONE_VALUE oneValue = (DT_TW_ONE_VALUE)Marshal.PtrToStructure(lockPointer, typeof(DT_TW_ONE_VALUE));
                    // Only TRUE counts; any other stored value returns false.
                    if ((uint)TWBOOL.True != oneValue.Item)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04140";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                // Each handle is released on its own, so every early return above frees the first
                // read's container, the read-back container (unlocked first if it was locked) and
                // the set buffer.
                if (handleItem != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(handleItem);
                }
                if (handleFeeder != IntPtr.Zero)
                {
                    if (lockPointer != IntPtr.Zero)
                    {
                        m_libraryMethods.GlobalUnlock(handleFeeder);
                    }
                    m_libraryMethods.GlobalFree(handleFeeder);
                }
                if (buffer != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(buffer);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs the same get, set and read-back sequence as setFeederEnable on the autofeed
        /// capability, with exceptions wrapped as MST04150; SetAdfCapability runs it only after the
        /// feeder step returns true.
        /// </summary>
        private bool setAutoFeedEnable()
        {
            IntPtr buffer = IntPtr.Zero;
            IntPtr handleItem = IntPtr.Zero;
            IntPtr handleFeeder = IntPtr.Zero;
            IntPtr lockPointer = IntPtr.Zero;
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                uint gHND = 0x0042;
                buffer = m_libraryMethods.GlobalAlloc(gHND, Marshal.SizeOf(typeof(DT_TW_ONE_VALUE)));
                if (buffer == IntPtr.Zero)
                {
                    m_logger.LogError("workBuffer = 0");
                    return false;
                }

                //オートフィード有効化状態の取得
                DT_TW_CAPABILITY capability = capabilitySet((ushort)CAP.Autofeed, (ushort)TWON.CurrentValue);
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Get, ref capability))
                {
                    return false;
                }
                handleItem = capability.hContainer;

                //オートフィード有効化状態の設定
                DT_TW_CAPABILITY setCapability = capabilityOneValueSet((ushort)CAP.Autofeed, (ushort)TWON.OneValue, buffer, (ushort)TWTY.BOOL, (uint)TWBOOL.True);
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Set, ref setCapability))
                {
                    return false;
                }
                //オートフィード有効化状態の確認
                DT_TW_CAPABILITY getCapability = capabilitySet((ushort)CAP.Autofeed, (ushort)TWON.CurrentValue);
                if (TWRC.Success != m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.Get, ref getCapability))
                {
                    return false;
                }
                // As in setFeederEnable, the read-back container is the only one whose value
                // decides the result.
                handleFeeder = getCapability.hContainer;
                if (handleFeeder != IntPtr.Zero)
                {
                    lockPointer = m_libraryMethods.GlobalLock(handleFeeder);
                    if (lockPointer == IntPtr.Zero)
                    {
                        m_logger.LogError("pFeeder = 0");
                        return false;
                    }
                    DT_TW_ONE_VALUE oneValue = (DT_TW_ONE_VALUE)Marshal.PtrToStructure(lockPointer, typeof(DT_TW_ONE_VALUE));
                    if ((uint)TWBOOL.True != oneValue.Item)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                string messageId = "MST04150";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ex);
            }
            finally
            {
                if (handleItem != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(handleItem);
                }
                if (handleFeeder != IntPtr.Zero)
                {
                    if (lockPointer != IntPtr.Zero)
                    {
                        m_libraryMethods.GlobalUnlock(handleFeeder);
                    }
                    m_libraryMethods.GlobalFree(handleFeeder);
                }
                if (buffer != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(buffer);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Transfers every pending page by native transfer and writes each to a temporary BMP whose
        /// path is added to io_bitmapTempList. Per page it reads image info and current units to
        /// derive a pixels-per-meter resolution, fetches the bitmap handle, ends the transfer to
        /// learn how many pages remain, saves the file and frees the handles. A cancel, failure or
        /// other unexpected code resets the source and returns that code. A failed image-info read
        /// stops the loop and returns Success with the pages already saved.
        /// </summary>
        internal TWRC NativeTransferImage(ref ArrayList io_bitmapTempList)
        {
            IntPtr handleItem = IntPtr.Zero;
            IntPtr handleBmp = IntPtr.Zero;
            // Marks an abnormal end; finally then deletes and clears the collected files, so a
            // non-success return or an exception always leaves io_bitmapTempList empty.
            bool isCatch = false;

            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                TWRC rc = TWRC.Success;
                TWRC finalRc = TWRC.Success;
                CDtTwainImageResolution resolution = new CDtTwainImageResolution();
                // Set when the units could not be read; declared outside the loop, it stays set
                // for later pages of this call, and saveTemporaryFile then keeps the bitmap
                // header's resolution when that value is in range.
                bool isConditionCode = false;

                DT_TW_IMAGEINFO info = new DT_TW_IMAGEINFO();
                DT_TW_PENDINGXFERS pendingXfer = new DT_TW_PENDINGXFERS();

                string tempName = "";

                do
                {
                    //イメージ情報の取得
                    rc = m_libraryMethods.DataSourceImageInfo(ref m_appId, ref m_dataSourceId, DG.Image, DAT.ImageInfo, MSG.Get, ref info);
                    if (TWRC.Success != rc)
                    {
                        // Without image info the page cannot be processed, so pending transfers
                        // are reset and the loop exits; the method then returns Success with any
                        // earlier pages.
                        getConditionCode();
                        XferReset();
                        isConditionCode = true;
                        break;
                    }

                    //現在の単位の取得
                    DT_TW_CAPABILITY units = capabilitySet((ushort)CAP.Units, (ushort)TWON.CurrentValue);
                    // On failure resolution keeps its previous value: the one derived for an
                    // earlier page, or the initial one for the first page.
                    rc = m_libraryMethods.DataSourceCapability(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Capability, MSG.GetCurrent, ref units);
                    if (TWRC.Success != rc)
                    {
                        getConditionCode();
                        isConditionCode = true;
                    }
                    else
                    {
                        handleItem = units.hContainer;
                        if (handleItem != IntPtr.Zero)
                        {
                            CDtTwainImageResolution workResolution = new CDtTwainImageResolution();
                            // The image-info resolutions are fixed-point and are converted to
                            // float before reviseResolution scales them by the unit held in
                            // handleItem.
                            workResolution.ResolutionX = FIX32ToFloat(info.XResolution);
                            workResolution.ResolutionY = FIX32ToFloat(info.YResolution);
                            reviseResolution(handleItem, workResolution, ref resolution);
                        }
                        else
                        {
                            // A successful query that returns no container is treated like a
                            // failed one: the condition code is logged and the flag is set.
                            getConditionCode();
                            isConditionCode = true;
                        }
                    }

                    //スキャン
                    rc = m_libraryMethods.DataSourceImageNativeXfer(ref m_appId, ref m_dataSourceId, DG.Image, DAT.ImageNativeXfer, MSG.Get, ref handleBmp);
                    // A successful native transfer returns XferDone, not Success, with handleBmp
                    // holding the image; Cancel, Failure and any other code each reset pending
                    // transfers and return that code, which marks the collected files for
                    // deletion.
                    if (TWRC.Cancel == rc)
                    {
                        m_logger.LogWarning("ImageNativeXfer Cancel at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        getConditionCode();
                        XferReset();
                        isCatch = true;
                        return TWRC.Cancel;
                    }
                    else if (TWRC.Failure == rc)
                    {
                        m_logger.LogError("ImageNativeXfer Failure");
                        getConditionCode();
                        XferReset();
                        isCatch = true;
                        return TWRC.Failure;
                    }
                    else if (TWRC.XferDone != rc)
                    {
                        m_logger.LogError("ImageNativeXfer NG");
                        getConditionCode();
                        XferReset();
                        isCatch = true;
                        return rc;
                    }

                    // Count is cleared before EndXfer so the loop condition tests the value the
                    // source writes back; with three pages fed, the counts read back would be 2, 1
                    // and 0 and the loop would run three times.
                    pendingXfer.Count = 0;
                    finalRc = m_libraryMethods.DataSourceXfer(ref m_appId, ref m_dataSourceId, DG.Control, DAT.PendingXfers, MSG.EndXfer, ref pendingXfer);
                    // A failed EndXfer aborts the whole transfer, and finally discards the files
                    // of earlier pages.
                    if (TWRC.Success != finalRc)
                    {
                        m_logger.LogError("pendingXfer EndXfer NG");
                        getConditionCode();
                        XferReset();
                        isCatch = true;
                        return finalRc;
                    }

                    // A transfer that reports XferDone without a bitmap handle throws MST04090,
                    // which the CDtTwainControllerException handler below rethrows without
                    // wrapping.
                    if (handleBmp == IntPtr.Zero)
                    {
                        m_logger.LogError("No DIB");
                        getConditionCode();
                        isCatch = true;
                        string messageId = "MST04090";
                        throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                    }

                    //ビットマップファイルの出力
                    tempName = "";
                    // isConditionCode and resolution decide whether the file keeps the bitmap
                    // header's resolution or the one derived from the units. The list is passed so
                    // the new name avoids paths already used in this transfer, and the path is
                    // added only after the file is written.
                    tempName = saveTemporaryFile(isConditionCode, resolution, handleBmp, ref io_bitmapTempList);
                    io_bitmapTempList.Add(tempName);

                    //ハンドルの開放
                    if (handleItem != IntPtr.Zero)
                    {
                        // Handles are freed per page and set back to zero, so the next page starts
                        // clean and finally does not free them a second time.
                        m_libraryMethods.GlobalFree(handleItem);
                        handleItem = IntPtr.Zero;
                    }
                    if (handleBmp != IntPtr.Zero)
                    {
                        m_libraryMethods.GlobalFree(handleBmp);
                        handleBmp = IntPtr.Zero;
                    }
                    //ページが残っているなら次の動作
                } while (pendingXfer.Count != 0);

                return TWRC.Success;
            }
            catch (CDtTwainControllerException)
            {
                // Exceptions already shaped by this class only need the flag set for cleanup and
                // are rethrown unchanged.
                isCatch = true;
                throw;
            }
            catch (NotSupportedException nexTemp)
            {
                // NotSupportedException gets its own message id, MST04091; every remaining
                // exception becomes MST04092.
                isCatch = true;
                m_logger.LogErrorException(nexTemp);
                string messageId = "MST04091";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), nexTemp);
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                isCatch = true;
                string messageId = "MST04092";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId) , ex);
            }
            finally
            {
                // Frees whatever handles remain from a page that ended early, then removes the
                // temporary files when the transfer ended abnormally.
                if (handleItem != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(handleItem);
                }
                if (handleBmp != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalFree(handleBmp);
                }
                if (isCatch)
                {
                    fileListDelete(io_bitmapTempList);
                    io_bitmapTempList.Clear();
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reads the unit value from the container and converts the per-unit resolution in
        /// i_resolution into pixels per meter in io_modifiedResolution. Inches, picas, twips and
        /// any unknown unit use the inch formula, centimeters are multiplied by 100, and pixels
        /// give 0. The container is locked only while reading and unlocked in finally, and the
        /// caller still frees it.
        /// </summary>
        private void reviseResolution(IntPtr i_hContainer, CDtTwainImageResolution i_resolution, ref CDtTwainImageResolution io_modifiedResolution)
        {
            IntPtr lockPointer = IntPtr.Zero;
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                lockPointer = m_libraryMethods.GlobalLock(i_hContainer);
                // A lock failure throws MST04100, which passes through unchanged because only
                // argument exceptions are caught and wrapped here.
                if (lockPointer == IntPtr.Zero)
                {
                    string messageId = "MST04100";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                DT_TW_ONE_VALUE oneValue = (DT_TW_ONE_VALUE)Marshal.PtrToStructure(lockPointer, typeof(DT_TW_ONE_VALUE));

                switch (oneValue.Item)
                {
                    case (uint)CAP_UNIT.Inches:
                        // x / 254 * 100 * 100: 300 per inch becomes 300 / 254 * 10000, about
                        // 11811.02 per meter.
                        io_modifiedResolution.ResolutionX = (i_resolution.ResolutionX / ConstantNumber.INCH_TO_CM) * ConstantNumber.CONVFACTOR * ConstantNumber.CONVFACTOR;
                        io_modifiedResolution.ResolutionY = (i_resolution.ResolutionY / ConstantNumber.INCH_TO_CM) * ConstantNumber.CONVFACTOR * ConstantNumber.CONVFACTOR;
                        break;

                    case (uint)CAP_UNIT.Centimeters:
                        // One hundred centimeters per meter: 118.11 per centimeter becomes 11811
                        // per meter.
                        io_modifiedResolution.ResolutionX = i_resolution.ResolutionX * ConstantNumber.CONVFACTOR;
                        io_modifiedResolution.ResolutionY = i_resolution.ResolutionY * ConstantNumber.CONVFACTOR;
                        break;

                    case (uint)CAP_UNIT.Pixels:
                        // Pixel units yield zero on both axes.
                        io_modifiedResolution.ResolutionX = 0;
                        io_modifiedResolution.ResolutionY = 0;
                        break;

                    // Picas and twips fall through to the default branch and use the inch formula,
                    // the same as any unrecognized unit value.
                    case (uint)CAP_UNIT.Picas:
                    case (uint)CAP_UNIT.Twips:
                    default:
                        io_modifiedResolution.ResolutionX = (i_resolution.ResolutionX / ConstantNumber.INCH_TO_CM) * ConstantNumber.CONVFACTOR * ConstantNumber.CONVFACTOR;
                        io_modifiedResolution.ResolutionY = (i_resolution.ResolutionY / ConstantNumber.INCH_TO_CM) * ConstantNumber.CONVFACTOR * ConstantNumber.CONVFACTOR;
                        break;
                }
                return;
            }
            catch (ArgumentNullException ae)
            {
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it; each gets its own message id.
                m_logger.LogErrorException(ae);
                string messageId = "MST04101";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId) , ae);
            }
            catch (ArgumentException ae)
            {
                m_logger.LogErrorException(ae);
                string messageId = "MST04102";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId) , ae);
            }
            finally
            {
                if (lockPointer != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalUnlock(i_hContainer);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes the locked native bitmap to a new temporary BMP and returns its path. It reads
        /// the bitmap header, chooses the resolution to store, builds a bitmap section from the
        /// header and pixel data through createDIB, sets its dots per inch and saves it. On any
        /// exception the file at the chosen path is deleted before the exception leaves. The native
        /// handle is unlocked and the created bitmap object deleted in finally, while the native
        /// handle itself is freed by the caller.
        /// </summary>
        private string saveTemporaryFile(bool i_bPelsGetDisable, CDtTwainImageResolution i_modifiedResolution, IntPtr i_handleBmp, ref ArrayList io_bitmapTempList)
        {
            bool isCatch = false;
            IntPtr memory = IntPtr.Zero;
            IntPtr lockHandleBmp = IntPtr.Zero;
            string resultFilePath = "";

            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                bool bUseModifiedResolution = false;
                // The native bitmap handle is locked to read its header and pixels and stays
                // locked until finally.
                lockHandleBmp = m_libraryMethods.GlobalLock(i_handleBmp);
                if (lockHandleBmp == IntPtr.Zero)
                {
                    string messageId = "MST04110";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId) );
                }

                // PtrToStructure produces a managed copy of the header, so the changes below do
                // not touch the native memory.
                DT_BITMAPINFO bitmapInfo = (DT_BITMAPINFO)Marshal.PtrToStructure(lockHandleBmp, typeof(DT_BITMAPINFO));
                // Header values above 645039.4 or not positive are treated as unusable, so the
                // resolution derived from the units is used instead.
                if (bitmapInfo.biXPelsPerMeter > 645039.4F || 0 >= bitmapInfo.biXPelsPerMeter)
                {
                    bUseModifiedResolution = true;
                }
                if (bitmapInfo.biYPelsPerMeter > 645039.4F || 0 >= bitmapInfo.biYPelsPerMeter)
                {
                    bUseModifiedResolution = true;
                }

                float workResolutionX = bitmapInfo.biXPelsPerMeter;
                float workResolutionY = bitmapInfo.biYPelsPerMeter;
                // The derived resolution is used when either header value is out of range or when
                // the units were read (i_bPelsGetDisable false). Header values are kept only when
                // units were unavailable and both values are in range. The derived values also go
                // into the header copy passed to createDIB, truncated to int, so 11811.02 becomes
                // 11811.
                if (bUseModifiedResolution || !i_bPelsGetDisable)
                {
                    bitmapInfo.biXPelsPerMeter = (int)i_modifiedResolution.ResolutionX;
                    bitmapInfo.biYPelsPerMeter = (int)i_modifiedResolution.ResolutionY;
                    workResolutionX = i_modifiedResolution.ResolutionX;
                    workResolutionY = i_modifiedResolution.ResolutionY;
                }
                else
                {
                    workResolutionX = bitmapInfo.biXPelsPerMeter;
                    workResolutionY = bitmapInfo.biYPelsPerMeter;
                }

                // resultFilePath is set before the bitmap is built so the error path can delete
                // whatever was written there; fileDelete ignores a path with no file.
                resultFilePath = createTempFileName(ref io_bitmapTempList);

                memory = createDIB(lockHandleBmp, bitmapInfo);
                // A managed Bitmap is created from the section handle and disposed by the using
                // block; the section handle is still deleted separately in finally.
                using (System.Drawing.Bitmap bitmap = System.Drawing.Image.FromHbitmap(memory))
                {
                    //解像度を設定してビットマップファイルとして保存
                    bitmap.SetResolution((float)(workResolutionX * ConstantNumber.INCH_TO_CM / ConstantNumber.CONVFACTOR / ConstantNumber.CONVFACTOR), (float)(workResolutionY * ConstantNumber.INCH_TO_CM / ConstantNumber.CONVFACTOR / ConstantNumber.CONVFACTOR));
                    // SetResolution above takes dots per inch, so the per-meter value is
                    // multiplied by 254 and divided by 100 twice: 11811.02 per meter gives back
                    // 300.
                    bitmap.Save(resultFilePath, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                return resultFilePath;
            }
            catch (CDtTwainControllerException)
            {
                isCatch = true;
                throw;
            }
            catch (ExternalException ee)
            {
                // ExternalException, which GDI+ save failures raise, is reported with MG_IMP_0002,
                // an overlong path with MG_FLV_0093, and other exceptions again with MG_IMP_0002.
                isCatch = true;
                m_logger.LogErrorException(ee);
                string messageId = "MST04111";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0002", messageId), ee);
            }
            catch (PathTooLongException ptle)
            {
                isCatch = true;
                m_logger.LogErrorException(ptle);
                string messageId = "MST04112";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_FLV_0093", messageId) , ptle);
            }
            catch (Exception ex)
            {
                isCatch = true;
                m_logger.LogErrorException(ex);
                string messageId = "MST04113";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0002", messageId) , ex);
            }
            finally
            {
                // The file is deleted only on failure; on success the path is returned and
                // NativeTransferImage records it in io_bitmapTempList.
                if (isCatch)
                {
                    fileDelete(resultFilePath);
                }
                if (lockHandleBmp != IntPtr.Zero)
                {
                    m_libraryMethods.GlobalUnlock(i_handleBmp);
                }
                if (memory != IntPtr.Zero)
                {
                    // Deletes the section from createDIB on both success and failure; the managed
                    // Bitmap built from it has already been disposed by this point.
                    m_libraryMethods.DeleteObject(memory);
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Creates a bitmap section described by i_bitmapInfo and copies the pixel bits from the
        /// locked native bitmap into it, returning the section handle for the caller to delete. The
        /// pixel data lies after the header and the color table. The table has biClrUsed entries,
        /// or 2 to the power of biBitCount when biClrUsed is 0 and the depth is 8 bits or less. For
        /// an 8-bit image with biClrUsed 0 the offset is 256 entries plus biSize; for a 24-bit
        /// image it is biSize alone.
        /// </summary>
        private IntPtr createDIB(IntPtr i_handleBitmapPtr, DT_BITMAPINFO i_bitmapInfo)
        {
            IntPtr memory = IntPtr.Zero;
            bool isCatch = false;
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // imagePointer first holds the color-table entry count and is turned into the
                // pixel-data address further down.
                int imagePointer = i_bitmapInfo.biClrUsed;
                if (imagePointer == 0 && 8 >= i_bitmapInfo.biBitCount)
                {
                    // 1 << biBitCount gives 2 entries for 1 bit, 16 for 4 bits and 256 for 8 bits.
                    imagePointer = 1 << i_bitmapInfo.biBitCount;
                }
                m_logger.LogComment(15u, "handleBitmapPtr = 0x{0:X}", (int)i_handleBitmapPtr);
                m_logger.LogComment(15u, "bitmapInfo.biSize = 0x{0:X}", i_bitmapInfo.biSize);
                m_logger.LogComment(15u, "imagePointer = 0x{0:X}", imagePointer);
                // Entry count times C_Sizeof.rgbQuad plus the header size, added to the locked
                // base address, gives the start of the pixel bits used as the copy source below.
                imagePointer = imagePointer * C_Sizeof.rgbQuad + i_bitmapInfo.biSize + (int)i_handleBitmapPtr;
                IntPtr ppval;
                // The section is created from the header alone; its bits are filled by the copy of
                // biSizeImage bytes from the native pixel data.
                memory = m_libraryMethods.CreateDIBSection(IntPtr.Zero, ref i_bitmapInfo, 0, out ppval, IntPtr.Zero, 0);
                if (memory == IntPtr.Zero)
                {
                    isCatch = true;
                    m_logger.LogError("CreateDIBSection NG");
                    string messageId = "MST04120";
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId));
                }
                m_logger.LogComment(15u, "hBitmap = 0x{0:X}", (int)memory);
                m_logger.LogComment(15u, "ppvBits = 0x{0:X}", (int)ppval);
                m_libraryMethods.RtlMoveMemory(ppval, new IntPtr(imagePointer), i_bitmapInfo.biSizeImage);
                return memory;
            }
            finally
            {
                if (isCatch)
                {
                    if (memory != IntPtr.Zero)
                    {
                        m_libraryMethods.DeleteObject(memory);
                    }
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// Creates the scan temporary folder when it is missing, then picks a path of the form
        /// sc&lt;random number&gt;.bmp inside it, drawing new numbers until the path differs from
        /// every entry already in io_bitmapTempList. It does not create the file. Directory and
        /// path errors are each wrapped as CDtTwainControllerException with their own message id.
        /// </summary>
        private string createTempFileName(ref ArrayList io_bitmapTempList)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The folder is created on demand so the first page of a transfer can be written
                // even when the folder does not yet exist.
                if (!Directory.Exists(CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH))
                {
                    m_logger.LogComment(15u, "CreateDirectory:{0} at {1}", CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    Directory.CreateDirectory(CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH);
                }

                string resultFilePath = "";
                bool same = false;
                do
                {
                    int tempFileNum = m_rand.Next();
                    // The number is formatted with the current thread culture, and the path is the
                    // folder constant followed directly by the name, with no separator added here.
                    string tempFileName = "sc" + tempFileNum.ToString(Thread.CurrentThread.CurrentCulture) + ".bmp";
                    resultFilePath = CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH + tempFileName;
                    same = false;
                    // With the folder path plus sc5.bmp and sc9.bmp already listed, a draw of 5
                    // repeats the loop, while a draw of 7 yields a new path; same is reset each
                    // round so only a fresh collision repeats it.
                    foreach (string setFileName in io_bitmapTempList)
                    {
                        if (resultFilePath.Equals(setFileName))
                        {
                            same = true;
                            break;
                        }
                    }
                } while (same);

                return resultFilePath;
            }
            catch (PathTooLongException ptle)
            {
                m_logger.LogErrorException(ptle);
                string messageId = "MST04130";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ptle);
            }
            catch (DirectoryNotFoundException dnfe)
            {
                m_logger.LogErrorException(dnfe);
                string messageId = "MST04131";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), dnfe);
            }
            catch (IOException ioe)
            {
                m_logger.LogErrorException(ioe);
                string messageId = "MST04132";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), ioe);
            }
            catch (UnauthorizedAccessException uae)
            {
                m_logger.LogErrorException(uae);
                string messageId = "MST04133";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), uae);
            }
            catch (NotSupportedException nse)
            {
                m_logger.LogErrorException(nse);
                string messageId = "MST04134";
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", messageId), nse);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fetches the TWAIN condition code for logging and for the decision in ExecuteSelect. It
        /// reads the manager's status first and, if a source id is set, the source's status,
        /// returning the source code in that case and the manager code otherwise. It returns 0 when
        /// the manager is not open, when either status call fails or when an exception occurs.
        /// </summary>
        private ushort getConditionCode()
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (m_appId.Id == 0)
                {
                    m_logger.LogComment(15u, "m_appId.Id = 0");
                    // Without an application id no status query can be made, so 0 is returned
                    // straight away.
                    return 0;
                }
                DT_TW_STATUS status = new DT_TW_STATUS();
                if (TWRC.Success != m_libraryMethods.DataSourceManagerstatus(ref m_appId, IntPtr.Zero, DG.Control, DAT.Status, MSG.Get, ref status))
                {
                    return 0;
                }
                // Each code is logged with its name from stringConditionCode, so the log shows
                // both the manager's and the source's view of the last error.
                m_logger.LogComment(15u, "DSM ConditionCode = {0}(0x{1:X})", stringConditionCode(status.ConditionCode), status.ConditionCode);
                if (0 == m_dataSourceId.Id)
                {
                    m_logger.LogComment(15u, "m_dataSourceId.Id = 0");
                    return status.ConditionCode;
                }
                DT_TW_STATUS dsStatus = new DT_TW_STATUS();
                if (TWRC.Success != m_libraryMethods.DataSourceStatus(ref m_appId, ref m_dataSourceId, DG.Control, DAT.Status, MSG.Get, ref dsStatus))
                {
                    return 0;
                }
                m_logger.LogComment(15u, "DS ConditionCode = {0}(0x{1:X})", stringConditionCode(dsStatus.ConditionCode), dsStatus.ConditionCode);

                return dsStatus.ConditionCode;
            }
            catch (Exception)
            {
                // Any exception becomes 0, so the error handlers that call this for logging do not
                // raise a second exception.
                return 0;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Maps a condition code to its TWCC name for log output; any code not listed becomes
        /// DEFAULT.
        /// </summary>
        private static string stringConditionCode(ushort i_conditionCode)
        {
            string messageString;
            switch (i_conditionCode)
            {
                case (ushort)TWCC.Success:
                    messageString = "TWCC_SUCCESS";
                    break;
                case (ushort)TWCC.Bummer:
                    messageString = "TWCC_BUMMER";
                    break;
                case (ushort)TWCC.Lowmemory:
                    messageString = "TWCC_LOWMEMORY";
                    break;
                case (ushort)TWCC.Nods:
                    messageString = "TWCC_NODS";
                    break;
                case (ushort)TWCC.Maxconnections:
                    messageString = "TWCC_MAXCONNECTIONS";
                    break;
                case (ushort)TWCC.Operationerror:
                    messageString = "TWCC_OPERATIONERROR";
                    break;
                case (ushort)TWCC.Badcap:
                    messageString = "TWCC_BADCAP";
                    break;
                case (ushort)TWCC.Badprotocol:
                    messageString = "TWCC_BADPROTOCOL";
                    break;
                case (ushort)TWCC.Badvalue:
                    messageString = "TWCC_BADVALUE";
                    break;
                case (ushort)TWCC.Seqerror:
                    messageString = "TWCC_SEQERROR";
                    break;
                case (ushort)TWCC.Baddest:
                    messageString = "TWCC_BADDEST";
                    break;
                case (ushort)TWCC.Capunsupported:
                    messageString = "TWCC_CAPUNSUPPORTED";
                    break;
                case (ushort)TWCC.Capbadoperation:
                    messageString = "TWCC_CAPBADOPERATION";
                    break;
                case (ushort)TWCC.Capseqerror:
                    messageString = "TWCC_CAPSEQERROR";
                    break;
                case (ushort)TWCC.Denied:
                    messageString = "TWCC_DENIED";
                    break;
                case (ushort)TWCC.Fileexists:
                    messageString = "TWCC_FILEEXISTS";
                    break;
                case (ushort)TWCC.Filenotfound:
                    messageString = "TWCC_FILENOTFOUND";
                    break;
                case (ushort)TWCC.Notempty:
                    messageString = "TWCC_NOTEMPTY";
                    break;
                case (ushort)TWCC.Paperjam:
                    messageString = "TWCC_PAPERJAM";
                    break;
                case (ushort)TWCC.Paperdoublefeed:
                    messageString = "TWCC_PAPERDOUBLEFEED";
                    break;
                case (ushort)TWCC.Filewriteerror:
                    messageString = "TWCC_FILEWRITEERROR";
                    break;
                case (ushort)TWCC.Checkdeviceonline:
                    messageString = "TWCC_CHECKDEVICEONLINE";
                    break;
                default:
                    messageString = "DEFAULT";
                    break;
            }

            return messageString;
        }
    }
}
