using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class LookupErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 590.
		/// </summary>
		public LookupErrorException() : base((ResourceStrings.ReadString(590)))
		{
		}
	}
}
