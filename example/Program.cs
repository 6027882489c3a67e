// The start: does the host program's part for the ODBC plug-in (see README.md).
namespace Example
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			return 0;
		}
	}
}
