using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダ名が空白文字だけの場合の例外
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtFolderNameIdeographicSpaceException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFolderNameIdeographicSpaceException" /> class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CDtFolderNameIdeographicSpaceException(string message)
            : base(message)
        {
        }
    }
}
