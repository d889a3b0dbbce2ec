namespace Model
{
	/// <summary>
	/// A stored document's content as base64, its document type letter and its file extension.
	/// </summary>
	public class clsdok
	{
		public string dokument;
		public string doktype;
		public string extension;

		public clsdok(string dokument, string doktype, string extension)
		{
			this.dokument = dokument;
			this.doktype = doktype;
			this.extension = extension;
		}
	}
}
