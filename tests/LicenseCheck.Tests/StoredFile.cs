/*
 * Creates a licence file in the folder Utils reads from, encrypted the way Utils decrypts it:
 * UTF-8 text, then AES with Utils' key and IV, then Base64. Disposing deletes the file.
 */
namespace Bellabex.LicenseCheck.Tests
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;

	// Writes a stored file as Utils reads it, and removes it when disposed.
	public sealed class StoredFile : IDisposable
	{
		private readonly string path;

		public StoredFile(string fileName, string text)
		{
			var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LicenseCheck");
			// The folder may not exist yet, and WriteAllText replaces any file of that name
			// already there.
			Directory.CreateDirectory(folder);
			this.path = Path.Combine(folder, fileName);

			var plain = Encoding.UTF8.GetBytes(text);
			using var aes = Aes.Create();
			using var encryptor = aes.CreateEncryptor(Utils.FileKey, Utils.FileIv);
			File.WriteAllText(this.path, Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length)));
		}

		public void Dispose() => File.Delete(this.path);
	}
}
