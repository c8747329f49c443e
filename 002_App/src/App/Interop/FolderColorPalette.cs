/*
 * Names colours: the constructor fills a default list with black and white, then a named list from
 * the static Color properties, skipping names that contain either modifier string and colours
 * equal to a default. GetColorName returns a default's name on an exact match. Otherwise it finds
 * the nearest named colour by RGB distance and, when the input is clearly lighter or darker than
 * that colour, formats its name with a modifier string.
 */
using System;
using App.Collections;
using System.Collections.Generic;
using System.Drawing;
using FolderColorPicker;

namespace App.Interop
{
    public sealed class FolderColorPalette
    {
        private const string Light = "Light";
        private const string Dark = "Dark";
        /// <summary>
        /// Bounds on the signed channel-difference sum in GetColorName; a sum from -30 to 30
        /// inclusive returns the bare name.
        /// </summary>
        private const double MaxDelta = 30.0;
        private const double MinDelta = -30.0;
        private readonly List<ColorData> _namedColors = new List<ColorData>();
        private readonly List<ColorData> _defaultColors = new List<ColorData>();

        public FolderColorPalette()
        {
            // darkDefaults and lightDefaults are the same list, so it ends up holding black and
            // then white.
            var darkDefaults = _defaultColors;

            var darkColor = new ColorData
            {
                Name = ResourceStrings.ReadString(946),
                AssignedColor = Color.Black
            };
            darkDefaults.Add(darkColor);

            var lightDefaults = _defaultColors;

            var lightColor = new ColorData
            {
                Name = ResourceStrings.ReadString(957),
                AssignedColor = Color.White
            };
            lightDefaults.Add(lightColor);

            var colorProperties = typeof(Color).GetProperties();

            foreach (var colorInfo in colorProperties)
            {
                // Only Color-typed properties are read; GetValue with a null target works because
                // these properties are static.
                if (colorInfo.PropertyType != typeof(Color)) continue;
                var value = (Color)colorInfo.GetValue(null, null);
                var color = new ColorData
                {
                    Name = colorInfo.Name,
                    AssignedColor = value
                };

                // Names containing either modifier string used by GetColorName are left out, and
                // so are colours equal to a default.
                if (IsAllowedName(color.Name)) continue;
                if (ContainsColor(color)) continue;

                _namedColors.Add(color);
            }
        }
        /// <summary>
        /// About 4072, larger than the greatest possible RGB distance (about 441.7), so the first
        /// candidate in FindNearest always replaces the starting value.
        /// </summary>
        private static readonly double MaxDistance = Math.Sqrt(1.6581375E+07);
        public List<ColorData> NamedColors => _namedColors;
        public List<ColorData> DefaultColors => _defaultColors;

        public string GetColorName(Color color)
        {
            var colorData = new ColorData();
            colorData.Name = "";
            colorData.AssignedColor = color;
            return GetColorName(colorData);
        }

        public string GetColorName(ColorData color)
        {
            foreach (var current in DefaultColors)
            {
                if (color.Equals(current))
                {
                    return current.Name;
                }
            }

            var nearest = FindNearest(color);

            // Signed sum of nearest minus input for each channel: nearest (100,100,100) against
            // input (120,120,120) gives -60, below MinDelta, so string 889 is used; input
            // (80,80,80) gives 60, so string 900 is used.
            var delta = nearest.Color.AssignedColor.R - color.AssignedColor.R +
                        nearest.Color.AssignedColor.G - color.AssignedColor.G +
                        nearest.Color.AssignedColor.B - color.AssignedColor.B;

            if (delta < MinDelta)
            {
                return string.Format(ResourceStrings.ReadString(874),
                    ResourceStrings.ReadString(889),
                    nearest.Color.Name);
            }

            if (delta > MaxDelta)
            {
                return string.Format(ResourceStrings.ReadString(874),
                    ResourceStrings.ReadString(900),
                    nearest.Color.Name);
            }

            return nearest.Color.Name;
        }

        private NearestMatch FindNearest(ColorData target)
        {
            // Throws when the list is empty; otherwise the black fallback below would be returned.
            if (_namedColors.Count == 0)
            {
                throw new Exception(ResourceStrings.ReadString(909));
            }

            var minDistance = MaxDistance + 1.0;
            var nearestColor = new ColorData
            {
                Name = ResourceStrings.ReadString(946),
                AssignedColor = Color.Black
            };

            foreach (var candidate in _namedColors)
            {
                var distance = GetDistance(candidate, target);
                // The strict comparison keeps the earliest candidate on a tie, so reflection order
                // decides between colours at equal distance.
                if (distance >= minDistance) continue;
                minDistance = distance;
                nearestColor = candidate;
            }

            return new NearestMatch
            {
                Color = nearestColor,
                Distance = minDistance
            };
        }

        private static double Square(double value) => value * value;

        private static double GetDistance(ColorData first, ColorData second)
        {
            return Math.Sqrt(Square(second.AssignedColor.R - first.AssignedColor.R) +
                             Square(second.AssignedColor.G - first.AssignedColor.G) +
                             Square(second.AssignedColor.B - first.AssignedColor.B));
        }

        /// <summary>
        /// Checks only the default list, using ColorData.Equals.
        /// </summary>
        public bool ContainsColor(ColorData target)
        {
            foreach (var current in DefaultColors)
            {
                if (!current.Equals(target)) continue;
                return true;
            }
            return false;
        }

        public bool IsAllowedName(string name) => name.Contains(ResourceStrings.ReadString(889)) ||
                     name.Contains(ResourceStrings.ReadString(900));

        private struct NearestMatch
        {
            public ColorData Color;
            public double Distance;
        }
    }
}
