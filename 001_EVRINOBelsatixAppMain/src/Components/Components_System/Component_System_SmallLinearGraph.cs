/*
 * A small line chart that keeps a fixed-length sliding window of byte readings and flags when
 * their average exceeds a warning threshold. The constructor builds both axes, fills Points with
 * zeros through Prop_PointNumber, then creates the single line series that draws Points. Each
 * Prop_NextPoint write goes through AddItem, which appends the reading and drops the oldest.
 * AddItem then recolors the series and swaps the OK and warning panels according to the new
 * average.
 */
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Drawing;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Логика взаимодействия для Component_System_SmallLinearGraph.xaml
    /// </summary>

    public partial class Component_System_SmallLinearGraph : UserControl
    {
        private const int PointsNumber = 8;
        private Axis _axis_X;
        private Axis _axis_Y;

        public string Prop_Title { set { TextBlock_Title.Text = value; } }
        public byte Prop_Val_Warning { set { _prop_Val_Warning = value; } } 
        /// <summary>
        /// The window average is compared against this with a strict greater-than, so an average of
        /// exactly 50 stays in the OK state.
        /// </summary>
        private byte _prop_Val_Warning = 50;
        public byte Prop_NextPoint { set { AddItem(value); } } 
        public int _prop_PointNumber = 8;
        public int Prop_PointNumber
        {
            get { return _prop_PointNumber; }
            // Each set resets every point to zero, discarding the readings gathered so far.
            set
            {
                _prop_PointNumber = value;
                InitializePoints();
            }
        }
        public Axis[] Axes_X { get; set; }
        public Axis[] Axes_Y { get; set; }
        public ObservableCollection<ISeries> Series { get; set; }
        public ObservableCollection<ObservableValue> Points { get; set; }
        public LiveChartsCore.Measure.Margin Graphic_Margin { get; set; } = new LiveChartsCore.Measure.Margin(80, 40, 00, 40);



        public Component_System_SmallLinearGraph()
        {
            InitializeComponent();
            // _axis_X must exist before Prop_PointNumber is set below, because InitializePoints
            // writes its MaxLimit. The 7.1 given here is replaced there.
            _axis_X = new Axis
            {
                Name = "X Axis",
                NamePaint = new SolidColorPaint(SKColors.Transparent),
                LabelsPaint = new SolidColorPaint(SKColors.Transparent),
                TextSize = 10,
                SeparatorsPaint = new SolidColorPaint(SKColors.Transparent),
                MinLimit = -0.2,
                MaxLimit = 7.1

            };
            this.Axes_X = new[] { _axis_X };

            _axis_Y = new Axis
            {
                Name = "Y Axis",
                NamePaint = new SolidColorPaint(SKColors.Transparent),
                LabelsPaint = new SolidColorPaint(SKColors.LightGray),
                TextSize = 14,
                SeparatorsPaint = new SolidColorPaint(SKColors.LightGray)
                {
                    StrokeThickness = 1,
                    PathEffect = new DashEffect(new float[] { 5, 6 })
                },
                ShowSeparatorLines = true,
                MinLimit = -10,
                MaxLimit = 110,
                Padding = new Padding(1),
            };
            this.Axes_Y = new[] { _axis_Y };

            // Runs before Series is built so that Values below receives a filled collection rather
            // than null.
            Prop_PointNumber = 8;

            string hexPointColor = "#00BD84";
            SKColor skPointColor = SKColor.Parse(hexPointColor);
            this.Series = new ObservableCollection<ISeries>
        {
            new LineSeries<ObservableValue>
            {
                Values = Points,
                Stroke = new SolidColorPaint(skPointColor) { StrokeThickness = 1 },
                GeometryStroke = new SolidColorPaint(skPointColor) { StrokeThickness = 0 }, 
                GeometryFill = new SolidColorPaint(skPointColor),
                GeometrySize = 8, 
                Fill = null, 
                LineSmoothness = 0
            }
        };
            // Set once the axes and series exist: these properties raise no change notice.
            this.DataContext = this;
        }//конструктор

        public void ChangeGeometryFill(string hexColor)
        {
            SKColor skColor = SKColor.Parse(hexColor);
            // Only the first series is changed, and only if it is a LineSeries of ObservableValue;
            // otherwise nothing happens.
            var lineSeries = this.Series.FirstOrDefault() as LineSeries<ObservableValue>;
            if (lineSeries != null)
            {
                lineSeries.GeometryFill = new SolidColorPaint(skColor);
                lineSeries.GeometryStroke = new SolidColorPaint(skColor);
                lineSeries.Stroke = new SolidColorPaint(skColor);//Так надо, причем в таком порядке
            }
        }

        /// <summary>
        /// Fills Points with zero values and widens the X axis to match. Example: 8 points give
        /// a MaxLimit of 7.2.
        /// </summary>
        public void InitializePoints()
        {
            if (this.Points == null)
                this.Points = new ObservableCollection<ObservableValue>();
            else
                this.Points.Clear();
            for (int i = 1; i <= this.Prop_PointNumber; i++)
            {
                this.Points.Add(new ObservableValue { Value = 0 });
            }
            _axis_X.MaxLimit = this.Prop_PointNumber - 0.8;
        }
        public void AddItem(byte nextvalue)
        {
            // Adding before removing keeps the count unchanged by each call. Example with 8 zeros:
            // adding 100 leaves seven zeros and 100, an average of 12.5, below the default 50, so
            // the green color and OK panel are shown.
            this.Points?.Add(new ObservableValue { Value = nextvalue });
            if (this.Points?.Count == 0) return;
            this.Points?.RemoveAt(0);
            var averageHija = this.Points?.Average(x => x.Value);

            if (averageHija > _prop_Val_Warning)
            {
                this.ChangeGeometryFill("#F9D200");
                StackPanel_Ok.Visibility = Visibility.Collapsed;
                StackPanel_Warning.Visibility = Visibility.Visible;
            }
            else
            {
                // The same green the constructor gives the series, restoring its initial look once
                // the average falls back.
                this.ChangeGeometryFill("#00BD84");
                StackPanel_Ok.Visibility = Visibility.Visible;
                StackPanel_Warning.Visibility = Visibility.Collapsed;

            }

        }//AddItem
    }//Class
}//Namespace
