using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.Common.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    #region -------------------- Public Class --------------------

    /// <summary>
    /// 文書カテゴリを表すクラスです。
    /// </summary>
    public abstract class CDtCategory : IDisposable
    {
        #region  ------------------------ Constructer Method section ------------------------

        /// <summary>
        /// Therefore command version list
        /// </summary>
        internal static readonly Dictionary<Version, Type> VersionDic = new Dictionary<Version, Type>()
        {
            { new Version(0, 0, 0), null },
            { new Version(17, 2, 0), typeof(CDtCategoryV1) },
            { new Version(18, 0, 0), null }, //!< C100 ThereforeはFixStringが基本なのでV2は作成しない
            { new Version(18, 4, 0), typeof(CDtCategoryV2) },
            { new Version(21, 0, 0), typeof(CDtCategoryV3) },
        };

        /// <summary>
        /// Initializes a new instance of the CDtCategory class.
        /// </summary>
        protected CDtCategory()
        { }

        #endregion

        #region  ------------------------ Method section ------------------------

        /// <summary>
        /// Instance Creation (Specify category ID)
        /// </summary>
        /// <param name="userName">Logon User Name</param>
        /// <param name="password">Logon User Password</param>
        /// <param name="categoryID">Category ID</param>
        /// <returns>Instance of CDtCategory</returns>
        /// <exception cref="ArgumentException">userName is null</exception>
        /// <exception cref="ArgumentException">password is null</exception>
        /// <exception cref="ArgumentException">userName is an empty string (""")</exception>
        /// <exception cref="ArgumentException">password is an empty string (""")</exception>
        /// <exception cref="CDtThereforeException">Failed to acquire authentication information from Therefore system settings.</exception>
        /// <exception cref="CDtThereforeException">Therefore login failed</exception>
        /// <exception cref="CDtThereforeException">Category could not be read.</exception>
        public static CDtCategory CreateInstance(string userName, string password, int categoryID)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            // Only userName and categoryID are logged; the password is never put into this
            // dictionary.
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "userName", userName }, { "categoryID", categoryID } });

            CDtCategory cat = null;
            try
            {
                cat = CreateInstanceInternal(userName, password);
                // LoadCategory runs before m_categoryID is stored, so ID is only set once the
                // category has loaded.
                cat.LoadCategory(categoryID);
                cat.m_categoryID = categoryID;
                return cat;
            }
            catch(Exception ex)
            {
                logger.Error(ex, "userName=[{0}] categoryID=[{1}]", userName, categoryID);

                // cat is still null when the constructor itself failed. Only an instance that was
                // built and then failed in LoadCategory is disposed, and the caller never receives
                // it.
                if (cat != null)
                {
                    cat.Dispose();
                }

                // A CDtThereforeException passes on with its own ErrorKind. Any other exception is
                // wrapped as UNKNOWN_ERROR, keeping its message and the original as inner
                // exception.
                if(ex is CDtThereforeException)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure, so every enter entry in the log has a matching
                // leave entry.
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Instance Creation (Specify category ID)
        /// </summary>
        /// <param name="userName">Logon User Name</param>
        /// <param name="password">Logon User Password</param>
        /// <param name="categoryID">Category ID</param>
        /// <param name="moveLicense">Move license or not</param>
        /// <returns>Instance of CDtCategory</returns>
        /// <exception cref="ArgumentException">userName is null</exception>
        /// <exception cref="ArgumentException">password is null</exception>
        /// <exception cref="ArgumentException">userName is an empty string (""")</exception>
        /// <exception cref="ArgumentException">password is an empty string (""")</exception>
        /// <exception cref="CDtThereforeException">Failed to acquire authentication information from Therefore system settings.</exception>
        /// <exception cref="CDtThereforeException">Therefore login failed</exception>
        /// <exception cref="CDtThereforeException">Category could not be read.</exception>
        public static CDtCategory CreateInstance(string userName, string password, int categoryID, bool moveLicense)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "userName", userName }, { "categoryID", categoryID }, { "moveLicense", moveLicense } });

            CDtCategory cat = null;
            try
            {
                // moveLicense selects the four-argument constructor of the class chosen for the
                // server version.
                cat = CreateInstanceInternal(userName, password, moveLicense);
                cat.LoadCategory(categoryID);
                cat.m_categoryID = categoryID;
                return cat;
            }
            catch (Exception ex)
            {
                // Failures in this overload are logged at debug level, while the other
                // CreateInstance overloads log them as errors.
                logger.Debug(ex, "userName=[{0}] categoryID=[{1}] moveLicense=[{2}]", userName, categoryID, moveLicense);

                if (cat != null)
                {
                    cat.Dispose();
                }

                // Same pass-through and wrapping rule as the first overload.
                if (ex is CDtThereforeException)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Instance Creation (Required Category Selection)
        /// </summary>
        /// <param name="userName">Logon User Name</param>
        /// <param name="password">Logon User Password</param>
        /// <returns>Instance of CDtCategory</returns>
        /// <exception cref="ArgumentException">userName is null</exception>
        /// <exception cref="ArgumentException">password is null</exception>
        /// <exception cref="ArgumentException">userName is an empty string (""")</exception>
        /// <exception cref="ArgumentException">password is an empty string (""")</exception>
        /// <exception cref="CDtThereforeException">Failed to acquire authentication information from Therefore system settings.</exception>
        /// <exception cref="CDtThereforeException">Therefore login failed</exception>
        public static CDtCategory CreateInstance(string userName, string password)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "userName", userName } });

            CDtCategory cat = null;
            try
            {
                cat = CreateInstanceInternal(userName, password);
                // Here the ID comes from the selection dialog, so it is stored before loading. The
                // ID-based overloads store it only after loading.
                cat.m_categoryID = cat.ShowCategorySelectionDialog();
                cat.LoadCategory(cat.m_categoryID);
                return cat;
            }
            catch(Exception ex)
            {
                logger.Error(ex, "userName=[{0}]", userName);

                if (cat != null)
                {
                    cat.Dispose();
                }

                // Same pass-through and wrapping rule as the first overload.
                if (ex is CDtThereforeException)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Generate an instance of the third party application
        /// </summary>
        /// <param name="theServer">Certified ServerObject</param>
        /// <param name="categoryID">Category ID</param>
        /// <returns>category instance</returns>
        /// <exception cref="ArgumentException">theServer is null</exception>
        /// <exception cref="CDtThereforeException">theServer is an unsupported authentication object</exception>
        /// <exception cref="CDtThereforeException">Certification is not complete</exception>
        /// <exception cref="CDtThereforeException">Category could not be read.</exception>
        public static CDtCategory CreateInstance(object theServer, int categoryID)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "categoryID", categoryID } });

            CDtCategory cat = null;

            try
            {
                //Null check
                CDtThereforeUtil.ValidateNullArgument("theServer", theServer);

                //テナント型認証のサーバーオブジェクトを取り出す。
                TheServer svr = theServer as TheServer;
                // svr from the as-cast is null exactly when this check fails, so svr is used only
                // after the type is confirmed.
                if ((theServer is TheServer) == false)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "not supported authentication");
                }

                // An unconnected server object is refused before any version-specific class is
                // built.
                if (svr.Connected == false)
                {
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "theServerObj did not connect");
                }

                // Uses the single-TheServer constructor, so no user name or password is involved
                // on this path.
                cat = CreateInstanceInternal(svr);
                cat.LoadCategory(categoryID);
                cat.m_categoryID = categoryID;
                return cat;
            }
            catch(Exception ex)
            {
                logger.Error(ex, "categoryID=[{0}]", categoryID);

                if (cat != null)
                {
                    cat.Dispose();
                }

                // A CDtThereforeException from the checks above or from the constructor passes on;
                // anything else becomes UNKNOWN_ERROR.
                if (ex is CDtThereforeException)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Instance Creation (Required Account, Category Selection)
        /// </summary>
        /// <returns>Instance of CDtCategory</returns>
        /// <exception cref="CDtThereforeException">Failed to acquire authentication information from Therefore system settings.</exception>
        /// <exception cref="CDtThereforeException">Therefore login failed</exception>
        public static CDtCategory CreateInstance()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd);

            CDtCategory cat = null;
            try
            {
                // Uses the parameterless constructor of the class chosen for the server version;
                // no user name or password passes through here.
                cat = CreateInstanceInternal();
                // The category is chosen in the dialog after the session exists, since the dialog
                // is an instance method of the new object.
                cat.m_categoryID = cat.ShowCategorySelectionDialog();
                cat.LoadCategory(cat.m_categoryID);
                return cat;
            }
            catch(Exception ex)
            {
                logger.Error(ex);

                if (cat != null)
                {
                    cat.Dispose();
                }

                if ((ex is CDtThereforeException) == true)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Instance Creation (Required Category Selection)
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <returns>Instance of CDtCategory</returns>
        /// <exception cref="CDtThereforeException">Failed to acquire authentication information from Therefore system settings.</exception>
        /// <exception cref="CDtThereforeException">Therefore login failed</exception>
        /// <exception cref="CDtThereforeException">Category could not be read.</exception>
        public static CDtCategory CreateInstance(int categoryID)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "categoryID", categoryID } });

            CDtCategory cat = null;
            try
            {
                // Same parameterless constructor as CreateInstance(), but the category ID is given
                // instead of being chosen in a dialog.
                cat = CreateInstanceInternal();
                // As in the first overload, the ID is stored only after LoadCategory returns.
                cat.LoadCategory(categoryID);
                cat.m_categoryID = categoryID;
                return cat;
            }
            catch(Exception ex)
            {
                logger.Error(ex, "categoryID=[{0}]", categoryID);

                if (cat != null)
                {
                    cat.Dispose();
                }

                if (ex is CDtThereforeException)
                {
                    throw;
                }
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, ex.Message, ex);
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Extended class Canonical Name List setting
        /// </summary>
        /// <param name="canonicalNames">Canonical Name List</param>
        public static void SetExtCanonicalNameList(IList<string> canonicalNames)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);

            try
            {
                // The list is copied, so later changes to the caller's list have no effect. The
                // whole static list is replaced, not extended, and is shared by every instance in
                // the process. A null argument makes the List constructor throw
                // ArgumentNullException, which is not caught here.
                extensionCanonicalNameList = new List<string>(canonicalNames);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Therefore language setting
        /// </summary>
        /// <param name="lcid">LocaleID</param>
        /// <exception cref="CDtThereforeException">
        /// <paramref name="lcid">The specified language is unavailable</paramref>
        /// </exception>
        /// <exception cref="CDtThereforeException">
        /// The language is already set.
        /// </exception>
        public static void SetThereforeLanguage(int lcid)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);

            try
            {
                //Therefore language setting
                CultureInfo ci = new CultureInfo(lcid);
                // The CultureInfo is built only as a check. An LCID the system does not know makes
                // the constructor throw, and the catch turns that into INVALID_PARAMETER. This
                // check runs before the already-set check, so a bad LCID always fails with
                // INVALID_PARAMETER, even when a language is already set.
                logger.Debug("CultureInfo [{0}][{1}]", ci.Name, ci.LCID);
            }
            catch (Exception e)
            {
                logger.Error(e, "lcid not found.[{0}]", lcid);
                // The original exception only goes to the log; it is not attached to the thrown
                // one.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER);
            }

            try
            {
                //First set
                if (s_isSetLocaleID == false)
                {
                    // Stored in static fields, so the first successful call fixes the language for
                    // the whole process and every instance.
                    s_localeID = lcid;
                    s_isSetLocaleID = true;
                    return;
                }
                
                //Language value does not change and is valid for value re-setting
                if (s_isSetLocaleID == true && s_localeID != lcid)
                {
                    // Repeating the call with the same LCID does nothing. A different LCID throws
                    // CONFIGURED_LANG, so the language cannot be changed once it is set.
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.CONFIGURED_LANG);
                }
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get NAME restriction
        /// </summary>
        /// <returns>Name restriction information</returns>
        /// <exception cref="CDtThereforeException">Failed to get NAME restriction</exception>
        public static CDtRestrictData GetRestrictData()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);

            try
            {
                return CDtThereforeUtil.NameRestrictData;
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                // Every exception from the property, a CDtThereforeException included, is
                // rewrapped as UNKNOWN_ERROR with an empty message. GetThereforeVersion and
                // GetNameRestrictString pass a CDtThereforeException on unchanged instead.
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, string.Empty, ex);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get Therefore version
        /// </summary>
        /// <returns>Therefore version</returns>
        /// <exception cref="CDtThereforeException">Failed to get Therefore version</exception>
        public static Version GetThereforeVersion()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);

            Version result = null;
            try
            {
                result = CDtThereforeUtil.ThereforeVersion;
                return result;
            }
            catch(CDtThereforeException)
            {
                // A CDtThereforeException from the property passes on unchanged and is not logged
                // here; anything else is logged and wrapped as UNKNOWN_ERROR.
                throw;
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, string.Empty, ex);
            }
            finally
            {
                // result is still null in this leave entry when reading the version failed.
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name, new Dictionary<string, object>() { { "result", result } });
            }
        }

        /// <summary>
        /// Get Therefore NAME restriction information string
        /// </summary>
        /// <returns>Therefore NAME restriction information string</returns>
        /// <exception cref="CDtThereforeException">Cannot get the Therefore NAME restriction information character string.</exception>
        public static string GetNameRestrictString()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);

            try
            {
                return CDtThereforeUtil.ThereforeNameRestrict;
            }
            catch(CDtThereforeException)
            {
                // Same pass-through rule as GetThereforeVersion: only exceptions of other types
                // are logged and wrapped.
                throw;
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.UNKNOWN_ERROR, string.Empty, ex);
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Instance Encapsulation Method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Instance Encapsulation Method
        /// </summary>
        /// <param name="disposing">Dispose flag.(true: Dispose execution, false: Not execute)</param>
        protected virtual void Dispose(bool disposing)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(MethodBase.GetCurrentMethod().Name);
            try
            {
                // Repeat calls return at once, so Dispose may be called any number of times; the
                // leave entry is still written by the finally block.
                if (disposed == true) return;

                // Release managed resources if disposing
                if (disposing == true)
                {
                    try
                    {
                        // If workerManager is null or its Dispose throws, the exception is only
                        // logged. The disposed flag below is still set, so the release is never
                        // tried again on a later call.
                        this.workerManager.Dispose();
                        this.workerManager = null;
                    }
                    catch (Exception e)
                    {
                        logger.Error(e);
                    }
                }

                // Set on every first call, even when disposing is false and nothing was released.
                disposed = true;
            }
            finally
            {
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  Generate an instance of the third party
        /// </summary>
        /// <param name="serverObj">TheServer</param>
        /// <returns>Category instance</returns>
        private static CDtCategory CreateInstanceInternal(object serverObj)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd);
            try
            {
                // Every type listed in VersionDic must have a public constructor for each of the
                // four shapes used by the CreateInstanceInternal overloads. If this one is
                // missing, GetConstructor returns null and Invoke fails with
                // NullReferenceException, which the CreateInstance caller turns into
                // UNKNOWN_ERROR.
                ConstructorInfo ctor = GetCDtCategoryInstanceType().GetConstructor(new Type[] { typeof(TheServer) });
                // The cast throws InvalidCastException for anything but TheServer; the only caller
                // checks the type and the connection before getting here.
                return (ctor.Invoke(new object[] { ((TheServer)serverObj) }) as CDtCategory);
            }
            catch(TargetInvocationException e)
            {
                logger.Error(e);
                // Invoke wraps anything the constructor throws in TargetInvocationException.
                // Unwrapping lets a CDtThereforeException from the constructor reach
                // CreateInstance, which passes it on with its own ErrorKind instead of wrapping it
                // as UNKNOWN_ERROR. Throwing the inner object again restarts its stack trace, so
                // the original trace is kept only in the log entry above.
                throw e.InnerException;
            }
            catch(Exception e)
            {
                logger.Error(e);
                throw;
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        ///  Generate an instance of the third party
        /// </summary>
        /// <returns>Category instance</returns>
        private static CDtCategory CreateInstanceInternal()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd);
            try
            {
                ConstructorInfo ctor = GetCDtCategoryInstanceType().GetConstructor(Type.EmptyTypes);
                return (ctor.Invoke(new object[] { }) as CDtCategory);
            }
            catch(TargetInvocationException e)
            {
                logger.Error(e);
                // Unwrapped for the same reason as in the TheServer overload, so the caller's
                // pass-through rule sees the constructor's own exception type.
                throw e.InnerException;
            }
            catch(Exception e)
            {
                logger.Error(e);
                throw;
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        ///  Generate an instance of the third party
        /// </summary>
        /// <param name="userName">Logon User Name</param>
        /// <param name="password">Logon User Password</param>
        /// <returns>Category instance</returns>
        private static CDtCategory CreateInstanceInternal(string userName, string password)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "userName", userName } });
            try
            {
                ConstructorInfo ctor = GetCDtCategoryInstanceType().GetConstructor(new Type[] { typeof(string), typeof(string) });
                return (ctor.Invoke(new object[] { userName, password }) as CDtCategory);
            }
            catch(TargetInvocationException e)
            {
                logger.Error(e, "userName = [{0}]", userName);
                // Unwrapped so a CDtThereforeException raised by the login inside the constructor
                // keeps its ErrorKind on the way to CreateInstance.
                throw e.InnerException;
            }
            catch(Exception e)
            {
                logger.Error(e, "userName = [{0}]", userName);
                throw;
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        ///  Generate an instance of the third party
        /// </summary>
        /// <param name="userName">Logon User Name</param>
        /// <param name="password">Logon User Password</param>
        /// <param name="moveLicense">Move license or not</param>
        /// <returns>Category instance</returns>
        private static CDtCategory CreateInstanceInternal(string userName, string password, bool moveLicense)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(mtd, new Dictionary<string, object>() { { "userName", userName }, { "moveLicense", moveLicense } });
            try
            {
                // The four-argument shape is required here, so a listed class that only offers the
                // two-string constructor cannot serve the moveLicense path.
                ConstructorInfo ctor = GetCDtCategoryInstanceType().GetConstructor(new Type[] { typeof(string), typeof(string), typeof(bool), typeof(bool) });
                // The third constructor argument is always false on this path; only the fourth
                // follows moveLicense.
                return (ctor.Invoke(new object[] { userName, password, false, moveLicense }) as CDtCategory);
            }
            catch (TargetInvocationException e)
            {
                // This overload logs the unwrapped failure at debug level, while the other
                // CreateInstanceInternal overloads log at error level.
                logger.Debug(e, "userName = [{0}] moveLicense = [{1}]", userName, moveLicense);
                // Unwrapped for the same pass-through rule as the other overloads.
                throw e.InnerException;
            }
            catch (Exception e)
            {
                logger.Error(e, "userName = [{0}] moveLicense = [{1}]", userName, moveLicense);
                throw;
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        /// <summary>
        /// Get under control class Type
        /// </summary>
        /// <returns>under control class Type</returns>
        internal static Type GetCDtCategoryInstanceType()
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            string mtd = MethodBase.GetCurrentMethod().Name;

            try
            {
                Type type = null;
                // Picks the entry with the largest key not above the server version. Example:
                // server 19.1 lands on 18.4 and gives CDtCategoryV2, 21.3 gives CDtCategoryV3,
                // 17.5 gives CDtCategoryV1. Server 18.2 lands on the 18.0 entry and 16.0 lands on
                // the 0.0.0 entry; both hold null and are refused below. If no key qualifies at
                // all, First throws InvalidOperationException, which the general catch logs and
                // rethrows as is.
                type = VersionDic.Where(x => x.Key <= (CDtThereforeUtil.ThereforeVersion))
                    .OrderByDescending(x => x.Key)
                    .Select(x => x.Value)
                    .First();

                // A null value marks a version range with no implementation: 0.0.0 covers
                // everything below 17.2 and 18.0 covers 18.0 up to 18.4. Removing either entry
                // would not make those servers supported; they would silently fall back to the
                // next older class instead of being refused with THEREFORE_NOT_SUPPORTED_VERSION.
                if (type == null)
                {
                    // The exception argument is null here; Error then leaves the exception part of
                    // the entry empty and logs only the version text.
                    logger.Error(null, "Type is null. Therefore ver.: {0}", CDtThereforeUtil.ThereforeVersion);
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_NOT_SUPPORTED_VERSION);
                }
                return type;
            }
            catch (CDtThereforeException)
            {
                // Passed on without a second log entry, since the unsupported case was already
                // logged just above.
                throw;
            }
            catch (Exception e)
            {
                logger.Error(e);
                // Other failures, for example from reading ThereforeVersion or from First, are
                // logged and rethrown unchanged; the CreateInstance overloads then wrap them as
                // UNKNOWN_ERROR.
                throw;
            }
            finally
            {
                logger.MethodLeave(mtd);
            }
        }

        #endregion

        #region  ------------------------ Enum section ------------------------

        /// <summary>
        /// Operator type search condition
        /// </summary>
        internal enum OperatorsType : int
        {
            /// <summary>
            /// Values are fixed explicitly, so reordering members does not change their numbers;
            /// operands is keyed by this enum.
            /// </summary>
            OR = 0,
            AND = 1,
            GREATER_THAN = 2,
            NOT_LESS_THAN = 3,
            LESS_THAN = 4,
            NOT_GREATER_THAN = 5,
            TO = 6,
            EMPTY = 7,
            NOT_EMPTY= 8,
            ASTERISK = 9,
            NOT = 10
        }
        #endregion

        #region  ------------------------ Field section ------------------------

        /// <summary>
        /// Path of category
        /// </summary>
        internal string path = string.Empty;

        /// <summary>
        /// Name of category
        /// </summary>
        internal string name = string.Empty;

        /// <summary>
        /// Description of category
        /// </summary>
        internal string description = string.Empty;

        /// <summary>
        /// Server name connected
        /// </summary>
        internal string serverName = string.Empty;

        /// <summary>
        /// Connected tenant name
        /// </summary>
        internal string tenantName = string.Empty;

        /// <summary>
        /// Domain name of logon user
        /// </summary>
        internal string domainName = string.Empty;

        /// <summary>
        /// Logon user login name
        /// </summary>
        internal string logOnUserName = string.Empty;

        /// <summary>
        /// The Display name of logon user
        /// </summary>
        internal string logOnUserDisplayName = string.Empty;

        //!< Table for display conversion
        internal Dictionary<string, int> fieldTable = new Dictionary<string, int>();

        //!< Not supported TABLE of internal information fields
        internal IList<int> notSupportFieldTable = new List<int>();

        //!< Thread maximum number
        internal int WORKER_THREAD_MAX_COUNT = 2000;
        //!< Minimum number of threads
        internal int WORKER_THREAD_MIN_COUNT = 2;

        // /!< Document update interface
        internal WorkerManager workerManager;

        /// <summary>
        ///  Category ID
        /// </summary>
        internal int m_categoryID;

        /// <summary>
        /// object for single mode
        /// </summary>
        internal object singleModeServerObject;

        /// <summary>
        /// Extended class Canonical Name List
        /// </summary>
        internal static List<string> extensionCanonicalNameList = new List<string>();

        //!<language ID
        internal static int s_localeID = 0;
        /// <summary>
        /// Kept apart from s_localeID so that "never set" does not depend on the stored value,
        /// which starts at 0.
        /// </summary>
        internal static bool s_isSetLocaleID = false;

        //!< Dispose flag
        internal bool disposed = false;

        /// <summary>
        /// New version as data change flag
        /// </summary>
        internal bool newVersionOnIndexDataChange = false;

        /// <summary>
        /// Check comment mode
        /// </summary>
        internal DtCheckinCommentType checkInCommentsMode = DtCheckinCommentType.None;

        /// <summary>
        /// Document Title Maximum length
        /// </summary>
        internal int documentTitleLength = 0;

        /// <summary>
        /// User ID
        /// </summary>
        internal int logOnUserID = 0;

        /// <summary>
        /// Associated case definition
        /// </summary>
        internal int belongsToCaseDefinitionNo = 0;

        /// <summary>
        /// Search Conditions Table
        /// </summary>
        internal Dictionary<OperatorsType, string> operands = null;

        #endregion

        #region  ------------------------ Property section ------------------------

        /// <summary>
        /// Gets the ID of the category.
        /// </summary>
        public int ID
        {
            get
            {
                // Stays 0 until a factory stores it; in the ID-based factories it is set only
                // after LoadCategory succeeds.
                return this.m_categoryID;
            }
        }

        /// <summary>
        /// Gets the path of the category.
        /// </summary>
        public string Path
        {
            get
            {
                return this.path;
            }
        }

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the description of the category.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Set as a new version when changing the index value
        /// No error occurs even when set for documents that do not support it
        /// </summary>
        public bool NewVersionOnIndexDataChange
        {
            get
            {
                return this.newVersionOnIndexDataChange;
            }
        }

        /// <summary>
        /// Check comment mode
        /// </summary>
        public DtCheckinCommentType CheckInCommentsMode
        {
            get
            {
                return this.checkInCommentsMode;
            }
        }

        /// <summary>
        /// Document Title Maximum length
        /// </summary>
        public int DocumentTitleLength
        {
            get
            {
                return this.documentTitleLength;
            }
        }

        /// <summary>
        /// Name of the connected server
        /// </summary>
        public string ServerName
        {
            get
            {
                return this.serverName;
            }
        }

        /// <summary>
        /// Name of the connected tenant
        /// </summary>
        public string TenantName
        {
            get
            {
                return this.tenantName;
            }
        }

        /// <summary>
        /// Connection Server path
        /// </summary>
        public string ServerPath
        {
            get
            {
                string serverPath = this.serverName;
                // Example: server "srv01" with tenant "T1" gives "srv01/T1"; a null or empty
                // tenant gives just "srv01".
                if (string.IsNullOrEmpty(this.tenantName) == false)
                {
                    serverPath += "/" + this.tenantName;
                }
                return serverPath;
            }
        }
        /// <summary>
        /// Domain name of logon user
        /// </summary>
        public string DomainName
        {
            get
            {
                return this.domainName;
            }
        }

        /// <summary>
        /// Logon User Login Name
        /// </summary>
        public string LogOnUserName
        {
            get
            {
                return this.logOnUserName;
            }
        }

        /// <summary>
        /// Logon User Display Name
        /// </summary>
        public string LogOnUserDisplayName
        {
            get
            {
                return this.logOnUserDisplayName;
            }
        }

        /// <summary>
        /// Associated case definition Monitor
        /// </summary>
        public int BelongsToCaseDefinitionNo
        {
            get
            {
                return this.belongsToCaseDefinitionNo;
            }
        }


        #endregion

        #region  ------------------------ Abstract method section ------------------------

        //
        // Document Baseline Management
        //
        /// <summary>
        /// Upload the specified document (authentication information specified when constructing an instance)
        /// </summary>
        /// <param name="filePath">File path to the src document</param>
        /// <param name="destDocNo">Existing document monitor for the dest document</param>
        /// <param name="indexData">
        /// indexData to set.Value of the following types can be set
        /// Data type    Whether IndexData can be set or not    Type <br/>
        /// String type    Yes    string<br/>
        /// Internal Result Number Type    Yes    int<br/>
        /// Internal result date type    Possible    DateTime / DateRange <br/>
        /// List type    Yes    ListString <br/>
        /// Lookup Type    Yes    string<br/>
        /// Binary type    Yes    byte[]<br/>
        /// </param>
        /// <param name="comment">Check-In comment</param>
        /// <returns>Document Monitor</returns>
        /// <exception cref="ArgumentException">filePath is null</exception>
        /// <exception cref="ArgumentException">indexData is null</exception>
        /// <exception cref="CDtThereforeException">A file was not found in the specified path</exception>
        /// <exception cref="CDtThereforeException">Failed to upload the document.</exception>
        /// <exception cref="CDtThereforeException">The indexData contains a value that is not supported(or doownload)</exception>
        public abstract int Upload(string filePath, int destDocNo, object indexData, string comment);

        /// <summary>
        /// Upload the specified document (authentication information specified when constructing an instance)
        /// </summary>
        /// <param name="filePath">File path to the src document</param>
        /// <param name="destDocNo">Existing document monitor for the dest document</param>
        /// <param name="indexData">
        /// indexData to set.Value of the following types can be set
        /// Data type    Whether IndexData can be set or not    Type <br/>
        /// String type    Yes    string<br/>
        /// Internal Result Number Type    Yes    int<br/>
        /// Internal result date type    Possible    DateTime / DateRange <br/>
        /// List type    Yes    ListString <br/>
        /// Lookup Type    Yes    string<br/>
        /// Binary type    Yes    byte[]<br/>
        /// </param>
        /// <param name="comment">Check-In comment</param>
        /// <returns>Document Monitor</returns>
        /// <exception cref="ArgumentException">filePath is null/empty</exception>
        /// <exception cref="ArgumentException">indexData is null</exception>
        /// <exception cref="CDtThereforeException">A file was not found in the specified path</exception>
        /// <exception cref="CDtThereforeException">Failed to upload the document.</exception>
        /// <exception cref="CDtThereforeException">The indexData contains a value that is not supported(or doownload)</exception>
        public abstract string Upload(string filePath, string destDocNo, object indexData, string comment);

        /// <summary>
        /// Upload the specified document (authentication information specified when constructing an instance)
        /// </summary>
        /// <param name="filePath">File path to the src document</param>
        /// <param name="destDocNo">Existing document monitor for the dest document</param>
        /// <param name="updateProperties">
        /// indexData to set.Value of the following types can be set
        /// Data type    Whether IndexData can be set or not    Type <br/>
        /// String type    Yes    string<br/>
        /// Internal Result Number Type    Yes    int<br/>
        /// Internal result date type    Possible    DateTime / DateRange <br/>
        /// List type    Yes    ListString <br/>
        /// Lookup Type    Yes    string<br/>
        /// Binary type    Yes    byte[]<br/>
        /// </param>
        /// <param name="comment">Check-In comment</param>
        /// <returns>Document Monitor</returns>
        public abstract string UploadForBrowser(string filePath, string destDocNo, IList<CDtItemProperty> updateProperties, string comment);

        /// <summary>
        /// Specify and checkout the number of the document
        /// </summary>
        /// <param name="docNumber">doc number</param>
        /// <exception cref="CDtThereforeException">Document number does not exist</exception>
        /// <exception cref="CDtThereforeException">Checkout status</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract void CheckOut(int docNumber);

        /// <summary>
        /// Specify and checkout the number of the document
        /// </summary>
        /// <param name="docNumber">doc number</param>
        /// <exception cref="CDtThereforeException">Document number does not exist</exception>
        /// <exception cref="CDtThereforeException">Checkout status</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract void CheckOut(string docNumber);

        /// <summary>
        /// Specify and undocheckout the document number
        /// </summary>
        /// <param name="docNumber">Document monitor</param>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">Check-in state</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract void UndoCheckOut(int docNumber);

        /// <summary>
        /// Specify and undocheckout the document number
        /// </summary>
        /// <param name="docNumber">Document monitor</param>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">Check-in state</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract void UndoCheckOut(string docNumber);

        /// <summary>
        /// Specify the document number and download
        /// </summary>
        /// <param name="docNumber">doc number</param>
        /// <param name="versionNumber">Version number</param>
        /// <param name="destinationFolderPath">Destination folder path of the file name path of document after download</param>
        /// <returns>
        /// Belongs to the document number<br/>
        /// Key: document monitor (int) Value: Path of the downloaded file
        /// </returns>
        /// <exception cref="ArgumentException">destinationFolderPath is null</exception>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">No such version found</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract Dictionary<string, string> Download(int docNumber, int versionNumber, string destinationFolderPath);

        /// <summary>
        /// Specify the document number and download
        /// </summary>
        /// <param name="docNumber">doc number</param>
        /// <param name="versionNumber">Version number</param>
        /// <param name="destinationFolderPath">Destination folder path of the file name path of document after download</param>
        /// <returns>
        /// Belongs to the document number<br/>
        /// Key: document monitor (int) Value: Path of the downloaded file
        /// </returns>
        /// <exception cref="ArgumentException">destinationFolderPath is null</exception>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">No such version found</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract Dictionary<string, string> Download(string docNumber, string versionNumber, string destinationFolderPath);

        /// <summary>
        /// Specify the document number and download
        /// </summary>
        /// <param name="docNumber">Document Monitor</param>
        /// <param name="versionNumber">Version Number</param>
        /// <param name="destinationFilePath">The destination file path will be the path of the document file after download.</param>
        /// <param name="force">Force to overwrite or not (Overwrites if force equals true)</param>
        /// <exception cref="ArgumentException">destinationFilePath is null</exception>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">No such version found</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        /// <exception cref="CDtThereforeException">More than one document file belongs to the specified document</exception>
        public abstract void Download(int docNumber, int versionNumber, string destinationFilePath, bool force);

        /// <summary>
        /// Download thex file
        /// <para>Multi Doc type</para>
        /// </summary>
        /// <param name="docNumber">doc number</param>
        /// <param name="versionNumber">Version number</param>
        /// <param name="destinationFolderPath">Destination folder path of the file name path of document after download</param>
        /// <returns>
        /// Document Number<br/>
        /// Document Version<br/>
        /// Path of the downloaded file
        /// </returns>
        /// <exception cref="ArgumentException">destinationFolderPath is null</exception>
        /// <exception cref="CDtThereforeException">No document number exists</exception>
        /// <exception cref="CDtThereforeException">No such version found</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        /// <exception cref="CDtThereforeException">Multi Doc type</exception>
        public abstract Tuple<string, int, string> DownloadThexFile(string docNumber, string versionNumber, string destinationFolderPath);

        /// <summary>
        /// Extract a document from a Thex file
        /// </summary>
        /// <param name="thexFilePath">Path of thex file</param>
        /// <param name="destinationFolderPath">Path to extract</param>
        /// <returns>
        /// Belongs to the document number<br/>
        /// Key: document monitor (int) Value: Path of the downloaded file
        /// </returns>
        /// <exception cref="ArgumentException">thexFilePath is null</exception>
        /// <exception cref="ArgumentException">thexFilePath is empty</exception>
        /// <exception cref="ArgumentException">destinationFolderPath is null</exception>
        /// <exception cref="CDtThereforeException">The file of thexFilePath does not exist</exception>
        /// <exception cref="CDtThereforeException">The specified file is not a thex file</exception>
        public abstract Dictionary<string, string> Extract(string thexFilePath, string destinationFolderPath);

        /// <summary>
        /// Show Check-In Comment Dialog
        /// </summary>
        /// <returns>Check-In comment</returns>
        /// <exception cref="CDtThereforeException">Show Check-In Comment Dialog failed.</exception>
        public abstract string ShowCheckinCommentDialog();

        /// <summary>
        /// Show Index Edit Dialog<br/>
        /// When OK is pressed, data entered by the user is held in an instance.<br/>
        /// Items that can not be set with the display conversion specification (for security reasons) are set to null. <br/>
        /// The enterable data types are as follows <br/>
        /// Data type    Unit setting possible    Index setting available    Type <br/>
        /// String type    Yes    Yes    string <br/>
        /// Numeric type    Yes    Yes    int <br/>
        /// Date type    Yes    Yes    DateTime / DateRange <br/>
        /// List type    Yes    Yes    ListString <br/>
        /// Binary type    No    Yes    byte[] <br/>
        /// </summary>
        /// <param name="destDocNo">Existing document monitor for the dest document</param>
        /// <param name="isMultiDoc">Multi doc type or not</param>
        /// <returns>IndexData Set</returns>
        /// <exception cref="CDtThereforeException">Unsupported data in dialog</exception>
        /// <exception cref="CDtThereforeException">Show Index Edit Dialog failed.</exception>
        public abstract object ShowIndexEditDialog(int destDocNo, bool isMultiDoc);

        /// <summary>
        /// Show Index Edit Dialog<br/>
        /// When OK is pressed, data entered by the user is held in an instance.<br/>
        /// Items that can not be set with the display conversion specification (for security reasons) are set to null. <br/>
        /// The enterable data types are as follows <br/>
        /// Data type    Unit setting possible    Index setting available    Type <br/>
        /// String type    Yes    Yes    string <br/>
        /// Numeric type    Yes    Yes    int <br/>
        /// Date type    Yes    Yes    DateTime / DateRange <br/>
        /// List type    Yes    Yes    ListString <br/>
        /// Binary type    No    Yes    byte[] <br/>
        /// </summary>
        /// <param name="destDocNo">Existing document monitor for the dest document</param>
        /// <param name="isMultiDoc">Multi doc type or not</param>
        /// <returns>IndexData Set</returns>
        /// <exception cref="CDtThereforeException">Unsupported data in dialog</exception>
        /// <exception cref="CDtThereforeException">Show Index Edit Dialog failed.</exception>
        public abstract object ShowIndexEditDialog(string destDocNo, bool isMultiDoc);

        /// <summary>
        /// Get a list of items belonging to the document category
        /// </summary>
        /// <returns>CSetProperty List</returns>
        /// <exception cref="CDtThereforeException">CMD:GetCategoryColumn unsupported</exception>
        /// <exception cref="CDtThereforeException">Document property acquisition failed</exception>
        public abstract IList<CDtItemProperty> GetCategoryFieldList();

        //
        // Index data management functions
        //
        /// <summary>
        /// Acquire index information of specified document (attribute)
        /// </summary>
        /// <param name="docNo">document monitor</param>
        /// <param name="requestingProperties">CDtItemProperty List to obtain<br/>
        /// The following values can be set for Data.<br/>
        /// PropertyName <br/>
        /// Unit             ItemName <br/>
        /// File name           CDsID.FileName<br/>
        /// Category Name       CDsID.CategoryName<br/>
        /// Set the monitor of the information to be acquired in PropertyName<br/>
        /// You can not specify attribute, FTS property<br/>
        /// To obtain all attribute values, specify CDsID.PROPERTY_NAME_ALL<br/>
        /// Unsupported numbers are ignored
        /// </param>
        /// <returns>List of CDtItemProperty (can not be obtained and ignored)</returns>
        /// <exception cref="CDtThereforeException">Failed to acquire attribute information</exception>
        /// <exception cref="CDtThereforeException">Document number does not exist</exception>
        /// <exception cref="CDtThereforeException">No attribute exists, only item name is obtained</exception>
        public abstract IList<CDtItemProperty> GetDocProperties(string docNo, IList<CDtItemProperty> requestingProperties);

        /// <summary>
        /// Attribute search
        /// </summary>
        /// <param name="searchCondition">Search Conditions</param>
        /// <param name="requestingProperties">CDtItemProperty List to search.<br/>
        /// Attribute search result does not include major properties<br/>
        /// (Category A has attributes AAA,BBB, Category B has attributes AAA,CCC Attribute search results only AAA)
        /// Set the information monitor to get in PropertyName<br/>
        /// You can not specify attribute, FTS<br/>
        /// Set the information item name to ItemName<br/>
        /// Unsupported numbers are ignored
        /// </param>
        /// <param name="rowBlockSize">Number of rows of data acquired at one time</param>
        /// <param name="rowMaxSize">Maximum number of rows of data to obtain</param>
        /// <param name="cancel">If it is true, instance method call is canceled by the same instance</param>
        /// <param name="queryKey"> [out] Paging monitor</param>
        /// <returns>Document's CDtItem List</returns>
        /// <exception cref="ArgumentException">searchCondition is null</exception>
        /// <exception cref="ArgumentException">rowBlockSize is out of period(0 &lt;rowBlockSize&lt;= int.Max)</exception>
        /// <exception cref="ArgumentException">rowMaxSize is out of period(0 &lt;rowMaxSize&lt;= int.Max)</exception>
        /// <exception cref="CDtThereforeException">Attribute search failed</exception>
        /// <exception cref="CDtThereforeException">FTS notation for searchCondition does not exist</exception>
        /// <exception cref="CDtThereforeException">searchCondition notation contains operators that are not supported</exception>
        public abstract IList<CDtItem> AttributeSearch(CDtSearchCondition searchCondition, IList<CDtItemProperty> requestingProperties, int rowBlockSize, int rowMaxSize, bool cancel, ref string queryKey);

        /// <summary>
        /// Cancel the attribute search process
        /// </summary>
        /// <param name="pagingKey">Paging monitor</param>
        /// <exception cref="CDtThereforeException">Failed to cancel the attribute search process (failing due to communication or timeout)</exception>
        /// <exception cref="CDtThereforeException">Since cancel processing has been completed process has been completed before</exception>
        /// <exception cref="CDtThereforeException">Because it corresponds to the instance that can not perform cancel processing.</exception>
        /// <exception cref="CDtThereforeException">A control instance with an expired paging monitor.</exception>
        /// <exception cref="CDtThereforeException">Because it is execution processing in instance.</exception>
        public abstract void CancelForAttributeSearch(string pagingKey);

        /// <summary>
        /// Update specified document (metadata) item
        /// </summary>
        /// <param name="docNo">document monitor</param>
        /// <param name="updateProperties">
        /// Item value to update. For item types that can be reflected in Therefore, DateRange,
        /// IndexData set with instance IDataTable, and string referenced from instance IDataTable are treated as String type. <br/>
        /// The following values ​​can be set for Data.<br/>
        /// PropertyNo <br/>
        /// Unit             ItemName <br/>
        /// Property Value CDsID.PropertyNo <br/>
        /// CDsID.Value<br/>
        /// Note: CDsID.Value Set string in display conversion format<br/>
        /// cannot specified Category Name, File Name and Attribute
        /// </param>
        /// <param name="comment">Check-In comment</param>
        /// <exception cref="ArgumentException">docNo is null</exception>
        /// <exception cref="ArgumentException">property is null</exception>
        /// <exception cref="CDtThereforeException">Failed to update the document.</exception>
        /// <exception cref="CDtThereforeException">Document number does not exist</exception>
        /// <exception cref="CDtThereforeException">Document is in undo check out status</exception>
        /// <exception cref="CDtThereforeException">Does not have update authority</exception>
        /// <exception cref="CDtThereforeException">Unsupported values ​​are set in item values</exception>
        public abstract void UpdateDocIndexData(string docNo, IList<CDtItemProperty> updateProperties, string comment);

        /// <summary>
        /// Acquire thumbnail of specified document
        /// </summary>
        /// <param name="docNo">document monitor</param>
        /// <returns>Path of the temporary folder of the thumbnail</returns>
        /// <exception cref="ArgumentException">docNo is not a valid</exception>
        /// <exception cref="CDtThereforeException">The thumbnail does not exist in the document of docNum</exception>
        /// <exception cref="CDtThereforeException">Download of thumbnails failed</exception>
        /// <exception cref="CDtThereforeException">There is no document number</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract string GetThumbnail(string docNo);

        /// <summary>
        /// Check in for the latest version
        /// </summary>
        /// <param name="docNumber">The document monitor to upload.</param>
        /// <param name="comment">Check-In comment</param>
        /// <exception cref="CDtThereforeException">Failed to Check-In the document</exception>
        /// <exception cref="CDtThereforeException">Document number does not exist</exception>
        /// <exception cref="CDtThereforeException">The document is Check-In state</exception>
        /// <exception cref="CDtThereforeException">Document has not Check-Out or Undone the document checked out by the user</exception>
        /// <exception cref="CDtThereforeException">No Access Right</exception>
        public abstract void CheckIn(string docNumber, string comment);

        /// <summary>
        /// Obtain a sequence of document versions.
        /// </summary>
        /// <param name="docNo">Document monitor</param>
        /// <returns>Document Version List</returns>
        /// <exception cref="ArgumentException">docNo is null</exception>
        /// <exception cref="CDtThereforeException">Document does not exist(or does not have access rights)</exception>
        public abstract IList<CDtHistoryInfo> GetDocVersions(string docNo);

        /// <summary>
        /// Delete document
        /// </summary>
        /// <param name="docNo">Document monitor</param>
        /// <exception cref="ArgumentException">docNo is null</exception>
        /// <exception cref="CDtThereforeException">There is no document monitor of docNo</exception>
        /// <exception cref="CDtThereforeException">Not have authority</exception>
        public abstract void DeleteDoc(string docNo);

        /// <summary>
        /// Obtaining search conditions
        /// </summary>
        /// <returns>Search condition list</returns>
        /// <exception cref="CDtThereforeException">No search conditions found</exception>
        /// <exception cref="CDtThereforeException">Search environment information acquisition failed</exception>
        public abstract IList<CDtCategorySearchItem> GetSearchConditionList();

        //
        // Saving of search conditions
        //
        /// <summary>
        /// Saving Search Condition Information
        /// </summary>
        /// <param name="searchItem"> <see cref="CDtSearchCondition"/></param>
        /// <param name="allProperties">Document's CDtItemProperty list<br />
        /// Get by <see cref="GetCategoryFieldList"/>.<br />
        /// Set a list of all fields for allProperties</param>
        /// <returns>Search Condition Information</returns>
        /// <exception cref="ArgumentException">searchItem is null</exception>
        /// <exception cref="ArgumentException">searchItem.Field is null</exception>
        /// <exception cref="ArgumentException">The value of searchItem.Field is an empty string (""")</exception>
        /// <exception cref="ArgumentException">The value of searchItem.Operator is an empty string (""")</exception>
        /// <exception cref="CDtThereforeException">No search conditions found</exception>
        /// <exception cref="CDtThereforeException">Failed to get environment search information.</exception>
        public abstract CDtCategorySearchItem GetSearchCondition(CDtCategorySearchItem searchItem, IList<CDtItemProperty> allProperties);

        //
        // Full-text search
        //
        /// <summary>
        /// Full-text search
        /// </summary>
        /// <param name="keyword">Search keywords</param>
        /// <param name="rowBlockSize">Number of rows of data acquired at one time</param>
        /// <param name="rowMaxSize">Maximum number of rows of data to obtain</param>
        /// <param name="searchScopeContext">Context search or not</param>
        /// <param name="searchScopeIndex">Index search or not</param>
        /// <param name="thesaurus">Thesaurus search or not</param>
        /// <param name="fuzzySearchLevel">Ambiguity search level(0-100)<br />
        /// If this value is specified, the ambiguity search will be performed while the search range is not specified.<br />
        /// Therefore, the full-text search conditions are "index"="true" and "context"="true".</param>
        /// <param name="reqProperties">Attribute information to obtain from search results.
        /// <br/>
        /// Result search result will include just FTS property<br/>
        /// Set the monitor of the information to be acquired in PropertyName<br/>
        /// You can not specify attribute<br/>
        /// Set the information item name to ItemName<br/>
        /// Unsupported monitors are ignored
        /// </param>
        /// <param name="isCancel">Whether to cancel or not</param>
        /// <param name="pagingKey">paging monitor</param>
        /// <returns>CDtItem List of documents</returns>
        /// <exception cref="ArgumentException">keyword is null</exception>
        /// <exception cref="ArgumentException">rowBlockSize is out of period(0 &lt;rowBlockSize&lt;= int.Max)</exception>
        /// <exception cref="ArgumentException">rowMaxSize is out of period(0 &lt;rowMaxSize&lt;= int.Max)</exception>
        /// <exception cref="ArgumentException">All of the three search range specifications are false. When fuzzySearchLevel (FullText-Fuzzy level) is specified</exception>
        /// <exception cref="CDtThereforeException">Full-text search failed</exception>
        /// <exception cref="CDtThereforeException">fuzzySearchLevel is out of period</exception>
        public abstract IList<CDtItem> FullTextSearch(string keyword, int rowBlockSize, int rowMaxSize, bool searchScopeContext, bool searchScopeIndex, bool thesaurus, int fuzzySearchLevel, IList<CDtItemProperty> reqProperties, bool isCancel, ref string pagingKey);

        /// <summary>
        /// Cancel the full text search process
        /// </summary>
        /// <param name="pagingKey">Paging monitor</param>
        /// <exception cref="CDtThereforeException">Failed to cancel the full-text search process (failing due to communication or timeout)</exception>
        /// <exception cref="CDtThereforeException">Since cancel processing has been completed process has been completed before</exception>
        /// <exception cref="CDtThereforeException">Because it corresponds to the instance that can not perform cancel processing.</exception>
        /// <exception cref="CDtThereforeException">A control instance with an expired paging monitor.</exception>
        /// <exception cref="CDtThereforeException">Because it is execution processing in instance.</exception>
        public abstract void CancelForFullTextSearch(string pagingKey);

        /// <summary>
        /// Version's restoration
        /// </summary>
        /// <param name="docNo">Document monitor</param>
        /// <param name="versionNo">Version number</param>
        /// <param name="comment">Reason for restoration</param>
        /// <exception cref="ArgumentException">docNo is null</exception>
        /// <exception cref="ArgumentException">versionNo is null</exception>
        /// <exception cref="CDtThereforeException">Document monitor of docNo is nothing</exception>
        /// <exception cref="CDtThereforeException">Version number of versionNo is nothing</exception>
        /// <exception cref="CDtThereforeException">Version restore failed</exception>
        /// <exception cref="CDtThereforeException">Document not have authority</exception>
        public abstract void RestoreVersion(string docNo, string versionNo, string comment);

        /// <summary>
        /// Recycle bin list acquisition<br/>
        /// The recycle bin list is obtained in descending order of the date of last update<br/>
        ///
        /// Deletion list of documents deleted after the specified date is obtained<br/>
        /// When startDate and endDate are not specified, it gets up to the deletion historical base point of Therefore.<br/>
        /// When one or the other is specified, it gets up to the deletion historical base point of Therefore<br/>
        ///
        /// If acquisition fails due to authority discovery error, use not to get item list
        /// </summary>
        /// <param name="startDate">Specify the start date of the deletion date of the document to be acquired</param>
        /// <param name="endDate">Specify the end date of the deletion date of the document to be acquired</param>
        /// <returns>Recycle bin item list</returns>
        /// <exception cref="CDtThereforeException">Failed to acquire data of the recycle bin.</exception>
        public abstract IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Delete an item in the recycle bin
        /// </summary>
        /// <param name="deleteItems">List of items to delete</param>
        /// <param name="deleteFromMedia">Delete from medium or not</param>
        /// <param name="logFolderPath">Log output destination folder path. Create the specified folder if it does not exist</param>
        /// <exception cref="ArgumentException">deleteItems is null</exception>
        /// <exception cref="CDtThereforeException"> deleteFromMedia: true And did not release the deletion</exception>
        /// <exception cref="CDtThereforeException">Failed to delete items in the recycle bin.</exception>
        /// <exception cref="CDtThereforeException">Failed to create log folder</exception>
        public abstract void DeleteRecycleBinItems(IList<CDtRecycleBinItem> deleteItems, bool deleteFromMedia, string logFolderPath);

        /// <summary>
        /// Acquire document information in recycle bin
        /// Get the document information necessary for the display of the attribute search result screen.
        /// Specify the CDtItem value of the doc obtained from recycleBinItem to the condition of search for account notation.
        ///
        /// Note:Content search is not targeted since it can not be obtained from the current recycle bin. Since the attributes of the recycle bin document are not deleted, retry because it may be found in the normal search.
        /// </summary>
        /// <param name="recycleBinItem">Deleted item</param>
        /// <param name="requestingProperties">Information item list (CDtItemProperty) to be acquired</param>
        /// <returns>Document list</returns>
        /// <exception cref="ArgumentException">recycleBinItem is null/empty</exception>
        /// <exception cref="CDtThereforeException">Unsupported command</exception>
        /// <exception cref="CDtThereforeException">Recycle bin item not found</exception>
        /// <exception cref="CDtThereforeException">Acquisition of document information failed.</exception>
        public abstract IList<CDtItemProperty> GetRecycleBinItemProperties(CDtRecycleBinItem recycleBinItem, IList<CDtItemProperty> requestingProperties);

        /// <summary>
        /// Recover a specified document from the recycle bin
        /// If metadata (document category) has changed from the state of the document before deletion, file restoration will not be possible <br/>
        /// (If the document back of the recycle bin is present in the column, the version information of the document under the storage will become unrecoverable) <br/>
        /// If for some reason there is no chance of recovery, an exception is thrown
        /// </summary>
        /// <param name="recycleBinItems">Recycle bin item list to be restored</param>
        /// <exception cref="ArgumentException">recycleBinItems is null</exception>
        /// <exception cref="CDtThereforeException">Recover document from recycle bin failed.</exception>
        public abstract void RestoreRecycleBinItems(IList<CDtRecycleBinItem> recycleBinItems);

        /// <summary>
        /// Duplicate the specified document
        /// </summary>
        /// <param name="originalDocID">original docId</param>
        /// <param name="indexDatas">Set values for newly created documents <br/>
        /// The following values can be set for Data.<br/>
        /// PropertyNo <br/>
        /// Unit        ItemName <br/>
        /// File name       CDsID.FileName<br/>
        /// Category Name   CDsID.CategoryName<br/>
        /// Property Value                CDsID.PropertyNo<br/>
        /// CDsID.Value<br/>
        /// Note: CDsID.Value Set string in display conversion format <br/>
        /// Unsuccessful numbers are ignored. In addition, the authority of the account will be inherited by the original document.
        /// </param>
        /// <param name="checkInComment">Check In Comment</param>
        /// <param name="isIxResetToDefaults">Whether to copy the index or not</param>
        /// <returns>New document manager</returns>
        /// <exception cref="CDtThereforeException">Official failure</exception>
        /// <exception cref="ArgumentException">originalDocId is null</exception>
        public abstract string DocumentCopy(string originalDocID, IList<CDtItemProperty> indexDatas, string checkInComment, bool isIxResetToDefaults);

        /// <summary>
        /// 検索条件の設定可能値を取得
        /// </summary>
        /// <returns>検索条件の設定可能値リスト</returns>
        public abstract string[] GetValidOperators();

        //
        // For internal use
        //

        /// <summary>
        /// Download the document file into your file path
        /// </summary>
        /// <param name="docNumber">Document monitor</param>
        /// <param name="versionNumber">Version number</param>
        /// <param name="destinationFolderPath">Folder path of the destination.(If it does not exist, it is created)</param>
        /// <returns>Path of the file name on the final destination.</returns>
        /// <exception cref="ArgumentException">destinationFolderPath is null</exception>
        internal abstract string Retrieve(int docNumber, int versionNumber, string destinationFolderPath);

        /// <summary>
        /// Extract all Word files stored in the thex file to their own folders
        /// </summary>
        /// <param name="thexFilePath">Thex file path</param>
        /// <param name="destinationFolderPath">Extraction destination folder path</param>
        /// <returns>Extracted document information. Key: document monitor, Value: file path</returns>
        internal abstract Dictionary<string, string> ExtractFileFromThex(string thexFilePath, string destinationFolderPath);

        internal abstract void ExtractFileFromThex(string thexFilePath, string destinationFilePath, bool force);

        /// <summary>
        /// Show Category Selection Dialog
        /// </summary>
        /// <returns>Selected category monitor</returns>
        internal abstract int ShowCategorySelectionDialog();

        /// <summary>
        /// Acquire category information under control based on the user's logon information
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <exception cref="CDtThereforeException">Document category could not be read.</exception>
        internal abstract void LoadCategory(int categoryID);

        #endregion
    }
    #endregion -------------------- Public Class --------------------

    #region -------------------- Internal Class --------------------

    /// <summary>
    /// Export log file
    /// </summary>
    internal class CDtThereforeLogger
    {
        #region Constant Defenition

        /// <summary>Normal log output  (Information)  </summary>
        internal const uint LOG_INFO_LEVEL_NORMAL = 2684354564u;

        /// <summary>Detail log output  (Details information)  </summary>
        internal const uint LOG_INFO_LEVEL_DETAIL = 3758096386u;

        /// <summary>Logging message of exception</summary>
        private const string EXCEPTION_MSG = "Exception[{0}] Message[{1}]";

        /// <summary>Identifier of module</summary>
        private const string MODULE_IDENTIFIER = "CommonTherefore";

        #endregion

        #region Field definition

        /// <summary>log</summary>
        private Selnevel.iW.Common.Library.Log.CIwLogger iwLogger = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the CDtThereforeLogger class.
        /// </summary>
        public CDtThereforeLogger()
        {
            try
            {
                // Any failure to get the logger is swallowed and iwLogger stays null. Every method
                // below then does nothing, so a missing logger never stops the calling code.
                this.iwLogger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger(MODULE_IDENTIFIER);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Output log (Error)
        /// </summary>
        /// <param name="exception">Exceptional information</param>
        public void Error(Exception exception)
        {
            if (this.iwLogger != null)
            {
                this.iwLogger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// Output log (Error)
        /// </summary>
        /// <param name="exception">Exceptional information</param>
        /// <param name="optionMsgFormat">Output additional information format string</param>
        /// <param name="optionArgs">Parameters of optionMsgFormat</param>
        public void Error(Exception exception, string optionMsgFormat, params object[] optionArgs)
        {
            if (this.iwLogger != null)
            {
                // Exception information
                string exceptionMsg = string.Empty;
                // exception may be null, as GetCDtCategoryInstanceType passes; the part then stays
                // empty. Layout is full type name, message and stack trace joined by " : ", e.g.
                // "System.IO.IOException : Disk full : at ...".
                if (exception != null)
                {
                    exceptionMsg = new StringBuilder(exception.GetType().FullName).Append(" : ").Append(exception.Message).Append(" : ").Append(exception.StackTrace).ToString();
                }
                
                // Optional format
                string optionMsg = string.Empty;
                if (string.IsNullOrEmpty(optionMsgFormat) == false)
                {
                    // Formatted with the invariant culture, so numbers and dates read the same on
                    // every system. The placeholders must match optionArgs: a FormatException here
                    // is not caught and reaches the caller, often from inside its own catch block.
                    optionMsg = string.Format(CultureInfo.InvariantCulture, optionMsgFormat, optionArgs);
                }

                // Write to log
                this.iwLogger.LogError(EXCEPTION_MSG, new object[] { exceptionMsg, optionMsg });
            }
        }

        /// <summary>
        /// Warning log output
        /// </summary>
        /// <param name="exception">Exceptional information</param>
        /// <param name="optionMsgFormat">Output additional information format string</param>
        /// <param name="optionArgs">Parameters of optionMsgFormat</param>
        public void Warning(Exception exception, string optionMsgFormat, params object[] optionArgs)
        {
            if (this.iwLogger != null)
            {
                // Exception information
                string exceptionMsg = string.Empty;
                if (exception != null)
                {
                    // Same layout as in Error: type name, message and stack trace joined by " : ".
                    exceptionMsg = new StringBuilder(exception.GetType().FullName).Append(" : ").Append(exception.Message).Append(" : ").Append(exception.StackTrace).ToString();
                }

                // Optional format
                string optionMsg = string.Empty;
                if (string.IsNullOrEmpty(optionMsgFormat) == false)
                {
                    // Same rule as in Error: the format must match optionArgs, and a
                    // FormatException is not caught.
                    optionMsg = string.Format(CultureInfo.InvariantCulture, optionMsgFormat, optionArgs);
                }

                // Write to log
                this.iwLogger.LogWarning(EXCEPTION_MSG, new object[] { exceptionMsg, optionMsg });
            }
        }

        /// <summary>
        /// Output log (Information)
        /// </summary>
        /// <param name="logLevel">Log level (level to output)</param>
        /// <param name="optionMsgFormat">Output additional information format string</param>
        /// <param name="optionArgs">Parameters of optionMsgFormat</param>
        public void Information(uint logLevel, string optionMsgFormat, params object[] optionArgs)
        {
            if (this.iwLogger != null)
            {
                // Format and arguments go straight to the logger with the level the caller gives,
                // without the empty-format check used by the other methods.
                this.iwLogger.LogComment(logLevel, optionMsgFormat, optionArgs);
            }
        }

        /// <summary>
        /// Output log (Debug-Information)
        /// </summary>
        /// <param name="optionMsgFormat">Output additional information format string</param>
        /// <param name="optionArgs">Parameters of optionMsgFormat</param>
        public void Debug(string optionMsgFormat, params object[] optionArgs)
        {
            if (this.iwLogger != null)
            {
                // Debug output always uses level 2u, the same level as the exception overload
                // below.
                this.iwLogger.LogComment(2u, optionMsgFormat, optionArgs);
            }
        }

        /// <summary>
        /// Output log (Debug-Exception information)
        /// </summary>
        /// <param name="exception">Exception information</param>
        /// <param name="optionMsgFormat">Output additional information format string</param>
        /// <param name="optionArgs">Parameters of optionMsgFormat</param>
        public void Debug(Exception exception, string optionMsgFormat, params object[] optionArgs)
        {
            if (this.iwLogger != null)
            {
                // Exception information
                string exceptionMsg = string.Empty;
                if (exception != null)
                {
                    exceptionMsg = new StringBuilder(exception.GetType().FullName).Append(" : ").Append(exception.Message).Append(" : ").Append(exception.StackTrace).ToString();
                }

                // Optional format
                string optionMsg = string.Empty;
                if (string.IsNullOrEmpty(optionMsgFormat) == false)
                {
                    // Same rule as in Error: the format must match optionArgs, and a
                    // FormatException is not caught.
                    optionMsg = string.Format(CultureInfo.InvariantCulture, optionMsgFormat, optionArgs);
                }

                // Write to log
                this.iwLogger.LogComment(2u, EXCEPTION_MSG, new object[] { exceptionMsg, optionMsg });
            }
        }

        /// <summary>
        /// Output log (Record of method started)<br />As a level of regular log
        /// </summary>
        /// <param name="method">Start method</param>
        public void MethodEnter(string method)
        {
            if (this.iwLogger != null)
            {
                this.iwLogger.LogLocalFunctionStart(method, string.Empty);
            }
        }

        /// <summary>
        /// Output log (Record of method started)<br />As a level of regular log
        /// </summary>
        /// <param name="method">Start method</param>
        /// <param name="parameters">Input parameter ( Key: parameter name / Values: parameter value)</param>
        public void MethodEnter(string method, Dictionary<string, object> parameters)
        {
            if (this.iwLogger != null)
            {
                StringBuilder builder = new StringBuilder();
                // A null dictionary logs an empty parameter string.
                if (parameters != null)
                {
                    foreach (string key in parameters.Keys)
                    {
                        try
                        {
                            // Each pair becomes "key=[value];", e.g. userName "abc" and categoryID
                            // 5 give "userName=[abc];categoryID=[5];". A null value prints as
                            // empty brackets. If formatting one value throws, that pair is dropped
                            // and the rest are still logged.
                            builder.AppendFormat(CultureInfo.InvariantCulture, "{0}=[{1}];", key, parameters[key]);
                        }
                        catch (Exception) { }
                    }
                }
                this.iwLogger.LogLocalFunctionStart(method, builder.ToString());
            }
        }

        /// <summary>
        /// Output log (Record of method end)<br />As a level of regular log
        /// </summary>
        /// <param name="method">Ending method</param>
        public void MethodLeave(string method)
        {
            if (this.iwLogger != null)
            {
                this.iwLogger.LogLocalFunctionEnd(method, string.Empty);
            }
        }

        /// <summary>
        /// Output log (Record of method end)<br />As a level of regular log
        /// </summary>
        /// <param name="method">Ending method</param>
        /// <param name="parameters">Inductive (Key: parameter name, Value: parameter value)</param>
        public void MethodLeave(string method, Dictionary<string, object> parameters)
        {
            if (this.iwLogger != null)
            {
                StringBuilder builder = new StringBuilder();
                if (parameters != null)
                {
                    foreach (string key in parameters.Keys)
                    {
                        try
                        {
                            // Same "key=[value];" layout and the same skipping of pairs that fail
                            // to format as in MethodEnter.
                            builder.AppendFormat(CultureInfo.InvariantCulture, "{0}=[{1}];", key, parameters[key]);
                        }
                        catch (Exception) { }
                    }
                }
                this.iwLogger.LogLocalFunctionEnd(method, builder.ToString());
            }
        }
    }
    #endregion -------------------- Internal Class --------------------
}
