/*
 * Owns a native handle released through NativeMethods.ReleaseZeroResult, where only a zero result
 * means success.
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

public sealed class ZeroResultReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private ZeroResultReleaseHandle() : base(true){}

  public ZeroResultReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  public static ZeroResultReleaseHandle ZeroHandle { get { return new ZeroResultReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    // A result of 0 returns true. Results of 1 or -1 both return false, and the runtime treats
    // that as a failed release.
    return NativeMethods.ReleaseZeroResult(handle) == 0;
  }
}
}
