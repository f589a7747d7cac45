/*
 * Plots a fixed-length window of byte samples as a line chart and warns when their average passes
 * a threshold. The constructor builds both axes and fills the window with zeros through
 * Prop_PointNumber. It then wraps that collection in the single line series and makes the control
 * its own DataContext. Each value written to Prop_NextPoint goes to AddItem, which slides the
 * window and recolors the line and the Ok/Warning panels.
 */
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Логика взаимодействия для Component_System_BigLinearGraph.xaml
    /// </summary>
    public partial class Component_System_BigLinearGraph : UserControl
    {
        private Axis _axis_X;
        private Axis _axis_Y;

        /// <summary>
        /// Resolves the window that hosts this control; if that is not a MainWindow, the first
        /// MainWindow open in the application is used instead.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                if (Window.GetWindow(this) is MainWindow mainWindow) return mainWindow;
                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }


        #region prop
        public string Prop_Title { set { TextBlock_Title.Text = value; } }
        public string Prop_Line1_Title { set { ListItem_Line1.Prop_Name = value; } }
        public string Prop_Line1_Param { set { ListItem_Line1.Prop_Spec = value; } }
        public string Prop_Line2_Title { set { ListItem_Line2.Prop_Name = value; } }
        public string Prop_Line2_Param { set { ListItem_Line2.Prop_Spec = value; } }

        /// <summary>
        /// Threshold for the window average in AddItem; an average exactly equal to it still counts
        /// as normal.
        /// </summary>
        private byte _prop_Val_Warning = 50;
        public byte Prop_Val_Warning
        {
            set
            {
                _prop_Val_Warning = value;
            }
        }

        /// <summary>
        /// Write-only entry point for samples: each assignment appends one point and drops the
        /// oldest.
        /// </summary>
        public byte Prop_NextPoint { set { AddItem(value); } }


        public int _prop_PointNumber = 10;
        #endregion // prop


        public LiveChartsCore.SkiaSharpView.Axis[] Axes_X { get; set; }
        public LiveChartsCore.SkiaSharpView.Axis[] Axes_Y { get; set; }
        public SolidColorPaint TooltipTextPaint { get; set; } = new SolidColorPaint(SKColor.Parse("#595D61"));
        public SolidColorPaint TooltipBackgroundPaint { get; set; } = new SolidColorPaint(SKColor.Parse("#FFFFFF"));

        public ObservableCollection<ISeries> Series { get; set; }
        public ObservableCollection<ObservableValue> Points { get; set; }

        /// <summary>
        /// Setting this rebuilds the window with that many zeros, discarding the plotted history.
        /// </summary>
        public int Prop_PointNumber
        {
            get => _prop_PointNumber;
            set
            {
                _prop_PointNumber = value;
                InitializePoints();
            }
        }


        private SKColor color_StrokeLow = SKColor.Parse("#00BD84");
        private SKColor color_StrokeHigh = SKColor.Parse("#F9D200");
        private SKColor color_Fill = SKColor.Parse("#FFFFFF");



        private const int PointsNumber = 10;

        public Component_System_BigLinearGraph()
        {
            InitializeComponent();

            _axis_X = new LiveChartsCore.SkiaSharpView.Axis
            {
                Name = "X Axis",
                NamePaint = new SolidColorPaint(SKColors.Transparent),
                LabelsPaint = new SolidColorPaint(SKColors.Transparent),
                TextSize = 14,
                SeparatorsPaint = new SolidColorPaint(SKColors.Transparent) { StrokeThickness = 1, PathEffect = new LiveChartsCore.SkiaSharpView.Painting.Effects.DashEffect(new float[] { 5, 6 }) },
                MinLimit = -0.1,
                MaxLimit = 10.1,
            };
            Axes_X = new LiveChartsCore.SkiaSharpView.Axis[] { _axis_X };

            // The -8 to 108 limits leave a margin of 8 below 0 and above 100.
            _axis_Y = new LiveChartsCore.SkiaSharpView.Axis
            {
                Name = "Y Axis",
                NamePaint = new SolidColorPaint(SKColors.Transparent),
                LabelsPaint = new SolidColorPaint(SKColors.LightGray),
                TextSize = 14,
                SeparatorsPaint = new SolidColorPaint(SKColors.LightGray) { StrokeThickness = 1, PathEffect = new LiveChartsCore.SkiaSharpView.Painting.Effects.DashEffect(new float[] { 5, 6 }) },
                MinLimit = -8,
                MaxLimit = 108,
                Padding = new LiveChartsCore.Drawing.Padding(3)
            };
            Axes_Y = new Axis[] { _axis_Y };

            // Must come after _axis_X exists, since InitializePoints writes its MaxLimit; Series
            // is still null here, so only Points is created and the series below takes it.
            Prop_PointNumber = PointsNumber;

            var lineSeries = new LiveChartsCore.SkiaSharpView.LineSeries<ObservableValue>(Points)
            {
                Stroke = new SolidColorPaint(color_StrokeLow) { StrokeThickness = 1 },
                Fill = new SolidColorPaint(SKColors.Transparent),
                GeometryStroke = new SolidColorPaint(color_StrokeLow) { StrokeThickness = 1 },
                GeometryFill = new SolidColorPaint(color_Fill),
                GeometrySize = 13,
                LineSmoothness = 0
            };
            Series = new ObservableCollection<ISeries> { lineSeries };

            // Set once the axes and series exist: these properties raise no change notice, so the
            // XAML bindings read them only when the DataContext is set.
            this.DataContext = this;
        }

        /// <summary>
        /// Recolors the line and the point outlines; the point fill keeps color_Fill. A new paint
        /// is assigned on every call.
        /// </summary>
        public void ChangeGeometryFill(string hexColor)
        {
            var skColor = SKColor.Parse(hexColor);
            var lineSeries = Series.FirstOrDefault() as LineSeries<ObservableValue>;

            if (lineSeries != null)
            {
                lineSeries.GeometryStroke = new SolidColorPaint(skColor);
                lineSeries.Stroke = new SolidColorPaint(skColor);
            }
        }

        public void InitializePoints()
        {
            Points = new ObservableCollection<ObservableValue>();
            for (var i = 1; i <= Prop_PointNumber; i++)
            {
                Points.Add(new ObservableValue { Value = 0 });
            }
            // Points sit at X = 0 … N-1, so the default 10 points give a visible range of -0.1 to
            // 9.15.
            _axis_X.MaxLimit = Prop_PointNumber - 0.85;

            // Needed when the count changes after construction; otherwise the series keeps drawing
            // the old collection.
            if (Series?.FirstOrDefault() is LineSeries<ObservableValue> currentSeries)
                currentSeries.Values = Points;
        }


        public void AddItem(byte nextvalue)
        {
            // Append, then remove the first item, so the length stays at Prop_PointNumber and the
            // chart scrolls left by one point.
            Points?.Add(new ObservableValue { Value = nextvalue });
            if (Points?.Count == 0) return;
            Points?.RemoveAt(0);

            // Example: 10 points summing to 510 average 51, above the default 50, so the line
            // turns yellow and the warning panel replaces the Ok panel. A sum of 500 gives exactly
            // 50 and stays green.
            double? averageValue = Points?.Average(x => x.Value);

            if (averageValue > _prop_Val_Warning)
            {
                ChangeGeometryFill(color_StrokeHigh.ToString());
                StackPanel_Ok.Visibility = Visibility.Collapsed;
                StackPanel_Warning.Visibility = Visibility.Visible;
            }
            else
            {
                ChangeGeometryFill(color_StrokeLow.ToString());
                StackPanel_Ok.Visibility = Visibility.Visible;
                StackPanel_Warning.Visibility = Visibility.Collapsed;
            }
        }



        private void TextBlock_Process(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.Page_Programms_Open();
        }


        private void TextBlock_Autorun(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.Page_Programms_Open();
        }
    }





}
