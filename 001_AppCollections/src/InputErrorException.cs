using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class InputErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 439.
		/// </summary>
		public InputErrorException() : base((ResourceStrings.ReadString(439)))
		{
		}
	}
}
