/*
 * The COM class behind IXlsHandler: one workbook (xls or xlsx) held in memory on NPOI. Rows and
 * columns are zero-based. GetLastRowInSheet and GetLastColInSheet give the index after the last
 * used row or column (0 for an empty sheet). Cell types: 0 no cell, 1 number, 2 string,
 * 3 boolean, 4 blank, 5 error; a formula cell counts as the type of its result. Colours are
 * palette indices and border and fill styles the Excel style numbers. The custom XML of a sheet
 * is kept in the workbook's custom document properties under "CustomXml:" and the sheet's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace ElnoDor
{
    /// <summary>
    /// Members that read _book directly throw when no workbook is loaded, so CreateBook or LoadFile
    /// comes first. HasSheetByIndex, ReleaseBook and ConvertDateToNumber check for a missing book,
    /// and SaveWorkBook reports it as false.
    /// </summary>
    [Guid("63BBA034-0C80-44AB-A897-0DE84BD5AD3B")]
    [ComVisible(true)]
    public class XlsHandler : IXlsHandler
    {
        /// <summary>
        /// The property key is this prefix followed by the sheet's current name, e.g.
        /// "CustomXml:Sheet1". Both custom XML methods build it through GetSheetName, so the key
        /// follows the sheet's name, not its position.
        /// </summary>
        const string CustomXmlPrefix = "CustomXml:";

        /// <summary>
        /// Null until CreateBook or LoadFile succeeds, and again after ReleaseBook. The cached
        /// styles in _styles belong to this workbook, which is why ReleaseBook clears both
        /// together.
        /// </summary>
        IWorkbook _book;
        // One style per distinct format, so that repeated formats do not run into the format limit of xls.
        readonly Dictionary<string, ICellStyle> _styles = new Dictionary<string, ICellStyle>();

        public bool CreateBook(bool createXlsx)
        {
            // Closes any previous book and empties the style cache first, because cached styles
            // were created by the old workbook and cannot be given to cells of the new one.
            ReleaseBook();
            // true gives an xlsx (XSSF) workbook and false an xls (HSSF) one; the cast lets both
            // branches of the conditional share the IWorkbook type.
            _book = createXlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            return true;
        }

        public bool LoadFile(string fileName)
        {
            try
            {
                IWorkbook book;
                // The whole file is read into memory and parsed from a MemoryStream, so the file
                // on disk is not kept open afterwards. WorkbookFactory tells xls from xlsx by the
                // content, not by the extension.
                using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
                    book = WorkbookFactory.Create(stream);
                // The current book is released only after the new one has parsed, so a failed load
                // leaves the loaded workbook and its cached styles untouched.
                ReleaseBook();
                _book = book;
                return true;
            }
            catch (Exception)
            {
                // A missing file, unreadable content or an unknown format is reported as false
                // instead of an exception.
                return false;
            }
        }

        public bool SaveWorkBook(string filename)
        {
            try
            {
                // Flags every sheet so the application opening the file recalculates formulas
                // rather than relying on stored results for formulas written here.
                for (int i = 0; i < _book.NumberOfSheets; i++)
                    _book.GetSheetAt(i).ForceFormulaRecalculation = true;
                // FileMode.Create overwrites an existing file. The true argument keeps Write from
                // closing the stream itself; the using block closes it.
                using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                    _book.Write(stream, true);
                return true;
            }
            catch (Exception)
            {
                // Also reached when no book is loaded, since _book.NumberOfSheets then throws.
                return false;
            }
        }

        public void ReleaseBook()
        {
            // The null-conditional call lets ReleaseBook run with no book loaded; it then only
            // clears the fields.
            _book?.Close();
            _book = null;
            _styles.Clear();
        }

        public ulong GetSheetCount() => (ulong)_book.NumberOfSheets;

        /// <summary>
        /// Lets callers probe before a book exists; ulong indices rule out negative values.
        /// </summary>
        public bool HasSheetByIndex(ulong index) => _book != null && index < (ulong)_book.NumberOfSheets;

        public bool AddNewSheet(string sheetName)
        {
            try
            {
                // NPOI throws ArgumentException for an invalid or already used sheet name, which
                // is reported as false. The new sheet is appended and becomes the target of the
                // *ToLastSheet writers.
                _book.CreateSheet(sheetName);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public string GetSheetName(int sheetIndex) => _book.GetSheetName(sheetIndex);

        /// <summary>
        /// No range check: an index outside 0..NumberOfSheets-1 surfaces as NPOI's exception.
        /// </summary>
        ISheet Sheet(int sheetIndex) => _book.GetSheetAt(sheetIndex);

        /// <summary>
        /// The sheet with the highest index, which is the one most recently appended by
        /// AddNewSheet.
        /// </summary>
        ISheet LastSheet => _book.GetSheetAt(_book.NumberOfSheets - 1);

        static ICell Cell(ISheet sheet, int row, int col)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(col) ?? r.CreateCell(col);
        }

        /// <summary>
        /// Readers use this lookup instead of Cell, so reading never creates rows or cells and
        /// never changes the sheet's extent.
        /// </summary>
        static ICell FindCell(ISheet sheet, int row, int col) => sheet.GetRow(row)?.GetCell(col);

        /// <summary>The type of the cell's value; a formula is evaluated first (its cached result where it can't be).</summary>
        CellType ValueType(ICell cell)
        {
            // Non-formula cells report their stored type unchanged.
            if (cell.CellType != CellType.Formula)
                return cell.CellType;
            try
            {
                // EvaluateFormulaCell computes the formula, stores the result in the cell's cached
                // value and returns the result type. The Read* methods then take the value
                // straight from the cell.
                return _book.GetCreationHelper().CreateFormulaEvaluator().EvaluateFormulaCell(cell);
            }
            catch (Exception)
            {
                // Evaluation can throw, e.g. for a function the evaluator lacks; the type of the
                // result last saved in the file is used instead.
                return cell.CachedFormulaResultType;
            }
        }

        // Writing

        public void WriteStringIntoSheet(int sheetIndex, int row, int col, string data) => Cell(Sheet(sheetIndex), row, col).SetCellValue(data);

        /// <summary>
        /// Dates are written as numbers: convert them with ConvertDateToNumber and give the cell a
        /// date format through ApplyFormatToCellInSheet.
        /// </summary>
        public void WriteNumberIntoSheet(int sheetIndex, int row, int col, double data) => Cell(Sheet(sheetIndex), row, col).SetCellValue(data);

        /// <summary>
        /// SetBlank keeps the cell and its style but drops the value, so the cell reads as type 4
        /// (blank) rather than 0 (no cell).
        /// </summary>
        public void WriteBlankToLastSheet(int row, int col) => Cell(LastSheet, row, col).SetBlank();

        /// <summary>
        /// NPOI takes formulas without the leading '=', and TrimStart removes any number of them:
        /// "=SUM(A1:A3)" becomes "SUM(A1:A3)". The formula is parsed here, so bad syntax throws at
        /// write time.
        /// </summary>
        public void WriteFormulaToLastSheet(int row, int col, string formula) => Cell(LastSheet, row, col).SetCellFormula(formula.TrimStart('='));

        /// <summary>
        /// The target cell is the base for the conversion, so relative offsets resolve against the
        /// cell being written.
        /// </summary>
        public void WriteR1C1FormulaToLastSheet(int row, int col, string formula) => WriteFormulaToLastSheet(row, col, R1C1ToA1(formula, row, col));

        /// <summary>
        /// Matches R, an optional row part, C and an optional column part, case-insensitively. The
        /// lookbehind stops matches inside longer names or after '$' or '.'. The lookahead rejects
        /// a match followed by a letter, digit, '_', '(' or '[', so a function call such as RC(
        /// stays text. A bare "RC" means the cell itself.
        /// </summary>
        static readonly Regex R1C1Reference = new Regex(@"(?<![A-Za-z0-9_.$])R(\[-?\d+\]|\d+)?C(\[-?\d+\]|\d+)?(?![A-Za-z0-9_(\[])", RegexOptions.IgnoreCase);

        /// <summary>R2C3 gives $C$2; R[1]C[-1], read from the cell (row, col), gives a relative reference; text in quotes stays.</summary>
        static string R1C1ToA1(string formula, int row, int col)
        {
            // Splitting on '"' puts text outside string literals at even indices and literal
            // contents at odd ones, and only even parts are converted. For "R1C1"&RC the parts are
            // "", "R1C1" and "&RC". A doubled quote only adds an empty part, which keeps the
            // parity.
            string[] parts = formula.Split('"');
            for (int i = 0; i < parts.Length; i += 2)
                parts[i] = R1C1Reference.Replace(parts[i], m =>
                {
                    // A missing group means offset 0 from the current index. A bracketed group
                    // adds its offset to the zero-based current index. A plain number is an
                    // absolute one-based index, made zero-based and prefixed with $. At row 4, col
                    // 2, R[1]C[-1] gives column 1 "B" and row 5 "6", i.e. B6; R2C3 gives "$C" and
                    // "$2", i.e. $C$2.
                    string Part(Group g, int current, Func<int, string> name)
                    {
                        if (!g.Success)
                            return name(current);
                        if (g.Value.StartsWith("["))
                            return name(current + int.Parse(g.Value.Trim('[', ']')));
                        return "$" + name(int.Parse(g.Value) - 1);
                    }
                    // A1 notation puts the column first, so group 2 (the C part) is formatted
                    // before group 1 (the R part).
                    return Part(m.Groups[2], col, CellReference.ConvertNumToColString) + Part(m.Groups[1], row, r => (r + 1).ToString());
                });
            // Joining with the same quote character puts the untouched literals back in place.
            return string.Join("\"", parts);
        }

        public void MergeCellsInSheet(int sheetIndex, int firstRow, int lastRow, int firstCol, int lastCol)
            => Sheet(sheetIndex).AddMergedRegion(new CellRangeAddress(firstRow, lastRow, firstCol, lastCol));

        public void ApplyFormatToCellInSheet(int sheetIndex, int row, int col, ulong formatFlags, int fontSize, int fillPattern, int foregroundColor, int borderTopStyle, int fontColor, string customFormat, int indent, int borderBottomStyle)
        {
            // Every argument goes into the key, so any difference creates a new style and
            // identical arguments reuse the cached one. Flags 1, size 10, all else 0 and no custom
            // format give "1|10|0|0|0|0||0|0"; null and "" formats give the same key.
            string key = string.Join("|", formatFlags, fontSize, fillPattern, foregroundColor, borderTopStyle, fontColor, customFormat, indent, borderBottomStyle);
            if (!_styles.TryGetValue(key, out ICellStyle style))
            {
                var flags = (XlsCellFormatFlags)formatFlags;
                // Each cached style gets a font of its own.
                IFont font = _book.CreateFont();
                font.IsBold = flags.HasFlag(XlsCellFormatFlags.fBold);
                font.IsItalic = flags.HasFlag(XlsCellFormatFlags.fItalic);
                font.IsStrikeout = flags.HasFlag(XlsCellFormatFlags.fStrikedOut);
                if (flags.HasFlag(XlsCellFormatFlags.fSingleUnderline))
                    font.Underline = FontUnderlineType.Single;
                // A size or colour of zero or less keeps the font's default.
                if (fontSize > 0)
                    font.FontHeightInPoints = fontSize;
                if (fontColor > 0)
                    font.Color = (short)fontColor;

                style = _book.CreateCellStyle();
                style.SetFont(font);
                // When several alignment flags are set, the later check wins: Right over Center
                // over Left, and Bottom over Center over Top. With none set, the style keeps its
                // default alignment.
                if (flags.HasFlag(XlsCellFormatFlags.fLeftAlignHorizontally)) style.Alignment = HorizontalAlignment.Left;
                if (flags.HasFlag(XlsCellFormatFlags.fCenterAlignHorizontally)) style.Alignment = HorizontalAlignment.Center;
                if (flags.HasFlag(XlsCellFormatFlags.fRightAlignHorizontally)) style.Alignment = HorizontalAlignment.Right;
                if (flags.HasFlag(XlsCellFormatFlags.fTopAlignVertically)) style.VerticalAlignment = VerticalAlignment.Top;
                if (flags.HasFlag(XlsCellFormatFlags.fCenterAlignVertically)) style.VerticalAlignment = VerticalAlignment.Center;
                if (flags.HasFlag(XlsCellFormatFlags.fBottomAlignVertically)) style.VerticalAlignment = VerticalAlignment.Bottom;
                style.WrapText = flags.HasFlag(XlsCellFormatFlags.fWrap);
                // A custom format string has precedence, then fDate (built-in m/d/yy), then
                // fNumber (built-in 0.00); otherwise the General default stays. GetFormat adds an
                // unknown format string to the workbook and returns its index.
                if (!string.IsNullOrEmpty(customFormat))
                    style.DataFormat = _book.CreateDataFormat().GetFormat(customFormat);
                else if (flags.HasFlag(XlsCellFormatFlags.fDate))
                    style.DataFormat = (short)BuiltinFormats.GetBuiltinFormat("m/d/yy");
                else if (flags.HasFlag(XlsCellFormatFlags.fNumber))
                    style.DataFormat = (short)BuiltinFormats.GetBuiltinFormat("0.00");
                // Fill is applied only with a pattern above 0, so a foreground colour given
                // without a pattern has no effect. The number is cast straight to FillPattern,
                // e.g. 1 is SolidForeground.
                if (fillPattern > 0)
                {
                    style.FillPattern = (FillPattern)fillPattern;
                    if (foregroundColor > 0)
                        style.FillForegroundColor = (short)foregroundColor;
                }
                // Top and bottom borders are always written, 0 being BorderStyle.None; the other
                // sides are left alone.
                style.BorderTop = (BorderStyle)borderTopStyle;
                style.BorderBottom = (BorderStyle)borderBottomStyle;
                if (indent > 0)
                    style.Indention = (short)indent;
                _styles[key] = style;
            }
            // The cell's whole style is replaced, so formats from an earlier call on the same cell
            // do not carry over.
            Cell(Sheet(sheetIndex), row, col).CellStyle = style;
        }

        /// <summary>
        /// Sets only the centre section of the header and replaces any text there.
        /// </summary>
        public void SetHeaderInSheet(int sheetIndex, string header) => Sheet(sheetIndex).Header.Center = header;

        public void SetFooterInSheet(int sheetIndex, string footer) => Sheet(sheetIndex).Footer.Center = footer;

        /// <summary>Widths are in characters.</summary>
        public void SetColWidthInSheet(int sheetIndex, int fromCol, int toCol, double width)
        {
            // Column widths are stored in 1/256 of a character, so 12.5 becomes 3200. The range is
            // inclusive, and toCol below fromCol does nothing.
            for (int col = fromCol; col <= toCol; col++)
                Sheet(sheetIndex).SetColumnWidth(col, (int)Math.Round(width * 256));
        }

        /// <summary>Heights are in points.</summary>
        public void SetRowHeightInSheet(int sheetIndex, int row, double height)
        {
            // A missing row is created, so setting a height adds a row that counts in
            // GetFirstRowInSheet and GetLastRowInSheet.
            ISheet sheet = Sheet(sheetIndex);
            (sheet.GetRow(row) ?? sheet.CreateRow(row)).HeightInPoints = (float)height;
        }

        public void SetAutoFitAreaInSheetForColumn(int sheetIndex, int fromCol, int toCol)
        {
            // AutoSizeColumn measures the cells present at the time of the call, so it belongs
            // after the data has been written.
            for (int col = fromCol; col <= toCol; col++)
                Sheet(sheetIndex).AutoSizeColumn(col);
        }

        public void SetConditionalFormattingInSheetWithFormula(int sheetIndex, int fromRow, int toRow, int fromCol, int toCol, string formula, int cellColor)
        {
            ISheetConditionalFormatting formatting = Sheet(sheetIndex).SheetConditionalFormatting;
            // The formula decides whether the fill applies; as with cell formulas, a leading '='
            // is removed. Each call adds a separate rule for its range.
            IConditionalFormattingRule rule = formatting.CreateConditionalFormattingRule(formula.TrimStart('='));
            IPatternFormatting fill = rule.CreatePatternFormatting();
            fill.FillBackgroundColor = (short)cellColor;
            fill.FillPattern = FillPattern.SolidForeground;
            formatting.AddConditionalFormatting(new[] { new CellRangeAddress(fromRow, toRow, fromCol, toCol) }, rule);
        }

        /// <summary>The index to give SetPictureInSheet, or -1 when the file can't be read or is of an unknown kind.</summary>
        public int AddPicture(string path)
        {
            PictureType type;
            // The type comes from the extension alone, case-insensitively, so ".PNG" works and
            // ".bmp" is stored as DIB. Any other extension returns -1 before the file is read.
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": type = PictureType.PNG; break;
                case ".jpg": case ".jpeg": type = PictureType.JPEG; break;
                case ".bmp": type = PictureType.DIB; break;
                case ".emf": type = PictureType.EMF; break;
                case ".wmf": type = PictureType.WMF; break;
                default: return -1;
            }
            try
            {
                // Returns the index of the picture in the workbook's picture list.
                // FileNotFoundException and DirectoryNotFoundException are IOExceptions, so a
                // missing file gives -1.
                return _book.AddPicture(File.ReadAllBytes(path), type);
            }
            catch (IOException)
            {
                return -1;
            }
        }

        /// <summary>Places the picture at the cell, moved by offsetX/offsetY pixels, at scale times its own size.</summary>
        public void SetPictureInSheet(int sheetIndex, int row, int col, int pictureIndex, double scale, double offsetX, double offsetY)
        {
            ISheet sheet = Sheet(sheetIndex);
            IClientAnchor anchor = _book.GetCreationHelper().CreateClientAnchor();
            anchor.Col1 = col;
            anchor.Row1 = row;
            if (_book is HSSFWorkbook)
            {
                // xls offsets are fractions of the cell: 1/1024 of its width, 1/256 of its height.
                anchor.Dx1 = (int)Math.Min(1023, offsetX * 1024 / Math.Max(1, sheet.GetColumnWidthInPixels(col)));
                anchor.Dy1 = (int)Math.Min(255, offsetY * 256 / Math.Max(1, GetRowHeightInPxInSheet(sheetIndex, row)));
            }
            else
            {
                // xlsx offsets are absolute EMUs, 9525 per pixel, so 10 px becomes 95250.
                anchor.Dx1 = (int)(offsetX * NPOI.Util.Units.EMU_PER_PIXEL);
                anchor.Dy1 = (int)(offsetY * NPOI.Util.Units.EMU_PER_PIXEL);
            }
            // Resize sets the anchor's far corner from the image's own size times scale, e.g. 0.5
            // for half size, so it has to follow CreatePicture.
            sheet.CreateDrawingPatriarch().CreatePicture(anchor, pictureIndex).Resize(scale);
        }

        public void AddCustomXmlToSheet(int sheetIndex, string xml)
        {
            string name = CustomXmlPrefix + GetSheetName(sheetIndex);
            // An existing property is updated in place, so a repeated call replaces the XML
            // instead of adding a second entry.
            if (_book is XSSFWorkbook xlsx)
            {
                NPOI.CustomProperties properties = xlsx.GetProperties().CustomProperties;
                if (properties.Contains(name))
                    properties.GetProperty(name).Item = xml;
                else
                    properties.AddProperty(name, xml);
            }
            else
            {
                // Any book that is not XSSF is handled as an HSSF workbook.
                var xls = (HSSFWorkbook)_book;
                // New workbooks, and files saved without summary streams, have no
                // DocumentSummaryInformation until it is created here.
                if (xls.DocumentSummaryInformation == null)
                    xls.CreateInformationProperties();
                // The properties are copied into the summary when set, so they are set again after the change.
                var properties = xls.DocumentSummaryInformation.CustomProperties ?? new NPOI.HPSF.CustomProperties();
                // Put replaces an existing value of the same name.
                properties.Put(name, xml);
                xls.DocumentSummaryInformation.CustomProperties = properties;
            }
        }

        public string GetCustomXmlInSheet(int sheetIndex)
        {
            // Uses the same key as AddCustomXmlToSheet, so it finds what was stored under the
            // sheet's current name.
            string name = CustomXmlPrefix + GetSheetName(sheetIndex);
            if (_book is XSSFWorkbook xlsx)
                return xlsx.GetProperties().CustomProperties.GetProperty(name)?.Item as string ?? string.Empty;
            // A missing summary, missing properties, a missing name or a non-string value all give
            // "".
            return ((HSSFWorkbook)_book).DocumentSummaryInformation?.CustomProperties?[name] as string ?? string.Empty;
        }

        /// <summary>A name scoped to the sheet that refers to the one cell.</summary>
        public void AddNameToCellInSheet(int sheetIndex, int row, int col, string name)
        {
            // SheetIndex scopes the name to that sheet, so the same name can exist on other
            // sheets. The reference is absolute: sheet "Data", row 1, col 2 gives Data!$C$2.
            IName newName = _book.CreateName();
            newName.NameName = name;
            newName.SheetIndex = sheetIndex;
            newName.RefersToFormula = new CellReference(GetSheetName(sheetIndex), row, col, true, true).FormatAsString();
        }

        public double ConvertDateToNumber(int year, int month, int day, int hour, int minute, int second)
            => DateUtil.GetExcelDate(new DateTime(year, month, day, hour, minute, second), _book != null && _book.IsDate1904());

        // Reading

        public int GetFirstRowInSheet(int sheetIndex)
        {
            ISheet sheet = Sheet(sheetIndex);
            // PhysicalNumberOfRows counts the rows that exist, which separates an empty sheet from
            // one whose only row is row 0.
            return sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.FirstRowNum;
        }

        public int GetLastRowInSheet(int sheetIndex)
        {
            ISheet sheet = Sheet(sheetIndex);
            // End-exclusive: rows 0..9 give 10. The check keeps an empty sheet at 0, because
            // LastRowNum is 0 both for an empty sheet and for a sheet with only row 0.
            return sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1;
        }

        IEnumerable<IRow> RowsWithCells(int sheetIndex)
        {
            ISheet sheet = Sheet(sheetIndex);
            // Visits every index from first to last row, skipping missing rows and rows without
            // cells, where FirstCellNum is -1.
            for (int row = sheet.FirstRowNum; row <= sheet.LastRowNum; row++)
            {
                IRow r = sheet.GetRow(row);
                if (r != null && r.FirstCellNum >= 0)
                    yield return r;
            }
        }

        /// <summary>
        /// The smallest first-cell index over those rows, or 0 when no row has a cell.
        /// </summary>
        public int GetFirstColInSheet(int sheetIndex) => RowsWithCells(sheetIndex).Select(r => (int)r.FirstCellNum).DefaultIfEmpty(0).Min();

        /// <summary>
        /// LastCellNum is already one past a row's last cell, so the maximum is end-exclusive:
        /// cells at columns 1 and 4 give 5.
        /// </summary>
        public int GetLastColInSheet(int sheetIndex) => RowsWithCells(sheetIndex).Select(r => (int)r.LastCellNum).DefaultIfEmpty(0).Max();

        /// <summary>The merged area that holds the cell, or null.</summary>
        CellRangeAddress MergedArea(int sheetIndex, int row, int col)
            => Sheet(sheetIndex).MergedRegions.FirstOrDefault(area => area.IsInRange(row, col));

        /// <summary>
        /// -1 when the cell lies in no merged area. Each of these four getters scans the merged
        /// regions again.
        /// </summary>
        public int GetFirstRowForMergedCell(int sheetIndex, int row, int col) => MergedArea(sheetIndex, row, col)?.FirstRow ?? -1;

        public int GetFirstColForMergedCell(int sheetIndex, int row, int col) => MergedArea(sheetIndex, row, col)?.FirstColumn ?? -1;

        public int GetLastRowForMergedCell(int sheetIndex, int row, int col) => MergedArea(sheetIndex, row, col)?.LastRow ?? -1;

        public int GetLastColForMergedCell(int sheetIndex, int row, int col) => MergedArea(sheetIndex, row, col)?.LastColumn ?? -1;

        public int GetCellTypeInSheet(int sheetIndex, int row, int col)
        {
            // 0 only when no cell object exists; a cell that exists without a value is blank (4).
            ICell cell = FindCell(Sheet(sheetIndex), row, col);
            if (cell == null)
                return 0;
            // Formula cells are classified by their result type; Blank and any other type fall to
            // 4.
            switch (ValueType(cell))
            {
                case CellType.Numeric: return 1;
                case CellType.String: return 2;
                case CellType.Boolean: return 3;
                case CellType.Error: return 5;
                default: return 4;
            }
        }

        public string ReadStringFromSheet(int sheetIndex, int row, int col)
        {
            ICell cell = FindCell(Sheet(sheetIndex), row, col);
            // For a formula, ValueType has already cached the result, which StringCellValue then
            // reads. Numbers are not converted to text, so a numeric cell gives "".
            return cell != null && ValueType(cell) == CellType.String ? cell.StringCellValue : string.Empty;
        }

        public double ReadNumberFromSheet(int sheetIndex, int row, int col)
        {
            ICell cell = FindCell(Sheet(sheetIndex), row, col);
            // Anything not numeric gives 0, which looks the same as a real zero, so
            // GetCellTypeInSheet tells them apart. Dates come back as serial numbers.
            return cell != null && ValueType(cell) == CellType.Numeric ? cell.NumericCellValue : 0;
        }

        public int ReadBoolFromSheet(int sheetIndex, int row, int col)
        {
            ICell cell = FindCell(Sheet(sheetIndex), row, col);
            // 1 only for a boolean true; false, a missing cell and any other type all give 0.
            return cell != null && ValueType(cell) == CellType.Boolean && cell.BooleanCellValue ? 1 : 0;
        }

        /// <summary>The error text of an error cell (e.g. "#DIV/0!"), else "".</summary>
        public string GetError(int sheetIndex, int row, int col)
        {
            ICell cell = FindCell(Sheet(sheetIndex), row, col);
            // FormulaError.ForInt maps the stored error code to its display text.
            return cell != null && ValueType(cell) == CellType.Error ? FormulaError.ForInt(cell.ErrorCellValue).String : string.Empty;
        }

        /// <summary>
        /// The inverse of SetColWidthInSheet: 3200 stored units become 12.5 characters.
        /// </summary>
        public double GetColWidthInSheet(int sheetIndex, int col) => Sheet(sheetIndex).GetColumnWidth(col) / 256.0;

        public int GetColWidthInPxInSheet(int sheetIndex, int col) => (int)Math.Round(Sheet(sheetIndex).GetColumnWidthInPixels(col));

        public double GetRowHeightInSheet(int sheetIndex, int row)
        {
            ISheet sheet = Sheet(sheetIndex);
            // A row that does not exist has the sheet's default height.
            return sheet.GetRow(row)?.HeightInPoints ?? sheet.DefaultRowHeightInPoints;
        }

        /// <summary>
        /// Converts points to pixels at 96 per 72, so 15 pt gives 20 px. SetPictureInSheet uses it
        /// for xls offsets.
        /// </summary>
        public int GetRowHeightInPxInSheet(int sheetIndex, int row) => (int)Math.Round(GetRowHeightInSheet(sheetIndex, row) * 96 / 72);

        /// <summary>The row of a name's first cell, or -1; a name of the sheet goes before one of the workbook.</summary>
        public int GetRowIndexByRangeName(int sheetIndex, string rangeName) => NamedCell(sheetIndex, rangeName)?.Row ?? -1;

        public int GetColIndexByRangeName(int sheetIndex, string rangeName) => NamedCell(sheetIndex, rangeName)?.Col ?? -1;

        CellReference NamedCell(int sheetIndex, string rangeName)
        {
            // Matches names case-insensitively among those scoped to this sheet or to the whole
            // workbook (SheetIndex -1). Ordering by the bool puts false, the sheet-scoped names,
            // first.
            IName name = _book.GetAllNames()
                .Where(n => string.Equals(n.NameName, rangeName, StringComparison.OrdinalIgnoreCase) && (n.SheetIndex == sheetIndex || n.SheetIndex == -1))
                .OrderBy(n => n.SheetIndex == -1)
                .FirstOrDefault();
            // Function names and names without a reference give null, which the callers turn into
            // -1.
            if (name == null || name.IsFunctionName || string.IsNullOrEmpty(name.RefersToFormula))
                return null;
            // AreaReference covers single cells and ranges; a name for Data!$C$2:$D$5 gives row 1,
            // col 2.
            return new AreaReference(name.RefersToFormula, _book.SpreadsheetVersion).FirstCell;
        }

        /// <summary>
        /// A missing cell falls back to style 0, the workbook's default, so reading the formats of
        /// an empty position creates nothing.
        /// </summary>
        ICellStyle StyleOf(int sheetIndex, int row, int col) => FindCell(Sheet(sheetIndex), row, col)?.CellStyle ?? _book.GetCellStyleAt(0);

        IFont FontOf(int sheetIndex, int row, int col) => StyleOf(sheetIndex, row, col).GetFont(_book);

        /// <summary>The XlsCellFormatFlags that the cell's format shows.</summary>
        public int GetFormatsInCell(int sheetIndex, int row, int col)
        {
            ICellStyle style = StyleOf(sheetIndex, row, col);
            IFont font = style.GetFont(_book);
            // Reverses ApplyFormatToCellInSheet: General alignment sets no horizontal flag.
            var flags = (XlsCellFormatFlags)0;
            if (style.Alignment == HorizontalAlignment.Left) flags |= XlsCellFormatFlags.fLeftAlignHorizontally;
            if (style.Alignment == HorizontalAlignment.Center) flags |= XlsCellFormatFlags.fCenterAlignHorizontally;
            if (style.Alignment == HorizontalAlignment.Right) flags |= XlsCellFormatFlags.fRightAlignHorizontally;
            if (style.VerticalAlignment == VerticalAlignment.Top) flags |= XlsCellFormatFlags.fTopAlignVertically;
            if (style.VerticalAlignment == VerticalAlignment.Center) flags |= XlsCellFormatFlags.fCenterAlignVertically;
            if (style.VerticalAlignment == VerticalAlignment.Bottom) flags |= XlsCellFormatFlags.fBottomAlignVertically;
            if (font.IsBold) flags |= XlsCellFormatFlags.fBold;
            if (font.Underline == FontUnderlineType.Single) flags |= XlsCellFormatFlags.fSingleUnderline;
            if (style.WrapText) flags |= XlsCellFormatFlags.fWrap;
            if (font.IsItalic) flags |= XlsCellFormatFlags.fItalic;
            if (font.IsStrikeout) flags |= XlsCellFormatFlags.fStrikedOut;
            // Date formats are detected first. Any other format whose index is not 0 (General),
            // the text format "@" included, is reported as fNumber.
            if (DateUtil.IsADateFormat(style.DataFormat, style.GetDataFormatString())) flags |= XlsCellFormatFlags.fDate;
            else if (style.DataFormat != 0) flags |= XlsCellFormatFlags.fNumber;
            return (int)flags;
        }

        /// <summary>
        /// Gives the format string itself, e.g. "General" for a cell without a number format.
        /// </summary>
        public string GetCustomNumberFormat(int sheetIndex, int row, int col) => StyleOf(sheetIndex, row, col).GetDataFormatString();

        public string GetFontNameInCell(int sheetIndex, int row, int col) => FontOf(sheetIndex, row, col).FontName;

        /// <summary>
        /// The point size is truncated, so 10.5 gives 10.
        /// </summary>
        public int GetFontSizeInCellFromSheet(int sheetIndex, int row, int col) => (int)FontOf(sheetIndex, row, col).FontHeightInPoints;

        /// <summary>
        /// The font colour as a palette index, matching the values ApplyFormatToCellInSheet
        /// accepts.
        /// </summary>
        public int GetFontColorInCellFromSheet(int sheetIndex, int row, int col) => FontOf(sheetIndex, row, col).Color;
    }
}
