/*
 * Owns a native handle released through NativeMethods.ReleaseNonNegative, whose numeric result
 * decides whether the release counts as successful.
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

public sealed class NonNegativeReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private NonNegativeReleaseHandle() : base(true){}

  public NonNegativeReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  public static NonNegativeReleaseHandle ZeroHandle { get { return new NonNegativeReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    // Any result of zero or above counts as released, so 0 and 1 give true while -1 gives false.
    return NativeMethods.ReleaseNonNegative(handle) >= 0;
  }
}
}
