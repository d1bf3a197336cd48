// Example: does the CAD host's part with 005's COM classes that need no window. The host creates them over COM;
// here they are created directly and called through their COM interfaces. The web services are reached at the
// addresses of the settings BSDD_API_BASE, VECTORIZER_API_BASE and DEEPL_FREE_API_BASE (e.g. the web stand-in).
using System;
using System.IO;
using System.Threading;
using ElnoDor;

namespace SolbeRexHostExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The first argument, when given, is the folder for the DXF and the workbook;
            // shape.png is always read from the program's own folder.
            string folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            IAPPCheck check = new APPCheck();
            IGeneralFunctions functions = new GeneralFunctions();
            IXlsHandler xls = new XlsHandler();

            Console.WriteLine("getID: " + check.getID());

            // Each service call returns its flag and puts its answer in the out string; the flag
            // is only printed here.
            bool ok = functions.bSDD_API_SearchText("wall", "Class", null, out string classes);
            Console.WriteLine("bSDD text search (" + ok + "): " + classes);

            ok = functions.DeepLTranslate("Wall", "DE", true, "example-key:fx", out string translation);
            Console.WriteLine("DeepL (" + ok + "): " + translation);

            string dxf = Path.Combine(folder, "shape.dxf");
            functions.VectorizerAI_API_StartVectorize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shape.png"), dxf, "example-id:example-secret", out string job);
            bool success;
            string error;
            // Polls every 100 ms until the job reports finished; only the last call's success and
            // error are used below.
            while (!functions.VectorizerAI_API_IsVectorizeFinished(job, out success, out error))
                Thread.Sleep(100);
            functions.VectorizerAI_API_StopVectorize();
            Console.WriteLine("Vectorize: " + (success ? "wrote " + dxf : "failed: " + error));

            string book = Path.Combine(folder, "example.xlsx");
            xls.CreateBook(true);
            xls.AddNewSheet("Results");
            // Rows and columns count from zero, as the formula below shows: row 1, column 1 is
            // cell B2.
            xls.WriteStringIntoSheet(0, 0, 0, "Service");
            xls.WriteStringIntoSheet(0, 0, 1, "Answer length");
            xls.ApplyFormatToCellInSheet(0, 0, 0, (ulong)XlsCellFormatFlags.fBold, 12, 0, 0, 0, 0, "", 0, 2);
            xls.WriteStringIntoSheet(0, 1, 0, "bSDD");
            xls.WriteNumberIntoSheet(0, 1, 1, classes.Length);
            xls.WriteStringIntoSheet(0, 2, 0, "DeepL");
            xls.WriteNumberIntoSheet(0, 2, 1, translation.Length);
            // Row 3, column 1 is B4, the sum of the two answer lengths: a bSDD answer of 120
            // characters and a DeepL answer of 5 give 125.
            xls.WriteFormulaToLastSheet(3, 1, "SUM(B2:B3)");
            xls.SetAutoFitAreaInSheetForColumn(0, 0, 1);
            xls.SetPictureInSheet(0, 5, 0, xls.AddPicture(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shape.png")), 4, 0, 0);
            xls.SaveWorkBook(book);
            // The book is released and loaded again from the saved file, so the total below is
            // read from the file as written.
            xls.ReleaseBook();
            xls.LoadFile(book);
            Console.WriteLine("Workbook " + book + ": total " + xls.ReadNumberFromSheet(0, 3, 1) + " in " + xls.GetSheetName(0));
            xls.ReleaseBook();
            // Only the vectorizing sets the exit code, 0 on success and 1 otherwise; the bSDD and
            // DeepL results do not.
            return success ? 0 : 1;
        }
    }
}
