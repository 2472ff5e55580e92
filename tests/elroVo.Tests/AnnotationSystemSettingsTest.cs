using System.Collections.Generic;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The annotation editor's system settings (089 CDtSystemSettingsManager over 169's annotation settings): the
    /// author the editor gives new annotations, set from the editor's settings and read again after a reload.
    /// </summary>
    public class AnnotationSystemSettingsTest
    {
        [Fact]
        public void SetSettings_AuthorSetInTheEditor_IsReadBackAfterReload()
        {
            using (var manager = new CDtSystemSettingsManager())
            {
                IDictionary<SettingsKind, object> before = manager.GetAllSettings();
                try
                {
                    manager.SetSettings(new Dictionary<SettingsKind, object>
                    {
                        { SettingsKind.AuthorMode, DtAuthorMode.SettingAuthor },
                        { SettingsKind.AuthorName, "Reviewer" },
                    });
                    manager.ReloadSettings();

                    Assert.Equal(DtAuthorMode.SettingAuthor, manager.GetAuthorMode());
                    Assert.Equal("Reviewer", manager.GetAuthorName());
                    Assert.Equal(before[SettingsKind.ResolutionOfSnippedPageImage], manager.GetResolutionOfSnippedImage());
                }
                finally
                {
                    manager.SetSettings(before);
                }
            }
        }
    }
}
