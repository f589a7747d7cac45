/*
 * Shows a number as percentage text and as a clockwise arc from the top of a circle, colored by
 * range. The Prop_Value setter updates the text, picks a brush and calls UpdateProgress.
 * UpdateProgress stores the value as a fraction of maxValue in _progress and has DrawArc rebuild
 * the path geometry from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    /// <summary>
    /// Interaction logic for Component_System_RoundProgressBarXL.xaml
    /// </summary>
    public partial class Component_System_RoundProgressBarXL : UserControl
    {
        private double _progress = 0; // Прогресс бар в процентах (от 0 до 1)
        /// <summary>
        /// Dividing by a value just above 100 keeps a reading of 100 below a full turn. 100 gives
        /// about 0.999999, so the arc end does not coincide with its start, where an arc segment
        /// would draw nothing.
        /// </summary>
        double maxValue = 100.0001;
        double currentValue = 0;

        public double Prop_Value
        {
            set
            {
                #region Проверка входных значений
                this.currentValue = value;
                // The label is written before the range check, so an out-of-range value still
                // shows in it while the arc keeps its last shape.
                TextBlock_ProgressText.Text = this.currentValue.ToString() + "%";

                if (value >= 0 && value <= 100)
                {
                    #region Работа отрисовки кругового бара
                    if (value <= 50)
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandGreen_Brush");
                        UpdateProgress(this.currentValue, this.maxValue);
                    }
                    else if (value > 50 && value <= 70)
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandYelow_Brush");
                        UpdateProgress(this.currentValue, this.maxValue);
                    }
                    else
                    {
                        Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandOrange_Brush");
                        UpdateProgress(this.currentValue, this.maxValue);
                    }
                    #endregion
                }
                else
                {
                    MessageBox.Show(value.ToString() + "выходит за диапазон" + this.maxValue.ToString());
                }

                #endregion
            }
        }

        public Component_System_RoundProgressBarXL()
        {
            InitializeComponent();
        }
        private void UpdateProgress(double currentValue, double maxValue)
        {
            _progress = (currentValue / maxValue); // Обновляем прогресс в процентах

            DrawArc();
        }
        private void DrawArc()
        {
            // Angles run clockwise from twelve o'clock because π/2 is subtracted below. Example:
            // 90° puts the end at (230.5, 120), the right edge of the circle.
            double angle = _progress * 360;
            double angleRad = angle * Math.PI / 180;

            double centerX = 120;
            double centerY = 120;
            double radius = 110.5;

            Point startPoint = new Point(
                centerX + (radius * Math.Cos(-Math.PI / 2)),
                centerY + (radius * Math.Sin(-Math.PI / 2)));

            Point endPoint = new Point(
                centerX + (radius * Math.Cos(angleRad - Math.PI / 2)),
                centerY + (radius * Math.Sin(angleRad - Math.PI / 2)));

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure
            {
                StartPoint = startPoint
            };

            ArcSegment arcSegment = new ArcSegment
            {
                Point = endPoint,
                Size = new Size(radius, radius),
                IsLargeArc = angle > 180,
                SweepDirection = SweepDirection.Clockwise
            };

            pathFigure.Segments.Add(arcSegment);
            pathGeometry.Figures.Add(pathFigure);

            Path_ProgressArc.Data = pathGeometry;
        }

        private void RoundProgressBarXL_Loaded(object sender, RoutedEventArgs e)
        {
            // Redraws from the stored value; the brush is only chosen in the Prop_Value setter.
            UpdateProgress(this.currentValue, this.maxValue);
        }
    }
}
