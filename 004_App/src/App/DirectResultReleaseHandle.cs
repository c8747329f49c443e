/*
 * Owns a native handle and closes it through NativeMethods.CloseHandle on disposal or
 * finalization, unless the value is zero or minus one.
 */
namespace App {
#region using_directives
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography;

#endregion using_directives

public sealed class DirectResultReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  /// <summary>
  /// This parameterless constructor lets interop marshaling build the wrapper for a handle that
  /// native code returns.
  /// </summary>
  private DirectResultReleaseHandle() : base(true){}

  public DirectResultReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  public static DirectResultReleaseHandle ZeroHandle { get { return new DirectResultReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    return NativeMethods.CloseHandle(handle);
  }
}
}
