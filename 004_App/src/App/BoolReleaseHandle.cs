/*
 * Wraps a native handle that is closed through NativeMethods.CloseHandle, with the caller choosing
 * whether the wrapper owns it.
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

public sealed class BoolReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {
  [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
  public BoolReleaseHandle() : base(true){}

  [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
  public BoolReleaseHandle(IntPtr existingHandle, bool ownsHandle) : base(ownsHandle){
    SetHandle(existingHandle);
  }

  protected override bool ReleaseHandle(){
    return NativeMethods.CloseHandle(handle);
  }
}
}
