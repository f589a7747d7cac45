/*
 * Draws nearby Wi-Fi networks as peaks on a LiveCharts chart, one line per SSID, for either the
 * 2.4 GHz or the 5 GHz band. The constructor builds a fixed pool of line series once and binds it
 * through DataContext. The two write-only band setters then reuse that pool: each SSID keeps its
 * slot by name or takes the first unnamed one, and slots whose SSID has disappeared are released.
 * Each setter also rebuilds a row of coloured checkboxes; their clicks toggle series visibility
 * and are remembered in a shared hidden-SSID list. The band buttons flip is5Ggz, which decides
 * which setter acts, then clear the chart and start the network data timer once.
 */
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_Browsers_WiFiEnvironment : UserControl
    {
        #region SECTION: Vars

        /// <summary>
        /// Selects the active band: the 2.4 GHz setter acts only while this is false, and the 5 GHz
        /// setter only while it is true. A caller may therefore assign both, and only one takes
        /// effect.
        /// </summary>
        bool is5Ggz = false;

        /// <summary>
        /// Stroke colours for pool slots, also used for checkbox colours indexed by checkbox
        /// position. The four colours repeat, so slots 0, 4, 8 and so on share yellow. There are
        /// 104 entries, more than the 100 series in the pool.
        /// </summary>
        private readonly List<string> listLine_colors = new List<string>()
        {
"#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
        };
        /// <summary>
        /// Fill colours taken by slot index in InitSeries. Its Count is also the wrap limit for
        /// both colour indexes, so it must stay no longer than listLine_colors, or the checkbox
        /// index could run past the stroke list.
        /// </summary>
        private readonly List<string> listFill_colors = new List<string>()
        {
"#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
            "#ffff00","#0070C0","#C00000","#00b050",
"#ffff00","#0070C0","#C00000","#00b050",
        };
        /// <summary>
        /// Size of the series pool, so at most this many SSIDs can be drawn at once. Further SSIDs
        /// still get a checkbox but no line.
        /// </summary>
        const int maxCount = 100;

        /// <summary>
        /// Bound by the XAML; the band setters and the checkbox handler only rename, refill or hide
        /// the series inside this array.
        /// </summary>
        public ISeries[] _Series { get; set; }

        /// <summary>
        /// Builds the pool of blank series. An empty Name marks a slot as free, which is how the
        /// band setters find an unused line. GeometrySize 0 draws no point markers, so each line is
        /// just the peak outline.
        /// </summary>
        private void InitSeries()
        {
            List<LineSeries<ObservablePoint>> src = new List<LineSeries<ObservablePoint>>();

            int j = 0;

            for (int i = 0; i < maxCount; i++)
            {
                LineSeries<ObservablePoint> lineSeries =
                    new LineSeries<ObservablePoint>()
                    {
                        Name = "",
                        LineSmoothness = 1,
                        Stroke = new SolidColorPaint(SKColor.Parse(listLine_colors[j])) { StrokeThickness = 1 },
                        Fill = new SolidColorPaint(SKColor.Parse(listFill_colors[j])),
                        GeometrySize = 0
                    };

                // j walks the colour list in step with the slot. With 104 colours and 100 slots
                // the wrap is not reached, but it keeps the index valid if maxCount grows.
                j++;

                if (j >= listFill_colors.Count)
                {
                    j = 0;
                }

                src.Add(lineSeries);
            }

            int k = 0;
            // Copies the pool into the ISeries array in the same order, so slot k keeps the colour
            // it got above.
            ISeries[] seriesarray = new ISeries[src.Count];

            foreach (LineSeries<ObservablePoint> item in src)
            {
                seriesarray[k] = item;

                k++;
            }

            _Series = seriesarray;
        }

        /// <summary>
        /// SSIDs the user has unticked. The list outlives each data update and band switch, so a
        /// redrawn line and its new checkbox come back hidden and unticked.
        /// </summary>
        List<string> list_offCheckboxes = new();

        /// <summary>
        /// Each assignment is a full snapshot of the 2.4 GHz networks. An empty list releases every
        /// named slot and empties the checkbox panel, which the band buttons rely on.
        /// </summary>
        public List<EVRINO.BelsaTix.Infos.OsParams.Definitions.CNetInfo_Wifi_SSID> Prop_Datas_2ghz
        {
            set
            {
                if (is5Ggz == false)
                {
                    if (value != null)
                    {
                        // Names in the pool but absent from the new data are released; blank names
                        // are filtered out so free slots are not processed again. Example: the
                        // pool holds A and B and the data holds B and C, so only A is released,
                        // and C later takes the first blank slot.
                        List<string> data_ssid_strs = value.Select(p => p.SSID).Distinct().ToList();
                        List<string> params_ssid_strs = _Series.Select(p => p.Name).Distinct().ToList();
                        List<string> list_del_strs = params_ssid_strs.Except(data_ssid_strs).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

                        foreach (string del_name in list_del_strs)
                        {
                            LineSeries<ObservablePoint>? existingSeries = _Series.Where(p => p.Name == del_name).FirstOrDefault() as LineSeries<ObservablePoint>;
                            if (existingSeries != null)
                            {
                                // Clearing the name returns the slot to the free pool, and the
                                // empty Values remove its line from the chart.
                                existingSeries.Name = string.Empty;
                                existingSeries.Values = Array.Empty<ObservablePoint>();
                            }
                        }

                        // i counts the checkboxes added in this pass and picks their colour from
                        // that position, not from the series slot the SSID occupies.
                        var i = 0;

                        // The panel is rebuilt from scratch on every assignment; each new
                        // checkbox's ticked state is restored from list_offCheckboxes.
                        WrapPanel_Checkboxes2gHz.Children.Clear();
                        foreach (var elem in value)
                        {
                            // CenterFrequency is in MHz: entries at 4000 and above belong to the
                            // 5 GHz setter and are skipped here, so mixed lists are safe to pass.
                            if (elem.CenterFrequency < 4000)
                            {
                                // An SSID keeps its existing slot; otherwise it takes the first
                                // free slot. If the same SSID appears twice, the later entry
                                // overwrites the same slot's points and a second checkbox is
                                // added.
                                LineSeries<ObservablePoint>? existingSeries = _Series.Where(p => p.Name == elem.SSID).FirstOrDefault() as LineSeries<ObservablePoint>;
                                if (existingSeries == null)
                                {
                                    existingSeries = _Series.Where(p => string.IsNullOrWhiteSpace(p.Name)).FirstOrDefault() as LineSeries<ObservablePoint>;
                                }

                                // Null means every slot is named and the pool is full. The network
                                // is then left off the chart but still gets a checkbox below.
                                if (existingSeries != null)
                                {
                                    double channel = elem.Channel;
                                    double xleft = channel - 1;
                                    double xright = channel + 1;

                                    double yps = elem.SignalQuality;

                                    // Five points form a peak centred on the channel, reaching one
                                    // channel to each side. Example: channel 6 with quality 80
                                    // gives (5,0), (5.1,≈6.0), (6,80), (6.9,≈6.0), (7,0).
                                    existingSeries.Values = new[]
                                                        {
                                        new ObservablePoint(xleft, 0),
                                        new ObservablePoint(channel-0.9, yps/13.33),
new ObservablePoint(channel, yps),
new ObservablePoint(channel+0.9, yps/13.33),
                                        new ObservablePoint(xright, 0),
                                    };
                                    existingSeries.Name = elem.SSID;
                                    // Visibility follows the hidden list, so a line the user
                                    // turned off stays off after the refresh.
                                    existingSeries.IsVisible = !list_offCheckboxes.Contains(elem.SSID);
                                }

                                Components._Components_Common.Component_Common_CheckBoxText addcb = new()
                                {
                                    Prop_CheckBoxColor = listLine_colors[i],
                                    Prop_CheckBox_State = list_offCheckboxes.Contains(elem.SSID) ? Models.Models_Enums.EBoolState.False : Models.Models_Enums.EBoolState.True,
                                    Prop_Text = elem.SSID,
                                    Margin = new Thickness(20, 20, 20, 20)
                                };
                                // Each new checkbox reports state changes to Checkbox_Click, which
                                // matches it to its series by the SSID text.
                                addcb.Ev_Prop_Changed += Checkbox_Click;

                                WrapPanel_Checkboxes2gHz.Children.Add(addcb);

                                i++;

                                if (i >= listFill_colors.Count)
                                {
                                    i = 0;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counterpart of the 2.4 GHz setter for 5 GHz data, with narrower peaks. It acts only
        /// while is5Ggz is true and shares the pool, the hidden list and the checkbox panel with
        /// that setter.
        /// </summary>
        public List<EVRINO.BelsaTix.Infos.OsParams.Definitions.CNetInfo_Wifi_SSID> Prop_Datas_5ghz
        {
            set
            {
                if (is5Ggz == true)
                {
                    if (value != null)
                    {
                        List<string> data_ssid_strs = value.Select(p => p.SSID).Distinct().ToList();
                        List<string> params_ssid_strs = _Series.Select(p => p.Name).Distinct().ToList();
                        List<string> list_del_strs = params_ssid_strs.Except(data_ssid_strs).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

                        foreach (string del_name in list_del_strs)
                        {
                            LineSeries<ObservablePoint>? existingSeries = _Series.Where(p => p.Name == del_name).FirstOrDefault() as LineSeries<ObservablePoint>;
                            if (existingSeries != null)
                            {
                                existingSeries.Name = string.Empty;
                                existingSeries.Values = Array.Empty<ObservablePoint>();
                            }
                        }

                        var i = 0;
                        WrapPanel_Checkboxes2gHz.Children.Clear();
                        foreach (var elem in value)
                        {
                            // Takes only entries at or above 4000 MHz; the inverse of the 2.4 GHz filter.
                            if (elem.CenterFrequency >= 4000)
                            {
                                LineSeries<ObservablePoint>? existingSeries = _Series.Where(p => p.Name == elem.SSID).FirstOrDefault() as LineSeries<ObservablePoint>;
                                if (existingSeries == null)
                                {
                                    existingSeries = _Series.Where(p => string.IsNullOrWhiteSpace(p.Name)).FirstOrDefault() as LineSeries<ObservablePoint>;
                                }

                                if (existingSeries != null)
                                {
                                    double channel = elem.Channel;
                                    double xleft = channel - 0.25;
                                    double xright = channel + 0.25;

                                    double yps = elem.SignalQuality;

                                    // Peaks here span 0.25 of a channel to each side. Example:
                                    // channel 36 with quality 60 gives (35.75,0), (35.775,≈4.5),
                                    // (36,60), (36.225,≈4.5), (36.25,0).
                                    existingSeries.Values = new[]
                                                        {
                                        new ObservablePoint(xleft, 0),
                                        new ObservablePoint(channel-0.225, yps/13.33),
new ObservablePoint(channel, yps),
new ObservablePoint(channel+0.225, yps/13.33),
                                        new ObservablePoint(xright, 0),
                                    };
                                    existingSeries.Name = elem.SSID;
                                    existingSeries.IsVisible = !list_offCheckboxes.Contains(elem.SSID);
                                }

                                Components._Components_Common.Component_Common_CheckBoxText addcb = new()
                                {
                                    Prop_CheckBoxColor = listLine_colors[i],
                                    Prop_CheckBox_State = list_offCheckboxes.Contains(elem.SSID) ? Models.Models_Enums.EBoolState.False : Models.Models_Enums.EBoolState.True,
                                    Prop_Text = elem.SSID,
                                    Margin = new Thickness(20, 20, 20, 20)
                                };
                                addcb.Ev_Prop_Changed += Checkbox_Click;

                                WrapPanel_Checkboxes2gHz.Children.Add(addcb);

                                i++;

                                if (i >= listFill_colors.Count)
                                {
                                    i = 0;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-axis arrays bound by the chart. The two Axis objects keep LiveCharts default
        /// settings, so they are scaled from the plotted values.
        /// </summary>
        public Axis[] Axes_X { get; set; }
        public Axis[] Axes_Y { get; set; }
        private Axis _axis_X = new Axis();
        private Axis _axis_Y = new Axis();
        #endregion
        #region SECTION: GoBack Event
        /// <summary>
        /// Raised by the back button; the host decides what navigation follows.
        /// </summary>
        public event RoutedEventHandler Ev_GoBack;
        #endregion

        public Page_Browsers_WiFiEnvironment()
        {
            InitializeComponent();

            // The pool and the axes are built before DataContext is set, because the XAML binds
            // _Series, Axes_X and Axes_Y once and they do not notify changes.
            InitSeries();
            Axes_X = new Axis[] { _axis_X };
            Axes_Y = new Axis[] { _axis_Y };
            // Binding paths in the XAML resolve against this page itself.
            this.DataContext = this;
        }

        /// <summary>
        /// Finds the series whose Name equals the checkbox text and applies the checkbox's ticked
        /// state. The hidden list changes only when such a series exists, so a checkbox for a
        /// network beyond the pool size changes nothing.
        /// </summary>
        private void Checkbox_Click(object sender, RoutedEventArgs e)
        {
            Components._Components_Common.Component_Common_CheckBoxText? cb = sender as Components._Components_Common.Component_Common_CheckBoxText;
            if (cb != null)
            {
                foreach (var line in _Series)
                {
                    if (line.Name == cb.Prop_Text)
                    {
                        if (cb.Prop_CheckBox_State == Models.Models_Enums.EBoolState.False)
                        {
                            line.IsVisible = false;
                            // Recorded so the next data update keeps this line hidden.
                            list_offCheckboxes.Add(line.Name);
                        }
                        else
                        {
                            line.IsVisible = true;
                            list_offCheckboxes.Remove(line.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to 2.4 GHz. With is5Ggz false, only the first empty assignment runs; it
        /// releases every named slot and clears the checkboxes, so 5 GHz lines do not stay on
        /// screen until the next data assignment.
        /// </summary>
        private void Button_24_Button_Click(object sender, RoutedEventArgs e)
        {
            Button_24.Prop_Color = Models.Models_Enums.EColor_Button.Green;
            Button_5.Prop_Color = Models.Models_Enums.EColor_Button.White;

            is5Ggz = false;

            Prop_Datas_2ghz = new();
            Prop_Datas_5ghz = new();

            MainWindow.Data_Timer_Network.Start_Once();
        }
        /// <summary>
        /// Same as the 2.4 GHz button with the roles reversed: only the 5 GHz setter acts on the
        /// empty list.
        /// </summary>
        private void Button_5_Button_Click(object sender, RoutedEventArgs e)
        {
            Button_24.Prop_Color = Models.Models_Enums.EColor_Button.White;
            Button_5.Prop_Color = Models.Models_Enums.EColor_Button.Green;

            is5Ggz = true;

            Prop_Datas_2ghz = new();
            Prop_Datas_5ghz = new();

            MainWindow.Data_Timer_Network.Start_Once();
        }

        private void GoBack_Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the button's routed arguments on; with no subscribers, nothing happens.
            Ev_GoBack?.Invoke(this, e);
        }
    }
}
