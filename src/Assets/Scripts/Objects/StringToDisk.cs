/// <summary>
/// Writes text to the named file through File.WriteAllText, replacing any existing contents.
/// </summary>
public static class StringToDisk
{
	public static void Write(string fileName, string text)
	{
		System.IO.File.WriteAllText(fileName, text);
	}
}
