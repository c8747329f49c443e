using System.Runtime.CompilerServices;
using System.Resources;
using Microsoft.Win32;
using System;
namespace App.Collections
{
	[Metadata("Doe, Jane")]
	public sealed class StateErrorException : Exception
	{
		/// <summary>
		/// Message text comes from the localized resource entry 555.
		/// </summary>
		public StateErrorException() : base((ResourceStrings.ReadString(555)))
		{
		}
	}
}
