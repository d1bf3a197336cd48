/*
 * Builds a workbook through IXlsHandler, once as binary .xls and once as .xlsx, then saves and
 * releases it. It loads the file back through the same handler and reads each written value and
 * format. It then opens the file with NPOI to check the picture, the header and the formula text.
 * Other tests check R1C1 formula translation and that missing files are refused.
 */
using System;
using System.IO;
using ElnoDor;
using NPOI.SS.UserModel;
using Xunit;

namespace SolbeRex.Com.Tests
{
    public class XlsHandlerTests
    {
        static readonly string Picture = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "shape.png");

        [Theory]
        [InlineData(false, ".xls")]
        [InlineData(true, ".xlsx")]
        public void Workbook_IsSavedLoadedAndReadBack(bool xlsx, string extension)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            IXlsHandler xls = new XlsHandler();
            try
            {
                Assert.True(xls.CreateBook(xlsx));
                Assert.True(xls.AddNewSheet("Plan"));
                Assert.True(xls.AddNewSheet("Costs"));
                // A sheet name that already exists is refused.
                Assert.False(xls.AddNewSheet("Costs"));
                xls.WriteStringIntoSheet(0, 0, 0, "Wall");
                xls.MergeCellsInSheet(0, 0, 1, 0, 2);
                xls.ApplyFormatToCellInSheet(0, 0, 0, (ulong)(XlsCellFormatFlags.fBold | XlsCellFormatFlags.fCenterAlignHorizontally | XlsCellFormatFlags.fTopAlignVertically), 14, 1, 13, 1, 10, "", 0, 2);
                xls.AddNameToCellInSheet(0, 0, 0, "Title");
                xls.AddCustomXmlToSheet(0, "<plan id=\"7\"/>");
                xls.SetHeaderInSheet(0, "Plan of works");
                xls.SetColWidthInSheet(0, 0, 2, 20);
                int picture = xls.AddPicture(Picture);
                xls.SetPictureInSheet(0, 3, 1, picture, 2, 4, 4);

                xls.WriteNumberIntoSheet(1, 1, 1, 2.5);
                xls.WriteNumberIntoSheet(1, 2, 1, 4);
                xls.ApplyFormatToCellInSheet(1, 2, 1, 0, 0, 0, 0, 0, 0, "0.000", 0, 0);
                // The last sheet added is Costs. B2:B3 are the zero-based cells (1,1) and (2,1),
                // so the sum is 2.5 + 4 = 6.5. The leading = is not stored, as 262 shows.
                xls.WriteFormulaToLastSheet(3, 1, "=SUM(B2:B3)");
                // Written at row 4, column 1, R[-1]C is B4 (6.5) and R2C2 is the 1-based absolute
                // B2 (2.5), giving 16.25.
                xls.WriteR1C1FormulaToLastSheet(4, 1, "R[-1]C*R2C2");
                xls.WriteBlankToLastSheet(5, 1);
                Assert.True(xls.SaveWorkBook(file));
                xls.ReleaseBook();

                Assert.True(xls.LoadFile(file));
                // The count comes back as ulong.
                Assert.Equal(2UL, xls.GetSheetCount());
                Assert.Equal("Costs", xls.GetSheetName(1));
                Assert.Equal("Wall", xls.ReadStringFromSheet(0, 0, 0));
                Assert.Equal(2, xls.GetCellTypeInSheet(0, 0, 0));
                Assert.Equal((int)(XlsCellFormatFlags.fBold | XlsCellFormatFlags.fCenterAlignHorizontally | XlsCellFormatFlags.fTopAlignVertically), xls.GetFormatsInCell(0, 0, 0));
                Assert.Equal(14, xls.GetFontSizeInCellFromSheet(0, 0, 0));
                Assert.Equal(10, xls.GetFontColorInCellFromSheet(0, 0, 0));
                // Cell (1,1) lies in the merge made at 214, which ends at row 1 and column 2; row
                // 2 at 241 is outside any merge, giving -1.
                Assert.Equal((1, 2), (xls.GetLastRowForMergedCell(0, 1, 1), xls.GetLastColForMergedCell(0, 1, 1)));
                Assert.Equal(-1, xls.GetFirstRowForMergedCell(0, 2, 0));
                Assert.Equal((0, 0), (xls.GetRowIndexByRangeName(0, "Title"), xls.GetColIndexByRangeName(0, "Title")));
                // Names are looked up per sheet, so Title is not found on sheet 1.
                Assert.Equal(-1, xls.GetRowIndexByRangeName(1, "Title"));
                Assert.Equal("<plan id=\"7\"/>", xls.GetCustomXmlInSheet(0));
                // A sheet without custom XML gives an empty string.
                Assert.Equal("", xls.GetCustomXmlInSheet(1));
                Assert.Equal(20, xls.GetColWidthInSheet(0, 2));

                // Rows 1 to 5 and column 1 were written. The first row and column are the used
                // ones, while the last row and column are one past them: 6 and 2.
                Assert.Equal((1, 6, 1, 2), (xls.GetFirstRowInSheet(1), xls.GetLastRowInSheet(1), xls.GetFirstColInSheet(1), xls.GetLastColInSheet(1)));
                Assert.Equal(6.5, xls.ReadNumberFromSheet(1, 3, 1));
                Assert.Equal(16.25, xls.ReadNumberFromSheet(1, 4, 1));
                // The formula cell gives 1, the blank cell 4, and a cell never written 0.
                Assert.Equal((1, 4, 0), (xls.GetCellTypeInSheet(1, 4, 1), xls.GetCellTypeInSheet(1, 5, 1), xls.GetCellTypeInSheet(1, 9, 9)));
                Assert.Equal("0.000", xls.GetCustomNumberFormat(1, 2, 1));
                // Cells are bottom-aligned unless told otherwise.
                Assert.Equal((int)(XlsCellFormatFlags.fNumber | XlsCellFormatFlags.fBottomAlignVertically), xls.GetFormatsInCell(1, 2, 1));
                xls.ReleaseBook();

                using (var stream = File.OpenRead(file))
                {
                    // WorkbookFactory detects the format from the stream, so both variants open
                    // here.
                    IWorkbook book = WorkbookFactory.Create(stream);
                    Assert.Single(book.GetAllPictures());
                    Assert.Equal("Plan of works", book.GetSheetAt(0).Header.Center);
                    Assert.Equal("SUM(B2:B3)", book.GetSheetAt(1).GetRow(3).GetCell(1).CellFormula);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// At row 2, column 2, R1C1 is the absolute A1 (3) and R[-2]C[-1] is B1, which was never
        /// written, so the test is true. The quoted "RC ok" must then come through as text, not as
        /// a reference.
        /// </summary>
        [Fact]
        public void R1C1Formula_KeepsQuotedTextAndAbsoluteParts()
        {
            IXlsHandler xls = new XlsHandler();
            xls.CreateBook(true);
            xls.AddNewSheet("S");
            xls.WriteNumberIntoSheet(0, 0, 0, 3);
            xls.WriteR1C1FormulaToLastSheet(2, 2, "IF(R1C1>R[-2]C[-1],\"RC ok\",SUM(R1C:RC[-2]))");
            Assert.Equal("RC ok", xls.ReadStringFromSheet(0, 2, 2));
        }

        [Fact]
        public void MissingFiles_AreRefused()
        {
            IXlsHandler xls = new XlsHandler();
            Assert.False(xls.LoadFile("/nowhere/book.xlsx"));
            xls.CreateBook(false);
            // A picture that cannot be read gives -1.
            Assert.Equal(-1, xls.AddPicture("/nowhere/picture.png"));
            // Saving into a folder that does not exist gives false.
            Assert.False(xls.SaveWorkBook("/nowhere/book.xls"));
            // A book created without sheets has no sheet 0.
            Assert.False(xls.HasSheetByIndex(0));
        }
    }
}
