/*
 * Shows one ColorData entry and lets its host act on it. When AssociatedColorData changes, the
 * static callback forwards to an instance handler that copies the entry's AssignedColor into
 * Display.BlendColor. The constructor binds SummaryText to a path on the control itself. Hovering
 * animates a double property of RemoveBtn to 1 and leaving animates it back to 0. Clicking
 * RemoveBtn raises RemoveInvoked, and double-clicking anything but a HostControl raises
 * DoubleClick; both pass the control so one handler can serve many entries.
 */
using App.Collections;
using FolderColorPicker;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace App.Interop
{
	public sealed partial class ColorPickerView : UserControl
	{
		/// <summary>
		/// Every change goes through the static OnAssociatedColorDataChanged callback. The default
		/// value is null, which the display shows as default(Color).
		/// </summary>
		public static readonly DependencyProperty AssociatedColorDataProperty = DependencyProperty.Register(ResourceStrings.ReadString(1736), typeof(ColorData), typeof(ColorPickerView), new PropertyMetadata(null, OnAssociatedColorDataChanged));

		/// <summary>
		/// There is no change callback, so setting this property does not update Display or any
		/// other part of the control.
		/// </summary>
		public static readonly DependencyProperty OriginalFolderIconBitmapProperty = DependencyProperty.Register(ResourceStrings.ReadString(1304), typeof(Bitmap), typeof(ColorPickerView), new PropertyMetadata(null));

		public ColorData AssociatedColorData
		{
			get
			{
				return (ColorData)GetValue(AssociatedColorDataProperty);
			}
			set
			{
				SetValue(AssociatedColorDataProperty, value);
			}
		}

		public Bitmap OriginalFolderIconBitmap
		{
			get
			{
				return (Bitmap)GetValue(OriginalFolderIconBitmapProperty);
			}
			set
			{
				SetValue(OriginalFolderIconBitmapProperty, value);
			}
		}

		public event Action<ColorPickerView> RemoveInvoked;

		public event Action<ColorPickerView> DoubleClick;

		public ColorPickerView()
		{
			InitializeComponent();
			// Source is set to this control, so the path resolves against ColorPickerView's own
			// properties and not against the DataContext.
			Binding binding = new Binding(ResourceStrings.ReadString(1687));
			binding.Source = this;
			// SummaryText exists only after InitializeComponent has run, so this binding must come
			// after that call.
			BindingOperations.SetBinding(SummaryText, TextBlock.TextProperty, binding);
		}

		private void OnAssociatedColorDataChanged(ColorData newValue, ColorData oldValue)
		{
			// Clearing the property (newValue null) gives default(Color), which has all four ARGB
			// bytes at 0.
			Display.BlendColor = (newValue != null) ? newValue.AssignedColor : default(Color);
		}

		public static void OnAssociatedColorDataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The callback does nothing unless the sender is a ColorPickerView.
			ColorPickerView colorPickerView = sender as ColorPickerView;
			if (colorPickerView != null)
			{
				ColorData colorData = (ColorData)e.NewValue;
				ColorData colorData2 = (ColorData)e.OldValue;
				colorPickerView.OnAssociatedColorDataChanged(colorData, colorData2);
			}
		}

		private void ucColorViewControl_MouseEnter(object sender, MouseEventArgs e)
		{
			// Each hover builds a fresh storyboard. BeginStoryboard's default handoff replaces the
			// running animation, so a quick enter and leave turns back from the current value over
			// the next 200 ms.
			Storyboard storyboard = new Storyboard();
			DoubleAnimation doubleAnimation = new DoubleAnimation(1.0, new Duration(TimeSpan.FromMilliseconds(200.0)));
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(ResourceStrings.ReadString(1515), new object[0]));
			storyboard.Children.Add(doubleAnimation);
			RemoveBtn.BeginStoryboard(storyboard);
		}

		private void ucColorViewControl_MouseLeave(object sender, MouseEventArgs e)
		{
			Storyboard storyboard = new Storyboard();
			DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, new Duration(TimeSpan.FromMilliseconds(200.0)));
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(ResourceStrings.ReadString(1515), new object[0]));
			storyboard.Children.Add(doubleAnimation);
			RemoveBtn.BeginStoryboard(storyboard);
		}

		private void removeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			OnRemoveInvoked();
		}

		private void OnRemoveInvoked()
		{
			if (RemoveInvoked != null)
			{
				RemoveInvoked(this);
			}
		}

		private void OnDoubleClick()
		{
			if (DoubleClick != null)
			{
				DoubleClick(this);
			}
		}

		private void ucColorViewControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click whose original source is a HostControl does not raise DoubleClick.
			if (!(e.OriginalSource is HostControl))
			{
				OnDoubleClick();
			}
		}
	}
}
