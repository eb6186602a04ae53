using System.IO;

namespace WelveNix
{
	public static class FileSystemUtil
	{
		/// <summary>
		/// Copies a shipped seed file into place. An existing target is kept, so data downloaded
		/// since the first start is not overwritten by the seed; a missing source copies nothing.
		/// </summary>
		public static void CopyFile(string sourcePath, string targetPath)
		{
			if (File.Exists(sourcePath) && !File.Exists(targetPath))
			{
				File.Copy(sourcePath, targetPath);
			}
		}
		
		public static string ReadString(string path)
		{
			return File.ReadAllText(path);
		}
		
		public static void WriteString(string path, string data)
		{
			File.WriteAllText(path, data);
		}
		
		public static byte[] ReadAllBytes(string path)
		{
			return File.ReadAllBytes(path);
		}
		
		public static void WriteAllBytes(string path, byte[] data)
		{
			File.WriteAllBytes(path, data);
		}
	}
}
