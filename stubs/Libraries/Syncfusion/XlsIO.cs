// Stand-in for the outside spreadsheet library: the workbook interfaces the ODBC plug-in uses to name the used
// range of each worksheet. It hands on to the ClosedXML package, which reads and writes .xlsx workbooks.
using System;
using System.Collections;
using System.Collections.Generic;
using ClosedXML.Excel;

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

			/// <summary>
			/// openType is ignored in this stub, so every file is read as an .xlsx workbook through
			/// ClosedXML, whereas XlsIO parses CSV and tab-delimited text for those open types.
			/// </summary>
			public IWorkbook Open(string fileName, ExcelOpenType openType)
			{
				return new Workbook(new XLWorkbook(fileName));
			}
		}

		private readonly IApplication excel = new Application();

		public IApplication Excel
		{
			get { return excel; }
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike XlsIO's ExcelEngine, which releases its
		/// workbooks here, so each workbook opened through it has to be closed on its own.
		/// </summary>
		public void Dispose()
		{
		}
	}

	internal sealed class Workbook : IWorkbook, INames, IWorksheets
	{
		private readonly XLWorkbook book;

		public Workbook(XLWorkbook book)
		{
			this.book = book;
		}

		public INames Names
		{
			get { return this; }
		}

		public IWorksheets Worksheets
		{
			get { return this; }
		}

		public void Close(bool saveChanges)
		{
			if (saveChanges)
				book.Save();
			book.Dispose();
		}

		// A workbook-level name; it is written when it is given a range.
		public IName this[string name]
		{
			get { return new Name(book, name); }
		}

		public IName Add(string name)
		{
			return new Name(book, name);
		}

		public bool Contains(string name)
		{
			return book.DefinedNames.Contains(name);
		}

		public IEnumerator GetEnumerator()
		{
			foreach (IXLWorksheet sheet in book.Worksheets)
				yield return new Worksheet(sheet);
		}
	}

	internal sealed class Name : IName
	{
		private readonly XLWorkbook book;
		private readonly string name;

		public Name(XLWorkbook book, string name)
		{
			this.book = book;
			this.name = name;
		}

		public IRange RefersToRange
		{
			get
			{
				IXLDefinedName defined;
				if (!book.DefinedNames.TryGetValue(name, out defined))
					return null;
				foreach (IXLRange range in defined.Ranges)
					return new Range(range);
				return null;
			}
			set
			{
				IXLRange range = ((Range)value).XLRange;
				IXLDefinedName defined;
				if (book.DefinedNames.TryGetValue(name, out defined))
					defined.SetRefersTo(range);
				else
					book.DefinedNames.Add(name, range);
			}
		}
	}

	internal sealed class Worksheet : IWorksheet
	{
		private readonly IXLWorksheet sheet;

		public Worksheet(IXLWorksheet sheet)
		{
			this.sheet = sheet;
			UsedRangeIncludesFormatting = true;
		}

		public string Name
		{
			get { return sheet.Name; }
		}

		// The cells from the first to the last used one; blank on a sheet with nothing in it.
		public IRange UsedRange
		{
			get { return new Range(sheet.RangeUsed(UsedRangeIncludesFormatting ? XLCellsUsedOptions.All : XLCellsUsedOptions.Contents)); }
		}

		public bool UsedRangeIncludesFormatting { get; set; }
	}

	internal sealed class Range : IRange
	{
		public Range(IXLRange range)
		{
			XLRange = range;
		}

		public IXLRange XLRange { get; private set; }

		public bool IsBlank
		{
			get { return XLRange == null || XLRange.IsEmpty(); }
		}
	}
}
