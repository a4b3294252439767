// Stand-in for the client's persistent log list: an append-only file of serialized entries
// (BinaryFormatter, one after another); loading replays it, Open entries setting a key's value
// and Close entries removing it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace PELDEBEX.Library.LogList
{
    public enum LogType
    {
        Open,
        Close
    }

    [Serializable]
    public class LogEntry<K, V>
    {
        public LogEntry(K key, LogType type, V value)
        {
            Key = key;
            Type = type;
            Value = value;
        }

        public K Key { get; }

        public LogType Type { get; }

        public V Value { get; }
    }

    public class LogList<K, V>
    {
        private readonly string path;
        private readonly BinaryFormatter formatter = new BinaryFormatter();

        public LogList(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Replays the file and returns the value of every key still open. With compact, the file is
        /// rewritten to hold just those (an unreadable tail, e.g. from a broken write, is dropped then).
        /// </summary>
        public IList<V> LoadList(bool compact)
        {
            Dictionary<K, V> open = new Dictionary<K, V>();
            lock (formatter)
            {
                if (File.Exists(path))
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        try
                        {
                            while (stream.Position < stream.Length)
                            {
                                LogEntry<K, V> entry = (LogEntry<K, V>)formatter.Deserialize(stream);
                                if (entry.Type == LogType.Open)
                                {
                                    open[entry.Key] = entry.Value;
                                }
                                else
                                {
                                    open.Remove(entry.Key);
                                }
                            }
                        }
                        catch (Exception ex) when (!(ex is IOException))
                        {
                            // The rest of the file cannot be read; the entries before it stand.
                        }
                    }
                    if (compact)
                    {
                        using (FileStream stream = File.Create(path))
                        {
                            foreach (KeyValuePair<K, V> pair in open)
                            {
                                formatter.Serialize(stream, new LogEntry<K, V>(pair.Key, LogType.Open, pair.Value));
                            }
                        }
                    }
                }
            }
            return open.Values.ToList();
        }

        /// <summary>Appends the entry to the file (made with its folder when missing).</summary>
        public void Insert(LogEntry<K, V> entry)
        {
            lock (formatter)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    formatter.Serialize(stream, entry);
                }
            }
        }
    }
}
