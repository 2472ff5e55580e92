using System;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Command.Output;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// Command ids the Browser publishes reach a command manager: a manager answers null for an id it does not handle,
    /// and the logic view model (113 CDtLogicViewModel) asks its managers in turn until one answers.
    /// </summary>
    public class BrowserCommandTest
    {
        [Fact]
        public void TheNavigationsAnnotationConvertIsAnsweredByTheOutputManager()
        {
            // 177 CDtNavigationViewModel publishes AnnotationLibExcute for the ribbon's and context menus' convert;
            // 181 answers it as its AnnotationConvert.
            var manager = new CDtOutputCommandManager();
            bool? published = manager.CanExecute(new CDtCommandParameter(DtCommandId.AnnotationLibExcute, DtBrowserType.MainBrowser, false));
            Assert.NotNull(published);
            Assert.Equal(manager.CanExecute(new CDtCommandParameter(DtCommandId.AnnotationConvert, DtBrowserType.MainBrowser, false)), published);
        }

        [Fact]
        public void TheStatusBarsZoomSliderIsAnsweredByThePreviewManagersZoom()
        {
            // 177 CDtStatusBarViewModel publishes SetFileViewThumbnailZoom for the zoom slider and zoom in/out;
            // 149's preview manager (made by 149 CDtCabinetCommandManager) answers it as the preview zoom.
            var manager = (CDtPreviewCommandManager)Activator.CreateInstance(typeof(CDtPreviewCommandManager), true);
            Assert.True(manager.CanExecute(new CDtCommandParameter(DtCommandId.SetFileViewThumbnailZoom, DtBrowserType.MainBrowser, false)));
        }
    }
}
