/*
 * Owns a native handle released through NativeMethods.ReleaseNonNegativeStatus. Zero and minus one
 * are treated as no handle, so neither value reaches that call.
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

public sealed class NonNegativeStatusReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private NonNegativeStatusReleaseHandle() : base(true){}

  public NonNegativeStatusReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  public static NonNegativeStatusReleaseHandle ZeroHandle { get { return new NonNegativeStatusReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    // A status of 0 or 2 returns true. A negative status, such as -5, returns false, which reports
    // a failed release to the runtime.
    return NativeMethods.ReleaseNonNegativeStatus(handle) >= 0;
  }
}
}
