/*
 * Holds grouped files as a tree: each node has a level value, a parent link, child nodes keyed by
 * their level's Value string, and the files filed at that node. Operations take a level path and a
 * start depth, go down one matching child per level, and then act on the node reached, often on
 * its whole subtree. Each node locks itself while it works, and recursion keeps the ancestors'
 * locks held. Paths given to callbacks are rebuilt from parent links and run from the first level
 * below the root.
 */
namespace FileOrganiser.Data
{
	using System;
	using System.Collections.Generic;


	using FileOrganiser.Classes;
	using FileOrganiser.Filters;

	public class FileStructure
	{
		public ISortValue Value;
		public FileStructure Parent;

		/// <summary>
		/// Created on first use; null and empty both mean there are no child groups.
		/// </summary>
		public Dictionary<string, FileStructure> dcFolders;

		/// <summary>
		/// Files at this node, read by index and searched. Each FileInfoEx points back to this node
		/// through its level.
		/// </summary>
		public HashSetEx<FileInfoEx> hsFileInfos;

		public FileStructure()
		{
		}

		public FileStructure(ISortValue isValue, FileStructure fsParent)
		{
			Value = isValue;
			Parent = fsParent;
		}

		public bool IsEmpty()
		{
			lock (this)
			{
				return (hsFileInfos == null || hsFileInfos.Count == 0) && (dcFolders == null || dcFolders.Count == 0);
			}
		}

		/// <summary>
		/// When the path is used up or null, the count covers this node's files plus every
		/// descendant's. Before that, only the matching child is followed, and a missing child
		/// gives 0. Example: root.Count([A], 0) returns the files of A and of everything below it.
		/// </summary>
		public long Count(List<ISortValue> lsLevels, int iLevel)
		{
			lock (this)
			{
				long lCount = 0;

				if (lsLevels == null || iLevel >= lsLevels.Count)
				{
					if (hsFileInfos != null)
					{
						lCount = hsFileInfos.Count;
					}

					if (dcFolders != null)
					{
						foreach (FileStructure fs in dcFolders.Values)
						{
							lCount += fs.Count(lsLevels, iLevel + 1);
						}
					}
				}

				if (lsLevels != null && iLevel < lsLevels.Count)
				{
					if (dcFolders != null && dcFolders.ContainsKey(lsLevels[iLevel].Value))
					{
						lCount = dcFolders[lsLevels[iLevel].Value].Count(lsLevels, iLevel + 1);
					}
				}

				return lCount;
			}
		}

		public void Clear()
		{
			lock (this)
			{
				if (dcFolders != null)
				{
					foreach (FileStructure fs in dcFolders.Values)
					{
						fs.Clear();
					}
					dcFolders.Clear();
				}

				if (hsFileInfos != null)
				{
					hsFileInfos.Clear();
				}
			}
		}

		/// <summary>
		/// lsLevels must not be null. Above the target depth only the matching child is visited.
		/// From the target depth down, the node's files are handled first and then every subgroup.
		/// A child left empty is dropped and reported with its path and a null file, after each of
		/// its lost files was reported.
		/// </summary>
		public void Remove(bool bExact, List<ISortValue> lsLevels, List<FileInfoEx> lsFiles, int iLevel, int iRemoveSession, FileO.OnRemoveItemDelegate OnRemoveItem, FileO.CancelDelegate Cancel, Object oParam)
		{
			lock (this)
			{
				if (iLevel >= lsLevels.Count)
				{
					if (hsFileInfos != null)
					{
						List<ISortValue> lsParent = GetLevels();

						if (lsFiles == null)
						{
							// Walks from the end so that RemoveAt doesn't shift the indexes still
							// to be visited.
							for (int i = hsFileInfos.Count - 1; i >= 0; i--)
							{
								FileInfoEx fie = hsFileInfos[i];
								hsFileInfos.RemoveAt(i);
								if (OnRemoveItem != null)
								{
									OnRemoveItem(lsParent, fie, oParam);
								}
							}
						}
						else
						{
							// Each listed file is removed at most once per node. It is matched by
							// reference when bExact is set and by Equal otherwise, and the listed
							// instance, not the stored one, goes to the callback. The same list is
							// passed on to every subgroup.
							foreach (FileInfoEx fie in lsFiles)
							{
								for (int i = hsFileInfos.Count - 1; i >= 0; i--)
								{
									if ((bExact && (object)fie == (object)hsFileInfos[i]) || (!bExact && fie.Equal(hsFileInfos[i])))
									{
										hsFileInfos.RemoveAt(i);
										if (OnRemoveItem != null)
										{
											OnRemoveItem(lsParent, fie, oParam);
										}
										break;
									}
								}
							}
						}
					}

					if (dcFolders != null)
					{
						// Keys are copied first because the loop removes entries from dcFolders,
						// and enumerating the dictionary directly would then fail.
						List<String> slFolderKeys = new List<String>();
						foreach (String sKey in dcFolders.Keys)
						{
							slFolderKeys.Add(sKey);
						}
						foreach (String sKey in slFolderKeys)
						{
							FileStructure fs = dcFolders[sKey];
							fs.Remove(bExact, lsLevels, lsFiles, iLevel + 1, iRemoveSession, OnRemoveItem, Cancel, oParam);
							if (fs.IsEmpty() && dcFolders.Remove(sKey))
							{
								List<ISortValue> lsParent = GetLevels();
								lsParent.Add(fs.Value);
								if (OnRemoveItem != null)
								{
									OnRemoveItem(lsParent, null, oParam);
								}
							}
						}
					}
				}

				if (iLevel < lsLevels.Count)
				{
					if (dcFolders != null && dcFolders.ContainsKey(lsLevels[iLevel].Value))
					{
						if (iLevel + 1 >= lsLevels.Count && lsFiles == null)
						{
							dcFolders[lsLevels[iLevel].Value].Remove(bExact, lsLevels, null, iLevel + 1, iRemoveSession, OnRemoveItem, Cancel, oParam);
						}
						else
						{
							dcFolders[lsLevels[iLevel].Value].Remove(bExact, lsLevels, lsFiles, iLevel + 1, iRemoveSession, OnRemoveItem, Cancel, oParam);
						}
						if (dcFolders[lsLevels[iLevel].Value].IsEmpty() && dcFolders.Remove(lsLevels[iLevel].Value))
						{
							List<ISortValue> lsParent = GetLevels();
							lsParent.Add(lsLevels[iLevel]);
							if (OnRemoveItem != null)
							{
								OnRemoveItem(lsParent, null, oParam);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: node C under B under A under the root gives [A, B, C], without the root's own
		/// Value. The list is new on each call, so callers may append to it.
		/// </summary>
		private List<ISortValue> GetLevels()
		{
			lock (this)
			{
				List<ISortValue> lsLevels = new List<ISortValue>();

				FileStructure fs = this;
				while (fs.Parent != null)
				{
					lsLevels.Insert(0, fs.Value);
					fs = fs.Parent;
				}

				return lsLevels;
			}
		}

		/// <summary>
		/// Returns the node at the end of the path, or null when a level is missing. An empty path
		/// also gives null, not this node.
		/// </summary>
		public FileStructure GetLevel(List<ISortValue> lsLevels, int iLevel)
		{
			lock (this)
			{
				if (iLevel < lsLevels.Count)
				{
					if (dcFolders != null && dcFolders.ContainsKey(lsLevels[iLevel].Value))
					{
						if (iLevel + 1 >= lsLevels.Count)
						{
							return dcFolders[lsLevels[iLevel].Value];
						}
						else
						{
							return dcFolders[lsLevels[iLevel].Value].GetLevel(lsLevels, iLevel + 1);
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the stored instance for each path, in path order: either a new instance or an
		/// equal file already at that node.
		/// </summary>
		public List<FileInfoEx> Add(List<List<ISortValue>> lslsLevels, int iLevel, System.IO.FileInfo ofi, FileO.OnOrganiseItemDelegate OnOrganiseItem, Object oParam)
		{
			List<FileInfoEx> lsfiResult = new List<FileInfoEx>();

			foreach (List<ISortValue> lsLevels in lslsLevels)
			{
				lsfiResult.Add(Add(lsLevels, iLevel, ofi, OnOrganiseItem, oParam));
			}

			return lsfiResult;
		}

		/// <summary>
		/// At the target depth, a file equal to one already stored is not added again; the existing
		/// instance is returned and no callback runs. A new group is reported with a null file, and
		/// a newly stored file is reported with its group's path. Parent is null at the root, so a
		/// path needs at least one level.
		/// </summary>
		public FileInfoEx Add(List<ISortValue> lsLevels, int iLevel, System.IO.FileInfo ofi, FileO.OnOrganiseItemDelegate OnOrganiseItem, Object oParam)
		{
			FileInfoEx fie = null;

			if (iLevel >= lsLevels.Count)
			{
				List<ISortValue> lsParent = null;
				fie = new FileInfoEx { level = this, fi = ofi, selection = 0};

				lock (this)
				{
					if (hsFileInfos == null)
					{
						hsFileInfos = new HashSetEx<FileInfoEx>(new FileInfoExComparer());
					}

					FileInfoEx fie2 = hsFileInfos.Find(delegate(FileInfoEx f)
					{
						return f.Equal(fie);
					});
					if (fie2 == null)
					{
						hsFileInfos.Add(fie);
						// Looks this node up through its parent, which gives the same path as
						// GetLevels on this node.
						lsParent = Parent.dcFolders[lsLevels[iLevel - 1].Value].GetLevels();
					}
					else
					{
						fie = fie2;
					}
				}

				if (lsParent != null)
				{
					if (OnOrganiseItem != null)
					{
						OnOrganiseItem(lsParent, fie, oParam);
					}
				}
			}
			else
			{
				List<ISortValue> lsParent = null;

				lock (this)
				{
					if (dcFolders == null)
					{
						dcFolders = new Dictionary<string, FileStructure>();
					}

					if (!dcFolders.ContainsKey(lsLevels[iLevel].Value))
					{
						dcFolders.Add(lsLevels[iLevel].Value, new FileStructure(lsLevels[iLevel], this));
						lsParent = dcFolders[lsLevels[iLevel].Value].GetLevels();
					}
				}

				// The new group's callback runs after this node's lock is released, but ancestors
				// reached by the recursion still hold theirs.
				if (lsParent != null)
				{
					if (OnOrganiseItem != null)
					{
						OnOrganiseItem(lsParent, null, oParam);
					}
				}

				lock (this)
				{
					fie = dcFolders[lsLevels[iLevel].Value].Add(lsLevels, iLevel + 1, ofi, OnOrganiseItem, oParam);
				}
			}

			return fie;
		}

		/// <summary>
		/// Before the target depth only the matching child is followed, and a missing child reports
		/// nothing. At the target, this node's files are reported from last to first, each stamped
		/// with iSelectSession when it is above 0. With bShowOwn false, every subgroup is reported
		/// as well. Cancel is checked at each node, file and child.
		/// </summary>
		public void Select(List<ISortValue> lsLevels, int iLevel, bool bShowOwn, int iSelectSession, FileO.OnSelectItemDelegate OnSelectItem, FileO.CancelDelegate Cancel, Object oParam)
		{
			lock (this)
			{
				if (Cancel != null)
				{
					if (Cancel())
					{
						return;
					}
				}

				if (lsLevels != null && iLevel < lsLevels.Count)
				{
					if (dcFolders != null && dcFolders.ContainsKey(lsLevels[iLevel].Value))
					{
						dcFolders[lsLevels[iLevel].Value].Select(lsLevels, iLevel + 1, bShowOwn, iSelectSession, OnSelectItem, Cancel, oParam);
					}

					return;
				}

				if (hsFileInfos != null)
				{
					for (int i = hsFileInfos.Count - 1; i >= 0; i--)
					{
						FileInfoEx fie = hsFileInfos[i];

						if (Cancel != null)
						{
							if (Cancel())
							{
								return;
							}
						}

						if (iSelectSession > 0)
						{
							fie.selection = iSelectSession;
						}

						OnSelectItem(GetLevels(), fie, oParam);
					}
				}

				if (dcFolders != null && !bShowOwn)
				{
					List<String> slFolderKeys = new List<String>();
					foreach (String sKey in dcFolders.Keys)
					{
						slFolderKeys.Add(sKey);
					}
					foreach (String sKey in slFolderKeys)
					{
						FileStructure fs = dcFolders[sKey];

						if (Cancel != null)
						{
							if (Cancel())
							{
								return;
							}
						}

						fs.Select(lsLevels, iLevel + 1, bShowOwn, iSelectSession, OnSelectItem, Cancel, oParam);
					}
				}
			}
		}

		/// <summary>
		/// Each source file is added under its destination paths first and, when moving, removed
		/// from the source afterwards. With lsLevelsDst set there is one destination, and the file
		/// keeps its path from the last source level down. Example: source [A, B], file at [A, B,
		/// C] and destination [X] give [X, B, C].
		/// </summary>
		public void Transfer(bool bMove, List<ISortValue> lsLevelsSrc, List<FileInfoEx> lsFESrc, List<ISortValue> lsLevelsDst, IFilter dstFilter, FileO.OnOrganiseItemDelegate OnOrganiseItem, FileO.OnRemoveItemDelegate OnRemoveItem, FileO.CancelDelegate Cancel, Object oParam)
		{
			List<List<ISortValue>> lslsLevelsDst = new List<List<ISortValue>>();

			foreach (FileInfoEx fie in lsFESrc)
			{
				if (Cancel != null)
				{
					if (Cancel())
					{
						return;
					}
				}

				lslsLevelsDst.Clear();
				if (lsLevelsDst != null)
				{
					lslsLevelsDst.Add(new List<ISortValue>(lsLevelsDst));
					List<ISortValue> sl = fie.level.GetLevels();

					// An empty or null source path, or one that differs by reference from the
					// start of the file's path, puts the file directly into lsLevelsDst with no
					// subpath.
					bool bStart = false;
					if (lsLevelsSrc != null && lsLevelsSrc.Count > 0)
					{
						if (lsLevelsSrc.Count <= sl.Count)
						{
							for (int i = 0; i < lsLevelsSrc.Count; i++)
							{
								if ((object)lsLevelsSrc[i] != (object)sl[i])
								{
									bStart = true;
								}
							}
						}
					}
					else
					{
						bStart = true;
					}
					if (bStart)
					{
						sl.Clear();
					}
					else
					{
						sl.RemoveRange(0, lsLevelsSrc.Count - 1);
					}
					lslsLevelsDst[0].AddRange(sl);
				}
				else if (dstFilter != null)
				{
					// With no destination path, the file's current path is extended by each path
					// the filter gives, one destination per filter path.
					lslsLevelsDst.Add(fie.level.GetLevels());
					List<List<ISortValue>> sll = dstFilter.GetLevels(fie.fi);
					if (sll != null)
					{
						for (int i = 0; i < sll.Count; i++)
						{
							if (i > 0)
							{
								lslsLevelsDst.Add(fie.level.GetLevels());
							}
							lslsLevelsDst[i].AddRange(sll[i]);
						}
					}
				}

				// With neither lsLevelsDst nor dstFilter there is no destination, so nothing is
				// added and a move only removes the file.
				List<FileInfoEx> lsAdded = Add(lslsLevelsDst, 0, fie.fi, OnOrganiseItem, oParam);

				// A file moved to the group it already sits in comes back from Add as itself, and
				// stays.
				if (bMove && !lsAdded.Contains(fie))
				{
					// The exact instance is removed, so an equal-looking copy just added elsewhere
					// is not taken out. A null source path searches the whole tree, as an empty one
					// does.
					Remove(true, lsLevelsSrc ?? new List<ISortValue>(), new List<FileInfoEx>() { fie }, 0, -1, OnRemoveItem, Cancel, oParam);
				}
			}
		}
	}
}
