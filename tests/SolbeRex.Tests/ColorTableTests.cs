/*
 * Reads colour table XML into ColorDialogModel through a temp file. It checks indices, protection,
 * table types and colour channels, and the default tables given for an empty file. It also checks
 * how a logical colour value splits into a table and an index or RGB, and the table generated from
 * colour codes.
 */
using System.IO;
using System.Linq;
using SolbeRex.Model;
using Xunit;

namespace SolbeRex.Tests
{
    public class ColorTableTests
    {
        /// <summary>
        /// Writes the XML to a temp file, reads it, and deletes the file even when the read fails.
        /// </summary>
        private static ColorDialogModel Read(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            ColorDialogModel model = new ColorDialogModel(0);
            try
            {
                Assert.True(model.ReadColorTablesFromXML(path));
            }
            finally
            {
                File.Delete(path);
            }
            return model;
        }

        [Fact]
        public void TablesAreReadIndexedAndTyped()
        {
            ColorDialogModel model = Read(
                "<ColorTables>" +
                "<Palettes Name=\"JaldaRa.XP\"><Color RGB=\"255\" Name=\"Red\"/><Color RGB=\"65280\" Name=\"Green\"/></Palettes>" +
                "<Palettes Name=\"Custom\"/>" +
                "<RGBTables Name=\"Windows\"/>" +
                "<RGBTables Name=\"RAL\"><Color RGB=\"16711680\" Name=\"Blue\" Code=\"RAL 5002\"/></RGBTables>" +
                "</ColorTables>");

            ColorTables tables = model.ColorTableList;
            // Indices follow position within each list, starting at 0.
            Assert.Equal(new[] { 0, 1 }, tables.Palettes.Select(t => t.Index));
            Assert.True(tables.Palettes[0].Protected);
            Assert.False(tables.Palettes[1].Protected);
            Assert.Equal(TableType.CTT_RGB, tables.RGBTables[1].Type);
            Assert.Equal(1, tables.RGBTables[1].Index);
            CALColor blue = tables.GetRGBTable("RAL").ColorAt(0);
            // 16711680 is 0xFF0000, and it reads as red 0, green 0, blue 255, so red is the low
            // byte.
            Assert.Equal(new byte[] { 0, 0, 255 }, new[] { blue.GetRValue(), blue.GetGValue(), blue.GetBValue() });
            Assert.Equal("Green", tables.GetPalette(0).ColorAt(1).Name);
        }

        [Fact]
        public void FileWithoutTablesGetsTheDefaultTables()
        {
            ColorDialogModel model = Read("<ColorTables/>");
            // With no tables in the file, palette 0 gets 256 colours and the Custom RGB table is
            // empty.
            Assert.Equal(256, model.ColorTableList.GetPalette(0).Colors.Count);
            Assert.Empty(model.ColorTableList.GetRGBTable("Custom").Colors);
        }

        [Fact]
        public void LogicalColorsSplitIntoTableAndIndexOrRgb()
        {
            ColorTables tables = new ColorTables();

            // A palette colour: table 2, index 7; an RGB colour is negative: table 1, RGB 0x0000FF.
            Assert.Equal(2, tables.GetTableIndex((2 << 24) | 7));
            // (2 << 24) | 7 keeps the table in the bits from 24 upward and the index in the low 24
            // bits.
            Assert.Equal(7u, tables.GetRGBOrIndex((2 << 24) | 7));
            // For an RGB colour the value is negated first: -((1 << 24) | 0xFF) gives table 1 and
            // RGB 0xFF.
            Assert.Equal(1, tables.GetTableIndex(-((1 << 24) | 0xFF)));
            Assert.Equal(0xFFu, tables.GetRGBOrIndex(-((1 << 24) | 0xFF)));
            // GetValueFromRGB builds the same negative value from the table's Index.
            Assert.Equal(-((1 << 24) | 0xFF), new ColorTable { Index = 1 }.GetValueFromRGB(0xFF));
        }

        [Fact]
        public void SikkensTableIsGeneratedFromItsCodes()
        {
            // The Autogenerate attribute fills the table from codes rather than from Color
            // elements.
            ColorDialogModel model = Read("<ColorTables><Palettes Name=\"JaldaRa.XP\"/><RGBTables Name=\"Sikkens\" Autogenerate=\"Sikkens\"/></ColorTables>");

            ColorTable sikkens = model.ColorTableList.GetRGBTable("Sikkens");
            // 24 hue letters (no I, no O) x 10 hue steps x 10 saturations x 10 lightnesses.
            Assert.Equal(24000, sikkens.Colors.Count);
            // Codes are hue, saturation, lightness: a neutral (saturation 00) is a grey as light as
            // its last pair, and full lightness with some saturation is a tinted colour.
            CALColor grey = sikkens.Colors.Single(c => c.Name == "Sikkens N0.00.90");
            // 0.90 of 255 is 229.5, which rounds to 230.
            Assert.Equal(new byte[] { 230, 230, 230 }, new[] { grey.GetRValue(), grey.GetGValue(), grey.GetBValue() });
            CALColor dark = sikkens.Colors.Single(c => c.Name == "Sikkens A0.90.50");
            Assert.Equal(new byte[] { 128, 13, 13 }, new[] { dark.GetRValue(), dark.GetGValue(), dark.GetBValue() });
        }
    }
}
