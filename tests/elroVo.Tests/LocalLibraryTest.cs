using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The local library connector (016): the rules its attribute and text searches check a search condition with;
    /// its registration (003): a library already set up below the folder being registered.
    /// </summary>
    public class LocalLibraryTest
    {
        private static CDtItemProperty property(string i_item, Type i_format, object i_value)
        {
            return new CDtItemProperty { Item = i_item, Format = i_format, Value = i_value };
        }

        private static CDtSearchCondition nameOrTitleAndText()
        {
            CDtSearchCondition condition = new CDtSearchCondition();
            condition.Begin()
                .Add(property("Selnevel.elroVo.Name", typeof(string), "report"), DtSearchOperator.Contains).Or
                .Add(property("Selnevel.elroVo.Title", typeof(string), "report"), DtSearchOperator.Contains).End.And
                .Add(property("Selnevel.elroVo.Text1", typeof(string), "draft"), DtSearchOperator.Equals);
            return condition;
        }

        [Fact]
        public void AttributeSearchInAFolderTakesOneOperatorUnlessMixingIsAllowed()
        {
            CDtFolderItem folder = new CDtFolderItem("file://C:/library/reports");

            Assert.Throws<CDtArgumentException>(() =>
                CDtDMSCommonMethod.ValidateSearchApiArguments(nameOrTitleAndText(), folder, 100, false, false));
            CDtDMSCommonMethod.ValidateSearchApiArguments(nameOrTitleAndText(), folder, 100, false, true);

            // A search runs below a folder only, and never for a negative count.
            Assert.Throws<CDtArgumentException>(() =>
                CDtDMSCommonMethod.ValidateSearchApiArguments(nameOrTitleAndText(), new CDtFileItem("file://C:/library/a.txt"), 100, false, true));
            Assert.Throws<CDtArgumentException>(() =>
                CDtDMSCommonMethod.ValidateSearchApiArguments(nameOrTitleAndText(), folder, -1, false, true));
        }

        [Fact]
        public void TextSearchAndAttributeSearchKeepToTheirOwnConditions()
        {
            CDtSearchCondition text = new CDtSearchCondition();
            text.Add(property("Selnevel.elroVo.FileInLineText", typeof(string), "invoice"), DtSearchOperator.Contains);

            CDtDMSCommonMethod.ValidateSearchApiArguments(text, null, 10, true, false);
            Assert.Throws<CDtArgumentException>(() => CDtDMSCommonMethod.ValidateSearchApiArguments(text, null, 10, false, false));
            Assert.Throws<CDtArgumentException>(() => CDtDMSCommonMethod.ValidateSearchApiArguments(nameOrTitleAndText(), null, 10, true, true));
        }

        [Fact]
        public void ALibraryInASubfolderIsReportedAsLyingInsideTheOneBeingRegistered()
        {
            string root = Path.Combine(Path.GetTempPath(), "s1test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "dt.iwu"), "");
            try
            {
                MethodInfo check = typeof(CDtDMSCommonMethod).Assembly.GetType("Selnevel.elroVo.DMS.Local.AccessInfoUtility")
                    .GetMethod("ExistsLibrarySettingsInChildren", BindingFlags.NonPublic | BindingFlags.Static);

                TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => check.Invoke(null, new object[] { root, false }));
                Assert.Equal(DtIncludingPosition.Outside, Assert.IsType<CDtLibraryIncludingException>(e.InnerException).RegisteringLibraryPosition);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
