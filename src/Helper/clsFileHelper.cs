/*
 * Reads a whole file into memory and returns its content as base64 text.
 */
using System;
using System.IO;

namespace Helper
{
	public class clsFileHelper
	{
		public string Base64FromFile(string path)
		{
			return Convert.ToBase64String(File.ReadAllBytes(path));
		}
	}
}
