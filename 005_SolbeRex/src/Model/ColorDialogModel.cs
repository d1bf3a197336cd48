/*
 * Models the color dialog's data: color tables are read from XML into palette and RGB lists,
 * renumbered by list position, given defaults when the file holds none, and optionally filled with
 * generated code-named colors. A logical color travels as a signed int: a non-negative value
 * carries a palette entry in its low byte, while a negative value is the negated RGB with the
 * table index in bits 24–30, built by GetValueFromRGB and split by GetTableIndex and
 * GetRGBOrIndex. RGB values keep red in the low byte, then green, then blue. ColorTablePage holds
 * per-page view state, and ColorResult carries the chosen color out as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;

namespace SolbeRex.Model
{

    [XmlRoot("ColorTables")]
    public class ColorTables
    {
        [XmlElement("Palettes")]
		public List<ColorTable> Palettes { get; set; }

        [XmlElement("RGBTables")]
		public List<ColorTable> RGBTables { get; set; }

		public bool IsPaletteTableListEmpty() => Palettes.Count == 0;

		public bool IsRGBTableListEmpty() => RGBTables.Count == 0;

		public bool IsEmpty() => IsPaletteTableListEmpty() && IsRGBTableListEmpty();

		/// <summary>
		/// Recovers the table index packed by GetValueFromRGB: the sign is dropped first, then bits
		/// 24–30 are read. Example: -0x02112233 becomes 0x02112233, masked to 0x02000000, shifted
		/// to 2.
		/// </summary>
		public int GetTableIndex(int color)
		{
			if (color < 0)
			{
				color *= -1;
			}

			return (color & 0x7F000000) >> 24;
		}

		public ColorTable GetRGBTable(int index) 
			=> RGBTables.FirstOrDefault(x => x.Index == index);

		public ColorTable GetRGBTable(string tableName)
			=> RGBTables.FirstOrDefault(x => x.Name == tableName);

		public ColorTable GetPalette(int index)
			=> Palettes.FirstOrDefault(x => x.Index == index);

		/// <summary>
		/// A non-negative color yields its low byte, so 0x105 gives 5; a negative one yields the
		/// 24-bit RGB after negation, so -0x02112233 gives 0x112233.
		/// </summary>
		public uint GetRGBOrIndex(int color) =>
			color >= 0 ? Convert.ToUInt32(color & 0x000000FF) : Convert.ToUInt32(-color & 0x00FFFFFF);
	}

	public class ColorTable
	{
        [XmlElement("Color")]
		public List<CALColor> Colors { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Autogenerate")]
        public string Autogenerate { get; set; }

        [XmlAttribute("Type")]
        public TableType Type { get; set; }

        [XmlAttribute("Index")]
        public int Index { get; set; }

        [XmlAttribute("Protected")]
		public bool Protected { get; set; }

		/// <summary>
		/// XmlSerializer runs this constructor first, so these defaults hold unless the XML sets
		/// the attributes; the loader later overwrites Index and Type anyway.
		/// </summary>
		public ColorTable()
		{
			Type = TableType.CTT_Palette;
			Index = 0;
			Protected = true;
		}

		public void ClearColorList()
		{
			Colors.Clear();
		}

		/// <summary>
		/// Packs an RGB into the negative color form by putting Index in bits 24 and up, then
		/// negating. Example: Index 2 and crColor 0x112233 give -0x02112233. The RGB must fit in 24
		/// bits or it overlaps the index bits.
		/// </summary>
		public int GetValueFromRGB(uint crColor)
		{
			var result = (int)crColor;
			var index = Index << 24;
			return -(result | index);
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when nIndex is outside the list.
		/// </summary>
		public CALColor ColorAt(int nIndex)
		{
			return Colors.ElementAt(nIndex);
		}

		public void PushColor(CALColor color)
		{
			Colors.Add(color);
		}

		public uint SikkensColorToRGB(string sikkensName)
		{
			double h = 0, b = 0, s = 0;

			char[] v = new char[2];
			int a = 0;


			if (sikkensName.Length == 8)
			{
				switch (sikkensName.First())
				{
					case 'A':
						a = 0;
						break;
					case 'B':
						a = 1;
						break;
					case 'C':
						a = 2;
						break;
					case 'D':
						a = 3;
						break;
					case 'E':
						a = 4;
						break;
					case 'F':
						a = 5;
						break;
					case 'G':
						a = 6;
						break;
					case 'H':
						a = 7;
						break;
					case 'J':
						a = 8;
						break;
					case 'K':
						a = 9;
						break;
					case 'L':
						a = 10;
						break;
					case 'M':
						a = 11;
						break;
					case 'N':
						a = 12;
						break;
					case 'P':
						a = 13;
						break;
					case 'Q':
						a = 14;
						break;
					case 'R':
						a = 15;
						break;
					case 'S':
						a = 16;
						break;
					case 'T':
						a = 17;
						break;
					case 'U':
						a = 18;
						break;
					case 'V':
						a = 19;
						break;
					case 'W':
						a = 20;
						break;
					case 'X':
						a = 21;
						break;
					case 'Y':
						a = 22;
						break;
					case 'Z':
						a = 23;
						break;
					default:
						break;
				}

				// The highest code, Z9, gives 1.5 × 239 = 358.5, just under the 360 wrap in
				// HsbToRgb.
				h = 1.5 * (10 * a + sikkensName.ElementAt(1) - '0');

				v[0] = sikkensName.ElementAt(3);
				v[1] = sikkensName.ElementAt(4);
				b = Convert.ToDouble(new string(v)) / 100.0;

				v[0] = sikkensName.ElementAt(6);
				v[1] = sikkensName.ElementAt(7);
				s = Convert.ToDouble(new string(v)) / 100.0;
			}

			return HsbToRgb(h, b, s);
		}

		/// <summary>
		/// Red goes in bits 0–7, green in 8–15, blue in 16–23: red 0x11, green 0x22, blue 0x33 give
		/// 0x332211, which the CALColor Get*Value methods read back.
		/// </summary>
		public static uint RGBToUint(byte red, byte green, byte blue)
		{
			var gValue = Convert.ToUInt16(green << 8);
			var bValue = Convert.ToUInt32(blue << 16);
			return Convert.ToUInt32(red | gValue | bValue);
		}

		public void GenerateSikkensTable()
		{

			for (char asciiA = 'A'; asciiA <= 'Z'; asciiA++)
			{
				if (asciiA == 'I')
				{
					continue;
				}
				if (asciiA == 'O')
				{
					continue;
				}

				{
					for (int i = 0; i <= 9; i++)
					{
						for (int j = 0; j <= 90; j += 10)
						{
							for (int k = 0; k <= 90; k += 10)
							{
								string colorName = $"{asciiA:C}{i:D}.{j:D2}.{k:D2}";
								var rgb = this.SikkensColorToRGB(colorName);
								colorName = colorName.Insert(0, "Sikkens ");
								CALColor newColorStr = new CALColor
								{
									Name = colorName,
									Code = colorName,
									RGB = rgb
								};
								this.Colors.Add(newColorStr);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Hue divided by 60 picks one of six sectors, and its fraction f blends the p, q and t
		/// ramps, all scaled to 0–255; zero saturation gives gray at 255 × b. Convert.ToByte rounds
		/// and throws OverflowException outside 0–255, so both fractions must stay within 0–1.
		/// </summary>
		private uint HsbToRgb(double h, double s, double b)
		{
			uint x;
			if (s==0)
			{
				x = RGBToUint(Convert.ToByte(255 * b), Convert.ToByte(255 * b), Convert.ToByte(255 * b));
			}
			else
			{
				// Wrapping 360 and above to 0 keeps non-negative hues in sectors 0–5; a negative
				// hue lands in the gray default.
				if (h >= 360)
				{
					h = 0;
				}
				h /= 60;
				var i = Math.Floor(h);
				var f = h - i;
				var p = 255 * b * (1 - s);
				var q = 255 * b * (1 - s * f);
				var t = 255 * b * (1 - s * (1 - f));
				b *= 255;

				switch ((int)i)
				{
					case 0:
						x = RGBToUint(Convert.ToByte(b), Convert.ToByte(t), Convert.ToByte(p));
						break;
					case 1:
						x = RGBToUint(Convert.ToByte(q), Convert.ToByte(b), Convert.ToByte(p));
						break;
					case 2:
						x = RGBToUint(Convert.ToByte(p), Convert.ToByte(b), Convert.ToByte(t));
						break;
					case 3:
						x = RGBToUint(Convert.ToByte(p), Convert.ToByte(q), Convert.ToByte(b));
						break;
					case 4:
						x = RGBToUint(Convert.ToByte(t), Convert.ToByte(p), Convert.ToByte(b));
						break;
					case 5:
						x = RGBToUint(Convert.ToByte(b), Convert.ToByte(p), Convert.ToByte(q));
						break;
					default:
						x = RGBToUint(Convert.ToByte(b), Convert.ToByte(b), Convert.ToByte(b));
						break;
				}
			}
			return x;
		}
	}
	/// <summary>
	/// Holds one color in the RGBToUint layout; XmlSerializer needs the parameterless constructor.
	/// </summary>
	public class CALColor
	{
        [XmlAttribute("RGB")]
        public uint RGB { get; set; }

        [XmlAttribute("Code")]
        public string Code { get; set; }

        [XmlAttribute("Name")] 
		public string Name { get; set; }

        [XmlAttribute("TableName")]
        public string TableName { get; set; }

        public CALColor()
		{
			RGB = 0;
		}

		public CALColor(uint rgb)
		{
			RGB = rgb;
		}

		public Color ToDotNetColor()
		{
			return Color.FromRgb(GetRValue(), GetGValue(), GetBValue());
		}

		public byte GetRValue()
		{
			return Convert.ToByte(RGB & 0x000000FF);
		}

		public static byte GetRValue(int col)
		{
			return Convert.ToByte(col & 0x000000FF);
		}

		public byte GetGValue()
		{
			return Convert.ToByte((RGB >> 8) & 0x000000FF);
		}

		public static byte GetGValue(int col)
		{
			return Convert.ToByte((col >> 8) & 0x000000FF);
		}

		public byte GetBValue()
		{
			return Convert.ToByte((RGB >> 16) & 0x000000FF);
		}

		public static byte GetBValue(int col)
		{
			return Convert.ToByte((col >> 16) & 0x000000FF);
		}

		/// <summary>
		/// Integer average of the three channels, e.g. (10 + 20 + 31) / 3 = 20.
		/// </summary>
		public byte GetGrayValue() 
			=> Convert.ToByte((GetRValue() + GetGValue() + GetBValue()) / 3);

		/// <summary>
		/// Drops bits 24 and up, such as a table index packed there.
		/// </summary>
		public int GetOnlyRGBValue() => (int)(RGB & 0x00FFFFFF);
	}

	/// <summary>
	/// ColorTableList is set only by ReadColorTablesFromXML, so that must run before the list or
	/// GetRGBTableByIndex is used.
	/// </summary>
	internal class ColorDialogModel
	{
		public ColorTables ColorTableList { get; set; }

		public int LanguageMode { get; set; }

		/// <summary>
		/// Modes 1–8 select a translation in GetDlgResource; anything outside 0–8 falls back to 0,
		/// plain English.
		/// </summary>
		public ColorDialogModel(int languageMode)
		{
			if (0 <= languageMode && languageMode <= 8)
			{
				LanguageMode = languageMode;
			}
			else
			{
				LanguageMode = 0;
			}
		}

		public bool IsColorByLayer(int colorToCompare)
		{
			return ColorByLayer == colorToCompare;
		}

		public bool IsColorNoColor(int colorToCompare)
		{
			return ColorNo == colorToCompare;
		}

		/// <summary>
		/// FileStream throws if the file is missing, and Deserialize throws on malformed XML.
		/// </summary>
		public bool ReadColorTablesFromXML(string xmlLocation) 
		{
			XmlSerializer ser = new XmlSerializer(typeof(ColorTables));
			using (FileStream filestream = new FileStream(xmlLocation, FileMode.Open, FileAccess.Read))
				ColorTableList = (ColorTables)ser.Deserialize(filestream);

			// Defaults are added only when both lists are empty, so a file with only palettes
			// keeps an empty RGB list. The default palette gets 256 black entries, one per value
			// below ColorByLayer.
			if (ColorTableList.IsEmpty())
			{
				if (ColorTableList.IsPaletteTableListEmpty())
				{
					ColorTable defaultPalette = new ColorTable
					{
						Name = "JaldaRa.XP",
						Colors = new List<CALColor>(),
						Index = 0,
						Type = TableType.CTT_Palette
					};

					for (int i = 0; i < ColorDialogModel.ColorByLayer; i++)
					{
						defaultPalette.PushColor(new CALColor { RGB = 0 });
					}

					ColorTableList.Palettes.Add(defaultPalette);
				}

				if(ColorTableList.IsRGBTableListEmpty())
				{
					ColorTable defaultRgb = new ColorTable
					{
						Name = "Custom",
						Colors = new List<CALColor>(),
						Index = 0,
						Type = TableType.CTT_RGB
					};

					ColorTableList.RGBTables.Add(defaultRgb);
				}
			}

			// Indices are reassigned from list position, replacing any Index attribute in the XML,
			// so index-based lookups follow file order; Type is forced to match the list.
			Int32 i1 = 0;
			foreach (var palettes in ColorTableList.Palettes)
			{
				palettes.Index = i1;
				palettes.Type = TableType.CTT_Palette;
				if (palettes.Name == "Custom")
				{
					palettes.Protected = false;
				}

				// Generated colors follow any colors the XML already lists for that table.
				if (palettes.Autogenerate == "Sikkens")
				{
					palettes.GenerateSikkensTable();
				}

				i1++;
			}

			i1 = 0;
			foreach (var table in ColorTableList.RGBTables)
			{
				table.Index = i1;
				table.Type = TableType.CTT_RGB;
				if (table.Name == "Custom")
				{
					table.Protected = false;
				}

				if (table.Autogenerate == "Sikkens")
				{
					table.GenerateSikkensTable();
				}

				i1++;
			}

			// True when at least one table exists, which the default step guarantees whenever it
			// ran.
			return !ColorTableList.IsEmpty();
		}
		internal ColorTable GetRGBTableByIndex(short index)
		{
			return ColorTableList.RGBTables.FirstOrDefault(x => x.Index == index);
		}

		#region Resource
		/// <summary>
		/// Returns the first entry whose English text matches exactly, in the column for the
		/// current mode; mode 0, no match, or a mode outside 1–8 returns engStr unchanged.
		/// </summary>
		public string GetDlgResource(string engStr)
		{
			if (LanguageMode == 0)
				return engStr;

			var resourceMatch = DialogResources.dialogResourceItems.FirstOrDefault(x => x.English == engStr);
			if(resourceMatch!=null)
            {
				if (LanguageMode == 1)
					return resourceMatch.Hungarian;
				if (LanguageMode == 2)
					return resourceMatch.German;
				if (LanguageMode == 3)
					return resourceMatch.Italian;
				if (LanguageMode == 4)
					return resourceMatch.Korean;
				if (LanguageMode == 5)
					return resourceMatch.Polish;
				if (LanguageMode == 6)
					return resourceMatch.French;
				if (LanguageMode == 7)
					return resourceMatch.Spanish;
				if (LanguageMode == 8)
					return resourceMatch.Czech;
			}

			return engStr;
		}
		#endregion

		#region Constants
		/// <summary>
		/// ColorNo (-1) and ColorByLayer (256) are logical values outside the palette range 0–255,
		/// tested by IsColorNoColor and IsColorByLayer.
		/// </summary>
		private const int ColorNo = -1;

		private const int ColorByLayer = 256;

		public static int MaxTableIndex = 126;
		#endregion
	}

	public class ColorTablePage
	{
		public PageTypes TemplateID { get; set; }

		public ColorTable ActColorTable { get; set; }

		public CALColor SelectedColor { get; set; }

		private int _actualScrollPos;

		public System.Windows.Media.Color CustomColor { get; set; }

		public bool IsJaldaraTablePage { get; set; }

		public int ActualScrollPosition
		{
			get => _actualScrollPos;

			set
			{
				// Only 0 to Count - 6 is kept; any other value, or a missing table, resets to 0
				// instead of clamping. With 20 colors, 14 is kept but 15 becomes 0.
				if (value >= 0 && ActColorTable != null && value <= ActColorTable.Colors.Count - 6)
				{
					_actualScrollPos = value;
				}
				else
				{
					_actualScrollPos = 0;
				}
			}
		}

		public int SelectedColorIndex { get; set; }

		public ColorTablePage()
		{
			TemplateID = PageTypes.IDC_CT_PALETTE;
			ActualScrollPosition = 0;
			// -1 marks that no color is selected.
			SelectedColorIndex = -1;
			IsJaldaraTablePage = false;
		}
	}

	public class ColorResult
	{
		public int LogicalColor { get; set; }

		public int RGB { get; set; }

		public string ColorName { get; set; }

		public bool IsNoColor { get; set; }

		public bool IsLayerColor { get; set; }

		public bool ResultOK { get; set; }

		/// <summary>
		/// These defaults describe a dialog that produced no color.
		/// </summary>
		public ColorResult()
		{
			LogicalColor = -1;
			RGB = -1;
			ColorName = "";
			IsNoColor = false;
			IsLayerColor = false;
			ResultOK = false;
		}

		public string ToXML()
        {
			using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
			{
				var sz = new XmlSerializer(typeof(ColorResult));
				sz.Serialize(stringWriter, this);
				return stringWriter.ToString();
			}
		}

		public static ColorResult FromXml(string xmlData)
		{
			// The string is encoded as UTF-16 bytes for the serializer; a null input is read as an
			// empty document.
			using (var stream = new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(xmlData ?? "")))
			{
				var sz = new XmlSerializer(typeof(ColorResult));
				return sz.Deserialize(stream) as ColorResult;
			}
		}
	}
}
