/*
 * Draws a circular gauge. Prop_Value writes the percent text, picks the arc brush from the value
 * band and redraws the arc. The Loaded handler draws the arc once from the stored value. The arc
 * starts at the top and sweeps clockwise over the fraction value / maxValue of a full turn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Логика взаимодействия для Component_System_RoundProgressBarM.xaml
    /// </summary>
    public partial class Component_System_RoundProgressBarM : UserControl
    {
        private double _progress = 0.0;

        /// <summary>
        /// Write-only. The value is shown as text and, when it is in range, as the arc.
        /// </summary>
        public double Prop_Value
        {
            set
            {
                currentValue = value;
                TextBlock_ProgressText.Text = currentValue.ToString() + "%";

                // Out-of-range values still change the text, but the arc and its color keep their
                // last in-range state and a message box reports the value.
                if (value >= 0 && value <= 100)
                {
                    // Bands: up to 50 is green, above 50 to 70 yellow, above 70 orange; the bounds
                    // 50 and 70 fall in the lower band.
                    if (value <= 50)
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandGreen_Brush");
                    }
                    else if (value > 50 && value <= 70)
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandYelow_Brush");
                    }
                    else
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandOrange_Brush");
                    }
                    UpdateProgress(currentValue, maxValue);
                }
                else
                {
                    MessageBox.Show(value + "выходит за диапазон" + maxValue);
                }
            }
        }

        private double maxValue = 100;
        private double currentValue = 0;

        public Component_System_RoundProgressBarM()
        {
            InitializeComponent();
        }



        private void UpdateProgress(double currentValue, double maxValue)
        {
            _progress = currentValue / maxValue;
            DrawArc();
        }
        private void DrawArc()
        {
            // The geometry assumes a 200-unit square with center (100, 100) and radius 92.
            // Example: 25% gives 90°, so the arc runs from the top point (100, 8) to (192, 100).
            double angle = _progress * 360.0;
            double radians = angle * Math.PI / 180;
            double halfSize = 100;
            double centerX = halfSize;
            double centerY = halfSize;
            double radius = 92.0;


            Point startPoint = new Point(centerX + radius * Math.Cos(-Math.PI / 2),
                                         centerY + radius * Math.Sin(-Math.PI / 2));

            Point endPoint = new Point(centerX + radius * Math.Cos(radians - Math.PI / 2),
                                       centerY + radius * Math.Sin(radians - Math.PI / 2));

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure arcPathFigure = new PathFigure { StartPoint = startPoint };

            ArcSegment arcSegment = new ArcSegment
            {
                Point = endPoint,
                Size = new System.Windows.Size(radius, radius),
                IsLargeArc = angle > 180,
                SweepDirection = System.Windows.Media.SweepDirection.Clockwise
            };

            arcPathFigure.Segments.Add(arcSegment);
            pathGeometry.Figures.Add(arcPathFigure);

            Path_ProgressArc.Data = pathGeometry;
        }



        private void RoundProgressBarXL_Loaded(object sender, RoutedEventArgs e)
        {
            // Draws the arc for whatever value was stored before loading, 0 if none was set.
            UpdateProgress(currentValue, maxValue);
        }
    }
}
