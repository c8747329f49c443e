/*
 * Declares a host contract for WPF framework elements, with events for elements being added,
 * closing and removed, plus an initialization step and an interactivity switch.
 */
using System;
using System.ComponentModel;
using System.Windows;
namespace App
{
    public interface IElementHost
    {
        event Action<FrameworkElement> ElementAdded;
        event ChangeHandler<FrameworkElement, CancelEventArgs> ElementClosing;
        event Action<FrameworkElement> ElementRemoved;
        void Initialize();
        void SetInteractive(bool interactive);
    }
}
