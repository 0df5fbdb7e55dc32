/*
 * Opens ItakatuBello.xlsx through the Excel interop types and checks the layout the application
 * reads. The number of verbs comes from row 1, counting from column 3 until the first empty cell.
 * Column 2, rows 2 to 111, must hold every asked name exactly once. Every verb column must have a
 * form on each named row, except Imperativo :Io.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace ItakatuBello.Tests
{
    /// <summary>
    /// ItakatuBello.xlsx を ExcelAutomation_G_Init と同じく開き、InfInit・CheckToRow・Question_G が読む形を確かめる
    /// </summary>
    public class WorkbookTests
    {
        // Window1.ConjBase0 と Window1.ConjBase（Window1 は WPF 無しでは読み込めないため値で書く）
        private static readonly string[] ConjBase0 = { "Participio presente", "Gerundio", "Participio passato", "Ausiliare" };
        /// <summary>
        /// 15 tenses times 6 persons give 90 names, and ConjBase0 adds 4 more, so 94 names must fit
        /// in the 110 rows that are read.
        /// </summary>
        private static readonly string[] ConjBase =
        {
            "Indicativo Presente", "Indicativo Imperfetto", "Passato remoto", "Futuro", "Passato prossimo",
            "Trapassato prossimo", "Trapassato remoto", "Futuro anteriore", "Congiuntivo Presente", "Congiuntivo Imperfetto",
            "Congiuntivo Passato prossimo", "Congiuntivo Trapassato prossimo", "Condizionale Presente", "Condizionale Passato", "Imperativo"
        };

        [Fact]
        public void EveryAskedNameIsThereOnce_WithAFormForEveryVerb()
        {
            var excelApp = new Application();
            var workbook = excelApp.Workbooks.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ItakatuBello.xlsx"));
            var sheet = (Worksheet)workbook.Worksheets["Sheet1"];
            // Convert.ToString turns an empty cell's null into an empty string, so empty cells
            // compare equal to "".
            string Cell(int row, int column) => Convert.ToString(((Range)sheet.Cells[row, column]).Value2);

            int verbs = 0;
            // Counting stops at the first empty header, so a gap in row 1 would make the verb
            // count short.
            while (Cell(1, 3 + verbs) != "")
            {
                ++verbs;
            }
            Assert.True(verbs >= 24);

            var names = Enumerable.Range(2, 110).Select(row => Cell(row, 2)).ToList();
            // Names take the form tense + " :" + person, for example "Futuro :Noi".
            var asked = ConjBase0.Concat(ConjBase.SelectMany(c => new[] { "Io", "Tu", "Lui", "Noi", "Voi", "Loro" }.Select(p => c + " :" + p)));
            foreach (string name in asked)
            {
                Assert.Single(names, name);
                // Imperativo :Io must still appear exactly once, because Assert.Single runs before
                // this check, but its forms are not required.
                if (name == "Imperativo :Io")
                {
                    continue;
                }
                // List index 0 holds row 2, so adding 2 turns the index back into a sheet row.
                int row = names.IndexOf(name) + 2;
                for (int column = 3; column < 3 + verbs; ++column)
                {
                    Assert.NotEqual("", Cell(row, column));
                }
            }
            workbook.Close(false, Type.Missing, Type.Missing);
            excelApp.Quit();
        }
    }
}
