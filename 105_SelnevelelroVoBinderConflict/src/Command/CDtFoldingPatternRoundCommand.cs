/*
 * Sets and checks the FoldPattern setting according to the document's Folding value. The static
 * isValidFoldingPattern decides whether the current folding takes a pattern at all, and all three
 * public methods go through it. When it does not, the pattern is forced to None. When it does, the
 * document value is rounded against the device's alternatives, reset to Auto after another
 * attribute changes, and reported valid if the inherited check also passes.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    ///	CDtFoldingPatternRoundCommand class.
    ///	</summary>
    internal class CDtFoldingPatternRoundCommand:CDtRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.FoldPattern;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtFoldingPatternRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }
        #endregion
        
        #region Public methods

        ///	<summary>
        ///	Round document value by non-device capability
        ///	</summary>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings
            )
        {
            try
            {
                // The Folding value, not the current FoldPattern, decides which branch runs.
                DtFolding l_folding = (DtFolding)io_documentPrintSettings.GetValue(
                    DtAttribute.Folding
                );
                // Example: Folding ZFold writes None without fetching alternatives, while TwoFold
                // fetches the FoldPattern alternatives and rounds through the inherited
                // TryRoundFirstElementInElements.
                if (isValidFoldingPattern(l_folding)) {
                    IList<CDtAlternativeItem> l_alternatives =
                        i_documentAlternative.GetFoldPatternAlternative(
                            CurrentDevice, io_documentPrintSettings);
                    TryRoundFirstElementInElements(l_alternatives, ref io_documentPrintSettings);
                } else {
                    io_documentPrintSettings.SetValue(DtAttribute.FoldPattern, DtFoldPattern.None);
                }
            }
            finally
            {
            }
        }


        ///	<summary>
        ///	Round document value required by modification of other attribute
        ///	</summary>
        public override void RoundDocumentValueByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            CDtAttributeData i_changedAttribute,
            ref IDtPrintSettings io_documentPrintSettings
            )
        {
            try
            {
                DtFolding l_folding = (DtFolding)io_documentPrintSettings.GetValue(
                    DtAttribute.Folding
                );
                // A valid folding always sets Auto, so any pattern chosen earlier is replaced
                // whenever another attribute changes; i_changedAttribute is not read.
                if (!isValidFoldingPattern(l_folding)) {
                    io_documentPrintSettings.SetValue(DtAttribute.FoldPattern, DtFoldPattern.None);
                } else {
                    io_documentPrintSettings.SetValue(DtAttribute.FoldPattern, DtFoldPattern.Auto);
                }
            }
            finally
            {
            }
        }
        
        ///	<summary>
        ///	Is valid document attribute
        ///	</summary>
        public override bool IsValidDocumentAttribute(
            IDtPrintSettings i_documentPrintSettings
            )
        {
            bool l_flag = true;

            try
            {
                if(l_flag)
                {
                    l_flag = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);	
                }
                if(l_flag)
                {
                    DtFolding l_folding =
                        (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                    // Folding is read only after the inherited check passes, and the result is
                    // that of isValidFoldingPattern.
                    l_flag = isValidFoldingPattern(l_folding);
                }
            }
            finally
            {
            }

            return l_flag;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Returns false only for Off and ZFold; every other DtFolding value, including Auto, takes
        /// a pattern. Being static, it uses no command state.
        /// </summary>
        protected static bool isValidFoldingPattern(DtFolding i_folding)
        {
            bool l_flag = true;
            try
            {
                switch (i_folding)
                {
                    case DtFolding.Off:
                    case DtFolding.ZFold:
                        {
                            l_flag = false;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            finally
            { }
            return l_flag;
        }
    }
        #endregion
}
