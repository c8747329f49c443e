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

namespace App {
/// <summary>
/// Holds a pair of single-precision X and Y coordinates as a plain value type used only inside this
/// assembly.
/// </summary>
internal struct FloatPoint {
  public Single X;
  public Single Y;
}
}
