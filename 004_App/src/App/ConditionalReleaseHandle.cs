/*
 * Wraps a native handle that is released through NativeMethods.ReleaseConditional, with ownership
 * chosen by the caller.
 */
namespace App {
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography;

public sealed class ConditionalReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {
  [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
  public ConditionalReleaseHandle() : base(true){}

  [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
  public ConditionalReleaseHandle(IntPtr existingHandle, bool ownsHandle) : base(ownsHandle){
    SetHandle(existingHandle);
  }

  protected override bool ReleaseHandle(){
    // On success the field is reset to zero, so IsInvalid turns true. On failure the value is
    // kept, and returning false reports a failed release to the runtime.
    if (NativeMethods.ReleaseConditional(handle)){
      handle = IntPtr.Zero;
      return true;
    }
    return false;
  }
}
}
