namespace FileOrganiser.Classes
{
    /// <summary>
    /// A key and a value that can be replaced while the pair sits in a list.
    /// </summary>
    public class KVItem<K, V>
    {
        public KVItem(K key, V value)
        {
            Key = key;
            Value = value;
        }

        public K Key { get; private set; }
        public V Value { get; set; }
    }
}
