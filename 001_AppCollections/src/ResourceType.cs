/*
 * Numeric flag values passed as the flags argument of NativeMethods.LoadLibraryEx.
 */
using System;

namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public enum ResourceType
	{
		Cursor = 1,
		Bitmap = 2,
		Font = 8,
		Version = 0x10
	}
}
