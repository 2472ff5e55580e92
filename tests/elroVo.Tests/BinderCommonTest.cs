/*
 * Checks static rules of the binder common part: whether an attribute is valid for a print mode
 * and style, which targets an attribute belongs to, converting settings to device capabilities,
 * and how a mixed paper size splits. Every call is static and needs no setup.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Rules of the binder common part (058) that print settings rest on.</summary>
    public class BinderCommonTest
    {
        [Fact]
        public void BindingLocationIsInvalidForABookletOnlyInApplicationMode()
        {
            // BindingLocation at Document is Layouted | InvalidBooklet | DependPaperOrient.
            Assert.False(CDtAttributeInformation.IsValidAttribute(DtAttributeTarget.Document, DtPrintMode.ApplicationMode, DtPrintStyle.Booklet, DtAttribute.BindingLocation));
            // Changing only the style to BothSides, or only the mode to DriverMode, makes the
            // attribute valid again. So the booklet restriction applies only where ApplicationMode
            // and Booklet meet.
            Assert.True(CDtAttributeInformation.IsValidAttribute(DtAttributeTarget.Document, DtPrintMode.ApplicationMode, DtPrintStyle.BothSides, DtAttribute.BindingLocation));
            Assert.True(CDtAttributeInformation.IsValidAttribute(DtAttributeTarget.Document, DtPrintMode.DriverMode, DtPrintStyle.Booklet, DtAttribute.BindingLocation));
        }

        [Fact]
        public void AttributeTargetsOfAnAttributeAreCombinedAsFlags()
        {
            // The result is a union of flags, not a single target, so an attribute can belong to
            // several levels at once.
            DtAttributeTarget target = CDtAttributeInformation.GetAttributeTarget(DtAttribute.PaperSize);
            Assert.Equal(DtAttributeTarget.Document | DtAttributeTarget.Chapter, target);
            // Asking for Chapter lists PaperSize because its target flags include Chapter.
            Assert.Contains(DtAttribute.PaperSize, CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Chapter));
        }

        [Fact]
        public void BookletSettingsWithoutAPaperOrientationStillConvertToDeviceCapabilities()
        {
            // Only PrintStyle is given, so any rule that depends on paper orientation finds no
            // orientation in the settings.
            var settings = new Dictionary<DtAttribute, object> { { DtAttribute.PrintStyle, DtPrintStyle.Booklet } };

            IList<CDtDeviceCapabilityData> capabilities = CDtAttributeToDeviceCapabilityConverter.Convert(settings);

            // Convert must return without throwing, and the alternative booklet binding-location
            // capability is left out when no orientation is given.
            Assert.DoesNotContain(capabilities, c => c.DeviceCapabilityIdentifier == DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative);
        }

        [Fact]
        public void MixedPaperSplitsIntoItsSmallAndLargePaper()
        {
            Assert.True(CDtMixedPaperInformation.IsMixedPaper((int)DtPaperSize.MixedPaperA4A3));
            // The small and large parts come back as plain paper-size numbers and are compared as
            // such, not through DtPaperSize.
            Assert.Equal(9, CDtMixedPaperInformation.GetFixedPaperSizeID((int)DtPaperSize.MixedPaperA4A3, DtComponentMixedPaper.SmallPaper));
            Assert.Equal(8, CDtMixedPaperInformation.GetFixedPaperSizeID((int)DtPaperSize.MixedPaperA4A3, DtComponentMixedPaper.LargePaper));
            // A second mixed size is used here to check its binding pattern separately from its
            // split.
            Assert.Equal(DtBindLocationPattern.SameEdge, CDtMixedPaperInformation.GetBindLocationPattern((int)DtPaperSize.MixedPaperLTRLGL));
        }
    }
}
