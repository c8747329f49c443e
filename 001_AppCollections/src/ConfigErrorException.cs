using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class ConfigErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 673.
		/// </summary>
		public ConfigErrorException() : base((ResourceStrings.ReadString(673)))
		{
		}
	}
}
