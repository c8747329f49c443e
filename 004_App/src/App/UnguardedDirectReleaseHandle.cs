/*
 * Owns a native handle and closes it through NativeMethods.CloseHandle, but only when the value is
 * neither zero nor minus one.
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

public sealed class UnguardedDirectReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {

  private UnguardedDirectReleaseHandle() : base(true){}

  /// <summary>
  /// The public constructor always takes ownership, so the wrapped handle is closed on Dispose or
  /// finalization.
  /// </summary>
  public UnguardedDirectReleaseHandle(IntPtr existingHandle) : base(true) {
    SetHandle(existingHandle);
  }

  protected override bool ReleaseHandle(){
    return NativeMethods.CloseHandle(handle);
  }
}
}
