/*
 * Owns a native handle released through NativeMethods.ReleasePointer, where a zero pointer coming
 * back means success.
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

public sealed class PointerReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private PointerReleaseHandle() : base(true){}

  public PointerReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  public static PointerReleaseHandle ZeroHandle { get { return new PointerReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    // A returned IntPtr.Zero gives true. Any nonzero pointer gives false, which the runtime treats
    // as a failed release.
    return NativeMethods.ReleasePointer(handle) == IntPtr.Zero;
  }
}
}
