// Stand-in for the outside spreadsheet library: the workbook interfaces the ODBC plug-in uses to name the used
// range of each worksheet. No workbook package is wired in yet, so opening a workbook reports that it is not supported.
using System;
using System.Collections;

namespace Syncfusion.XlsIO
{
	public enum ExcelOpenType
	{
		Automatic,
		CSV,
		TabDelimited
	}

	public interface IRange
	{
		bool IsBlank { get; }
	}

	public interface IName
	{
		IRange RefersToRange { get; set; }
	}

	public interface INames
	{
		IName this[string name] { get; }
		IName Add(string name);
		bool Contains(string name);
	}

	public interface IWorksheet
	{
		string Name { get; }
		IRange UsedRange { get; }
		bool UsedRangeIncludesFormatting { get; set; }
	}

	public interface IWorksheets : IEnumerable
	{
	}

	public interface IWorkbook
	{
		INames Names { get; }
		IWorksheets Worksheets { get; }
		void Close(bool saveChanges);
	}

	public interface IWorkbooks
	{
		IWorkbook Open(string fileName, ExcelOpenType openType);
	}

	public interface IApplication
	{
		IWorkbooks Workbooks { get; }
	}

	public class ExcelEngine : IDisposable
	{
		private sealed class Application : IApplication, IWorkbooks
		{
			public IWorkbooks Workbooks
			{
				get { return this; }
			}

			public IWorkbook Open(string fileName, ExcelOpenType openType)
			{
				throw new NotSupportedException("No spreadsheet package is available to open " + fileName + ".");
			}
		}

		private readonly IApplication excel = new Application();

		public IApplication Excel
		{
			get { return excel; }
		}

		public void Dispose()
		{
		}
	}
}
