/*
 * Builds RTF output for COM clients in two modes, a report and a print queue cover, both through
 * ALS.IO.RTF. Each method turns the two-column template array into a dictionary, sets the shared
 * language in UpdaterClass, then constructs the generator and calls CreateRtf. It passes null for
 * the arguments that the chosen mode does not use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F3394F32-4216-4609-B5A2-4685208B9D25")]
    public interface IRTF
    {
        void CreateRtf
        (
            string initialsavedir,
            string xmlPath,
            string[,] templatePaths,
            int lang,
            double maxSmallImageSize,
            double maxLargeImageSize,
            string currency
        );

        void CreatePrintQueueCover(
            string initialsavedir,
            string xmlPath,
            string[,] templatePaths,
            int lang,
            double maxSmallImageSize,
            double maxLargeImageSize,
            string pdfFilePath,
            string coverTempPath);
    }

    [Guid("35E80142-9624-4D9F-9312-92FF06BA031F")]
    [ClassInterface(ClassInterfaceType.None)]
    public class RTFClass : IRTF
    {
        public void CreateRtf(string initialsavedir, string xmlPath, string[,] templatePaths, int lang, double maxSmallImageSize, double maxLargeImageSize, string currency)
        {
            Dictionary<string, string> myTemplatePaths = new Dictionary<string, string>();

            // Column 0 of each row is the key and column 1 is the path; a duplicate or null key
            // makes Dictionary.Add throw, and an array with fewer than two columns throws on the
            // index.
            for (int i = 0; i < templatePaths.GetLength(0); ++i) myTemplatePaths.Add(templatePaths[i, 0], templatePaths[i, 1]);
            
            // The language goes into a static field before the generator is created, and it stays
            // set for every later user of UpdaterClass.
            ALS.Updater.UpdaterClass._actLang = lang;
            
            var RTF = new ALS.IO.RTF(initialsavedir, xmlPath, myTemplatePaths, maxSmallImageSize, maxLargeImageSize);
            RTF.CreateRtf(null, null, currency);
        }

        public void CreatePrintQueueCover(string initialsavedir, string xmlPath, string[,] templatePaths, int lang, double maxSmallImageSize, double maxLargeImageSize, string pdfFilePath, string coverTempPath)
        {
            Dictionary<string, string> myTemplatePaths = new Dictionary<string, string>();

            for (int i = 0; i < templatePaths.GetLength(0); ++i) myTemplatePaths.Add(templatePaths[i, 0], templatePaths[i, 1]);

            ALS.Updater.UpdaterClass._actLang = lang;

            var RTF = new ALS.IO.RTF(initialsavedir, xmlPath, myTemplatePaths, maxSmallImageSize, maxLargeImageSize);
            RTF.CreateRtf(pdfFilePath, coverTempPath, null);
        }
    }
}
