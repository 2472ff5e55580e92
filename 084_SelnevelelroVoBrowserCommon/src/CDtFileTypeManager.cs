namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    using Selnevel.elroVo.Common.Utility;

    /// <summary>
    /// 파일 종류 이름 획득과 캐싱을 담당하는 클래스입니다.
    /// </summary>
    public class CDtFileTypeManager
    {
        /// <summary>
        /// 싱글톤 객체를 보관할 정적 필드
        /// </summary>
        private static CDtFileTypeManager s_instance = null;

        /// <summary>
        /// 캐시 딕셔너리 접근을 스레드 안전하게 제한할 락 객체
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// 이미 조회했던 파일 종류 문자열을 담아둘 딕셔너리
        /// </summary>
        private Dictionary<string, string> m_fileTypeNameCacheDictionary;

        /// <summary>
        /// Prevents a default instance of the CDtFileTypeManager class from being created.
        /// </summary>
        private CDtFileTypeManager()
        {
            this.m_fileTypeNameCacheDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// 파일 종류 매니저를 싱글톤 객체 속성입니다.
        /// </summary>
        public static CDtFileTypeManager Instance
        {
            get
            {
                // Created on first access and reused afterwards, so this one instance holds the
                // cache for all callers.
                if (s_instance == null)
                {
                    s_instance = new CDtFileTypeManager();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// 파일 종류 이름을 확장자 또는 전체 경로로 가져오는 메서드입니다.
        /// </summary>
        /// <param name="i_extension">
        /// 확장자 또는 전체 경로(정확한 Api를 호출하기 때문에 디스크에 실제 파일이 존재하지 않아도 됩니다.)
        /// </param>
        /// <returns>
        /// 파일 종류 이름
        /// </returns>
        public string GetFileTypeName(string i_extension)
        {
            // Null, empty or whitespace input gets the localized fallback text without calling the
            // shell.
            if (string.IsNullOrWhiteSpace(i_extension))
            {
                return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
            }

            return this.getFileType(i_extension, true);
        }

        /// <summary>
        /// 실제 확장자 또는 경로를 전달하면 Api를 통해 파일 종류 이름을 가져옵니다.
        /// </summary>
        /// <param name="i_target">
        /// 확장자 또는 전체 경로
        /// </param>
        /// <param name="i_useExtension">
        /// 전달된 문자열이 확장자인지 여부
        /// </param>
        /// <returns>
        /// 파일 종류 문자열
        /// </returns>
        private string getFileType(string i_target, bool i_useExtension)
        {
            var fileAttribute = DtFileAttributes.None;
            string resultTypeName = null;

            var dic = this.m_fileTypeNameCacheDictionary;
            var shellFileInfoFlags = CDtShellApiConstants.ShellFileInfoFlags.SHGF_TYPENAME |
                CDtShellApiConstants.ShellFileInfoFlags.SHGF_USEFILEATTRIBUTES;

            // The cache key is the string exactly as given, so "txt", ".txt" and ".TXT" are
            // separate entries that each call the shell once.
            var ext = i_useExtension ? i_target : Path.GetExtension(i_target);

            // One static lock covers both the lookup and the insert, because Dictionary is not
            // safe for concurrent use.
            lock (s_lockObject)
            {
                // 이전에 이미 값을 조회해서 사전에 추가해둔 내용이 있는지 확인하고 있는 경우 결과를 반환합니다.
                if (dic.ContainsKey(ext))
                {
                    // A blank cached name is answered with the fallback text.
                    if (string.IsNullOrWhiteSpace(dic[ext]))
                    {
                        resultTypeName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                    }
                    else
                    {
                        resultTypeName = dic[ext];
                    }

                    return resultTypeName;
                }

                // 실제 API 호출시 확장자는 점을 포함하는 경우로 넘겨야 하므로 검사 및 대응합니다.
                var tmpExt = ext;
                // The shell call needs the leading dot, while the cache key keeps the caller's
                // form.
                if (!ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    tmpExt = "." + ext;
                }

                // SHGF_USEFILEATTRIBUTES lets the shell answer from the extension alone, so the
                // file need not exist. A zero return from the call below means failure.
                CDtShellApiConstants.SHFILEINFO shellFileInfo = new CDtShellApiConstants.SHFILEINFO();

                // 실제 Api를 호출해서 파일 종류 문자열을 획득합니다.
                if (NativeMethods.SHGetFileInfo(
                        tmpExt,
                        (uint)fileAttribute,
                        out shellFileInfo,
                        (uint)Marshal.SizeOf(shellFileInfo.GetType()),
                        shellFileInfoFlags) != IntPtr.Zero)
                {
                    if (!string.IsNullOrWhiteSpace(shellFileInfo.szTypeName))
                    {
                        // 이번에 확인한 내용을 캐시 자료구조에 기록한 후 결과를 반환합니다.
                        if (!dic.ContainsKey(ext))
                        {
                            dic.Add(ext, shellFileInfo.szTypeName);
                        }

                        resultTypeName = shellFileInfo.szTypeName;

                        return resultTypeName;
                    }
                }

                // Failed or blank lookups are not cached, so the shell is asked again on the next
                // call for that key.
                resultTypeName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
            }

            return resultTypeName;
        }
    }
}
