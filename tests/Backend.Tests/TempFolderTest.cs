namespace Backend.Tests
{
	/// <summary>
	/// Base of the test classes whose jobs read and write files: a folder of the test's own,
	/// removed afterwards.
	/// </summary>
	public abstract class TempFolderTest : IDisposable
	{
		/// <summary>The folder, with the trailing separator DB expects.</summary>
		protected readonly string temp = Path.Combine(Path.GetTempPath(), "backendtest_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

		protected TempFolderTest()
		{
			Directory.CreateDirectory(temp);
		}

		public void Dispose() => Directory.Delete(temp, true);

		protected string WriteFile(string name, byte[] content)
		{
			File.WriteAllBytes(temp + name, content);
			return temp + name;
		}
	}
}
