/*
 * Wraps a native handle that is released through NativeMethods.ReleaseDirect, and passes that
 * call's boolean result back as the release outcome.
 */
namespace App {
#region using_directives
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Security.Cryptography;

#endregion using_directives

public sealed class DirectReleaseHandle : SafeHandleZeroOrMinusOneIsInvalid {
  [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
  public DirectReleaseHandle() : base(true){}

  protected override bool ReleaseHandle(){
    return NativeMethods.ReleaseDirect(handle);
  }
}
}
