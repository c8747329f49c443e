using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
using System.Drawing.Imaging;
using System.Reflection.Emit;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class HandleErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 766.
		/// </summary>
		public HandleErrorException() : base((ResourceStrings.ReadString(766)))
		{
		}
	}
}
