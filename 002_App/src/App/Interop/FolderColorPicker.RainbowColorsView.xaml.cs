/*
 * Shows one ColorPickerView thumbnail per ColorData in an assigned ColorRegistry and keeps
 * colorsPanel in step with the registry's change notifications. Setting AssociatedColorsCollection
 * rebuilds the panel and moves the subscription from the old registry to the new one. Each
 * thumbnail is bound to this control's OriginalFolderIconBitmap, so changing that property updates
 * every thumbnail. A thumbnail's remove request deletes its item from the registry, and the
 * resulting Remove notification takes the thumbnail off the panel, while a double-click raises
 * ColorizingInvoked with the item's AssignedColor.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;

namespace App.Interop
{
    public sealed partial class FolderIconColorizer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Backing delegate for ColorizingInvoked, which the lock-free accessors below combine
        /// handlers into and take them out of.
        /// </summary>
        private System.Action<System.Drawing.Color> colorizingInvokedHandlers;

        public FolderIconColorizer()
        {
            InitializeComponent();
        }

        public event System.Action<System.Drawing.Color> ColorizingInvoked
        {
            // Builds the combined delegate from a snapshot and publishes it with CompareExchange
            // only if the field still holds that snapshot. If another thread changed the field in
            // the meantime, the loop retries from the newer value, so no concurrent subscription
            // is lost.
            add
            {
                System.Action<System.Drawing.Color> action;
                System.Action<System.Drawing.Color> action2 = this.colorizingInvokedHandlers;
				
                while (true)
                {
                    action = action2;
                    System.Action<System.Drawing.Color> value2 = (System.Action<System.Drawing.Color>)Delegate.Combine(
						action,
						value
					);
					
                    action2 = System.Threading.Interlocked.CompareExchange(
						ref this.colorizingInvokedHandlers,
						value2,
						action
					);
					
                    if (action2 == action)
                    {
                        break;
                    }
                }
            }
            // Uses the same compare-and-swap retry as add, with Delegate.Remove; removing a
            // handler that was never added leaves the delegate unchanged.
            remove
            {
                System.Action<System.Drawing.Color> action;
                System.Action<System.Drawing.Color> action2 = this.colorizingInvokedHandlers;
				
                while (true)
                {
                    action = action2;
                    System.Action<System.Drawing.Color> value2 = (System.Action<System.Drawing.Color>)Delegate.Remove(
						action,
						value
					);
					
                    action2 = System.Threading.Interlocked.CompareExchange(
						ref this.colorizingInvokedHandlers,
						value2,
						action
					);
					
                    if (action2 == action)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the field into a local before invoking, so a handler removed on another thread
        /// between the check and the call cannot make the invocation hit null.
        /// </summary>
        private void OnColorizingInvoked(System.Drawing.Color color)
        {
            if (this.colorizingInvokedHandlers != null)
            {
                System.Action<System.Drawing.Color> colorizingInvoked = this.colorizingInvokedHandlers;
                if (colorizingInvoked != null)
                {
                    colorizingInvoked(color);
                }
            }
        }

        /// <summary>
        /// The change callback runs only when the value actually changes, so assigning the same
        /// registry again does not rebuild the panel.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AssociatedColorsCollectionProperty = System.Windows.DependencyProperty.Register(
			"AssociatedColorsCollection",
			typeof(ColorRegistry),
			typeof(FolderIconColorizer),
			new System.Windows.PropertyMetadata(null, OnAssociatedColorsCollectionChanged)
		);
		
        public ColorRegistry AssociatedColorsCollection {
            get => (ColorRegistry)this.GetValue(AssociatedColorsCollectionProperty);
            set => this.SetValue(AssociatedColorsCollectionProperty, value);
        }
		
        public static void OnAssociatedColorsCollectionChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (sender is FolderIconColorizer control) {
                var oldValue = (ColorRegistry)e.OldValue;
                var newValue = (ColorRegistry)e.NewValue;

                control.UpdateColorsCollection(oldValue, newValue);
            }
        }
		
        /// <summary>
        /// Subscribes to the new list and rebuilds every thumbnail from it. When the new value is
        /// null the panel is left empty.
        /// </summary>
        private void UpdateColorsCollection(
			ColorRegistry oldCollection,
			ColorRegistry newCollection
		)
        {
			// Clears the old thumbnails first so that items from the previous registry never sit
			// next to the new ones.
			colorsPanel.Children.Clear();
			if (newCollection != null) {
				newCollection.CollectionChanged += ColorsCollection_CollectionChanged;

				foreach (var colorData in newCollection) {
					colorsPanel.Children.Add(
						this.CreateThumbnail(colorData)
					);
				}
			}

	        if (oldCollection != null) {
				oldCollection.CollectionChanged -= ColorsCollection_CollectionChanged;
			}
        }
		
		public static readonly System.Windows.DependencyProperty OriginalFolderIconBitmapProperty = System.Windows.DependencyProperty.Register(
			"OriginalFolderIconBitmap",
			typeof(System.Drawing.Bitmap),
			typeof(FolderIconColorizer),
			new System.Windows.PropertyMetadata(null)
		);
		
        public System.Drawing.Bitmap OriginalFolderIconBitmap {
            get => (System.Drawing.Bitmap)this.GetValue(OriginalFolderIconBitmapProperty);
            set => this.SetValue(OriginalFolderIconBitmapProperty, value);
        }

        private void ColorsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    foreach (FolderColorPicker.ColorData addedData in e.NewItems) {
                        colorsPanel.Children.Add(
                            this.CreateThumbnail(addedData)
                        );
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (FolderColorPicker.ColorData removedData in e.OldItems) {
                        // Walks backwards so that RemoveAt does not shift the children still to be
                        // visited. Every thumbnail whose AssociatedColorData matches the removed
                        // item is taken out, not only the first.
                        for (var i = colorsPanel.Children.Count - 1; i >= 0; i--) {
                            if (!(colorsPanel.Children[i] is ColorPickerView child))
                                continue;

                            if (child.AssociatedColorData != removedData)
                                continue;

                            // Drops the binding and both event subscriptions before removal, so
                            // the detached thumbnail no longer follows the bitmap or calls back
                            // into this control.
                            child.ClearValue(ColorPickerView.OriginalFolderIconBitmapProperty);
                            child.RemoveInvoked -= Child_RemoveHandled;
                            child.DoubleClick -= Child_ColorizingInvoked;
                            colorsPanel.Children.RemoveAt(i);
                        }
                    }

                    break;

                // A reset carries no item list, so every ColorPickerView in the panel is removed.
                case NotifyCollectionChangedAction.Reset:
                    for (var i = colorsPanel.Children.Count - 1; i >= 0; i--) {
                        if (!(colorsPanel.Children[i] is ColorPickerView child))
                            continue;

                        child.ClearValue(ColorPickerView.OriginalFolderIconBitmapProperty);
                        child.RemoveInvoked -= Child_RemoveHandled;
                        colorsPanel.Children.RemoveAt(i);
                    }

                    break;
            }
        }
		
        private ColorPickerView CreateThumbnail(FolderColorPicker.ColorData colorData)
        {
            var thumbnail = new ColorPickerView {
				AssociatedColorData = colorData
			};

			thumbnail.RemoveInvoked += Child_RemoveHandled;
			thumbnail.DoubleClick += Child_ColorizingInvoked;

            // Uses this control as the Source rather than the DataContext, so the thumbnail tracks
            // this control's OriginalFolderIconBitmap directly.
            var originalIconImageBinding = new Binding(nameof(OriginalFolderIconBitmap)) {
                Source = this
            };

            var bindingExpressionBase = thumbnail.SetBinding(
                ColorPickerView.OriginalFolderIconBitmapProperty,
                originalIconImageBinding
            );
			
            return thumbnail;
        }

        private void Child_ColorizingInvoked(ColorPickerView colorData)
        {
            this.OnColorizingInvoked(
				colorData.AssociatedColorData.AssignedColor
            );
        }

        /// <summary>
        /// Only removes the item from the registry; the thumbnail itself disappears when the
        /// registry's Remove notification reaches ColorsCollection_CollectionChanged.
        /// </summary>
        private void Child_RemoveHandled(ColorPickerView presetFolderColorThumbnail)
        {
            this.AssociatedColorsCollection.Remove(presetFolderColorThumbnail.AssociatedColorData);
        }
    }
}
