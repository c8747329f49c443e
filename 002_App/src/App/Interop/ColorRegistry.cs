/*
 * Keeps a shared list of named folder colors and saves it to a line-based text file. SaveColors
 * writes one formatted line per entry, using ColorToString for the color. LoadColors reads the
 * lines back, splits each on '|', turns the color part into a Color with ParseColor and appends
 * the entry. Name lookups scan the list in order with case-sensitive ordinal comparison, so the
 * first matching entry wins.
 */
using System;
using App.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using FolderColorPicker;
namespace App.Interop
{
    /// <summary>
    /// Use the shared instance through Instance. LoadColors appends to whatever entries are already
    /// present and never clears them first.
    /// </summary>
    public sealed class ColorRegistry : KeyedItemCollection<FolderColorPicker.ColorData>, System.Collections.Specialized.INotifyCollectionChanged
    {
        /// <summary>
        /// Creates the target directory if it is missing. FileMode.Create truncates any existing
        /// file, and entries are written in list order.
        /// </summary>
        public void SaveColors(string fileName) {
            string directory = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            System.IO.FileStream stream = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            System.IO.StreamWriter writer = new StreamWriter(stream, InstanceHolder150.Invoke());
            try {
                FolderColorPicker.ColorData item;
                // Walks the base list's struct enumerator directly. The inner finally disposes it
                // even if a write throws.
                System.Collections.Generic.List<FolderColorPicker.ColorData>.Enumerator enumerator = GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        item = enumerator.Current;
                        writer.WriteLine(ResourceStrings.ReadString(747), item.Name, ColorToString(item.AssignedColor));
                    }
                }
                finally {
                    enumerator.Dispose();
                }
            }
            finally {
                if (writer != null) {
                    writer.Dispose();
                }
            }
            // The writer has already been disposed here, so its buffered output reached the stream
            // before the stream is closed.
            stream.Dispose();
        }
        /// <summary>
        /// Produces the color text that ParseColor reads back, from the same three helper calls
        /// that ColorData.ColorsEquals compares. ParseColor rebuilds the color with
        /// Color.FromArgb(r, g, b), so loaded colors are always fully opaque.
        /// </summary>
        private string ColorToString(System.Drawing.Color color) {
            return string.Format(ResourceStrings.ReadString(762), ColorRedReader.Invoke(ref color), InstanceHolder092.Invoke(ref color), SingletonHolder682.Invoke(ref color));
        }
        /// <summary>
        /// Returns false if opening or reading fails, and a malformed color part counts as a
        /// failure. Entries added before the failing line stay in the collection.
        /// </summary>
        public bool LoadColors(string fileName) {
            System.IO.FileStream stream;
            System.IO.StreamReader reader;
            string line;
            string[] parts;
            FolderColorPicker.ColorData colorData;
            bool result;
            try {
                stream = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                reader = new StreamReader(stream, InstanceHolder150.Invoke());
                try {
                    while ((line = reader.ReadLine()) != null) {
                        string currentLine = line;
                        char[] separators = new char[1];
                        separators[0] = '|';
                        // A line must contain exactly one '|'. For example, "Work|10:20:30" gives
                        // two parts and is kept. A blank line, or a name containing '|', gives a
                        // different count and is skipped without error.
                        parts = currentLine.Split(separators);
                        if (parts.Length != 2) {
                            continue;
                        }
                        ColorRegistry registry = this;
                        colorData = new FolderColorPicker.ColorData();
                        colorData.Name = parts[0];
                        colorData.AssignedColor = ParseColor(parts[1]);
                        registry.Add(colorData);
                    }
                }
                finally {
                    if (reader != null) {
                        reader.Dispose();
                    }
                }
                stream.Dispose();
                result = true;
            }
            catch {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Expects three ':'-separated decimal bytes; for example, "255:128:0" yields
        /// Color.FromArgb(255, 128, 0). A wrong part count throws the exception returned by
        /// SingletonHolder08. Non-numeric text or values outside 0–255 make byte.Parse throw.
        /// LoadColors catches both kinds of exception.
        /// </summary>
        private System.Drawing.Color ParseColor(string text) {
            string value = text;
            byte first, second, third;
            string[] parts;
            char[] separators = new char[1];
            separators[0] = ':';
            parts = value.Split(separators);
            if (parts.Length != 3) {
                throw SingletonHolder08.Invoke(ResourceStrings.ReadString(785));
            }
            first = byte.Parse(parts[0]);
            second = byte.Parse(parts[1]);
            third = byte.Parse(parts[2]);
            return Color.FromArgb(first, second, third);
        }
        /// <summary>
        /// Removes only the first entry whose name matches exactly, with case-sensitive comparison.
        /// Returns false when no entry matches.
        /// </summary>
        public bool RemoveByName(string name) {
            ColorRegistry pickerColorCollection = this;
            for (int i = 0; i < pickerColorCollection.Count; i++) {
                if (string.Equals(this[i].Name, name)) {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        public bool ContainsName(string name) {
            ColorRegistry pickerColorCollection = this;
            for (int i = 0; i < pickerColorCollection.Count; i++) {
                if (string.Equals(this[i].Name, name)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first entry with exactly this name, or null when there is none. Each lookup
        /// is a linear scan of the list.
        /// </summary>
        public FolderColorPicker.ColorData this[string name] {
            get {
                ColorRegistry pickerColorCollection = this;
                for (int i = 0; i < pickerColorCollection.Count; i++) {
                    if (string.Equals(this[i].Name, name)) {
                        return this[i];
                    }
                }
                return null;
            }
        }
        private static ColorRegistry instance;
        /// <summary>
        /// Created on first read and reused afterwards. No lock is taken.
        /// </summary>
        public static ColorRegistry Instance {
            get {
                return ColorRegistry.instance == null ? ColorRegistry.instance = new ColorRegistry() : ColorRegistry.instance;
            }
        }
    }
}
