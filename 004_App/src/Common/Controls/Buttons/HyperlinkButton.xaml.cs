/*
 * Button control whose constructor loads its XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Common.Controls.Buttons {
    public sealed partial class HyperlinkButton : Button {

        public HyperlinkButton() {
            this.InitializeComponent();
        }
    }
}
