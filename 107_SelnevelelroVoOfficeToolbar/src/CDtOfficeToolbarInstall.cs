/*
 * Installs, uninstalls and checks the status of the Office toolbar add-in against
 * HKEY_LOCAL_MACHINE, passing the registry work to the inherited IsAllExists, InstallRegistry and
 * UninstallRegistry. It overrides GetAllRegistryData to supply the combined entries of every
 * element in the shared s_OfficeDatas collection. Each public method logs its start and end. The
 * common argument, I/O, disposal and permission exceptions are wrapped in
 * CDtOfficeRegistryException, and anything else is rethrown unchanged. Install also deletes an
 * office.dll from the install path when Office is absent, and runs per-application install tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.OfficeToolbar
{
    /// <summary>
    /// Installation class of Office process.
    /// </summary>
    public sealed class CDtOfficeToolbarInstall : CDtAbstractOfficeToolbar
    {
        /// <summary>
        /// Get the install infomation of the Office addin. 
        /// This method is only for regstration information in registory.  
        /// </summary>
        /// <returns>
        /// The addin was installed : true, 
        /// The addin was not installed : false</returns>
        public bool IsOfficeToolbarRegistered()
        {
            m_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().Name, "Start");
            try
            {
                // Only HKEY_LOCAL_MACHINE is checked, and the result is whatever IsAllExists
                // returns for it. The finally block still logs the end after this return.
                return IsAllExists(Microsoft.Win32.Registry.LocalMachine);
            }
            catch (ArgumentNullException er)
            {
                // ArgumentNullException must be caught before ArgumentException, its base type, or
                // C# rejects the later clause. The six listed types are logged and rethrown
                // wrapped in CDtOfficeRegistryException, with the original as the inner exception.
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ArgumentException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (IOException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ObjectDisposedException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (SecurityException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (UnauthorizedAccessException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (Exception er)
            {
                // Any other exception is logged and rethrown with a bare throw, which keeps its
                // type and stack trace, so callers see it unwrapped.
                m_logger.LogErrorException(er);
                throw;
            }
            finally
            {
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name, "End");
            }
        }

        /// <summary>
        /// Registration on Office. 
        /// </summary>
        public void Install()
        {
            m_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().Name, "Start");
            try
            {
                // When Office is reported as not installed, an office.dll in the install path is
                // deleted before any registry work. If that file is absent, nothing is deleted and
                // only the log lines are written.
                if (new CDtOfficeToolbarStatus().IsOfficeInstalled() == false)
                {
                    string officeDllDirPath = CDtAbstractOfficeToolbar.GetInstallPath();
                    FileInfo fileOffice = new FileInfo(officeDllDirPath
                        + Path.DirectorySeparatorChar + "office.dll");
                    Write("Office is not installed.Delete file(" + fileOffice.FullName
                        + ").");
                    Write("\"" + fileOffice.FullName + "\" is "
                            + (fileOffice.Exists ? "exists." : "not exists."));
                    if (fileOffice.Exists == true)
                    {
                        File.Delete(fileOffice.FullName);
                        // FileInfo caches its Exists state, so Refresh is needed for the next log
                        // line to report the result of the delete.
                        fileOffice.Refresh();
                        Write("Delete result,\"" + fileOffice.FullName + "\" is "
                            + (fileOffice.Exists ? "exists." : "not exists."));
                    }
                }
                // Registry entries are written first. An exception here skips the install tasks
                // below and goes to the catch clauses.
                this.InstallRegistry(Microsoft.Win32.Registry.LocalMachine);

                bool flg = false;
                // If IsOtkLoaderCorrect throws, the error is logged and treated as false, which
                // lets the install tasks run. Only a true result skips all of them.
                try
                {
                    flg = this.IsOtkLoaderCorrect();
                }
                catch (Exception er)
                {
                    m_logger.LogErrorException(er);
                    flg = false;
                }
                foreach (CDtAbstractOfficeData officeData in s_OfficeDatas)
                {
                    // Office data with an empty supported-application list gets no install task.
                    if (officeData.GetSupportAppDataList().Count == 0)
                    {
                        //Do't install
                    }
                    else
                    {
                        try
                        {
                            // flg was computed once before the loop, so that single result governs
                            // every application.
                            if (flg == false)
                            {
                                officeData.ExecuteInstallTask();
                            }
                        }
                        catch (Exception er)
                        {
                            // A failing install task is logged and swallowed, so the remaining
                            // applications still get their tasks and Install completes normally.
                            m_logger.LogErrorException(er);
                        }
                    }
                }
                return;
            }
            catch (ArgumentNullException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ArgumentException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (IOException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ObjectDisposedException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (SecurityException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (UnauthorizedAccessException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (Exception er)
            {
                m_logger.LogErrorException(er);
                throw;
            }
            finally
            {
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name, "End");
            }
        }  
        
        /// <summary>
        /// Uninstallation on Office.
        /// </summary>
        public void Uninstall()
        {
            m_logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().Name, "Start");
            try
            {
                // This method makes only one call, UninstallRegistry for HKEY_LOCAL_MACHINE, with
                // no file deletion or per-application tasks.
                this.UninstallRegistry(Microsoft.Win32.Registry.LocalMachine);
                return;
            }
            catch (ArgumentNullException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ArgumentException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (IOException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (ObjectDisposedException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (SecurityException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (UnauthorizedAccessException er)
            {
                m_logger.LogErrorException(er);
                throw new CDtOfficeRegistryException(er.Message, er);
            }
            catch (Exception er)
            {
                m_logger.LogErrorException(er);
                throw;
            }
            finally
            {
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name, "End");
            }
        }

        /// <summary>
		/// Make the Registory List for all.
        /// </summary>
        /// <returns>IList&lt;CDtRegistryData&gt;</returns>
        internal override IList<CDtRegistryData> GetAllRegistryData()
        {
            m_logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().Name, "Start");
            this.Write("InstallRgistryListMake:Start");
            IList<CDtRegistryData> list = new List<CDtRegistryData>();
            // Entries are appended in the order of s_OfficeDatas and, within each element, in its
            // GetInstallRegistryList order. Duplicates across elements are kept, because nothing
            // here filters them.
            foreach (CDtAbstractOfficeData officeData in s_OfficeDatas)
            {
                foreach (CDtRegistryData element
                    in officeData.GetInstallRegistryList())
                {
                    list.Add(element);
                }
            }
            this.Write("InstallRgistryListMake:End");
            m_logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().Name, "End");
            // A new list is built on every call, so a caller can change it without affecting later
            // calls. An empty s_OfficeDatas yields an empty list.
            return list;
        }
    }
}
