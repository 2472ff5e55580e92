/*
 * Tests the date-pattern history through its real file. Patterns are added through one
 * CDtHistorySettingData, and each check reads them back through a new instance, so it sees only
 * what reached the file. The file is deleted before and after the test. The order of the five adds
 * is what produces both expected lists.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.iW.Common.Library.Data;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The annotation editor's user files (093): the date stamp's pattern history, DatePatternHistory.xml in the user's
    /// neutral Annotation folder, which the editor adds each used date pattern to (089 CDtAnnotationStatusHelper) and
    /// reads back for the date stamp's pattern list.
    /// </summary>
    public class AnnotationFileControlTest
    {
        private const string HISTORY_FILE_NAME = "DatePatternHistory.xml";

        [Fact]
        public void DatePatternHistory_AddedAndReadAgain_NewestFirstWithoutDuplicatesUpToTheMaximum()
        {
            // The file is removed before the test so that a file left by an earlier run cannot add
            // entries or change the order the asserts expect.
            string path = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Annotation", LocaleType.Neutral), HISTORY_FILE_NAME);
            File.Delete(path);
            try
            {
                // Every instance in this test is created with 3. The last assertion shows that
                // four distinct patterns leave three entries, so this argument caps the stored
                // list.
                IDtHistorySettingData history = new CDtHistorySettingData(HISTORY_FILE_NAME, 3);
                history.AddHistory(datePattern("yyyy/MM/dd"));
                history.AddHistory(datePattern("MM/dd"));
                history.AddHistory(datePattern("yyyy/MM/dd"));

                // Adding "yyyy/MM/dd" a second time moves it to the front instead of storing it
                // twice, so three adds leave two entries, newest first.
                Assert.Equal(new[] { "yyyy/MM/dd", "MM/dd" }, formats(new CDtHistorySettingData(HISTORY_FILE_NAME, 3).ReadHistoryList()));

                history.AddHistory(datePattern("dd.MM.yyyy"));
                history.AddHistory(datePattern("yyyy-MM-dd HH:mm"));

                // Adding two more patterns gives yyyy-MM-dd HH:mm, dd.MM.yyyy, yyyy/MM/dd, MM/dd,
                // newest first. The cap of 3 drops MM/dd, the oldest, which is what the next
                // assertion expects.
                IList<CDtDateSettingsData> read = new CDtHistorySettingData(HISTORY_FILE_NAME, 3).ReadHistoryList();

                Assert.Equal(new[] { "yyyy-MM-dd HH:mm", "dd.MM.yyyy", "yyyy/MM/dd" }, formats(read));
                // Every stored field is checked along with the format, because datePattern sets
                // the same culture and designators on each entry and they must survive the file
                // round trip.
                Assert.All(read, data =>
                {
                    Assert.Equal("en-US", data.Culture);
                    Assert.Equal("AM", data.AMDesignator);
                    Assert.Equal("PM", data.PMDesignator);
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Builds a complete entry. Only the format differs between calls, so each test case
        /// changes just that one value.
        /// </summary>
        private static CDtDateSettingsData datePattern(string i_format)
        {
            var data = new CDtDateSettingsData();
            data.DateFormat = i_format;
            data.Culture = "en-US";
            data.SetCalender(typeof(GregorianCalendar).FullName, GregorianCalendarTypes.Localized.ToString(), "en-US");
            data.AMDesignator = "AM";
            data.PMDesignator = "PM";
            return data;
        }

        /// <summary>
        /// Reduces entries to their format strings so the order can be compared with a plain string
        /// array.
        /// </summary>
        private static IList<string> formats(IList<CDtDateSettingsData> i_list)
        {
            var result = new List<string>();
            foreach (var data in i_list)
            {
                result.Add(data.DateFormat);
            }
            return result;
        }
    }
}
