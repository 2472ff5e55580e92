using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtHolePunchNumberRoundCommand

    /// <summary>
    /// A command to round the hole punch number.
    /// </summary>
    internal class CDtHolePunchNumberRoundCommand : CDtRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The attribute id.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.HolePunchNumber;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtHolePunchNumberRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Whether or not the document attribute is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings.</param>
        /// <returns>True if the attribute should be input.</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Starts true so the checks chain. Each later check runs only while every earlier one
            // has passed.
            bool isValid = true;
            try
            {
                // Check valid attribute.
                if (isValid)
                {
                    isValid = this.IsValidAttribute(DtAttributeTarget.Document,
                                                    i_documentPrintSettings);
                }

                // The punch hole should've been specified.
                if (isValid)
                {
                    // A punch count has no meaning without a punch type, so a None punch hides
                    // this attribute.
                    DtHolePunch punchHole = (DtHolePunch)i_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                    if (punchHole == DtHolePunch.Off)
                    {
                        isValid = false;
                    }
                }
                return(isValid);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the document value.
        /// </summary>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Only do in finishing mode.
                if (this.PrintMode == DtPrintMode.ApplicationMode)
                {
                    // Get attribute.
                    int paperSize = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    int PaperOrient = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                    int bindingEdge = (int)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                    int stapleType = (int)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                    int stapleNumber = (int)io_documentPrintSettings.GetValue(DtAttribute.StaplePosition);
                    int holePunch = (int)io_documentPrintSettings.GetValue(DtAttribute.HolePunch);

                    // Stays 0 when no paper size is set (value 0). The stored number is
                    // then cleared instead of keeping a count worked out for earlier paper.
                    uint holePunchNumber = 0;
                    if (paperSize != 0)
                    {
                        // An unset staple count of 0 is passed to the device lookup as the
                        // DtStapleNone value.
                        if (stapleNumber == 0)
                        {
                            stapleNumber = (int)DtStaple.Off;
                        }
                        // The device works out the count from paper, orientation, binding edge,
                        // staple and punch type. Outside finishing mode the stored number is left
                        // untouched.
                        holePunchNumber = this.CurrentDevice.GetHolePunchNumber(paperSize,
                                                                                PaperOrient,
                                                                                bindingEdge,
                                                                                stapleType,
                                                                                stapleNumber,
                                                                                holePunch);
                    }
                    // Set hole punch number.
                    io_documentPrintSettings.SetValue(DtAttribute.HolePunchNumber, holePunchNumber);
                }
                return;
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtHolePunchNumberRoundCommand
}
