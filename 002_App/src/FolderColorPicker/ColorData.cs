/*
 * Holds one named color entry stored by ColorRegistry. It offers two different comparisons: Equals
 * treats entries with the same Name as equal whatever their color, while ColorsEquals ignores
 * names and compares the three color values that ColorRegistry also writes to disk.
 */
using System;
using System.Drawing;
using App.Interop;
namespace FolderColorPicker
{
    public sealed class ColorData
    {
        public ColorData() {
        }
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        public System.Drawing.Color AssignedColor {
            get {
                return this.assignedColor;
            }
            set {
                this.assignedColor = value;
            }
        }
        /// <summary>
        /// Equality is by name only, so two entries that both have a null name are equal.
        /// </summary>
        public override bool Equals(object obj) {
            FolderColorPicker.ColorData colorData = obj as FolderColorPicker.ColorData;
            return colorData != null && string.Equals(colorData.Name, this.Name);
        }
        public static bool ColorsEquals(FolderColorPicker.ColorData c1, FolderColorPicker.ColorData c2) {
            // Two nulls, or the same reference, count as equal. If exactly one side is null, the
            // result is false.
            if (ReferenceEquals(c1, c2) || (c1 == null && c2 == null)) {
                return true;
            }
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null)) {
                return false;
            }
            System.Drawing.Color color1 = c1.AssignedColor;
            System.Drawing.Color color2 = c2.AssignedColor;
            return ColorRedReader.Invoke(ref color1) == ColorRedReader.Invoke(ref color2) && InstanceHolder092.Invoke(ref color1) == InstanceHolder092.Invoke(ref color2) && SingletonHolder682.Invoke(ref color1) == SingletonHolder682.Invoke(ref color2);
        }
        private string name;
        /// <summary>
        /// A new entry starts with the color returned by InstanceHolder019 until AssignedColor is
        /// set.
        /// </summary>
        private System.Drawing.Color assignedColor = InstanceHolder019.Invoke();
    }
}
