/*
 * Keeps disposable values under keys by storing each value in a list and mapping each key to that
 * value's list position. Clear disposes every non-null value before emptying both stores.
 * Enumeration walks the key-to-index map and fetches each value from the list by its index.
 * DictionaryEx adds nothing to Dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FileOrganiser.Classes
{
	public class DictionaryEx<K, V> : Dictionary<K, V>
	{
	}
	public class DisposingDictionary<K, V> : IEnumerable<KeyValuePair<K, V>> where V : class, IDisposable
	{
		private Dictionary<K, int> dcIndex = new Dictionary<K, int>();
		private List<V> lsData = new List<V>();

		public V this[K k]
		{
			get { return lsData[dcIndex[k]]; }
			set { lsData[dcIndex[k]] = value; }
		}

		/// <summary>
		/// A new key appends its value and records index Count - 1, so the third distinct key added
		/// gets index 2; a repeated key reuses its existing slot.
		/// </summary>
		public void Add(K key, V value)
		{
			if (dcIndex.ContainsKey(key))
				lsData[dcIndex[key]] = value;
			else
			{
				lsData.Add(value);

				dcIndex.Add(key, lsData.Count - 1);
			}
		}

		public bool ContainsKey(K key)
		{
			return dcIndex.ContainsKey(key);
		}

		public void Clear()
		{
			for (int i = 0; i < lsData.Count; i++)
			{
				if (lsData[i] != null)
				{
					lsData[i].Dispose();
					lsData[i] = null;
				}
			}

			lsData.Clear();
			dcIndex.Clear();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<KeyValuePair<K,V>> GetEnumerator()
		{
			return new Enumerator(this);
		}

		public class Enumerator : IEnumerator<KeyValuePair<K, V>>
		{
			private DisposingDictionary<K, V> dcEx;
			private Dictionary<K, int>.Enumerator enumerator;

			public Enumerator(DisposingDictionary<K, V> dcEx)
			{
				this.dcEx = dcEx;

				enumerator = dcEx.dcIndex.GetEnumerator();
			}
			public bool MoveNext()
			{
				return enumerator.MoveNext();
			}

			public void Dispose()
			{
				enumerator.Dispose();
			}

			public void Reset() { }

			public Object Current { get { return ((IEnumerator<KeyValuePair<K, V>>)this).Current; } }

			KeyValuePair<K, V> IEnumerator<KeyValuePair<K, V>>.Current
			{
				get
				{
					// Pairs the current key with the list entry at its stored index, so values
					// come out in the map's key order.
					return new KeyValuePair<K, V>(enumerator.Current.Key, dcEx.lsData[enumerator.Current.Value]);
				}
			}
		}
	}
}
