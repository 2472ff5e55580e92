/*
 * Internal native-layout records for image insertion, launch, monolithic image, named, PostScript,
 * print area, printing, text and URI state. Each uses sequential layout with an explicit Size that
 * reserves the whole native block while naming only one field. Each size equals that of its public
 * IW_ counterpart, such as 160 bytes for both PrintingInfo and IW_PRINTING_INFO.
 */
using DALVINIA;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DALVINIA
{
	/// <summary>
	/// Of the 40 bytes, opacity names the first 8; the other 32 have no managed name.
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct InsertImageOption
	{
		private long opacity;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct LaunchState
	{
		private long filePath;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 20)]
	internal struct MonolithicImageOption
	{
		private int colorMode;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct NamedState
	{
		private int name;
	}

	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[NativeCppClass]
	internal struct PostScriptOption
	{
		private long description;
	}

	[StructLayout(LayoutKind.Sequential, Size = 52)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct PrintAreaInfo
	{
		private int pageRange;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 160)]
	internal struct PrintingInfo
	{
		private long filepath;
	}

	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	internal struct TextState
	{
		private long text;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct URIState
	{
		private long uri;
	}
}
