/*
 * Holds a list of named entries with a tracked selection, case-insensitive lookup by name, and
 * loading and saving through binary, XML or JSON codecs. Every name lookup (the string indexer,
 * IndexOf, Contains, Remove and the SelectedName setter) does a linear scan comparing lowercased
 * names, and the first match wins. Loading tries the binary codec first, then XML, then JSON. A
 * binary load replaces a single entry, while XML and JSON replace the whole list. Saving picks the
 * codec from the level argument.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace App.Collections
{
	#region NamedEntryList
	[Metadata("Doe, Jane")]
	public sealed class NamedEntryList : List<NamedEntry>
	{
		#region Constructors
		public NamedEntryList()
		{
		}

		public NamedEntryList(IEnumerable<NamedEntry> collection)
		{
			this.AddRange(collection);
		}

		public NamedEntryList(NamedEntry entry)
		{
			this.Add(entry);
			SelectedName = entry.Name;
		}
		#endregion
		/// <summary>
		/// The value -1 means nothing is selected. The setter checks only the upper bound, so other
		/// negative values are also stored, and SelectedName then returns null.
		/// </summary>
		private int selectedIndex = -1;

		#region SelectedIndex
		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				if (value >= this.Count)
					throw new ArgumentOutOfRangeException(ResourceStrings.ReadString(1248));
				selectedIndex = value;
			}
		}
		#endregion
		#region SelectedName
		public string SelectedName
		{
			get
			{
				if ((selectedIndex < 0) ||
					(selectedIndex >= Count))
					return null;
				return this[selectedIndex].Name;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(ResourceStrings.ReadString(1275));
				// With names that differ only in case, such as "Alpha" and "alpha", the earlier
				// one in the list is selected.
				for (int i = 0; i < Count; i++)
					if (this[i].Name.ToLower().Equals(value.ToLower()))
					{
						selectedIndex = i;
						return;
					}
				throw new KeyNotFoundException(ResourceStrings.ReadString(1300));
			}
		}
		#endregion

		#region Names
		public string[] Names
		{
			get
			{
				var names = new List<string>();
				foreach (NamedEntry entry in this)
				{
					names.Add(entry.Name);
				}
				return names.ToArray();
			}
		}
		#endregion

		#region this[name]
		public NamedEntry this[string name]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Name.ToLower().Equals(name.ToLower()))
						return this[i];
				}
				return null;
			}
		}
		#endregion

		#region Add
		public NamedEntry Add(string name)
		{
			// The duplicate check ignores case, so adding "Alpha" throws when "alpha" already
			// exists.
			if (Contains(name))
				throw new LookupErrorException();

			NamedEntry entry = new NamedEntry(name);
			Add(entry);
			return entry;
		}
		#endregion
		#region Remove
		public void Remove(string name)
		{
			if (name == null)
				throw new ArgumentNullException(ResourceStrings.ReadString(1357));
			int index = IndexOf(name);
			if (index == -1)
				return;
			RemoveAt(index);
		}
		#endregion

		#region Contains
		public bool Contains(string name)
		{
			if (name == null)
				throw new ArgumentNullException(ResourceStrings.ReadString(1357));
			if (IndexOf(name) == -1)
				return false;
			return true;
		}
		#endregion
		#region IndexOf
		public int IndexOf(string name)
		{
			if (name == null)
				throw new ArgumentNullException(ResourceStrings.ReadString(1357));
			for (int i = 0; i < Count; i++)
				if (this[i].Name.ToLower().Equals(name.ToLower()))
					return i;
			return -1;
		}
		#endregion

		#region Load
		public void LoadFromFile(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				LoadFromStream(stream);
			}
		}

		public void LoadFromStream(Stream stream)
		{
			IStreamCodec codec = new BinaryStorageFormat();
			if (codec.TryRead(stream))
			{
				// With no selection, the list is cleared and holds only the first entry the binary
				// codec reads, renamed to a resource string. With a selection, only the selected
				// entry is replaced, and it keeps its previous name.
				if (selectedIndex == -1)
				{
					Clear();
					Add(codec.Read(stream)[0]);
					this[0].Name = ResourceStrings.ReadString(1166);
				}
				else
				{
					String selectedName = this[selectedIndex].Name;
					this[selectedIndex] = codec.Read(stream)[0];
					this[selectedIndex].Name = selectedName;
				}
			}
			else if ((codec = new XmlStorageFormat()).TryRead(stream))
				CopyFrom(codec.Read(stream));
			else if ((codec = new JsonStorageFormat()).TryRead(stream))
				CopyFrom(codec.Read(stream));
			else
				throw new SaveErrorException();
			// Every successful load resets the selection to the first entry, or to -1 when the
			// list is empty. This overrides the index that CopyFrom copied; -1 passes the setter
			// because -1 is below Count 0.
			SelectedIndex = Count>0?0:-1;
		}
		#endregion
		#region Save
		public void SaveToFile(string fileName, Level level)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
			{
				SaveToStream(stream, level);
			}
		}

		public void SaveToStream(Stream stream, Level level)
		{
			switch (level)
			{
				case Level.Level1:
					// The binary format needs a selected entry, so saving at this level with no
					// selection throws before anything is written.
					if (selectedIndex == -1)
						throw new OutputErrorException();
					new BinaryStorageFormat().Write(this, stream);
					break;
				case Level.Level2:
					new XmlStorageFormat().Write(this, stream);
					break;
				case Level.Level3:
					new JsonStorageFormat().Write(this, stream);
					break;
				case Level.Level4:
				case Level.Level5:
				case Level.Level6:
				case Level.Level7:
					throw new NotSupportedException(ResourceStrings.ReadString(1374));
				default:
					throw new NotSupportedException(ResourceStrings.ReadString(1425));
			}
		}
		#endregion

		#region CopyFrom
		private void CopyFrom(NamedEntryList source)
		{
			// The source's index is copied as it stands and is not checked against the new count
			// here.
			selectedIndex = source.selectedIndex;
			Clear();
			AddRange(source);
		}
		#endregion
	}
	#endregion
}
