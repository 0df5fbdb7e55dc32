// これは Microsoft.Office.Interop.Excel（Excel の相互運用アセンブリ）の代替（スタブ）です。
// NuGet で配布されていないため、Window1.xaml.cs が呼ぶメンバーだけを持ちます。
// Excel 本体は操作せず、ブックを ExcelDataReader で実際に読み込みます。
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlLookAt { xlWhole = 1 }

	public enum XlSearchDirection { xlNext = 1 }

	public class Application
	{
		public Workbooks Workbooks { get; } = new Workbooks();

		// Excel のプロセスは無いので、終了する物は無い
		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		public Workbook Open(string Filename)
		{
			return new Workbook(Filename);
		}
	}

	public class Workbook
	{
		public Sheets Worksheets { get; } = new Sheets();

		internal Workbook(string Filename)
		{
			//	Excel のグリッドの大きさ（.xls は 65536行×256列、.xlsx は 1048576行×16384列）
			bool xls = Path.GetExtension(Filename).Equals(".xls", StringComparison.OrdinalIgnoreCase);
			using (var stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (var reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					var rows = new List<object[]>();
					while (reader.Read())
					{
						var row = new object[reader.FieldCount];
						for (int i = 0; i < row.Length; ++i)
						{
							row[i] = reader.GetValue(i);
						}
						rows.Add(row);
					}
					Worksheets.sheets[reader.Name] = new Worksheet(rows, xls ? 65536 : 1048576, xls ? 256 : 16384);
				} while (reader.NextResult());
			}
		}

		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			Worksheets.sheets.Clear();
		}
	}

	public class Sheets
	{
		internal readonly Dictionary<string, Worksheet> sheets = new Dictionary<string, Worksheet>(StringComparer.OrdinalIgnoreCase);

		//	シート名で取得する
		public object this[object Index] => sheets[Index.ToString()];
	}

	public class Worksheet
	{
		private readonly List<object[]> rows;
		internal readonly int RowMax;
		internal readonly int ColumnMax;

		internal Worksheet(List<object[]> rows, int rowMax, int columnMax)
		{
			this.rows = rows;
			RowMax = rowMax;
			ColumnMax = columnMax;
		}

		public Range Cells => new Range(this, 1, 1, RowMax, ColumnMax, false);

		public Range Columns => new Range(this, 1, 1, RowMax, ColumnMax, true);

		//	Range[Cell1, Cell2]
		public RangeIndexer Range { get; } = new RangeIndexer();

		//	セルの値（空なら null）
		internal object Value(int Row, int Column)
		{
			if (Row > rows.Count || Column > rows[Row - 1].Length)
			{
				return null;
			}
			return rows[Row - 1][Column - 1];
		}
	}

	public class RangeIndexer
	{
		//	2つのセルを角とする範囲
		public Range this[object Cell1, object Cell2]
		{
			get
			{
				var c1 = (Range)Cell1;
				var c2 = (Range)Cell2;
				int row = Math.Min(c1.Row, c2.Row);
				int column = Math.Min(c1.Column, c2.Column);
				return new Range(c1.Sheet, row, column, Math.Max(c1.Row, c2.Row) - row + 1, Math.Max(c1.Column, c2.Column) - column + 1, false);
			}
		}
	}

	public class Range
	{
		internal readonly Worksheet Sheet;
		private readonly int rows;
		private readonly int columns;
		private readonly bool byColumns;	//Columns、EntireColumn は列で数える

		internal Range(Worksheet Sheet, int Row, int Column, int rows, int columns, bool byColumns)
		{
			this.Sheet = Sheet;
			this.Row = Row;
			this.Column = Column;
			this.rows = rows;
			this.columns = columns;
			this.byColumns = byColumns;
		}

		public int Row { get; }

		public int Column { get; }

		public Range Cells => this;

		public int Count => byColumns ? columns : rows * columns;

		public Range EntireColumn => new Range(Sheet, 1, Column, Sheet.RowMax, columns, true);

		//	範囲の左上からの行・列番号（1始まり）のセル
		public object this[object RowIndex, object ColumnIndex] =>
			new Range(Sheet, Row + Convert.ToInt32(RowIndex) - 1, Column + Convert.ToInt32(ColumnIndex) - 1, 1, 1, false);

		//	1セルならその値、複数セルなら1始まりの object[,]
		public object Value
		{
			get
			{
				if (rows == 1 && columns == 1)
				{
					return Sheet.Value(Row, Column);
				}
				var values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
				for (int r = 0; r < rows; ++r)
				{
					for (int c = 0; c < columns; ++c)
					{
						values[r + 1, c + 1] = Sheet.Value(Row + r, Column + c);
					}
				}
				return values;
			}
		}

		/// <summary>
		/// This stub returns exactly what Value returns, whereas in Excel Value2 gives dates and
		/// currency as plain numbers rather than DateTime or decimal.
		/// </summary>
		public object Value2 => Value;

		//	セル内容全体が What と一致する最初のセル（大文字小文字は区別しない）、無ければ null
		public Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder,
			XlSearchDirection SearchDirection, object MatchCase, object MatchByte, object SearchFormat)
		{
			// Unlike Excel, this stub ignores After, LookIn, LookAt, SearchOrder, SearchDirection
			// and MatchCase. It always scans row by row from the top-left cell, matches only the
			// whole cell text, ignoring case, and never wraps around past the After cell.
			string what = What.ToString();
			for (int r = Row; r < Row + rows; ++r)
			{
				for (int c = Column; c < Column + columns; ++c)
				{
					if (string.Equals(Convert.ToString(Sheet.Value(r, c)), what, StringComparison.OrdinalIgnoreCase))
					{
						return new Range(Sheet, r, c, 1, 1, false);
					}
				}
			}
			return null;
		}
	}
}
