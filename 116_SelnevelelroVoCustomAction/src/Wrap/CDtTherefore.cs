/*
 * Registers and unregisters an add-in class for COM under HKEY_LOCAL_MACHINE and reports the
 * outcome as a Win32-style code. The wrapper finds CA_Install, CA_Uninstall and CA_Rollback by
 * reflection and passes them the install directory and product name. Each one normalizes the path,
 * stores it through CDtThereforeUtility.SetInstallPath, and applies or deletes the entries from
 * CDtThereforeRegistryUtility.GetInstallRegistryList. It then rereads the registry with
 * isAllExists to decide success. Registry exceptions are wrapped in CDtThereforeRegistryException
 * on the way up, and the CA methods catch every exception, log the whole inner-exception chain and
 * return ERROR_REGISTRY_IO_FAILED (1016).
 */
using System;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
	using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Microsoft.Win32;

    internal class CDtTherefore : LogBase
    {
        /// <summary>
        /// ログカテゴリ
        /// </summary>
        protected override string LOG_CATEGORY
        {
            get
            {
                return "CA.Therefore";
            }
        }

        /// <summary>
        /// Public and parameterless so the wrapper can instantiate this class by reflection without
        /// arguments.
        /// </summary>
        public CDtTherefore()
        {
        }

		/// <summary>
		/// Returns 0 only when the check after installing finds every listed entry with the
		/// expected data. A failed check, or any exception thrown on the way, gives 1016.
		/// </summary>
		public UInt32 CA_Install( string i_installDir, string i_productName )
        {
            UInt32 rem = 0;
            try
            {
                this.writeFunctionStart();

                string installPath = concatPath(i_installDir);

                //インストール処理
                this.writeLogComment("CDtTherefore.DoInstall (Start)");
                bool result = this.DoInstall(installPath, i_productName);
                this.writeLogComment("CDtTherefore.DoInstall (End)");

                if (result)
                {
                    this.writeLogComment("CDtTherefore.DoInstall (Regist Complete)");
                    rem = (UInt32)ErrorCodes.ERROR_SUCCESS;
                }
                else
                {
                    this.writeLogComment("CDtTherefore.DoInstall (Regist NotComplete)");
                    rem = (UInt32)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
                }
            }
            catch (Exception exp)
            {
                logger.LogErrorException(exp);

                // Logs the exception and then each nested InnerException with its index, so an
                // original registry error wrapped by Install appears as entry [1] under the
                // wrapper at [0].
                Exception e = exp;
                for (int i = 0; null != e; ++i)
                {
                    this.writeLogComment("[{0}]{1}", i, e.ToString());
                    e = e.InnerException;
                }
                rem = (UInt32)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
            }
            finally
            {
                this.writeFunctionEnd("result={0}", rem);
            }

            return rem;
        }

		/// <summary>
		/// The result is mapped the opposite way to CA_Install, because DoUninstall returns true
		/// when the registration still reads back intact: true gives 1016 and false gives 0.
		/// </summary>
		public UInt32 CA_Uninstall(string i_installDir, string i_productName )
        {
            UInt32 rem = 0;
            try
            {
                this.writeFunctionStart();

                
                string installPath = concatPath(i_installDir);

                this.writeLogComment("MakeInstance 'DllInfomationOperator' (End)");

                //アンインストール処理
                this.writeLogComment("CDtTherefore.DoUninstall (Start)");
                bool result = this.DoUninstall(installPath, i_productName);
                this.writeLogComment("CDtTherefore.DoUninstall (End)");

                if (result)
                {
                    this.writeLogComment("CDtTherefore.DoUninstall (Regist NotComplete)");
                    rem = (UInt32)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
                }
                else
                {
                    this.writeLogComment("CDtTherefore.DoUninstall (Regist Complete)");
                    rem = (UInt32)ErrorCodes.ERROR_SUCCESS;
                }
            }
            catch (Exception exp)
            {
                logger.LogErrorException(exp);

                Exception e = exp;
                for (int i = 0; null != e; ++i)
                {
                    this.writeLogComment("[{0}]{1}", i, e.ToString());
                    e = e.InnerException;
                }
                rem = (UInt32)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
            }
            finally
            {
                this.writeFunctionEnd("result={0}", rem);
            }

            return rem;
        }

		/// <summary>
		/// Rollback removes the same entries as uninstall. There is no catch here because
		/// CA_Uninstall already catches every exception and returns its code.
		/// </summary>
		public UInt32 CA_Rollback(string i_installDir, string i_productName )
        {
            UInt32 rem = 0;
            try
            {
                this.writeFunctionStart();
                //アンインストールと同等のためアンインストールを流用。
                rem = this.CA_Uninstall(i_installDir, i_productName);
            }
            finally
            {
                this.writeFunctionEnd("result={0}", rem);
            }

            return rem;
        }

        /// <summary>
        /// インストール処理を行います。
        /// </summary>
        /// <param name="i_installPath">インストールパス</param>
        /// <param name="i_productName">製品名</param>
        /// <returns>true 登録済 false 未登録</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool DoInstall(string i_installPath, string i_productName)
        {
            bool result = false;

            try
            {
                int count = 0;
                this.writeFunctionStart("{0} {1}", count, count);

                this.writeLogComment("CDtThereforeUtility.SetInstallPath (Start)");
                // Must run before Install, because GetInstallRegistryList and the [INSTALLDIR]
                // substitution in CDtRegistryData both read the path through
                // CDtThereforeUtility.GetInstallPath.
                CDtThereforeUtility.SetInstallPath(i_installPath);
                this.writeLogComment("CDtThereforeUtility.SetInstallPath (End)");

                this.writeLogComment("CDtTherefore.setApplicationName (Start)");
                // setApplicationName only writes the class name and product name to the log;
                // nothing is stored.
                setApplicationName(i_productName);
                this.writeLogComment("CDtTherefore.setApplicationName (End)");

                //改ページ※Installメソッドが分割
                this.writeLogComment("CDtTherefore.Install (Start)");
                Install();
                this.writeLogComment("CDtTherefore.Install (End)");

                //インストールされているかを確認し処理結果として返す
                this.writeLogComment("CDtTherefore.isThereforeRegistered (Start)");
                // The result comes from rereading the registry, not from Install itself, so true
                // means every entry now matches its expected data.
                result = this.isThereforeRegistered();
                this.writeLogComment("CDtTherefore.isThereforeRegistered (End)");
            }
            finally
            {
                this.writeFunctionEnd("result={0}", result);
            }

            return result;
        }


		/// <summary>
		/// レジストリへの登録を行います。
		/// </summary>
		private void Install()
		{
			// ArgumentNullException derives from ArgumentException, so it must be caught first for
			// the code to compile. Each listed registry-related exception is logged and rethrown
			// as CDtThereforeRegistryException with the original as InnerException; any other
			// exception is logged and rethrown unchanged.
			try
			{
				this.writeFunctionStart();
				InstallRegistry(Microsoft.Win32.Registry.LocalMachine);
				return;
			}
			catch (ArgumentNullException ane)
			{
				logger.LogErrorException(ane);
                throw new CDtThereforeRegistryException(ane.Message, ane);
			}
			catch (ArgumentException ae)
			{
				logger.LogErrorException(ae);
                throw new CDtThereforeRegistryException(ae.Message, ae);
			}
			catch (IOException ioe)
			{
				logger.LogErrorException(ioe);
                throw new CDtThereforeRegistryException(ioe.Message, ioe);
			}
			catch (ObjectDisposedException ode)
			{
				logger.LogErrorException(ode);
                throw new CDtThereforeRegistryException(ode.Message, ode);
			}
			catch (System.Security.SecurityException se)
			{
				logger.LogErrorException(se);
                throw new CDtThereforeRegistryException(se.Message, se);
			}
			catch (UnauthorizedAccessException uae)
			{
				logger.LogErrorException(uae);
                throw new CDtThereforeRegistryException(uae.Message, uae);
			}
			catch (Exception exp)
			{
				logger.LogErrorException(exp);
				throw;
			}
			finally
			{
				this.writeFunctionEnd();
			}
		}
        /// <summary>
        /// インストール用レジストリ一覧を使用してインストール処理を行います。
        /// </summary>
        /// <param name="i_baseKey">基準レジストリキー</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void InstallRegistry( RegistryKey i_baseKey )
        {
            // Holds the key for the current group of entries. It is closed whenever the address
            // changes and once more in finally.
            RegistryKey regKey = null;
            try
            {
                this.writeFunctionStart();
                // The list is rebuilt from the stored install path on each call. Entries that
                // share an address sit next to each other, so each key is created once per group.
                IList<CDtRegistryData> installList = CDtThereforeRegistryUtility.GetInstallRegistryList(CDtThereforeUtility.GetInstallPath());

                string TempAddress = "";

                foreach (CDtRegistryData data in installList)
                {
                    // Addresses are compared ignoring case. The initial empty TempAddress never
                    // equals a real address, so a key is always opened before the first SetValue.
                    if (!TempAddress.Equals(data.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        TempAddress = data.Address;
                        if (null != regKey)
                        {
                            regKey.Close();
                            regKey = null;
                        }
                        this.writeLogComment("Insert:Open=>" + data.Address);
                        // CreateSubKey opens the key for writing and creates it, along with any
                        // missing parent keys, when it does not exist.
                        regKey = i_baseKey.CreateSubKey(data.Address);
                    }

                    this.writeLogComment("Insert:Try=>Key=[" + i_baseKey.Name + data.KeyValue + ";InData="+data.DataValue);
                    // A null value name writes the key's default value. Null data skips the write,
                    // leaving the key created but empty, as for the Implemented Categories entry.
                    if (null != data.DataValue)
                    {
                        regKey.SetValue(data.KeyValue, data.DataValue);
                    }
                    this.writeLogComment("Insert:Success=>Key=[" + i_baseKey.Name + "]" + data.KeyValue + ";InData=" + data.DataValue);
                }
            }
            finally
            {
                // Errors from the final Close are swallowed so they cannot replace an exception
                // that is already leaving the method.
                try
                {
                    if (null != regKey)
                    {
                        regKey.Close();
                    }
                }
                catch { }
                this.writeFunctionEnd();
            }
        }
        /// <summary>
        /// アンインストール処理を行います。
        /// </summary>
        /// <param name="i_installPath">インストールパス</param>
        /// <param name="i_productName">製品名</param>
        /// <returns>true 登録が残っている false 削除済</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool DoUninstall(string i_installPath, string i_productName)
        {
            bool result = false;

            try
            {
                int count = 0;
                this.writeFunctionStart("{0} {1}", count, count);

                this.writeLogComment("CDtThereforeUtility.SetInstallPath (Start)");
                // Set before Uninstall for the same reason as in DoInstall: the entry list and its
                // substitutions depend on the stored install path.
                CDtThereforeUtility.SetInstallPath(i_installPath);
                this.writeLogComment("CDtThereforeUtility.SetInstallPath (End)");

                this.writeLogComment("CDtTherefore.setApplicationName (Start)");
                setApplicationName(i_productName);
                this.writeLogComment("CDtTherefore.setApplicationName (End)");

                //改ページ※Uninstallメソッドが分割
                this.writeLogComment("CDtTherefore.Uninstall (Start)");
                Uninstall();
                this.writeLogComment("CDtTherefore.Uninstall (End)");

                //アンインストールされているかを確認し処理結果として返す
                this.writeLogComment("CDtTherefore.IsThereforeRegistered (Start)");
                // true means the full registration still reads back intact. A single missing key
                // or changed value makes it false, which CA_Uninstall reports as success.
                result = this.isThereforeRegistered();
                this.writeLogComment("CDtTherefore.IsThereforeRegistered (End)");
                if (result)
                {
                    this.writeLogComment("GetStatus 'IsThereforeRegistered' (End)(Exists)");
                }
                else
                {
                    this.writeLogComment("GetStatus 'IsThereforeRegistered' (End)(NotExists)");
                }
            }
            finally
            {
                this.writeFunctionEnd("result={0}", result);
            }

            return result;
        }

		/// <summary>
		/// Applies the same exception translation as Install around UninstallRegistry on
		/// HKEY_LOCAL_MACHINE.
		/// </summary>
		private void Uninstall()
		{
			try
			{
				this.writeFunctionStart();
				UninstallRegistry(Microsoft.Win32.Registry.LocalMachine);
				return;
			}
			catch (ArgumentNullException ane)
			{
				logger.LogErrorException(ane);
                throw new CDtThereforeRegistryException(ane.Message, ane);
			}
			catch (ArgumentException ae)
			{
				logger.LogErrorException(ae);
                throw new CDtThereforeRegistryException(ae.Message, ae);
			}
			catch (IOException ioe)
			{
				logger.LogErrorException(ioe);
                throw new CDtThereforeRegistryException(ioe.Message, ioe);
			}
			catch (ObjectDisposedException ode)
			{
				logger.LogErrorException(ode);
                throw new CDtThereforeRegistryException(ode.Message, ode);
			}
			catch (System.Security.SecurityException se)
			{
				logger.LogErrorException(se);
                throw new CDtThereforeRegistryException(se.Message, se);
			}
			catch (UnauthorizedAccessException uae)
			{
				logger.LogErrorException(uae);
                throw new CDtThereforeRegistryException(uae.Message, uae);
			}
			catch (Exception exp)
			{
				logger.LogErrorException(exp);
				throw;
			}
			finally
			{
				this.writeFunctionEnd();
			}
		}
        /// <summary>
        /// インストール用レジストリ一覧を使用してアンインストール処理を行います。
        /// </summary>
        /// <param name="i_baseKey">基準レジストリキー</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void UninstallRegistry( RegistryKey i_baseKey )
        {
            RegistryKey regKey = null;
            RegistryKey parentKey = null;
            try
            {
                this.writeFunctionStart();
                // Walks the same list that install writes, so deletions follow its order.
                IList<CDtRegistryData> installList = CDtThereforeRegistryUtility.GetInstallRegistryList(CDtThereforeUtility.GetInstallPath());

                string TempAddress = "";

                for (int i = 0; i < installList.Count; ++i)
                {
                    CDtRegistryData data = installList[i];
                    if (!TempAddress.Equals(data.Address))
                    {
                        TempAddress = data.Address;
                        this.writeLogComment("Delete:Open=>" + data.Address);
                        // The subkey is opened read-only only to test that it exists, and is
                        // closed again at once.
                        regKey = i_baseKey.OpenSubKey(data.Address);
                        // Whole trees are deleted, so later entries below an already removed key
                        // find nothing. For example, once SOFTWARE\Classes\<class name> is gone,
                        // its \CLSID entry opens as null and is only logged as already deleted.
                        if (null != regKey)
                        {
                            regKey.Close();
                            regKey = null;

                            // 親Key情報を取得
                            string parentKeyString = data.Address.Substring(0, data.Address.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
                            this.writeLogComment("Delete:TryParentOpen=>" + parentKeyString);
                            // The parent is opened writable because DeleteSubKeyTree removes the
                            // leaf and all of its descendants through it.
                            parentKey = i_baseKey.OpenSubKey(parentKeyString, true);

                            // 親Key情報が存在した場合、下部Treeを削除します。
                            if (null != parentKey)
                            {
                                this.writeLogComment("Delete:TryDelete=>" + data.Address);
                                parentKey.DeleteSubKeyTree(data.Address.Substring(data.Address.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1));
                                this.writeLogComment("Delete:Success=>" + data.Address);
                                parentKey.Close();
                                parentKey = null;
                            }
                            else
                            {
                                this.writeLogComment("Delete:ParentAlreadyDelete=>" + parentKeyString);
                            }

                        }
                        else
                        {
                            this.writeLogComment("Delete:AlreadyDelete=>" + data.Address);
                        }
                    }
                }
            }
            finally
            {
                // Closes any handle that is still open when an exception interrupts the loop;
                // errors from Close are ignored.
                try
                {
                    if (null != regKey)
                    {
                        regKey.Close();
                    }
                    if (null != parentKey)
                    {
                        parentKey.Close();
                    }
                }
                catch { }
                this.writeFunctionEnd();
            }
        }

        private void setApplicationName( string i_applicationName )
        {
            this.writeLogComment( "ApplicationName=>" + this.GetType().FullName + " " + i_applicationName);
        }

        /// <summary>
        /// Appends a trailing backslash when missing: C:\App becomes C:\App\ and C:\App\ is
        /// unchanged. A null directory throws, which the CA methods catch and report as 1016.
        /// </summary>
        private static string concatPath( string i_installDir )
        {
            string installPath = i_installDir;

            if ( !installPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase) )
	        {
                installPath += @"\";
	        }
            return installPath;
        }

        /// <summary>
        /// Therefore アドイン情報が登録されているかを確認する。
        /// </summary>
        /// <returns>true 存在する false 存在しない</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool isThereforeRegistered()
        {
            var result = false;
            try
            {
                this.writeFunctionStart();
                // Applies the same exception translation as Install, so a failed registry read
                // surfaces as CDtThereforeRegistryException.
                result = isAllExists(Microsoft.Win32.Registry.LocalMachine);
            }
            catch (ArgumentNullException ane)
            {
                logger.LogErrorException(ane);
                throw new CDtThereforeRegistryException(ane.Message, ane);
            }
            catch (ArgumentException ae)
            {
                logger.LogErrorException(ae);
                throw new CDtThereforeRegistryException(ae.Message, ae);
            }
            catch (IOException ioe)
            {
                logger.LogErrorException(ioe);
                throw new CDtThereforeRegistryException(ioe.Message, ioe);
            }
            catch (ObjectDisposedException ode)
            {
                logger.LogErrorException(ode);
                throw new CDtThereforeRegistryException(ode.Message, ode);
            }
            catch (System.Security.SecurityException se)
            {
                logger.LogErrorException(se);
                throw new CDtThereforeRegistryException(se.Message, se);
            }
            catch (UnauthorizedAccessException uae)
            {
                logger.LogErrorException(uae);
                throw new CDtThereforeRegistryException(uae.Message, uae);
            }
            catch (Exception exp)
            {
                logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                this.writeFunctionEnd("result={0}", result);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when every entry's key opens and, for each entry, the registry value
        /// and the expected data are both null or equal as strings ignoring case. The check stops
        /// at the first missing key or differing value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool isAllExists(RegistryKey i_baseKey)
        {
            bool result = true;
            RegistryKey regKey = null;

            try
            {
                this.writeFunctionStart();

                IList<CDtRegistryData> checkList = CDtThereforeRegistryUtility.GetInstallRegistryList(CDtThereforeUtility.GetInstallPath());

                if (0 == checkList.Count)
                {//ターゲットなしの場合は、成功に倒す。（特殊処理のため、通常のアンインストール時には到達しない。）
                    this.writeLogComment("CheckExists:Target is nothing.It behaves as a success.");
                    return true;
                }

                this.writeLogComment("CheckExists:Count=>" + checkList.Count);

                string TempAddress = "";

                for (int i = 0; i < checkList.Count; ++i)
                {
                    CDtRegistryData data = checkList[i];
                    // A key is reopened only when the address changes (ignoring case), so all
                    // values under one key are read through one read-only handle.
                    if (!TempAddress.Equals(data.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        if (null != regKey)
                        {
                            regKey.Close();
                            regKey = null;
                        }
                        this.writeLogComment("CheckExists:Open=>" + data.Address);
                        regKey = i_baseKey.OpenSubKey(data.Address);

                        TempAddress = data.Address;
                    }

                    this.writeLogComment("CheckExists:Try=>Key=" + data.KeyValue + ";InData=" + data.DataValue);
                    // A missing key yields a null value without any lookup, and the condition
                    // below treats a null regKey as lost before comparing anything.
                    var value = regKey == null ? null : regKey.GetValue(data.KeyValue);
                    // For example, an expected ThreadingModel of Both matches a stored both, while
                    // a stored Apartment counts as a difference. The Implemented Categories entry
                    // has a null name and null data, so when its default value is unset it passes
                    // on the key existing alone.
                    if ((null == regKey) || (((null != value) || (null != data.DataValue)) && !(data.DataValue.ToString().Equals(value.ToString(), StringComparison.OrdinalIgnoreCase))))
                    {
                        if (null == regKey)
                        {
                            this.writeLogComment("CheckExists:Lost=>" + data.Address);
                        }
                        else
                        {
                            this.writeLogComment("CheckExists:Diff=>Key=" + data.KeyValue + ";InReg=" + value + ";InData=" + data.DataValue);
                        }
                        result = false;
                        break;
                    }
                    this.writeLogComment("CheckExists:Success=>Key=" + data.KeyValue + ";InData=" + data.DataValue);
                }

                // Returning from inside try still runs the finally below, which closes the handle
                // and logs this result.
                return result;
            }
            finally
            {
                try
                {
                    if (null != regKey)
                    {
                        regKey.Close();
                    }
                }
                catch { }
                this.writeFunctionEnd("result={0}", result);
            }
        }
    }
}
