/*
 * Declares, for COM under a fixed GUID, a spreadsheet workbook interface and the cell format flags
 * it uses. Its calls cover creating, loading, saving and releasing a book. They also read and
 * write cells, formats, sizes, merges, pictures, names and custom XML by sheet index, row and
 * column. A few write calls take no sheet index and act on the last sheet.
 */
using System.Runtime.InteropServices;

namespace ElnoDor
{
    [ComVisible(true)]
    [Guid("AF14C4C0-FEE2-482C-A79A-25EF40B8FD55")]
    public interface IXlsHandler
    {
        bool CreateBook(bool createXlsx);
        /// <summary>
        /// This call takes a ulong index while most other sheet calls take int, and GetSheetCount
        /// returns ulong, so comparing a count with an int index needs a cast.
        /// </summary>
        bool HasSheetByIndex(ulong index);
        bool AddNewSheet(string sheetName);
        bool SaveWorkBook(string filename);
        bool LoadFile(string fileName);
        void WriteStringIntoSheet(int sheetIndex, int row, int col, string data);
        void WriteNumberIntoSheet(int sheetIndex, int row, int col, double data);
        /// <summary>
        /// These three write calls carry no sheet index and act on the last sheet rather than on
        /// one chosen by index.
        /// </summary>
        void WriteBlankToLastSheet(int row, int col);
        void WriteFormulaToLastSheet(int row, int col, string formula);
        /// <summary>
        /// Takes the formula in R1C1 reference style, where cells are named by row and column
        /// number.
        /// </summary>
        void WriteR1C1FormulaToLastSheet(int row, int col, string formula);
        void MergeCellsInSheet(int sheetIndex, int firstRow, int lastRow, int firstCol, int lastCol);
        /// <summary>
        /// formatFlags is a ulong, the same underlying type as XlsCellFormatFlags, so a combination
        /// of flags is passed by casting it.
        /// </summary>
        void ApplyFormatToCellInSheet(int sheetIndex, int row, int col, ulong formatFlags, int fontSize, int fillPattern, int foregroundColor, int borderTopStyle, int fontColor, string customFormat, int indent, int borderBottomStyle);
        void SetHeaderInSheet(int sheetIndex, string header);
        void SetFooterInSheet(int sheetIndex, string footer);
        void SetColWidthInSheet(int sheetIndex, int fromCol, int toCol, double width);
        void SetRowHeightInSheet(int sheetIndex, int row, double height);
        void ReleaseBook();
        void SetAutoFitAreaInSheetForColumn(int sheetIndex, int fromCol, int toCol);
        void SetConditionalFormattingInSheetWithFormula(int sheetIndex, int fromRow, int toRow, int fromCol, int toCol, string formula, int cellColor);
        void SetPictureInSheet(int sheetIndex, int row, int col, int pictureIndex, double scale, double offsetX, double offsetY);
        void AddCustomXmlToSheet(int sheetIndex, string xml);
        void AddNameToCellInSheet(int sheetIndex, int row, int col, string name);
        double ConvertDateToNumber(int year, int month, int day, int hour, int minute, int second);
        double GetColWidthInSheet(int sheetIndex, int col);
        double GetRowHeightInSheet(int sheetIndex, int row);
        double ReadNumberFromSheet(int sheetIndex, int row, int col);
        int AddPicture(string path);
        int GetColWidthInPxInSheet(int sheetIndex, int col);
        int GetRowHeightInPxInSheet(int sheetIndex, int row);
        int GetFontColorInCellFromSheet(int sheetIndex, int row, int col);
        int GetFontSizeInCellFromSheet(int sheetIndex, int row, int col);
        int GetFirstRowInSheet(int sheetIndex);
        int GetLastRowInSheet(int sheetIndex);
        int GetFirstColInSheet(int sheetIndex);
        int GetLastColInSheet(int sheetIndex);
        int GetFirstRowForMergedCell(int sheetIndex, int row, int col);
        int GetFirstColForMergedCell(int sheetIndex, int row, int col);
        int GetLastRowForMergedCell(int sheetIndex, int row, int col);
        int GetLastColForMergedCell(int sheetIndex, int row, int col);
        int GetCellTypeInSheet(int sheetIndex, int row, int col);
        int ReadBoolFromSheet(int sheetIndex, int row, int col);
        int GetRowIndexByRangeName(int sheetIndex, string rangeName);
        int GetColIndexByRangeName(int sheetIndex, string rangeName);
        int GetFormatsInCell(int sheetIndex, int row, int col);
        ulong GetSheetCount();
        string GetSheetName(int sheetIndex);
        string ReadStringFromSheet(int sheetIndex, int row, int col);
        string GetError(int sheetIndex, int row, int col);
        string GetCustomNumberFormat(int sheetIndex, int row, int col);
        string GetFontNameInCell(int sheetIndex, int row, int col);
        string GetCustomXmlInSheet(int sheetIndex);
    }

    /// <summary>
    /// Each flag is a distinct power of two, so flags combine with bitwise OR: fBold | fWrap gives
    /// 64 + 256 = 320. The first three set horizontal alignment and the next three set vertical
    /// alignment. The type has no Flags attribute, so a combined value prints as a number.
    /// </summary>
    public enum XlsCellFormatFlags : ulong
    {
        fLeftAlignHorizontally = 1u,
        fCenterAlignHorizontally = 2u,
        fRightAlignHorizontally = 4u,
        fTopAlignVertically = 8u,
        fCenterAlignVertically = 16u,
        fBottomAlignVertically = 32u,
        fBold = 64u,
        fSingleUnderline = 128u,
        fWrap = 256u,
        fItalic = 512u,
        fDate = 1024u,
        fNumber = 2048u,
        fStrikedOut = 4096u
    }
}
