public static class StringToDisk
{
	public static void Write(string fileName, string text)
	{
	}
}
