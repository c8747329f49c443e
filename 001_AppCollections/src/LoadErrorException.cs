using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class LoadErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 966.
		/// </summary>
		public LoadErrorException() : base((ResourceStrings.ReadString(966)))
		{
		}
	}
}
