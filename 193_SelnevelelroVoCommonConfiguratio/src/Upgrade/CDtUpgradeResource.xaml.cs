/*
 * Window used as a resource holder for the upgrade texts, which merges the shared upgrade glossary
 * when it is created. The constructor formats the title text with the product's major, minor and
 * revision numbers and passes it with the message XML file name to the message-box helper. The
 * members return glossary and message strings looked up by fixed keys.
 */
using System;
using System.Windows;
using System.Security.Policy;
using System.CodeDom.Compiler;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Library.UI;
using System.Globalization;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    /// <summary>
    /// CDtUpgradeResource.xaml の相互作用ロジック
    /// </summary>
    [CLSCompliant( false )]
    public partial class CDtUpgradeResource : Window {

        public CDtUpgradeResource() {
            InitializeComponent();

            Library.UI.CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "CommonUpgrade.xaml");

            // The GL_UPG_0001_0001 format is filled with the major, minor and revision numbers in
            // that order, using the current culture.
            CIwProductInfo prod = CIwAppEnvironment.GetProductInfo();
            string topMsg = string.Format( CultureInfo.CurrentCulture,
                this.Resources["GL_UPG_0001_0001"].ToString(),
                prod.MajorVersion,
                prod.MinorVersion,
                prod.Revision );

            CDtMessageBoxHelper.LoadXml("ms_elrovo_data_upgrade.xml", topMsg);
        }

        /// <summary>
        /// The ID is used directly as a resource key; WPF's resource indexer returns null for an
        /// absent key, so ToString then throws.
        /// </summary>
        public string GetApplicationName( string i_ID ) {
            return this.Resources[i_ID].ToString();
        }

        /// <summary>
        /// Rebuilds the same version-formatted title as the constructor, reading the product info
        /// on each get.
        /// </summary>
        public string AppNameGlossary {
            get {
                CIwProductInfo prod = CIwAppEnvironment.GetProductInfo();
                return string.Format( CultureInfo.CurrentCulture,
                this.Resources["GL_UPG_0001_0001"].ToString(),
                prod.MajorVersion,
                prod.MinorVersion,
                prod.Revision );
            }
        }

        public string ProcessiongGlossary {
            get {
                return this.Resources["GL_UPG_0001_0002"].ToString();
            }
        }

        /// <summary>
        /// Text placed between the application name and the error code in each worker error line.
        /// </summary>
        public string MessageIDGlossary {
            get {
                return this.Resources["GL_UPG_MSGID_STRING"].ToString();
            }
        }

        public string UpgradeStartMessage {
            get {
                return this.Resources["MG_UPG_0001"].ToString();
            }
        }
        public string UpgradeSuccessMessage {
            get {
                return this.Resources["MG_UPG_0002"].ToString();
            }
        }
        public string UpgradeWarningMessage {
            get {
                return this.Resources["MG_UPG_0003"].ToString();
            }
        }
        public string UpgradeProcessingMessage {
            get {
                return this.Resources["MG_UPG_0004"].ToString();
            }
        }
        public string UpgradeNotEndMessage {
            get {
                return this.Resources["MG_UPG_0005"].ToString();
            }
        }

    }
}
