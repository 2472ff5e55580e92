using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Threading;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// Creation settings of bates number.
    /// </summary>
#pragma warning disable CS3003
    public class CDtBatesNumberCreationSettings
#pragma warning restore CS3003
    {
        /// <summary>
        /// Gets the target file list.
        /// </summary>
        /// <value>The target file list</value>
        public IList<CDtBatesNumberTargetFile> TargetFileList
        {
            // The list is created in the constructor and is never null. Its private setter means
            // callers add to it but cannot replace it.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the file export settings.
        /// </summary>
        /// <value>The file export settings</value>
        public CDtBatesNumberFileExportSettings FileExportSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the header footer settings.
        /// </summary>
        /// <value>The header footer settings</value>
        public CDtBatesNumberHeaderFooterSettings HeaderFooterSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the annotaion author name.
        /// </summary>
        /// <value>The annotaion author name</value>
        public string AnnotaionAuthorName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the size when reducing large paper size.
        /// </summary>
        /// <value>The size when reducing large paper size.</value>
        public Size ReduceLargePaperSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the timeout event handler.
        /// </summary>
        /// <value>The timeout event handler</value>
        public EventHandler<CDtTimeoutEventArgs> TimeoutEventHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cancel token.
        /// </summary>
        /// <value>The cancel token</value>
        public CancellationToken CancelToken
        {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBatesNumberCreationSettings"/> class.
        /// </summary>
        public CDtBatesNumberCreationSettings()
        {
            // FileExportSettings and HeaderFooterSettings start null and stay null until a caller
            // assigns them.
            TargetFileList = new List<CDtBatesNumberTargetFile>();
            FileExportSettings = null;
            HeaderFooterSettings = null;
            AnnotaionAuthorName = string.Empty;
            // Size.Empty is width 0 and height 0.
            ReduceLargePaperSize = Size.Empty;
            TimeoutEventHandler = null;
            // CancellationToken.None can never be cancelled. A job built with these defaults runs
            // until it finishes unless a caller supplies a real token.
            CancelToken = System.Threading.CancellationToken.None;
        }

        /// <summary>
        /// Adds the target file.
        /// </summary>
        /// <param name="i_targetFile">The target file.</param>
        public void AddTargetFile(CDtBatesNumberTargetFile i_targetFile)
        {
            // Files are appended in call order without checks, so null entries and duplicates are
            // kept.
            TargetFileList.Add(i_targetFile);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // The list is formatted through its own ToString, which for List gives the type name
            // rather than the target files.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", TargetFileList: {0}", this.TargetFileList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FileExportSettings: {0}", this.FileExportSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", HeaderFooterSettings: {0}", this.HeaderFooterSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AnnotaionAuthorName: {0}", this.AnnotaionAuthorName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ReduceLargePaperSize: {0}", this.ReduceLargePaperSize);
            // A null handler appears as empty text. An assigned handler shows only its delegate
            // type name.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", TimeoutEventHandler: {0}", this.TimeoutEventHandler);
            // The token is a struct, so this shows its type name, not whether cancellation was
            // requested.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CancelToken: {0}", this.CancelToken);
            return sb.ToString();
        }
    }
}
