using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.UI.Controls
{
    public class WatermarkTextBox : TextBox
    {
        /// <summary>
        /// Raised with the new text whenever the typed text changes.
        /// </summary>
        public event EventHandler<StringEventArgs> RealTextChached;

        /// <summary>
        /// The brush of the typed text.
        /// </summary>
        public Brush RealTextForeground
        {
            get { return Foreground; }
            set { Foreground = value; }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            EventHandler<StringEventArgs> handler = RealTextChached;
            if (handler != null)
                handler(this, new StringEventArgs(Text));
        }
    }

    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
