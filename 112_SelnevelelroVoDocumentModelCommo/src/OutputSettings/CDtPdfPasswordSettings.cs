using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF password settings.
    /// </summary>
#pragma warning disable CS3003
    public class CDtPdfPasswordSettings
#pragma warning restore CS3003
    {
        /// <summary>
        /// Gets or sets the PDF encryption settings.
        /// </summary>
        /// <value>The PDF encryption settings.</value>
        public DtPdfEncryptionLevel EncryptionLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PDF user password settings
        /// </summary>
        /// <value>The user password.</value>
        public string UserPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the setting of print permission.
        /// </summary>
        /// <value>The print permission.</value>
        public DtPdfPrintPermission PrintPermission
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the permission settings for editing.
        /// </summary>
        /// <value>The setting of the edit permission</value>
        public DtPdfEditPermission EditPermission
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the setting of the copy permission.
        /// </summary>
        /// <value>The setting of the copy permission</value>
        public DtPdfContentsCopyPermission ContentsCopyPermission
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the setting of the permission settings for PDF.
        /// </summary>
        /// <value>The permission setting.</value>
        public DtPdfPermissionSetting PermissionSetting
        {
            get
            {
                // Starts with no flags set. Zero is the marker the Level40 branch checks to tell
                // whether any restriction was added.
                DtPdfPermissionSetting permissionSetting = 0;
                // Only Pdf40Bit uses the Level40 flags. Every other encryption level falls into the
                // Level128 branch.
                if (EncryptionLevel == DtPdfEncryptionLevel.Pdf40Bit)
                {
                    // Print, edit and copy restrictions count only when an owner password is set.
                    // With a null or empty owner password they are ignored. For example, NotAllowed printing
                    // with no owner password gives Level40Permission, not Level40DenyPrint.
                    if (!string.IsNullOrEmpty(OwnerPassword))
                    {
                        if (PrintPermission == DtPdfPrintPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level40DenyPrint;
                        }

                        // Level40 and Level128 both test NotAllowed. Any other edit
                        // value leaves editing unrestricted at this level.
                        if (EditPermission == DtPdfEditPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level40DenyEditAll;
                        }

                        if (ContentsCopyPermission == DtPdfContentsCopyPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level40DenyCopy;
                        }
                    }

                    // Nothing was denied, either because there is no owner password or because
                    // everything is allowed. Falling back to Level40Permission means the Level40
                    // result is never zero.
                    if (permissionSetting == 0)
                    {
                        permissionSetting = DtPdfPermissionSetting.Level40Permission;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(OwnerPassword))
                    {
                        // Level128 always sets either the deny or the allow flag for print and for
                        // edit. For example, NotAllowed printing plus allowed edit gives Level128DenyPrint |
                        // Level128Edit.
                        if (PrintPermission == DtPdfPrintPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level128DenyPrint;
                        }
                        else
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level128Print;
                        }

                        if (EditPermission == DtPdfEditPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level128DenyEdit;
                        }
                        else
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level128Edit;
                        }

                        // Copy has only a deny flag here, so allowed copy adds nothing to the
                        // result.
                        if (ContentsCopyPermission == DtPdfContentsCopyPermission.NotAllowed)
                        {
                            permissionSetting = permissionSetting | DtPdfPermissionSetting.Level128DenyCopy;
                        }
                    }
                    else
                    {
                        // Without an owner password the result is Level128Permission alone,
                        // whatever the per-action settings are.
                        permissionSetting = DtPdfPermissionSetting.Level128Permission;
                    }
                }

                return permissionSetting;
            }
        }

        /// <summary>
        /// Gets or sets the PDF owenr password settings.
        /// </summary>
        /// <value>The PDF owner password.</value>
        public string OwnerPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfPasswordSettings"/> class.
        /// </summary>
        public CDtPdfPasswordSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Both passwords start empty rather than null. PermissionSetting treats null and
                // empty alike.
                UserPassword = string.Empty;
                OwnerPassword = string.Empty;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Neither password is included in this text. PermissionSetting is recomputed on every
            // call.
            return string.Format(CultureInfo.CurrentCulture, "EncryptionLevel: {0} PrintPermission: {1} EditPermission: {2} ContentsCopyPermission: {3} PermissionSetting: {4}",
                this.EncryptionLevel, this.PrintPermission, this.EditPermission, this.ContentsCopyPermission, this.PermissionSetting);
        }
    }
}
