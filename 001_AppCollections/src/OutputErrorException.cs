using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class OutputErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 506.
		/// </summary>
		public OutputErrorException() : base((ResourceStrings.ReadString(506)))
		{
		}
	}
}
