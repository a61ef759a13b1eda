/*
 * Builds and edits an in-memory grouping of files on disk, kept in a FileStructure tree under one
 * root. Organising walks the given paths and their subfolders depth first and files each matching
 * file under every level path the filter gives it. Select, remove and transfer calls pass a level
 * path down to the tree and report through caller delegates, passing the caller's object back
 * unchanged. The all-at-once forms first collect the tree's per-item reports into a list and then
 * deliver that list.
 */
namespace FileOrganiser.Data
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using FileOrganiser.Classes;
	using FileOrganiser.Cultures;
	using FileOrganiser.Filters;
	using FileOrganiser.Masks;

	public class FileO
	{
		public delegate bool CancelDelegate();
		public delegate bool OnOrganiseItemDelegate(List<ISortValue> lsLevels, FileInfoEx fi, Object oParam);
		public delegate void OnOrganiseProgressDelegate(String sStatusText);
		public delegate void OnRemoveAllItemsDelegate(List<ISortValue> lsLevels, List<FileInfoEx> lsItems, Object oParam);
		public delegate void OnRemoveItemDelegate(List<ISortValue> lsLevels, FileInfoEx fi, Object oParam);
		public delegate void OnSelectAllItemsDelegate(List<FileInfoEx> lsItems, Object oParam);
		public delegate void OnSelectItemDelegate(List<ISortValue> sLevels, FileInfoEx fi, Object oParam);
		public delegate void OnSelectItemsProgressDelegate(String sStatusText);
		public delegate void OnTransferItemDelegate(bool bMove, List<ISortValue> lsSrcLevels, FileInfoEx fiSrc, List<ISortValue> lsDstLevels, FileInfoEx fiDst, Object oParam);

		private FileStructure fsRoot;
		/// <summary>
		/// Read by OnRemoveItem: when true, a group-removal report never merges into an earlier
		/// entry for the same level, and a file reported after a group-removal entry starts a new
		/// entry.
		/// </summary>
		private bool bFillAll = true;

		public FileO()
		{
			fsRoot = new FileStructure();
		}

		public bool IsEmpty()
		{
			return fsRoot.IsEmpty();
		}

		public long Count(List<ISortValue> lsLevels)
		{
			return fsRoot.Count(lsLevels, 0);
		}

		public void Clear()
		{
			fsRoot.Clear();
		}

		public void DoOrganise(List<String> sItems, IMask mask, IFilter filter, OnOrganiseItemDelegate OnOrganiseItem,
			OnOrganiseProgressDelegate OnOrganiseProgress, CancelDelegate Cancel, Object oParam)
		{
			Organise(sItems, mask, filter, "", OnOrganiseItem, OnOrganiseProgress, Cancel, oParam);
		}

		/// <summary>
		/// Progress text is the parent's prefix plus the count of items still left at this depth
		/// and a backslash. With an empty prefix and three paths it reports "3 \", the first path's
		/// subfolders report under the prefix "3 \ ", and once that path is done it reports "2 \".
		/// An exception ends this list's walk without being reported, and the caller's loop goes on
		/// with its next item.
		/// </summary>
		private void Organise(List<String> sItems, IMask mask, IFilter filter, String sStatusText, OnOrganiseItemDelegate OnOrganiseItem,
			OnOrganiseProgressDelegate OnOrganiseProgress, CancelDelegate Cancel, Object oParam)
		{
			if (Cancel != null && Cancel())
				return;

			if (sItems == null || sItems.Count == 0)
				return;

			try
			{
				int iItemsCount = sItems.Count;

				OnOrganiseProgress(sStatusText + iItemsCount.ToString() + " \\ ");

				foreach (String s in sItems)
				{
					if (Cancel != null && Cancel())
						return;

					IFileFind ff = new FileFindWin32(s);

					foreach (FileInfo fi in ff.GetFiles(mask))
					{
						if (Cancel != null && Cancel())
							return;

						AddFileInfo(fi, filter, OnOrganiseItem, oParam);
					}

					Organise(new List<DirectoryInfo>(ff.GetFolders()).Select(x => x.FullName), mask, filter, sStatusText + iItemsCount.ToString() + " \\ ", OnOrganiseItem, OnOrganiseProgress, Cancel, oParam);

					iItemsCount--;
					OnOrganiseProgress(sStatusText + iItemsCount.ToString() + " \\ ");
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// A null or empty result from the filter becomes one path with a single Unknown level, so
		/// the file still gets a group. Otherwise the file is added once per path, so it can sit in
		/// several groups.
		/// </summary>
		private List<List<ISortValue>> GetFilerLevels(FileInfo fi, IFilter filter)
		{
			List<List<ISortValue>> lslsLevels = filter.GetLevels(fi);
			if (lslsLevels == null || lslsLevels.Count == 0)
			{
				lslsLevels = new List<List<ISortValue>>() { new List<ISortValue>() { new StringValue { Value = Program.Unknown, Sort = Program.Unknown } } };
			}
			return lslsLevels;
		}

		private void AddFileInfo(FileInfo fi, IFilter filter, OnOrganiseItemDelegate OnOrganiseItem, Object oParam)
		{
			fsRoot.Add(GetFilerLevels(fi, filter), 0, fi, OnOrganiseItem, oParam);
		}

		/// <summary>
		/// Files found under lsLevels come first in the single list given to OnSelectAllItems,
		/// followed by lsItems. A null lsLevels skips the tree.
		/// </summary>
		public void DoSelectAll(List<ISortValue> lsLevels, List<FileInfoEx> lsItems, bool bShowOwn, int iSelectSession, OnSelectAllItemsDelegate OnSelectAllItems, CancelDelegate Cancel, Object oParam)
		{
			List<FileInfoEx> lsfiResult = new List<FileInfoEx>();

			if (lsLevels != null)
			{
				fsRoot.Select(lsLevels, 0, bShowOwn, iSelectSession, OnSelectItem, Cancel, lsfiResult);
			}

			if (lsItems != null)
			{
				lsfiResult.AddRange(lsItems);
			}

			OnSelectAllItems(lsfiResult, oParam);
		}

		/// <summary>
		/// Collector for DoSelectAll: here oParam is the result list passed through Select, not the
		/// caller's object.
		/// </summary>
		private void OnSelectItem(List<ISortValue> sLevels, FileInfoEx fi, Object oParam)
		{
			List<FileInfoEx> lsfiResult = (List<FileInfoEx>)oParam;

			lsfiResult.Add(fi);
		}

		public void DoSelect(List<ISortValue> lsLevels, bool bShowOwn, int iSelectSession, OnSelectItemDelegate OnSelectItem, CancelDelegate Cancel, Object oParam)
		{
			fsRoot.Select(lsLevels, 0, bShowOwn, iSelectSession, OnSelectItem, Cancel, oParam);
		}

		/// <summary>
		/// The tree reports each removed file and each emptied group to OnRemoveItem below, which
		/// merges them by level into sldrResult. The caller then gets one call per entry, in the
		/// order the entries were made, and a null list means the group itself was removed.
		/// </summary>
		public void DoRemoveAll(bool bExact, List<ISortValue> lsLevels, List<FileInfoEx> lsItems, int iRemoveSession, OnRemoveAllItemsDelegate OnRemoveAllItems, CancelDelegate Cancel, Object oParam)
		{
			List<KVItem<List<ISortValue>, List<FileInfoEx>>> sldrResult = new List<KVItem<List<ISortValue>, List<FileInfoEx>>>();

			fsRoot.Remove(bExact, lsLevels, lsItems, 0, iRemoveSession, OnRemoveItem, Cancel, sldrResult);

			foreach (KVItem<List<ISortValue>, List<FileInfoEx>> kvItem in sldrResult)
			{
				if (Cancel != null && Cancel())
					return;

				OnRemoveAllItems(kvItem.Key, kvItem.Value, oParam);
			}
		}

		public void DoRemove(bool bExact, List<ISortValue> lsLevels, List<FileInfoEx> lsItems, int iRemoveSession, OnRemoveItemDelegate OnRemoveItem, CancelDelegate Cancel, Object oParam)
		{
			fsRoot.Remove(bExact, lsLevels, lsItems, 0, iRemoveSession, OnRemoveItem, Cancel, oParam);
		}

		private void OnRemoveItem(List<ISortValue> sLevels, FileInfoEx fi, Object oParam)
		{
			List<KVItem<List<ISortValue>, List<FileInfoEx>>> sldrResult = (List<KVItem<List<ISortValue>, List<FileInfoEx>>>)oParam;

			foreach (KVItem<List<ISortValue>, List<FileInfoEx>> kvItem in sldrResult)
			{
				// Entries match only when the paths are the same length and their last levels are
				// the same object; earlier levels are not compared.
				if (kvItem.Key.Count == sLevels.Count)
				{
					for (int i = 0; i < sLevels.Count; i++)
					{
						if ((object)kvItem.Key[i] == (object)sLevels[i] && (i + 1) == sLevels.Count)
						{
							// Example: removing files a and b from group X and then emptying X
							// gives [(X,[a,b]), (X,null)]. A second group report for X with no
							// file then returns at the null entry.
							if (kvItem.Value == null)
							{
								if (fi == null)
								{
									return;
								}
								else if (bFillAll)
								{
									continue;
								}
								else
								{
									return;
								}
							}
							else
							{
								if (fi == null)
								{
									if (bFillAll)
									{
										continue;
									}
									else
									{
										kvItem.Value.Clear();
										kvItem.Value = null;
										return;
									}
								}
								else
								{
									kvItem.Value.Add(fi);
									return;
								}
							}
						}
					}
				}
			}

			if (fi == null)
			{
				sldrResult.Add(new KVItem<List<ISortValue>, List<FileInfoEx>>(sLevels, null));
			}
			else
			{
				sldrResult.Add(new KVItem<List<ISortValue>, List<FileInfoEx>>(sLevels, new List<FileInfoEx>() { fi }));
			}
		}

		/// <summary>
		/// With SrcItems null, every file under SrcLevels, subgroups included, is gathered first;
		/// the session of -1 leaves selection marks unchanged. A given SrcItems list is used as it
		/// is, and SrcLevels then only shapes destination paths and the removal done by a move.
		/// </summary>
		public void DoTransferAll(bool bMove, List<ISortValue> SrcLevels, List<FileInfoEx> SrcItems, List<ISortValue> DstLevels, IFilter DstFilter,
			OnOrganiseItemDelegate OnOrganiseItem, OnRemoveItemDelegate OnRemoveItem, CancelDelegate CancelTransfering, Object oParam)
		{
			if (SrcItems == null)
			{
				SrcItems = new List<FileInfoEx>();
				DoSelectAll(SrcLevels, SrcItems, false, -1, OnSelectAllItemsTransfer, CancelTransfering, SrcItems);
			}
			fsRoot.Transfer(bMove, SrcLevels, SrcItems, DstLevels, DstFilter, OnOrganiseItem, OnRemoveItem, CancelTransfering, oParam);
		}

		private void OnSelectAllItemsTransfer(List<FileInfoEx> lsItems, Object oParam)
		{
			((List<FileInfoEx>)oParam).AddRange(lsItems);
		}

	}
}
