/*
 * Code-behind for a WPF user control that registers two bindable dependency properties, Command
 * and LeftText, with no change callbacks, for its markup to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FolderColorPicker.Controls
{
  public sealed partial class TrialButton
  {
    public TrialButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Registered without metadata, so both properties default to null until a binding or setter
    /// supplies a value.
    /// </summary>
    public static readonly DependencyProperty CommandProperty
      = DependencyProperty.Register("Command", typeof(ICommand), typeof(TrialButton));

    public static readonly DependencyProperty LeftTextProperty
      = DependencyProperty.Register("LeftText", typeof(string), typeof(TrialButton));

    public ICommand Command
    {
      get { return (ICommand)GetValue(CommandProperty); }
      set { SetValue(CommandProperty, value); }
    }

    public string LeftText
    {
      get { return (string)GetValue(LeftTextProperty); }
      set { SetValue(LeftTextProperty, value); }
    }
  }
}
