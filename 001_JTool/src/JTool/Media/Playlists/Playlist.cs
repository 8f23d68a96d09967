namespace JTool.Media.Playlists
{
    using JTool.Media.Playlists.Formatters;

    using System.Collections;

    /// <summary>
    /// Provide a class that represent a playlist.
    /// </summary>
    public class Playlist : IList<string>
    {
        /// <summary>
        /// Initialize a new instance of <see cref="Playlist"/> class.
        /// </summary>
        /// <param name="list">Original path list.</param>
        public Playlist(IEnumerable<string> list = null)
        {
            // The incoming sequence is copied, so later changes to it do not reach this playlist,
            // and null gives an empty list.
            LIST = list == null
                 ? []
                 : [.. list];
        }

        /// <summary>
        /// Load the playlist from the specific file.
        /// </summary>
        /// <param name="path">Playlist file path.</param>
        /// <param name="formatter">Playlist formatter.</param>
        /// <returns><see cref="Playlist"/> object.</returns>
        public static Playlist Load(string path, IFormatter formatter = null)
        {
            if (string.IsNullOrWhiteSpace(path)) {
                throw new ArgumentNullException(nameof(path));
            }

            // With no formatter given, the format is picked from the file's content rather than
            // its extension.
            formatter ??= new AutoFormatter();
            // A formatter's Import can return null for a missing file, and the constructor treats
            // that as an empty playlist.
            return new(formatter.Import(path));
        }
        /// <summary>
        /// Save the playlist to the specific file.
        /// </summary>
        /// <param name="path">Playlist file path.</param>
        /// <param name="playlist">Playlist.</param>
        /// <param name="formatter">Playlist formatter.</param>
        /// <param name="overwrite">
        /// If the file specified by <paramref name="path"/> exists, whether to overwrite the file.
        /// <para/>
        /// If <see langword="false"/> and the specified file exists, then no operation will be performed.
        /// </param>
        public static bool Save(string path, Playlist playlist, IFormatter formatter, bool overwrite = false)
        {
            if (string.IsNullOrWhiteSpace(path)) {
                throw new ArgumentNullException(nameof(path));
            }

            ArgumentNullException.ThrowIfNull(formatter);
            ArgumentNullException.ThrowIfNull(playlist);

            // Returns false without writing when the file exists and overwrite is false.
            return formatter.Export(path, playlist, overwrite);
        }

        /// <summary>
        /// Get the count of the playlist.
        /// </summary>
        public int Count => LIST.Count;
        /// <summary>
        /// Whether the playlist is empty.
        /// </summary>
        public bool IsEmpty => Count <= 0;
        /// <summary>
        /// Whether the playlist is read only.
        /// </summary>
        public bool IsReadOnly => false;
        /// <summary>
        /// Get or set the specific item.
        /// </summary>
        /// <param name="index">Index of the item.</param>
        /// <returns>The specific item.</returns>
        public string this[int index]
        {
            get {
                // Both getter and setter throw IndexOutOfRangeException here, before the list's
                // own ArgumentOutOfRangeException could be raised.
                CheckIndexOutOfRange(index, true);
                return this.LIST[index];
            }
            set {
                CheckIndexOutOfRange(index, true);
                this.LIST[index] = value;
            }
        }
        /// <summary>
        /// Add a new path.
        /// </summary>
        /// <param name="path">New path.</param>

        public void Add(string path)
        {
            LIST.Add(path);
        }
        /// <summary>
        /// Add some paths to the end of the playlist.
        /// </summary>
        public void Add(IEnumerable<string> paths)
        {
            // Null and empty paths are dropped here, unlike the single-item Add, which stores
            // whatever it is given.
            LIST.AddRange(paths.Where(x => !string.IsNullOrEmpty(x)));
        }
        /// <summary>
        /// Remove all items from the playlist.
        /// </summary>
        public void Clear()
        {
            LIST.Clear();
        }
        /// <summary>
        /// Insert a new item at the specific index.
        /// </summary>
        /// <param name="index">Index of the new path.</param>
        /// <param name="path">New path.</param>
        public void Insert(int index, string path)
        {
            LIST.Insert(index, path);
        }
        /// <summary>
        /// Insert some paths to the playlist at the specific index.
        /// </summary>
        /// <param name="index">Index of the first path.</param>
        public void Insert(int index, IEnumerable<string> paths)
        {
            // Null and empty paths are dropped, while the single-item Insert stores any value.
            LIST.InsertRange(index, paths.Where(x => !string.IsNullOrEmpty(x)));
        }
        /// <summary>
        /// Remove the path from the playlist.
        /// </summary>
        /// <param name="path">Path to remove.</param>
        /// <returns><see langword="true"/> if the item is found in the list and removed; otherwise, <see langword="false"/>. This method also returns <see langword="false"/> if item was not found in the playlist.</returns>
        public bool Remove(string path)
        {
            // A null or empty path is never looked up and always gives false, even if such an item
            // was added through Add(string).
            return path is not { Length: > 0 } ? false : LIST.Remove(path);
        }
        /// <summary>
        /// Remove the item from the specifc index.
        /// </summary>
        /// <param name="index">Index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            LIST.RemoveAt(index);
        }
        /// <summary>
        /// Remove the items from the specifc index.
        /// </summary>
        /// <param name="index">Start index.</param>
        /// <param name="count">Items count.</param>
        public void RemoveAt(int index, int count)
        {
            LIST.RemoveRange(index, count);
        }
        /// <summary>
        /// Whether the playlist contains the specific path.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <returns><see langword="true"/> if the path is found in the playlist; otherwise, false.</returns>
        public bool Contains(string path)
        {
            return LIST.Contains(path);
        }
        /// <summary>
        /// Search the path and return its index.
        /// </summary>
        /// <param name="path">Path.</param>
        public int IndexOf(string path)
        {
            return LIST.IndexOf(path);
        }
        /// <summary>
        /// Swap two items in the playlist.
        /// </summary>
        /// <param name="a">Index of the first item.</param>
        /// <param name="b">Index of the second item.</param>
        /// <returns><see langword="true"/> if succeeded; otherwise, <see langword="false"/>.</returns>
        public bool Swap(int a, int b)
        {
            // Swap reports an invalid index by returning false, where the indexer would throw.
            if (CheckIndexOutOfRange(a) || CheckIndexOutOfRange(b)) {
                return false;
            }

            // Both values are read before either is written, so swapping an index with itself
            // leaves the item unchanged.
            var first = this[a];
            var second = this[b];
            this[b] = first;
            this[a] = second;
            return true;
        }

        /// <summary>
        /// Copy items of the playlist to the specific array.
        /// </summary>
        /// <param name="target">Destination array.</param>
        /// <param name="index">Index of the start item.</param>
        public void CopyTo(string[] target, int index)
        {
            LIST.CopyTo(target, index);
        }
        /// <summary>
        /// Convert the playlist to its items.
        /// </summary>
        /// <returns>String array.</returns>
        public string[] ToArray()
        {
            return LIST.ToArray();
        }

        public IEnumerator<string> GetEnumerator()
        {
            return LIST.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private bool CheckIndexOutOfRange(int index, bool exception = false)
        {
            // For an empty list, any index is out of range, so IsEmpty is already covered by index
            // >= Count.
            var flag = IsEmpty || index >= Count || index < 0;

            // Returns false for a valid index; for an invalid one, throws when exception is true
            // and otherwise returns true.
            return !flag
                 ? false
                 : exception
                   ? throw new IndexOutOfRangeException("Specified index does not exist.")
                   : flag;
        }

        private readonly List<string> LIST;
    }
}
