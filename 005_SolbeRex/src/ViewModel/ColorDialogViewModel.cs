/*
 * Backs a color picker dialog: it loads color tables from XML through ColorDialogModel, builds one
 * ColorTablePage and tree item per palette and RGB table in CreatePages, and swaps the shown frame
 * by raising ChangeFrame. Each page keeps a SelectedColorIndex, with -1 meaning no pick. The click
 * and canvas handlers reset these indexes so that ColorToShow, CurrentColorName and GetResultInXML
 * can take the first non-Windows page that still has a pick, falling back to the Windows RGB
 * page's CustomColor. CreatePages must run before the spinners, ColorToShow or GetResultInXML are
 * used, because they read AllPages, ActualColorTablePage and the page views it creates.
 */
using SolbeRex.Dialogs;
using SolbeRex.EventArguments;
using SolbeRex.Model;
using SolbeRex.View;
using SolbeRex.Dialogs.ColorDialog.View;
using DialogResources = DalneVio.DialogResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace SolbeRex.ViewModel
{   
    internal class ColorDialogViewModel : BaseViewModel
    {
        #region Private attributes

        private readonly ColorDialogModel _model;
        private bool                      _isColorByLayer;
        private bool                      _isColorTheNoColor;

        #endregion

        #region Public properties

        public string TreeHeaderStr    => DialogResources.GetDialogString(4944);
        public string ReferenceStr     => DialogResources.GetDialogString(4945);
        public string OldStr           => DialogResources.GetDialogString(4947);
        public string NewStr           => DialogResources.GetDialogString(3966);
        public string ComponentStr     => DialogResources.GetDialogString(4946);
        public string NameStr          => DialogResources.GetDialogString(3954);
        public string CancelStr        => DialogResources.GetDialogString(10039);
        public string LayerStr         => DialogResources.GetDialogString(2692);

        /// <summary>
        /// Empty until a page with a table has been made current, which first happens inside
        /// CreatePages or TreeViewItemIsSelected.
        /// </summary>
        public string DialogTitle => (ActualColorTablePage != null && ActualColorTablePage.ActColorTable != null) ? ActualColorTablePage.ActColorTable.Name : "";

        public int InitColor
        {
            get;
            set;
        }

        public bool EnableNoColor
        {
            get;
            set;
        }

        public System.Windows.Visibility LayerVisibility
        {
            // Hidden rather than Collapsed, so in WPF the layer control keeps its layout space
            // even when AutoCadMode is off.
            get { return AutoCadMode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden; }
        }

        public bool AutoCadMode
        {
            get;
            set;
        }

        public bool IsColorByLayer
        {
            get => _isColorByLayer;
            // Besides its own notification, this raises IsControlEnabled and IsSpinnerEnabled, so
            // bindings that depend on the by-layer state re-read them.
            set
            {
                _isColorByLayer = value;
                OnPropertyChanged("IsColorByLayer");
                OnPropertyChanged("IsControlEnabled");
                OnPropertyChanged("IsSpinnerEnabled");
            }
        }

        public bool IsColorTheNoColor
        {
            get => _isColorTheNoColor;
            set
            {
                _isColorTheNoColor = value;
                OnPropertyChanged("IsColorTheNoColor");
                OnPropertyChanged("IsControlEnabled");
                OnPropertyChanged("IsSpinnerEnabled");
            }
        }

        public bool IsControlEnabled
        {
            get => true;
        }

        public bool IsSpinnerEnabled
        {
            // True only while the current page is the IDC_CT_WINDOWS_RGB page, the page whose
            // CustomColor the spinner setters write into.
            get => IsControlEnabled && ActualColorTablePage != null && ActualColorTablePage.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB;
        }

        public byte RedSpinnerValue
        {
            // Getters read ColorToShow, so a color picked on a table page shows here. The setters
            // always edit ActualColorTablePage.CustomColor through SetActualRed/Green/Blue.
            get => ColorToShow.R;
            set
            {
                SetActualRed(value);
                OnPropertyChanged("RedSpinnerValue");
            }
        }

        public byte GreenSpinnerValue
        {
            get => ColorToShow.G;
            set
            {
                SetActualGreen(value);
                OnPropertyChanged("GreenSpinnerValue");
            }
        }

        public byte BlueSpinnerValue
        {
            get => ColorToShow.B;
            set
            {
                SetActualBlue(value);
                OnPropertyChanged("BlueSpinnerValue");
            }
        }

        public byte HSpinnerValue
        {
            // HLS values are packed into a Color struct, with R holding hue, G lightness and B
            // saturation, each on a 0-255 scale; see RGBToHLS.
            get => RGBToHLS(ColorToShow).R;
            set
            {
                // Combines the new hue with the lightness and saturation currently derived from
                // ColorToShow, converts back to RGB, and hands the result to the canvas, whose
                // SelectedColorChanged handler raises the spinner notifications.
                Color testColor = HLSToRgb(Color.FromRgb(value, LSpinnerValue, SSpinnerValue));
                ActualColorTablePage.CustomColor = testColor;
                CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
            }
        }

        public byte LSpinnerValue
        {
            get => RGBToHLS(ColorToShow).G;
            set
            {
                Color testColor = HLSToRgb(Color.FromRgb(HSpinnerValue, value, SSpinnerValue));
                ActualColorTablePage.CustomColor = testColor;
                CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
            }
        }

        public byte SSpinnerValue
        {
            get => RGBToHLS(ColorToShow).B;
            set
            {
                Color testColor = HLSToRgb(Color.FromRgb(HSpinnerValue, LSpinnerValue, value));
                ActualColorTablePage.CustomColor = testColor;
                CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
            }
        }


		/// <summary>
		/// The page behind the selected tree item. Set in CreatePages for the initial selection and
		/// in TreeViewItemIsSelected afterwards; the click handlers and setters dereference it
		/// without a null check.
		/// </summary>
		public ColorTablePage                     ActualColorTablePage   { get; set; }
        public ColorDialogCustomColorPage         CustomColorPage        { get; set; }
        public ColorDialogColorBoxesPage          ColorBoxesPage         { get; set; }
        public ColorDialogJaldaraColorsPage      JaldaraColorsPage     { get; set; }
        public ColorDialogAutoCADColorsPage       AutoCADColorsPage      { get; set; }

        public ObservableCollection<PaletteButton> PaletteButtons                     { get; set; }
        public ObservableCollection<ColorButton>   JaldaraColors                     { get; set; }
        public ObservableCollection<ColorButton>   AutoCADGeneralColors               { get; set; }
        public ObservableCollection<ColorButton>   AutoCADSpecialColors               { get; set; }

        /// <summary>
        /// One entry per palette table followed by one per RGB table, filled in that order by
        /// CreatePages; the lookups below depend on this order.
        /// </summary>
        public List<ColorTablePage> AllPages { get; set; }

        public Color ColorToShow
        {
            // Scans the pages in AllPages order and returns the color of the first non-Windows
            // page whose SelectedColorIndex is not -1. Only when none has a pick does it use the
            // Windows RGB page's custom color.
            get
            {
                foreach (ColorTablePage page in AllPages)
                {
                    if (page.SelectedColorIndex != -1 && page.TemplateID != PageTypes.IDC_CT_WINDOWS_RGB)
                        return page.ActColorTable.ColorAt(page.SelectedColorIndex).ToDotNetColor();
                }
                // First throws InvalidOperationException when no page has the IDC_CT_WINDOWS_RGB
                // template, so this needs an RGB table with Index 0 to have been loaded.
                return AllPages.First(p => p.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB).CustomColor;
            }
        }

        public string CurrentColorName
        {
            // Uses the same page scan as ColorToShow. A color without a name at index 7 yields
            // "(Index: 7)", and the Windows custom color yields an empty string.
            get
            {
                foreach (ColorTablePage page in AllPages)
                {
                    if (page.SelectedColorIndex != -1 && page.TemplateID != PageTypes.IDC_CT_WINDOWS_RGB)
                    {
                        if (page.ActColorTable.ColorAt(page.SelectedColorIndex).Name != null)
                            return page.ActColorTable.ColorAt(page.SelectedColorIndex).Name;
                        else
                            return string.Format("(Index: {0})", page.SelectedColorIndex);
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// The color the dialog opened with, as set up in CreatePages for the initially selected
        /// page.
        /// </summary>
        public Color OldColor { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Raised with the page view that should now be displayed; subscribers must attach before
        /// CreatePages to see the initial frame.
        /// </summary>
        public event EventHandler<ColorDialogRefreshPageEventArgs> ChangeFrame;
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the tables first so that the model can classify initColor as by-layer or no-color
        /// before the flags are set.
        /// </summary>
        public ColorDialogViewModel(int initColor, bool hasNo, bool autoCadMode, string xmlLocation, int languageMode)
        {
            UseDarkMode = true;
            _model = new ColorDialogModel(languageMode);
            _model.ReadColorTablesFromXML(xmlLocation);

            InitColor = initColor;
            EnableNoColor = hasNo;
            AutoCadMode = autoCadMode;

            IsColorByLayer = _model.IsColorByLayer(initColor);
            IsColorTheNoColor = _model.IsColorNoColor(initColor);

            // A no-color value is dropped when the caller disallows no-color, and a by-layer value
            // is dropped outside AutoCadMode; in both cases InitColor becomes 0.
            if (!hasNo && IsColorTheNoColor)
            {
                InitColor = 0;
                IsColorTheNoColor = false;
            }
            if(!autoCadMode && IsColorByLayer)
            {
                InitColor = 0;
                IsColorByLayer = false;
            }

            PaletteButtons = new ObservableCollection<PaletteButton>();
            JaldaraColors = new ObservableCollection<ColorButton>();
            AutoCADGeneralColors = new ObservableCollection<ColorButton>();
            AutoCADSpecialColors = new ObservableCollection<ColorButton>();
            AllPages = new List<ColorTablePage>();
        }

        /// <summary>
        /// Sets defaults only. No model, collections or AllPages are created, so CreatePages and
        /// ColorToShow cannot run on an instance built this way.
        /// </summary>
        protected ColorDialogViewModel()
        {
            UseDarkMode = true;
            InitColor = 1;
            EnableNoColor = true;
            AutoCadMode = false;
            IsColorByLayer = false;
            IsColorTheNoColor = false;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Integer conversion on a 0-255 scale for hue, lightness and saturation. For example, pure
        /// red (255,0,0) gives L=128, S=255 and H=0. A gray such as (100,100,100) gives S=0, L=100,
        /// and the fixed hue 170.
        /// </summary>
        public Color RGBToHLS(Color color)
        {
            int maxV, minV, t1, t2, t3, delta, H, S, L;

            int fromRed =
            color.R;
            int fromGreen = color.G;
            int fromBlue = color.B;

            maxV = Math.Max(Math.Max(fromRed, fromGreen), fromBlue);
            minV = Math.Min(Math.Min(fromRed, fromGreen), fromBlue);
            // calculate luminance - lightness
            L = ((maxV + minV) * 255 + 255) / 510;
            // calculate hue
            // and saturation
            if (maxV == minV)
            {
                S = 0;
                H = 170;
            }
            else
            {
                // The divisor depends on which half of the lightness range L falls in. Adding half
                // the divisor before dividing rounds instead of truncating; for red,
                // (255*255+127)/255 = 255.
                if (L <= 127)
                    S = ((maxV - minV) * 255 + (maxV + minV) / 2) / (maxV + minV);
                else
                    S = ((maxV - minV) * 255 + (510 - maxV - minV) / 2) / (510 - maxV - minV);

                // Each of these is the channel's distance from the maximum, scaled to 0..42 (about
                // a sixth of 255) and rounded. For red, delta = 0 and t1 = t2 = 42.
                delta = ((maxV - fromRed) * 42 + (maxV - minV) / 2) / (maxV - minV);
                t1 = ((maxV - fromGreen) * 42 + (maxV - minV) / 2) / (maxV - minV);
                t2 = ((maxV - fromBlue) * 42 + (maxV - minV) / 2) / (maxV - minV);
                // The hue sector is chosen by the maximal channel: a red max is centered on 0, a
                // green max on 85, and a blue max on 170, about a third of 255 apart.
                if (fromRed == maxV)
                    H = t2 - t1;
                else
                    if (fromGreen == maxV)
                    H = 85 + delta - t2;
                else
                    H = 170 + t1 - delta;
                // The sector formulas can leave the range by up to one sector, so a single wrap by
                // 255 brings H back into 0..255.
                if (H < 0)
                    H += 255;
                if (H > 255)
                    H -= 255;
            }

            return Color.FromRgb((byte)H, (byte)L, (byte)S);
        }

        /// <summary>
        /// Inverse of RGBToHLS, taking H in R, L in G and S in B. Tracing H=0, L=128, S=255 gives
        /// n2=255 and n1=1, then red 255, green 1 and blue 1.
        /// </summary>
        public Color HLSToRgb(Color color)
        {
            // Multiplying and dividing by 255 leaves each channel value as it is.
            int HValue = (int)Math.Round((color.R * 255) / 255d);
            int LValue = (int)Math.Round((color.G * 255) / 255d);
            int SValue = (int)Math.Round((color.B * 255) / 255d);
            int fromRed;
            int fromGreen;
            int fromBlue;

            if (SValue == 0)
            {
                // achromatic case
                fromBlue = fromGreen = fromRed = (LValue * 255) / 255;
            }
            else
            {
                int n2, t2, n1, H;
                // n2 is the upper bound of the channel range and n1 = 2L - n2 is the lower bound;
                // the +127 terms round the /255 divisions.
                if (LValue <= 127)
                    n2 = (int)((LValue * (255 + SValue) + 127) / 255d);
                else
                    n2 = (LValue + SValue - (int)((LValue * SValue + 127) / 255d));
                // now calculate R,G,B
                n1 = 2 * LValue - n2;
                // Red samples the hue a third of the circle (85) ahead and blue a third behind;
                // HueToRGB wraps the shifted value back into 0..255.
                fromRed = (int)Math.Round((HueToRGB(n1, n2, HValue + 85) * 255 + 127) / 255d);
                fromGreen = (int)Math.Round((HueToRGB(n1, n2, HValue) * 255 + 127) / 255d);
                fromBlue = (int)Math.Round((HueToRGB(n1, n2, HValue - 85) * 255 + 127) / 255d);
                // The rounding terms can push a channel just past 255, and the byte casts below
                // need values of at most 255.
                if (fromRed > 255)
                    fromRed = 255;
                if (fromGreen > 255)
                    fromGreen = 255;
                if (fromBlue > 255)
                    fromBlue = 255;

            }

            return Color.FromRgb((byte)fromRed, (byte)fromGreen, (byte)fromBlue);
        }

        /// <summary>
        /// Keeps the green and blue of the current page's custom color, then pushes the new color
        /// to the canvas so that its change handler refreshes the bindings.
        /// </summary>
        public void SetActualRed(byte value)
        {
            byte testGreen = ActualColorTablePage.CustomColor.G;
            byte testBlue = ActualColorTablePage.CustomColor.B;

            ActualColorTablePage.CustomColor = Color.FromRgb(value, testGreen, testBlue);

            CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
        }

        public void SetActualGreen(byte value)
        {
            byte testRed = ActualColorTablePage.CustomColor.R;
            byte testBlue = ActualColorTablePage.CustomColor.B;

            ActualColorTablePage.CustomColor = Color.FromRgb(testRed, value, testBlue);

            CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
        }

        public void SetActualBlue(byte value)
        {
            byte testRed = ActualColorTablePage.CustomColor.R;
            byte testGreen = ActualColorTablePage.CustomColor.G;

            ActualColorTablePage.CustomColor = Color.FromRgb(testRed, testGreen, value);

            CustomColorPage.colorCanvas.SelectedColor = ActualColorTablePage.CustomColor;
        }

        /// <summary>
        /// Creates the four page views first, because the RGB loop below writes into
        /// CustomColorPage.colorCanvas. It then adds palette pages and RGB pages to AllPages and to
        /// the tree, and sets up the page matching InitColor.
        /// </summary>
        public void CreatePages(ref TreeViewItem tree)
        {
            CustomColorPage = new ColorDialogCustomColorPage() { DataContext = this }; 
            CustomColorPage.colorCanvas.SelectedColorChanged += new System.Windows.RoutedPropertyChangedEventHandler<Color?>(this.ColorCanvas_SelectedColorChanged);
            ColorBoxesPage = new ColorDialogColorBoxesPage() { DataContext = this };
            ColorBoxesPage.ScrollPositionChanged += new EventHandler<ColorDialogScrollPositionChangedEventArgs>(this.ChangeColorBoxesByPositions);
            JaldaraColorsPage = new ColorDialogJaldaraColorsPage() { DataContext = this };
            AutoCADColorsPage = new ColorDialogAutoCADColorsPage() { DataContext = this };

            // Palette is the default. A negative InitColor that is not a permitted no-color value
            // selects an RGB tab: the Windows page when the table index is 0, otherwise an
            // IDC_CT_RGB table.
            PageTypes actualTab = PageTypes.IDC_CT_PALETTE;
			int initIndex = _model.ColorTableList.GetTableIndex(InitColor);

			if (!EnableNoColor || !_model.IsColorNoColor(InitColor))
			{
                if (InitColor < 0)
                    actualTab = initIndex == 0 ? PageTypes.IDC_CT_WINDOWS_RGB : PageTypes.IDC_CT_RGB;
            }

			foreach (ColorTable table in _model.ColorTableList.Palettes)
            {
                // The table name alone decides whether this palette uses the JaldaraColorsPage
                // view or the AutoCADColorsPage view.
                ColorTablePage actPage = new ColorTablePage() { ActColorTable = table, TemplateID = PageTypes.IDC_CT_PALETTE, IsJaldaraTablePage = table.Name == "JaldaRa.XP" };
                AllPages.Add(actPage);

				// IsSelected is set in the initializer before the Selected handler is attached, so
				// TreeViewItemIsSelected does not run for the initial item. Its setup is therefore
				// repeated inline below.
				TreeViewItem item = new TreeViewItem() { Header = table.Name, Tag = actPage, IsSelected = actPage.TemplateID == actualTab && actPage.ActColorTable.Index == initIndex, Margin = new System.Windows.Thickness(-10, 0, 0, 0) };
				item.Selected += new System.Windows.RoutedEventHandler(TreeViewItemIsSelected);

                if (item.IsSelected)
				{
                    ActualColorTablePage = actPage;
                    // For palette tables, GetRGBOrIndex is used as the color's position in the
                    // table.
                    uint rgbOrIndex = _model.ColorTableList.GetRGBOrIndex(InitColor);
                    ActualColorTablePage.SelectedColor = table.ColorAt(Convert.ToInt32(rgbOrIndex));
                    ActualColorTablePage.SelectedColorIndex = Convert.ToInt32(rgbOrIndex);
                    OldColor = ActualColorTablePage.SelectedColor.ToDotNetColor();
                    if (actPage.IsJaldaraTablePage)
                        ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(JaldaraColorsPage));
                    else
                        ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(AutoCADColorsPage));
                }

				tree.Items.Add(item);

                // One button per color, in table order. IndexInTable lets OnColorButtonSelected
                // look the color up again.
                if (actPage.IsJaldaraTablePage)
                {
                    int index = 0;
                    foreach (CALColor color in table.Colors)
                    {
                        JaldaraColors.Add(new ColorButton()
                        {
                            RGB = color.RGB,
                            ColorButtonClickedCommand = new DelegateCommand((param) =>
                            {
                                OnColorButtonSelected(param as ColorButton);
                            }),
                            IndexInTable = index
                        });
                        index++;
                    } 
                    OnPropertyChanged("JaldaraColors");
                }
                else
                {
                    // Fill general colors
                    foreach (int first in new List<int>() { 18, 16, 14, 12, 10, 11, 13, 15, 17, 19 })
                    {
                        // The ten starting offsets times 24 steps of 10 give 240 buttons. The
                        // sequence starting at 18 covers 18, 28 … 248, so the grid spans indices
                        // 10 through 249 in column-major order.
                        for (int i = 0; i < 24; i++)
                        {
                            int index = first + i * 10;
                            AutoCADGeneralColors.Add(new ColorButton()
                            {
                                RGB = table.ColorAt(index).RGB,
                                ColorButtonClickedCommand = new DelegateCommand((param) =>
                                {
                                    OnColorButtonSelected(param as ColorButton);
                                }),
                                IndexInTable = index
                            });
                        }
                    }

                    // Fill special colors
                    for (int i = 0; i < 10; i++)
                    {
                        // The 16 special buttons are indices 0-9 here and 250-255 in the loop
                        // below, the indices outside the general grid.
                        AutoCADSpecialColors.Add(new ColorButton()
                        {
                            RGB = table.ColorAt(i).RGB,
                            ColorButtonClickedCommand = new DelegateCommand((param) =>
                            {
                                OnColorButtonSelected(param as ColorButton);
                            }),
                            IndexInTable = i
                        });
                    }

                    for (int i = 250; i < 256; i++)
                    {
                        AutoCADSpecialColors.Add(new ColorButton()
                        {
                            RGB = table.ColorAt(i).RGB,
                            ColorButtonClickedCommand = new DelegateCommand((param) =>
                            {
                                OnColorButtonSelected(param as ColorButton);
                            }),
                            IndexInTable = i
                        });
                    }
                    OnPropertyChanged("AutoCADGeneralColors");
                    OnPropertyChanged("AutoCADSpecialColors");
                }
            }

            foreach (ColorTable table in _model.ColorTableList.RGBTables)
            {
                // The RGB table with Index 0 becomes the single Windows RGB page that ColorToShow
                // and GetResultInXML fall back to.
                ColorTablePage actPage = new ColorTablePage() { ActColorTable = table, TemplateID = table.Index == 0 ? PageTypes.IDC_CT_WINDOWS_RGB : PageTypes.IDC_CT_RGB };
                AllPages.Add(actPage);

                TreeViewItem item = new TreeViewItem() { Header = table.Name, Tag = actPage, IsSelected = actPage.TemplateID == actualTab && actPage.ActColorTable.Index == initIndex, Margin = new System.Windows.Thickness(-10, 0, 0, 0) };
                item.Selected += new System.Windows.RoutedEventHandler(TreeViewItemIsSelected);

                if (item.IsSelected)
                {
                    ActualColorTablePage = actPage;
                    uint rgbOrIndex = _model.ColorTableList.GetRGBOrIndex(InitColor);
                    // A negative InitColor means rgbOrIndex holds an RGB value; otherwise it is a
                    // table position, as for palettes.
                    if (InitColor < 0)
                    {
                        if(actPage.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB)
                        {
                            // SelectedColorIndex 0 marks the Windows page as holding a pick;
                            // ColorCanvas_SelectedColorChanged checks this -1/0 state.
                            CALColor testColor = new CALColor(rgbOrIndex);
                            ActualColorTablePage.CustomColor = testColor.ToDotNetColor();
                            CustomColorPage.colorCanvas.SelectedColor = testColor.ToDotNetColor();
                            ActualColorTablePage.SelectedColorIndex = 0;
                            OldColor = ActualColorTablePage.CustomColor;
                        }
                        else
                        {
                            // Compares only the RGB part of each table color with the requested
                            // value, and takes the first match.
                            CALColor actColor = table.Colors.FirstOrDefault(x => Math.Abs(x.GetOnlyRGBValue()) == Math.Abs(rgbOrIndex));
                            if (actColor != null)
                            {
                                ActualColorTablePage.SelectedColor = actColor;
                                int index = table.Colors.IndexOf(actColor);
                                ActualColorTablePage.SelectedColorIndex = index;
                                // Limits the scroll so that the six palette buttons stay inside
                                // the table. With 100 colors and a match at 97, the scroll becomes
                                // 94 and the buttons show 94 through 99, with 97 selected.
                                if (index > table.Colors.Count - 6)
                                    index = table.Colors.Count - 6;
                                ActualColorTablePage.ActualScrollPosition = index;
                                OldColor = ActualColorTablePage.SelectedColor.ToDotNetColor();
                            }
                            else
                            {
                                // No matching color falls back to the first entry, with the view
                                // scrolled to the top.
                                ActualColorTablePage.SelectedColor = table.ColorAt(0);
                                ActualColorTablePage.SelectedColorIndex = 0;
                                ActualColorTablePage.ActualScrollPosition = 0;
                                OldColor = ActualColorTablePage.SelectedColor.ToDotNetColor();
                            }
                        }
                    }
                    else
                    {
                        ActualColorTablePage.SelectedColor = table.ColorAt(Convert.ToInt32(rgbOrIndex));
                        ActualColorTablePage.SelectedColorIndex = Convert.ToInt32(rgbOrIndex);
                        OldColor = ActualColorTablePage.SelectedColor.ToDotNetColor();
                    }

                    // The color-box strip and palette buttons are built only for IDC_CT_RGB pages;
                    // the Windows page shows the canvas view instead.
                    if (actualTab == PageTypes.IDC_CT_RGB)
                    {
                        InitializeRGBTableUI(table);
                        ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(ColorBoxesPage));
                        FillPaletteButtons();
                    }
                    else
                        ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(CustomColorPage));
                }

                tree.Items.Add(item);
            }
            // Raised once after all pages exist, since both values depend on ActualColorTablePage.
            OnPropertyChanged("IsSpinnerEnabled");
            OnPropertyChanged("DialogTitle");
        }

        /// <summary>
        /// A cancelled dialog serializes a result with only its defaults. Otherwise the precedence
        /// is by-layer, then no-color, then a table pick, then the Windows custom color.
        /// </summary>
        public string GetResultInXML(bool dialogResult)
        {
            ColorResult result = new ColorResult();

            if(dialogResult)
            {
                result.ResultOK = true;
                if(IsColorByLayer)
                {
                    result.IsLayerColor = true;
                }
                else if(IsColorTheNoColor)
                {
                    result.IsNoColor = true;
                }
                else
                {
                    bool isSet = false;
                    // The isSet guard keeps the first matching page in AllPages order, the same
                    // page ColorToShow reports.
                    foreach (ColorTablePage page in AllPages)
                    {
                        if(page.SelectedColorIndex != -1 && page.TemplateID != PageTypes.IDC_CT_WINDOWS_RGB && !isSet)
                        {
                            result.RGB = (int)page.ActColorTable.ColorAt(page.SelectedColorIndex).RGB;
                            if(page.TemplateID == PageTypes.IDC_CT_RGB)
                            {
                                // The table index goes in bits 24 and up. For RGB tables the
                                // combined value is made negative; RGB 0x00FF00 in table 3 gives
                                // -(0x0300FF00).
                                result.LogicalColor = -Math.Abs(result.RGB | (page.ActColorTable.Index << 24));
                            }
                            else
                            {
                                // Palette results are positive: index 5 in table 2 gives 5 | (2 <<
                                // 24) = 33554437.
                                result.LogicalColor = Math.Abs(page.SelectedColorIndex | (page.ActColorTable.Index << 24));
                            }
                            result.ColorName = page.ActColorTable.ColorAt(page.SelectedColorIndex).Name;
                            if (string.IsNullOrEmpty(result.ColorName))
                            {
                                result.ColorName = CurrentColorName;
                            }
                            // Prefixes the table name unless it is already there, so "Red" in
                            // table "T" becomes "T - Red".
                            if (!result.ColorName.StartsWith(page.ActColorTable.Name))
                            {
                                result.ColorName = page.ActColorTable.Name + " - " + result.ColorName;
                            }
                            isSet = true;
                        }
                    }
                    Color testColor = AllPages.First(p => p.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB).CustomColor;
                    // Without a table pick, the Windows page's custom color is returned as a
                    // negative RGB value with no table bits.
                    if (!isSet)
                    {
                        result.RGB = (int)ColorTable.RGBToUint(testColor.R, testColor.G, testColor.B);
                        result.LogicalColor = -Math.Abs(result.RGB);
                    }
                }
            }
            return result.ToXML();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Maps a hue on the 0-255 scale to a channel value between n1 and n2, after one wrap into
        /// range. Hue 0-41 ramps up from n1, 42-126 stays at n2, 127-169 ramps down, and 170 or
        /// more stays at n1.
        /// </summary>
        private int HueToRGB(int n1, int n2, int H)
        {
        // HueToRGB
            if (H < 0)
                H = H + 255;
            if (H > 255)
                H = H - 255;
            if (H < 42)
                return (int)(n1 + ((n2 - n1) * H + 21) / 42d);
            else
            if (H < 127)
                return n2;
            else
            if (H < 170)
                return (int)(n1 + ((double)(n2 - n1) * (170 - H) + 21) / 42d);
            else
                return n1;
        }

        /// <summary>
        /// Clears every page's pick before setting one, so only the current page keeps a
        /// SelectedColorIndex. The buttons are then rebuilt so that the border marks the new
        /// selection.
        /// </summary>
        private void OnPaletteButtonClicked(PaletteButton param)
        {
            if(param != null)
            {
                foreach (ColorTablePage item in AllPages)
                {
                    item.SelectedColorIndex = -1;
                }

                int btnIndex = PaletteButtons.IndexOf(param);
                // A button's position is relative to the scroll: with the scroll at 40, the third
                // button (index 2) selects color 42.
                ActualColorTablePage.SelectedColorIndex = ActualColorTablePage.ActualScrollPosition + btnIndex;
                ActualColorTablePage.SelectedColor = ActualColorTablePage.ActColorTable.ColorAt(ActualColorTablePage.SelectedColorIndex);
                FillPaletteButtons();
                OnPropertyChanged("ColorToShow");
                OnPropertyChanged("RedSpinnerValue");
                OnPropertyChanged("GreenSpinnerValue");
                OnPropertyChanged("BlueSpinnerValue");
                OnPropertyChanged("HSpinnerValue");
                OnPropertyChanged("LSpinnerValue");
                OnPropertyChanged("SSpinnerValue");
                OnPropertyChanged("CurrentColorName");
                // Choosing a color clears both special states; each setter also raises
                // IsControlEnabled and IsSpinnerEnabled.
                IsColorTheNoColor = false;
                IsColorByLayer = false;
            }
        }

        /// <summary>
        /// Works like OnPaletteButtonClicked, but uses the button's stored table index, with no
        /// scroll offset.
        /// </summary>
        private void OnColorButtonSelected(ColorButton colorButton)
        {
            if (colorButton != null)
            {
                foreach (ColorTablePage item in AllPages)
                {
                    item.SelectedColorIndex = -1;
                }

                ActualColorTablePage.SelectedColorIndex = colorButton.IndexInTable;
                ActualColorTablePage.SelectedColor = ActualColorTablePage.ActColorTable.ColorAt(ActualColorTablePage.SelectedColorIndex);
                OnPropertyChanged("ColorToShow");
                OnPropertyChanged("RedSpinnerValue");
                OnPropertyChanged("GreenSpinnerValue");
                OnPropertyChanged("BlueSpinnerValue");
                OnPropertyChanged("HSpinnerValue");
                OnPropertyChanged("LSpinnerValue");
                OnPropertyChanged("SSpinnerValue");
                OnPropertyChanged("CurrentColorName");
                IsColorTheNoColor = false;
                IsColorByLayer = false;
            }
        }
        /// <summary>
        /// Rebuilds exactly six buttons from ActualScrollPosition onward, and reads ColorAt for
        /// scroll+0 through scroll+5.
        /// </summary>
        private void FillPaletteButtons()
        {
            PaletteButtons.Clear();
            for (int i = 0; i < 6; i++)
            {
                int scrollPosition = ActualColorTablePage.ActualScrollPosition;
                CALColor actualColor = ActualColorTablePage.ActColorTable.ColorAt(scrollPosition + i);
                // Text is black on colors whose gray value is above 127 and white otherwise. The
                // selected color gets a border 3 thick, the others 0.5.
                PaletteButtons.Add(new PaletteButton()
                {
                    Text = actualColor.Name,
                    BackgroundColor = actualColor.ToDotNetColor(),
                    TextColor = actualColor.GetGrayValue() > 127 ? Color.FromRgb(0, 0, 0) : Color.FromRgb(255, 255, 255),
                    BorderThickness = (scrollPosition + i == ActualColorTablePage.SelectedColorIndex) ? 3 : 0.5,
                    PaletteButtonClickedCommand = new DelegateCommand((param) =>
                    {
                        OnPaletteButtonClicked(param as PaletteButton);
                    })
                });
            }
        }
        /// <summary>
        /// Ignores events where the position did not change, so the buttons are rebuilt only on a
        /// real scroll.
        /// </summary>
        private void ChangeColorBoxesByPositions(object sender, ColorDialogScrollPositionChangedEventArgs e)
        {
            if (e.OldPosition != e.NewPosition)
            {
                ActualColorTablePage.ActualScrollPosition = e.NewPosition;
                FillPaletteButtons();
            }

        }
        /// <summary>
        /// Runs for every canvas change, including the ones raised by the spinner setters and
        /// CreatePages.
        /// </summary>
        private void ColorCanvas_SelectedColorChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<Color?> e)
        {
            // If the Windows page already has a pick, picks on every other page are cleared. If
            // not, it is marked with index 0 and the other pages are left as they are.
            if (AllPages.First(p => p.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB).SelectedColorIndex != -1)
            {
                foreach (ColorTablePage item in AllPages)
                {
                    if (item.TemplateID != PageTypes.IDC_CT_WINDOWS_RGB)
                        item.SelectedColorIndex = -1;
                }
            }
            else
            {
                AllPages.First(p => p.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB).SelectedColorIndex = 0;
            }
            // Writes to the current page, which is the Windows page while its canvas view is
            // shown; a null value becomes default(Color).
            ActualColorTablePage.CustomColor = e.NewValue.GetValueOrDefault();
            OnPropertyChanged("ColorToShow");
            OnPropertyChanged("RedSpinnerValue");
            OnPropertyChanged("GreenSpinnerValue");
            OnPropertyChanged("BlueSpinnerValue");
            OnPropertyChanged("HSpinnerValue");
            OnPropertyChanged("LSpinnerValue");
            OnPropertyChanged("SSpinnerValue");
            OnPropertyChanged("CurrentColorName");
            IsColorTheNoColor = false;
            IsColorByLayer = false;
        }

        /// <summary>
        /// Makes the clicked item's page current and raises ChangeFrame with the view matching its
        /// template. For IDC_CT_RGB pages, the color strip and buttons are rebuilt for the new
        /// table first.
        /// </summary>
        private void TreeViewItemIsSelected(object sender, System.Windows.RoutedEventArgs e)
		{
			TreeViewItem item = sender as TreeViewItem;
			ColorTablePage page = item.Tag as ColorTablePage;

            ActualColorTablePage = page;

			if (page.TemplateID == PageTypes.IDC_CT_RGB)
			{
				ColorTable newTable = ActualColorTablePage.ActColorTable;
				InitializeRGBTableUI(newTable);
                FillPaletteButtons();
                ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(ColorBoxesPage));
			}
			else if (page.TemplateID == PageTypes.IDC_CT_WINDOWS_RGB)
			{
                // Loads the canvas with whatever ColorToShow reports, which can be a color picked
                // on another page; this in turn triggers ColorCanvas_SelectedColorChanged.
                CustomColorPage.colorCanvas.SelectedColor = ColorToShow;
                ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(CustomColorPage));
			}
			else if (page.TemplateID == PageTypes.IDC_CT_PALETTE)
			{
                if (page.IsJaldaraTablePage)
                {
                    ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(JaldaraColorsPage));
                }
                else
                {
                    ChangeFrame?.Invoke(this, new ColorDialogRefreshPageEventArgs(AutoCADColorsPage));
                }
            }
            OnPropertyChanged("IsSpinnerEnabled");
            OnPropertyChanged("DialogTitle");
        }

        /// <summary>
        /// Measure and Arrange run first so that colorRectGrid has an ActualWidth before it is used
        /// to size the strip.
        /// </summary>
        private void InitializeRGBTableUI(ColorTable table)
		{
			ColorBoxesPage.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
			ColorBoxesPage.Arrange(new System.Windows.Rect(0, 0, ColorBoxesPage.DesiredSize.Width, ColorBoxesPage.DesiredSize.Height));

			int index = 0;

			ColorBoxesPage.colorRectGrid.Children.Clear();
			ColorBoxesPage.colorRectGrid.ColumnDefinitions.Clear();

			// Colors per pixel of grid width. With 1000 colors over 500 pixels the step is 2,
			// giving 500 columns for colors 0, 2 … 998. With 250 colors it is 0.5, so each color
			// fills two columns.
			double ratio = (double)table.Colors.Count / ColorBoxesPage.colorRectGrid.ActualWidth;

			for (double i = 0; i < table.Colors.Count; i += ratio)
			{
				System.Windows.Controls.Border colorBorder = new System.Windows.Controls.Border()
				{
					Background = new SolidColorBrush(table.Colors[(int)i].ToDotNetColor())
				};

				ColorBoxesPage.colorRectGrid.ColumnDefinitions.Add(new ColumnDefinition());
				colorBorder.SetValue(Grid.ColumnProperty, index);
				ColorBoxesPage.colorRectGrid.Children.Add(colorBorder);

				index++;
			}

			// Both the scrollbar and the slider get the table size and the page's saved scroll
			// position, so switching back to a table restores its view.
			ColorBoxesPage.SetScrollMaximumAndPosition(table.Colors.Count, ActualColorTablePage.ActualScrollPosition);
			ColorBoxesPage.SetSliderMaximumAndPosition(table.Colors.Count, ActualColorTablePage.ActualScrollPosition);
		}

        #endregion
    }
}
