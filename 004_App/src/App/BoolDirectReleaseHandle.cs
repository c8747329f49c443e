/*
 * Wraps a native handle so that the runtime closes it once through NativeMethods.CloseHandle. Zero
 * and minus one count as no handle, so neither value is ever passed to that call.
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

public sealed class BoolDirectReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private BoolDirectReleaseHandle() : base(true){}

  public BoolDirectReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  /// <summary>
  /// Each read builds a new instance around zero. Zero counts as invalid, so disposing that
  /// instance never calls ReleaseHandle.
  /// </summary>
  public static BoolDirectReleaseHandle ZeroHandle { get { return new BoolDirectReleaseHandle(IntPtr.Zero); } }

  protected override bool ReleaseHandle(){
    return NativeMethods.CloseHandle(handle);
  }
}
}
