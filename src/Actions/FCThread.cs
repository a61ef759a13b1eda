/*
 * Checks whether two files have identical contents. It compares them in 2048-byte blocks, reports
 * progress and polls for cancellation through caller-supplied delegates. FileEquals rejects files
 * of unequal length before opening either one. StreamEquals then reads both streams in step and
 * compares each block with the C runtime memcmp.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace FileOrganiser.Actions
{
	public class FCThread
	{
		[DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
		private static extern int memcmp(byte[] b1, byte[] b2, long count);

		public delegate void OnFileCompareDelegate(long iPos, long iSize);
		public delegate bool OnCancelDelegate();

		public static bool DoCompare(String fileName1, String fileName2, OnFileCompareDelegate On, OnCancelDelegate OnCancel)
		{
			return FileEquals(fileName1, fileName2, On, OnCancel);
		}

		static bool FileEquals(String fileName1, String fileName2, OnFileCompareDelegate On, OnCancelDelegate OnCancel)
		{
			FileInfo fi1 = new FileInfo(fileName1);
			FileInfo fi2 = new FileInfo(fileName2);

			if (fi1.Length == fi2.Length)
			{
				try
				{
					using (FileStream fs1 = new FileStream(fileName1, FileMode.Open, FileAccess.Read))
					{
						using (FileStream fs2 = new FileStream(fileName2, FileMode.Open, FileAccess.Read))
						{
							return StreamEquals(fs1, fs2, On, OnCancel);
						}
					}
				}
				catch (Exception) { }
			}
			return false;
		}

		static bool StreamEquals(Stream stream1, Stream stream2, OnFileCompareDelegate On, OnCancelDelegate OnCancel)
		{
			const int bufferSize = 2048;
			byte[] buffer1 = new byte[bufferSize];
			byte[] buffer2 = new byte[bufferSize];
			bool bret = false;
			// The result is true only when both streams end together. A cancel, unequal read
			// counts or a differing block gives false. For two 5000-byte files the reads are 2048,
			// 2048, 904, then 0 and 0, reporting positions 2048, 4096, 5000 and 5000 of 5000.
			while (!OnCancel())
			{
				int bytesRead = stream1.Read(buffer1, 0, bufferSize);
				int count2 = stream2.Read(buffer2, 0, bufferSize);
				On(stream1.Position, stream1.Length);

				if (bytesRead != count2)
				{
					break;
				}
				if (bytesRead == 0 && count2 == 0)
				{
					bret = true;
					break;
				}

				if (memcmp(buffer1, buffer2, bytesRead) != 0)
				{
					break;
				}
			}
			return bret;
		}
	}
}
