/*
 * Keeps an in-memory cache of rendered sticky-note images for each page, keyed by page index, and
 * mirrors those images as PNG files in a temporary folder so they can be reloaded at another
 * scale. The caller first calls Initialize to create one empty entry per page, fills pages with
 * UpdatePageData, and then asks which pages still need rendering, re-rendering or reloading at a
 * given scale. GetPageData builds annotation records for one page, swapping in a saved file when
 * the requested scale differs from the cached one. AddPageIndex, RemovePageIndex and MovePageIndex
 * renumber the entries when the document's pages change and return the old-to-new index pairs. All
 * shared state is guarded by one lock, and ToTemporary writes files outside that lock.
 */
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    class CDtStickyNoteImageCache
    {
        private const string CLASS_NAME = "CDtStickyNoteImageCache";

        /// <summary>
        /// One cached annotation image, holding its placement, the scale it was rendered at, and
        /// the names of every PNG already written for it.
        /// </summary>
        private class CDtInnerImageData
        {
            public uint AnnotationID { get; private set; }

            public uint ZOrder { get; private set; }

            public Point Location { get; private set; }

            public Size Size { get; private set; }

            /// <summary>
            /// Scale as a whole percent, so it can be compared exactly and used in file names.
            /// </summary>
            public int CurrentScale { get; private set; }

            public BitmapImage Image { get; private set; }

            /// <summary>
            /// Names of the files saved by ToTemporary, one per scale; getBitmapImage can reload
            /// only the scales listed here.
            /// </summary>
            public List<string> FileNames { get; private set; }

            private CDtInnerImageData()
            {
                this.FileNames = new List<string>();
            }

            public CDtInnerImageData(CDtStickyNoteImageData i_imageData)
                :this()
            {
                 this.AnnotationID = i_imageData.AnnotationID;

                 this.ZOrder = i_imageData.ZIndex;

                 this.Location = i_imageData.AnnotationBounds.Location;

                 this.Size = i_imageData.AnnotationBounds.Size;

                 // Truncates to a percent, so a scale of 1.5 gives 150 and 0.333 gives 33.
                 this.CurrentScale = (int)Math.Floor(i_imageData.Scale * 100);

                 this.Image = i_imageData.Image;
            }

            public void UpdateImage(BitmapImage i_image, int i_scale)
            {
                this.Image = i_image;
                this.CurrentScale = i_scale;
            }
        }

        /// <summary>
        /// Cache entry for one page. PageIndex changes when pages are inserted, removed or moved,
        /// while MoveKey keeps identifying the same entry.
        /// </summary>
        private class CDtInnerPageData
        {
            /// <summary>
            /// Four zero-thickness rectangles along the page edges, built by UpdatePage and used to
            /// find which edges an annotation touches.
            /// </summary>
            private Dictionary<DtStickyNotePointOfContact, Rect> m_pageSide;

            /// <summary>
            /// Starts as None, and UpdatePage sets ExistData or NotExistData. The page-query
            /// methods select pages by this value.
            /// </summary>
            public DtStickyNoteImageCache CacheStatus { get; set; }

            public int PageIndex { get; set; }

            public Size PageSize { get; private set; }

            public IList<CDtInnerImageData> ImageData { get; private set; }

            /// <summary>
            /// A new Guid for each instance, so a page that has been reset through RemovePageData
            /// also gets a new key.
            /// </summary>
            public Guid MoveKey { get; private set; }

            private CDtInnerPageData()
            {
                this.CacheStatus = DtStickyNoteImageCache.None;

                this.ImageData = new List<CDtInnerImageData>();

                this.MoveKey = Guid.NewGuid();
            }

            public CDtInnerPageData(int i_pageIndex)
                :this()
            {
                this.PageIndex = i_pageIndex;
            }

            /// <summary>
            /// Replaces the whole page content. Each image gets a fresh entry whose FileNames list
            /// is empty, so files saved for the earlier entries are no longer listed.
            /// </summary>
            public void UpdatePage(Size i_pageSize, IList<CDtStickyNoteImageData> i_imageDataList)
            {
                this.PageSize = i_pageSize;

                this.m_pageSide = new Dictionary<DtStickyNotePointOfContact, Rect>();
                this.m_pageSide[DtStickyNotePointOfContact.Left] = new Rect(0, 0, 0, this.PageSize.Height);
                this.m_pageSide[DtStickyNotePointOfContact.Top] = new Rect(0, 0, this.PageSize.Width, 0);
                this.m_pageSide[DtStickyNotePointOfContact.Bottom] = new Rect(0, this.PageSize.Height, this.PageSize.Width, 0);
                this.m_pageSide[DtStickyNotePointOfContact.Right] = new Rect(this.PageSize.Width, 0, 0, this.PageSize.Height);

                this.ImageData.Clear();
                // A null or empty list still marks the page as loaded (NotExistData), which keeps
                // it out of GetNoCachePageIndex.
                if ((null != i_imageDataList) && (0 < i_imageDataList.Count))
                {
                    foreach (CDtStickyNoteImageData imageData in i_imageDataList)
                    {
                        CDtInnerImageData image = new CDtInnerImageData(imageData);
                        this.ImageData.Add(image);
                    }

                    this.CacheStatus = DtStickyNoteImageCache.ExistData;
                }
                else
                {
                    this.CacheStatus = DtStickyNoteImageCache.NotExistData;
                }
            }

            /// <summary>
            /// Combines the flags of every edge that the annotation rectangle intersects or
            /// touches. For example, on a 600x800 page, an annotation at (550,10) of size 50x40
            /// reaches x=600 and gives Right, while one at (0,0) gives Left and Top. This is only
            /// reached through GetPageData when the page has images, so UpdatePage has already
            /// built m_pageSide.
            /// </summary>
            public DtStickyNotePointOfContact GetPointOfContact(Point i_location, Size i_size)
            {
                DtStickyNotePointOfContact result = DtStickyNotePointOfContact.None;
                var annotationRect = new Rect(i_location, i_size);
                foreach (DtStickyNotePointOfContact side in this.m_pageSide.Keys)
                {
                    if (this.m_pageSide[side].IntersectsWith(annotationRect))
                    {
                        result |= side;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Page entries in insertion order, not sorted by PageIndex. The renumbering methods sort
        /// by PageIndex before they work.
        /// </summary>
        private List<CDtInnerPageData> m_cacheData;
        /// <summary>
        /// Every method that reads or changes m_cacheData or an entry's FileNames takes this lock.
        /// </summary>
        private object m_dataLockObject;

        private string m_workFolder;
        /// <summary>
        /// Folder returned by CDtTemporaryFolderCreater.Create; it stays null until the first
        /// ToTemporary call and again after CleanUp.
        /// </summary>
        private string m_stickynoteFolder;

        private CDtStickyNoteImageCache()
        {
            this.m_cacheData = new List<CDtInnerPageData>();

            this.m_dataLockObject = new object();
        }

        public CDtStickyNoteImageCache(string i_workFolder)
            : this()
        {
            this.m_workFolder = i_workFolder;
        }

        /// <summary>
        /// Discards all cached pages and creates entries 0 to i_pageCount-1 with status None. A
        /// count of zero leaves the cache empty, and a negative count makes Enumerable.Range throw.
        /// </summary>
        public void Initialize(int i_pageCount)
        {
            lock (this.m_dataLockObject)
            {
                this.m_cacheData.Clear();
                foreach (int pageIndex in Enumerable.Range(0, i_pageCount))
                {
                    this.m_cacheData.Add(new CDtInnerPageData(pageIndex));
                }
            }
        }

        /// <summary>
        /// Resets each listed page to an empty entry with status None and a new MoveKey. The entry
        /// is added even when the index was not cached before.
        /// </summary>
        public void RemovePageData(IEnumerable<int> i_removePageIndexes)
        {
            lock (this.m_dataLockObject)
            {
                foreach (int pageIndex in i_removePageIndexes)
                {
                    var cache = this.m_cacheData.Where(item => item.PageIndex == pageIndex);
                    if (cache.Any())
                    {
                        this.m_cacheData.Remove(cache.First());
                    }
                    this.m_cacheData.Add(new CDtInnerPageData(pageIndex));
                }
            }
        }

        public IEnumerable<int> GetNoCachePageIndex()
        {
            lock (this.m_dataLockObject)
            {
                // ToList runs inside the lock, so the caller gets a snapshot instead of a deferred
                // query that would run unlocked.
                return this.m_cacheData.Where(page => page.CacheStatus == DtStickyNoteImageCache.None).Select(page => page.PageIndex).ToList();
            }
        }

        /// <summary>
        /// Pages that have at least one image at a different scale with no saved file for
        /// i_imageScale, so those images must be rendered again.
        /// </summary>
        public IEnumerable<int> GetNoScaleImagePageIndex(int i_imageScale)
        {
            lock (this.m_dataLockObject)
            {
                var pageIndexes = this.m_cacheData.SelectMany(page => page.ImageData, (page, image) => new { page, image }).Where(c => ((c.page.CacheStatus == DtStickyNoteImageCache.ExistData) && (c.image.CurrentScale != i_imageScale) && (!c.image.FileNames.Contains(getImageFileName(c.image, i_imageScale))))).Select(c => c.page.PageIndex);
                return pageIndexes.Distinct().ToList();
            }
        }

        /// <summary>
        /// Pages that have at least one image at a different scale with a saved file for
        /// i_imageScale, so getBitmapImage can reload it from disk. A single page can appear both
        /// here and in GetNoScaleImagePageIndex.
        /// </summary>
        public IEnumerable<int> GetDifferentScalePageIndex(int i_imageScale)
        {
            lock (this.m_dataLockObject)
            {
                var pageIndexes = this.m_cacheData.SelectMany(page => page.ImageData, (page, image) => new { page, image }).Where(c => ((c.page.CacheStatus == DtStickyNoteImageCache.ExistData) && (c.image.CurrentScale != i_imageScale) && (c.image.FileNames.Contains(getImageFileName(c.image, i_imageScale))))).Select(c => c.page.PageIndex);

                return pageIndexes.Distinct().ToList();
            }
        }

        /// <summary>
        /// Pages that have at least one image already at i_imageScale.
        /// </summary>
        public IEnumerable<int> GetCachedPageIndex(int i_imageScale)
        {
            lock (this.m_dataLockObject)
            {
                var pageIndexes = this.m_cacheData.SelectMany(page => page.ImageData, (page, image) => new { page, image }).Where(c => ((c.page.CacheStatus == DtStickyNoteImageCache.ExistData) && (c.image.CurrentScale == i_imageScale))).Select(c => c.page.PageIndex);
                return pageIndexes.Distinct().ToList();
            }
        }

        /// <summary>
        /// Loads a page's full content. If the page index is not cached, the call does nothing.
        /// </summary>
        public void UpdatePageData(int i_pageIndex, Size i_pageSize, IList<CDtStickyNoteImageData> i_imageList)
        {
            lock (this.m_dataLockObject)
            {
                var page = this.m_cacheData.Where(item => item.PageIndex == i_pageIndex);
                if (page.Any())
                {
                    var pageData = page.First();
                    pageData.UpdatePage(i_pageSize, i_imageList);
                }
            }
        }

        /// <summary>
        /// Swaps only the bitmap and scale of annotations already cached on the page, matched by
        /// AnnotationID. Unknown IDs are ignored, and FileNames is kept.
        /// </summary>
        public void UpdatePageData(int i_pageIndex, IList<CDtStickyNoteImageData> i_imageList)
        {
            lock (this.m_dataLockObject)
            {
                var page = this.m_cacheData.Where(item => item.PageIndex == i_pageIndex);
                if (page.Any())
                {
                    var pageData = page.First();
                    foreach (CDtStickyNoteImageData imageData in i_imageList)
                    {
                        var image = pageData.ImageData.Where(item => item.AnnotationID == imageData.AnnotationID);
                        if (image.Any())
                        {
                            int imageScale = (int)Math.Floor(imageData.Scale * 100);
                            image.First().UpdateImage(imageData.Image, imageScale);
                        }
                    }
                }
            }
        }

        public int GetCacheCount()
        {
            lock (this.m_dataLockObject)
            {
                return this.m_cacheData.Count();
            }
        }

        /// <summary>
        /// Returns null when the page is not cached or has no images. Otherwise it can also change
        /// the cached images to i_imageScale as a side effect (see getStickyNoteAnnotationList).
        /// </summary>
        public CDtStickyNotePageData GetPageData(int i_pageIndex, int i_imageScale)
        {
            CDtStickyNotePageData result = null;

            lock (this.m_dataLockObject)
            {
                var page = this.m_cacheData.Where(item => item.PageIndex == i_pageIndex);
                if (page.Any())
                {
                    var pageData = page.First();
                    if (0 < pageData.ImageData.Count)
                    {
                        result = new CDtStickyNotePageData();
                        result.PageIndex = i_pageIndex;
                        result.PageSize = pageData.PageSize;
                        result.StickyNoteList = this.getStickyNoteAnnotationList(pageData, i_imageScale);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts empty pages at the given indexes and shifts the later pages up. It returns (old,
        /// new) pairs only for existing pages whose index changed, not for the added pages.
        /// </summary>
        public IList<CDtStickyNoteUpdatePageIndex> AddPageIndex(IList<int> i_addPageIndexes)
        {
            var updatePageIndex = new List<CDtStickyNoteUpdatePageIndex>();

            lock (this.m_dataLockObject)
            {
                // When every added index lies past the last cached page, nothing has to shift, so
                // the entries are just appended and an empty list is returned.
                int maxIndex = (0 < this.m_cacheData.Count) ? this.m_cacheData.Max(x => x.PageIndex) : -1;
                int minAddIndex = i_addPageIndexes.Min();
                if (maxIndex < minAddIndex)
                {
                    foreach (int addPageIndex in i_addPageIndexes)
                    {
                        this.m_cacheData.Add(new CDtInnerPageData(addPageIndex));
                    }

                    return updatePageIndex;
                }

                // Page identities in current index order; placeholders are then inserted at the
                // requested positions.
                var moveKeys = this.m_cacheData.OrderBy(x => x.PageIndex).Select(x => x.MoveKey).ToList();
                foreach (int addPageIndex in i_addPageIndexes)
                {
                    // Each insert uses the list as already grown, so ascending indexes are final
                    // positions. For example, keys A,B,C with [1,3] become A,_,B,_,C.
                    moveKeys.Insert(addPageIndex, Guid.Empty);
                }

                // The position in the rebuilt order becomes the new index. Continuing the example,
                // a new page is created at 1, B moves from 1 to 2 and C from 2 to 4.
                int loopIndex = 0;
                foreach (Guid key in moveKeys)
                {
                    if (key.Equals(Guid.Empty))
                    {
                        this.m_cacheData.Add(new CDtInnerPageData(loopIndex));
                    }
                    else
                    {
                        var page = this.m_cacheData.Where(item => item.MoveKey == key).First();
                        if (page.PageIndex != loopIndex)
                        {
                            updatePageIndex.Add(new CDtStickyNoteUpdatePageIndex(page.PageIndex, loopIndex));
                            page.PageIndex = loopIndex;
                        }
                    }

                    loopIndex++;
                }
            }

            return updatePageIndex;
        }

        /// <summary>
        /// Drops the listed pages, reporting each as (index, -1), then closes the gaps. For
        /// example, pages 0 to 3 with [1] removed report (1,-1), (2,1) and (3,2).
        /// </summary>
        public IList<CDtStickyNoteUpdatePageIndex> RemovePageIndex(IList<int> i_removePageIndexes)
        {
            var updatePage = new List<CDtStickyNoteUpdatePageIndex>();

            lock (this.m_dataLockObject)
            {
                foreach (int removeIndex in i_removePageIndexes)
                {
                    var cache = this.m_cacheData.Where(item => item.PageIndex == removeIndex);
                    if (cache.Any())
                    {
                        this.m_cacheData.Remove(cache.First());
                        // -1 marks a removed page. Indexes that are not cached are skipped without
                        // a report.
                        updatePage.Add(new CDtStickyNoteUpdatePageIndex(removeIndex, -1));
                    }
                }

                int loopIndex = 0;
                List<Guid> moveKeys = this.m_cacheData.OrderBy(x => x.PageIndex).Select(x => x.MoveKey).ToList();
                foreach (Guid key in moveKeys)
                {
                    var page = this.m_cacheData.Where(item => item.MoveKey == key).First();
                    if (page.PageIndex != loopIndex)
                    {
                        updatePage.Add(new CDtStickyNoteUpdatePageIndex(page.PageIndex, loopIndex));
                        page.PageIndex = loopIndex;
                    }

                    loopIndex++;
                }
            }

            return updatePage;
        }

        /// <summary>
        /// i_oldPageIndexes and i_newPageIndexes are parallel lists: the page at each old index
        /// goes to the matching new index.
        /// </summary>
        public IList<CDtStickyNoteUpdatePageIndex> MovePageIndex(IList<int> i_oldPageIndexes, IList<int> i_newPageIndexes)
        {
            var updatePage = new List<CDtStickyNoteUpdatePageIndex>();

            lock (this.m_dataLockObject)
            {
                List<Guid> moveKeys = this.m_cacheData.OrderBy(x => x.PageIndex).Select(x => x.MoveKey).ToList();
                var movePageKeys = new List<Guid>();
                int length = moveKeys.Count();
                // Scans from the highest index down, so RemoveAt does not shift the lower
                // positions still to be checked.
                for (int old = length - 1; 0 <= old; old--)
                {
                    if (i_oldPageIndexes.Contains(old))
                    {
                        movePageKeys.Add(moveKeys[old]);
                        moveKeys.RemoveAt(old);
                    }
                }

                // Restores ascending old-index order, so the insertions happen in that order.
                movePageKeys.Reverse();

                foreach (Guid moveKey in movePageKeys)
                {
                    var oldKey = this.m_cacheData.Where(item => item.MoveKey == moveKey);
                    // PageIndex still holds the old value here because renumbering comes later,
                    // which lets the old index find the matching new index.
                    var oldIndex = i_oldPageIndexes.IndexOf(oldKey.First().PageIndex);
                    // Example: keys A,B,C,D with old [0] and new [2] become B,C,A,D, and the later
                    // loop reports (1,0), (2,1) and (0,2).
                    moveKeys.Insert(i_newPageIndexes[oldIndex], moveKey);
                }

                int loopIndex = 0;
                foreach (Guid key in moveKeys)
                {
                    var page = this.m_cacheData.Where(item => item.MoveKey == key).First();
                    if (page.PageIndex != loopIndex)
                    {
                        updatePage.Add(new CDtStickyNoteUpdatePageIndex(page.PageIndex, loopIndex));
                        page.PageIndex = loopIndex;
                    }

                    loopIndex++;
                }
            }

            return updatePage;
        }

        /// <summary>
        /// Writes a PNG for every cached image that has no file at its current scale. It does
        /// nothing when no work folder was given.
        /// </summary>
        public void ToTemporary(CancellationToken i_token)
        {
            if (!string.IsNullOrEmpty(this.m_workFolder))
            {
                // Directory.Exists returns false for a null path, so the first call, or a call
                // after CleanUp, creates a new folder.
                if (!Directory.Exists(this.m_stickynoteFolder))
                {
                    this.m_stickynoteFolder = CDtTemporaryFolderCreater.Create(this.m_workFolder, "stickynote_");
                }

                List<CDtInnerImageData> detaList = null;

                // Only the list of images to save is taken under the lock. Encoding and disk
                // writes happen outside it so other callers are not blocked.
                lock (this.m_dataLockObject)
                {
                    var newList = this.m_cacheData.SelectMany(page => page.ImageData, (page, image) => new { page, image }).Where(c => (!c.image.FileNames.Contains(getImageFileName(c.image, c.image.CurrentScale)))).Select(c => c.image);
                    if(newList.Any())
                    {
                        detaList = newList.ToList();
                    }
                }

                if (detaList != null)
                {
                    foreach (CDtInnerImageData imageData in detaList)
                    {
                        // Cancellation is checked before each file. Files that are already written
                        // stay recorded in FileNames.
                        i_token.ThrowIfCancellationRequested();

                        // ファイルとして保存
                        string imageName = getImageFileName(imageData, imageData.CurrentScale);
                        // The file name encodes the annotation ID and scale, so an existing file
                        // of the same name is overwritten.
                        string imagePath = Path.Combine(this.m_stickynoteFolder, imageName);
                        using (Stream stream = new FileStream(imagePath, FileMode.Create))
                        {
                            BitmapEncoder encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(imageData.Image));
                            encoder.Save(stream);
                        }

                        // キャッシュ情報を更新
                        lock (this.m_dataLockObject)
                        {
                            // Looks the image up again by AnnotationID because UpdatePageData may
                            // have replaced the entries while the lock was released. If the image
                            // is gone, nothing is recorded.
                            var savedImage = this.m_cacheData.SelectMany(page => page.ImageData, (page, image) => new { page, image }).Where(c => (c.image.AnnotationID == imageData.AnnotationID)).Select(c => c.image);
                            var target = savedImage.FirstOrDefault();
                            if (null != target)
                            {
                                target.FileNames.Add(imageName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the temporary folder and clears its path, so the next ToTemporary creates a new
        /// one.
        /// </summary>
        public void CleanUp()
        {
            if (Directory.Exists(this.m_stickynoteFolder))
            {
                CDtTemporaryFolderCreater.DeleteFolder(this.m_stickynoteFolder);
                this.m_stickynoteFolder = null;
            }
        }

        /// <summary>
        /// Builds one annotation record per cached image, computing its edge contact from the page
        /// rectangles.
        /// </summary>
        private IList<CDtStickyNoteAnnotationData> getStickyNoteAnnotationList(CDtInnerPageData i_pageData, int i_imageScale)
        {
            var result = new List<CDtStickyNoteAnnotationData>();
            foreach (CDtInnerImageData imageData in i_pageData.ImageData)
            {
                var annotation = new CDtStickyNoteAnnotationData(imageData.AnnotationID);
                annotation.ZOrder = imageData.ZOrder;
                annotation.PageIndex = i_pageData.PageIndex;
                annotation.Location = imageData.Location;
                annotation.Size = imageData.Size;
                annotation.PointOfContact = i_pageData.GetPointOfContact(imageData.Location, imageData.Size);

                // A different scale is served from a saved file when one exists. The reloaded
                // bitmap also replaces the cached one, so the next request at this scale needs no
                // disk read.
                if (i_imageScale != imageData.CurrentScale)
                {
                    var newImage = this.getBitmapImage(imageData, i_imageScale);
                    if (null != newImage)
                    {
                        imageData.UpdateImage(newImage, i_imageScale);
                    }
                }
                // If no file could be loaded, the record keeps the old bitmap, and ImageScale
                // reports the scale it actually has.
                annotation.Image = imageData.Image;
                annotation.ImageScale = imageData.CurrentScale;

                result.Add(annotation);
            }

            return result;
        }

        /// <summary>
        /// Returns null when no file is recorded for that scale or reading it fails with an
        /// IOException, which is logged.
        /// </summary>
        private BitmapImage getBitmapImage(CDtInnerImageData i_imageData, int i_imageScale)
        {
            BitmapImage image = null;
            string fileName = getImageFileName(i_imageData, i_imageScale);
            if (i_imageData.FileNames.Contains(fileName))
            {
                string path = Path.Combine(this.m_stickynoteFolder, fileName);

                try
                {
                    using (var stream = File.OpenRead(path))
                    {
                        image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad reads the whole stream during EndInit, so the image stays usable
                        // after the using block closes the file.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = stream;
                        image.EndInit();
                        // Freezing makes the bitmap read-only, so threads other than the one that
                        // loaded it can use it.
                        image.Freeze();
                    }
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return image;
        }

        /// <summary>
        /// Builds the name as "{AnnotationID}_{scale}.png", for example 12 at 150 gives
        /// "12_150.png". The invariant culture keeps the number format the same on every locale.
        /// </summary>
        private static string getImageFileName(CDtInnerImageData i_imageData, int i_imageScale)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}.png", i_imageData.AnnotationID, i_imageScale);
        }
    }
}
