/*
 * Declares a COM-exposed contract for creating or loading a spreadsheet workbook and for reading
 * and writing cell values, formulas, formatting, pictures, names and layout, then saving it. Cells
 * are addressed by a sheet index, a row and a column.
 */
using System.Runtime.InteropServices;

namespace LorneTia
{
  /// <summary>
  /// ComVisible and the fixed Guid give COM clients a stable interface identity. Changing the Guid,
  /// or reordering, removing or inserting members, changes the layout that already-built clients
  /// bind to.
  /// </summary>
  [ComVisible(true)]
  [Guid("D333F2B9-45DA-46F8-98A5-3B6290D087EA")]
  public interface IXlsHandler
  {
    bool CreateBook(bool createXlsx);
    /// <summary>
    /// The sheet count and HasSheetByIndex use ulong, while the other members take int sheet
    /// indexes, so callers must convert between the two.
    /// </summary>
    ulong GetSheetCount();
    bool HasSheetByIndex(ulong index);
    bool AddNewSheet(string sheetName);
    string GetSheetName(int sheetIndex);
    int GetFirstRowInSheet(int sheetIndex);
    int GetLastRowInSheet(int sheetIndex);
    int GetFirstColInSheet(int sheetIndex);
    int GetLastColInSheet(int sheetIndex);
    int GetFirstRowForMergedCell(int sheetIndex, int row, int col);
    int GetFirstColForMergedCell(int sheetIndex, int row, int col);
    int GetLastRowForMergedCell(int sheetIndex, int row, int col);
    int GetLastColForMergedCell(int sheetIndex, int row, int col);
    int GetCellTypeInSheet(int sheetIndex, int row, int col);
    string ReadStringFromSheet(int sheetIndex, int row, int col);
    double ReadNumberFromSheet(int sheetIndex, int row, int col);
    /// <summary>
    /// Returns the boolean as an int rather than a bool.
    /// </summary>
    int ReadBoolFromSheet(int sheetIndex, int row, int col);
    bool SaveWorkBook(string filename);
    bool LoadFile(string fileName);
    void WriteStringIntoSheet(int sheetIndex, int row, int col, string data);
    void WriteNumberIntoSheet(int sheetIndex, int row, int col, double data);
    /// <summary>
    /// This method and the two formula writers below take no sheet index; they target the last
    /// sheet instead.
    /// </summary>
    void WriteBlankToLastSheet(int row, int col);
    void WriteFormulaToLastSheet(int row, int col, string formula);
    void WriteR1C1FormulaToLastSheet(int row, int col, string formula);
    /// <summary>
    /// Arguments come as first row, last row, first column, last column, not as the single row, col
    /// pair the cell methods use.
    /// </summary>
    void MergeCellsInSheet(int sheetIndex, int firstRow, int lastRow, int firstCol, int lastCol);
    string GetError(int sheetIndex, int row, int col);
    /// <summary>
    /// formatFlags is a ulong, the underlying type of XlsCellFormatFlags, so members of that enum
    /// can be OR-combined and cast to pass here.
    /// </summary>
    void ApplyFormatToCellInSheet(int sheetIndex, int row, int col, ulong formatFlags, int fontSize, int fillPattern, int foregroundColor, int borderTopStyle, int fontColor, string customFormat, int indent, int borderBottomStyle);
    void SetHeaderInSheet(int sheetIndex, string header);
    void SetFooterInSheet(int sheetIndex, string footer);
    void SetColWidthInSheet(int sheetIndex, int fromCol, int toCol, double width);
    void SetRowHeightInSheet(int sheetIndex, int row, double height);
    void ReleaseBook();
    double GetColWidthInSheet(int sheetIndex, int col);
    double GetRowHeightInSheet(int sheetIndex, int row);
    /// <summary>
    /// The pixel variants return int, while GetColWidthInSheet and GetRowHeightInSheet return
    /// double.
    /// </summary>
    int GetColWidthInPxInSheet(int sheetIndex, int col);
    int GetRowHeightInPxInSheet(int sheetIndex, int row);
    void SetAutoFitAreaInSheetForColumn(int sheetIndex, int fromCol, int toCol);
    int GetRowIndexByRangeName(int sheetIndex, string rangeName);
    int GetColIndexByRangeName(int sheetIndex, string rangeName);
    int GetFormatsInCell(int sheetIndex, int row, int col);
    void SetConditionalFormattingInSheetWithFormula(int sheetIndex, int fromRow, int toRow, int fromCol, int toCol, string formula, int cellColor);
    void SetPictureInSheet(int sheetIndex, int row, int col, int pictureIndex, double scale, double offsetX, double offsetY);
    int AddPicture(string path);
    string GetCustomNumberFormat(int sheetIndex, int row, int col);
    void AddCustomXmlToSheet(int sheetIndex, string xml);
    string GetCustomXmlInSheet(int sheetIndex);
    string GetFontNameInCell(int sheetIndex, int row, int col);
    int GetFontSizeInCellFromSheet(int sheetIndex, int row, int col);
    int GetFontColorInCellFromSheet(int sheetIndex, int row, int col);
    void AddNameToCellInSheet(int sheetIndex, int row, int col, string name);
    double ConvertDateToNumber(int year, int month, int day, int hour, int minute, int second);
  }
}
