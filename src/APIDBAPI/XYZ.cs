/*
 * A 24-byte sequential value type whose pointer-based Copy forwards both pointers to Module1.fvl.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace APIDBAPI
{
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct XYZ
	{
		[SpecialName]
		public static unsafe void Copy(XYZ* target, XYZ* source)
		{
			Module1.fvl(target, source);
		}

		/// <summary>
		/// Occupies 8 of the 24 bytes reserved by Size.
		/// </summary>
		private double x;
	}
}
