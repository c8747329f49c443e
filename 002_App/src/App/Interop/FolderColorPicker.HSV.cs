/*
 * Converts colours between HSV and System.Drawing RGB, with hue in degrees and saturation and
 * value as percentages from 0 to 100. HsvColor only stores the three components, and the static
 * ToColor and FromRgb overloads do the arithmetic. Both directions truncate rather than round, so
 * a round trip need not give back the exact input.
 */
using System;
using System.Drawing;

namespace App.Interop
{
    public sealed class HsvColor
    {
        public HsvColor()
        {

        }

        public HsvColor(double hue, double saturation, double value)
        {
            this.Hue = hue;
            this.Saturation = saturation;
            this.Value = value;
        }

        private double hue;
        public double Hue
        {
            get { return this.hue; }
            set { this.hue = value; }
        }

        private double saturation;
        public double Saturation
        {
            get { return this.saturation; }
            set { this.saturation = value; }
        }

        private double value;
        public double Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// The hue's 60-degree sector picks which channel gets v, p, q or t. Example: hue 90,
        /// saturation 100 and value 100 give f 1.5, sector 1, fract 0.5, p 0, q 0.5 and t 0.5, so
        /// the colour is (127, 255, 0) once the byte cast truncates 127.5.
        /// </summary>
        public static System.Drawing.Color ToColor(double hue, double saturation, double value)
        {
            double r = 0;
            double g = 0;
            double b = 0;

            double h = hue % 360.0;
            double s = saturation / 100.0;
            double v = value / 100.0;

            // This is a grey, so hue is ignored and every channel takes the value.
            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
			}

			else {
				double f = h / 60.0;
				int i = (int) System.Math.Floor(f);
				double fract = f - i;
				double p = v * (1 - s);
				double q = v * (1 - s * fract);
				double t = v * (1 - s * (1 - fract));

				int choice = i;

				switch (choice) {
					case 0:
						r = v;
						g = t;
						b = p;
						break;
					case 1:
						r = q;
						g = v;
						b = p;
						break;
					case 2:
						r = p;
						g = v;
						b = t;
						break;
					case 3:
						r = p;
						g = q;
						b = v;
						break;
					case 4:
						r = t;
						g = p;
						b = v;
						break;
					case 5:
						r = v;
						g = p;
						b = q;
						break;
				}
			}

            return Color.FromArgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }
        
        public static System.Drawing.Color ToColor(HsvColor hsv)
        {
            return ToColor(hsv.Hue, hsv.Saturation, hsv.Value);
        }

        /// <summary>
        /// Value is the largest channel, and saturation is the spread divided by that maximum.
        /// Example: (255, 128, 0) gives spread 1 and s 1, and hue is (0.502 − 0) × 60 ≈ 30.1, so
        /// the result is (30, 100, 100).
        /// </summary>
        public static HsvColor FromRgb(byte red, byte green, byte blue)
        {
            double r = red / 255.0;
            double g = green / 255.0;
            double b = blue / 255.0;

            double min = Math.Min(Math.Min(r, g), b);
            double max = Math.Max(Math.Max(r, g), b);
            double delta = max;
            double delta_max = max - min;
            double h = 0;
            double s = 0;

            // Black or any grey has no defined hue, so both hue and saturation are reported as 0.
            if (max == 0 || delta_max == 0)
            {
                h = 0;
                s = 0;
            }

			else {
				s = delta_max / max;

				if (r == max)
					h = (g - b) / delta_max;

				else if (g == max)
					h = 2.0f + (b - r) / delta_max;

				else
					h = 4.0f + (r - g) / delta_max;
			}

            h *= 60;

            // When red is largest and blue exceeds green, the angle comes out negative and is
            // wrapped into 0..360.
            if (h < 0)
                h += 360;

            return new HsvColor((int)h, (int)(s * 100), (int)(delta * 100));
        }

        public static HsvColor FromRgb(Color aColor)
        {
            return FromRgb(aColor.R, aColor.G, aColor.B);
        }
    }
}
