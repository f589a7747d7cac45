/*
 * A small circular progress indicator that, on each write to Prop_Value, sweeps an arc on
 * Path_ProgressArc in 0.5 steps from the previous value to the new one. Image_Wait fades out on
 * the first positive value. Once a value reaches the maximum, Grid_ProgressBar fades out and
 * Image_Done fades in. The write-only properties, the Loaded handler and Act_Reload share the
 * private fields, and a generation counter lets a newer sweep stop an older one that is still
 * awaiting its delay.
 */
using System;
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    public partial class Component_Diagnostic_RoundProgressBar : System.Windows.Controls.UserControl
    {
        #region Page_Properties
        public decimal Prop_Value
        {
            set
            {
                prev_currentValue = currentValue;
                currentValue = value;

                UpdateProgress(
                    currentValue,
                    prev_currentValue,
                    maxValue
                );
            }
        }

        /// <summary>
        /// Only stores the maximum; nothing is redrawn until the next Prop_Value write or Loaded.
        /// </summary>
        public decimal Prop_MaxValue
        {
            set
            {
                maxValue = value;
            }
        }
        #endregion

        #region Page_Variables
        private decimal maxValue = 100;
        private decimal prev_currentValue = 0;
        private decimal currentValue = 0;
        private int cycleTime = 200;
        private decimal cycleIterationUnit = 0.5M;
        private bool isRunning = false;
        private bool isCompleted = false;
        private int drawGeneration = 0;
        /// <summary>
        /// HoldEnd keeps the final opacity after each 0.2 s fade; the same instances are reused on
        /// several elements.
        /// </summary>
        private readonly System.Windows.Media.Animation.DoubleAnimation fadeOutAnimation = new System.Windows.Media.Animation.DoubleAnimation
        {
            From = 1,
            To = 0,
            Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.2)),
            FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd
        };
        private readonly System.Windows.Media.Animation.DoubleAnimation fadeInAnimation = new System.Windows.Media.Animation.DoubleAnimation
        {
            From = 0,
            To = 1,
            Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.2)),
            FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd
        };
        #endregion

        #region Page_Constructor
        public Component_Diagnostic_RoundProgressBar()
        {
            InitializeComponent();
        }
        #endregion

        #region Page_Draw
        private async void UpdateProgress(decimal currentValue, decimal prev_currentValue, decimal maxValue)
        {
            // Negative values or a non-positive maximum are ignored, which also keeps the division
            // by maxValue below from failing.
            if (currentValue < 0 || prev_currentValue < 0 || maxValue <= 0) return;

            if (currentValue > 0 && isRunning == false)
            {
                isRunning = true;
                Image_Wait.BeginAnimation(UIElement.OpacityProperty, fadeOutAnimation);
            }

            if (currentValue == prev_currentValue) return;

            // The per-step delay is cycleTime / delta / step and the loop takes delta / step
            // steps, so a sweep lasts about 200 / 0.5 / 0.5 = 800 ms whatever its size. Example: 0
            // to 10 gives 40 ms over 20 steps. A decrease gives a negative delay, but then the
            // loop never runs.
            int iterationTime = Convert.ToInt32((decimal)this.cycleTime / (currentValue - prev_currentValue) / cycleIterationUnit);

            // A newer sweep supersedes this one; only the latest keeps drawing.
            int generation = ++drawGeneration;

            // The last frame drawn is one step below currentValue, for example 99.5 of 100, and
            // values past maxValue stop the sweep.
            for (decimal i = prev_currentValue; i < currentValue; i += cycleIterationUnit)
            {
                if (i > maxValue) break;

                decimal actualProgress = i / maxValue;

                DrawArc(actualProgress);
                await System.Threading.Tasks.Task.Delay(iterationTime);
                // A superseded sweep returns here and so also skips the completion fade below.
                if (generation != drawGeneration) return;
            }

            // isCompleted lets the finish fade run only once until Act_Reload clears it; the 700
            // ms wait lets the last frame show first.
            if (currentValue >= maxValue && isCompleted == false)
            {
                isCompleted = true;
                await System.Threading.Tasks.Task.Delay(700);
                Grid_ProgressBar.BeginAnimation(UIElement.OpacityProperty, fadeOutAnimation);
                Image_Done.BeginAnimation(UIElement.OpacityProperty, fadeInAnimation);
            }
        }


        /// <summary>
        /// Draws a clockwise arc from the top of a circle centred at (12, 12) with radius 10.5.
        /// Example: progress 0.25 gives 90 degrees and an end point of (22.5, 12). Past 180
        /// degrees, IsLargeArc selects the longer of the two possible arcs.
        /// </summary>
        private void DrawArc(decimal actualProgress)
        {
            decimal progressAngle = actualProgress * 360;
            double angleInRadians = (double)progressAngle * Math.PI / 180;

            double centerX = 12;
            double centerY = 12;
            double radius = 12 - 1.5;

            System.Windows.Point startPoint = new System.Windows.Point(
                centerX + radius * Math.Cos(-Math.PI / 2),
                centerY + radius * Math.Sin(-Math.PI / 2)
            );

            System.Windows.Point endPoint = new System.Windows.Point(
                centerX + radius * Math.Cos(angleInRadians - Math.PI / 2),
                centerY + radius * Math.Sin(angleInRadians - Math.PI / 2)
            );

            System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
            System.Windows.Media.PathFigure pathFigure = new System.Windows.Media.PathFigure
            {
                StartPoint = startPoint
            };

            System.Windows.Media.ArcSegment arcSegment = new System.Windows.Media.ArcSegment
            {
                Point = endPoint,
                Size = new System.Windows.Size(radius, radius),
                IsLargeArc = progressAngle > 180,
                SweepDirection = System.Windows.Media.SweepDirection.Clockwise
            };

            pathFigure.Segments.Add(arcSegment);
            pathGeometry.Figures.Add(pathFigure);

            Path_ProgressArc.Data = pathGeometry;
        }
        #endregion

        #region Page_Events
        /// <summary>
        /// Replays the stored values so that a Prop_Value written before the control loaded is
        /// drawn.
        /// </summary>
        private void RoundProgressBar_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateProgress(
                currentValue,
                prev_currentValue,
                maxValue
            );
        }
        #endregion

        #region Page_Act
        /// <summary>
        /// DrawArc(0M) leaves a zero-length arc. prev_currentValue is not reset, but the next
        /// Prop_Value write copies currentValue, now 0, into it, so the next sweep starts from 0.
        /// </summary>
        public void Act_Reload()
        {
            Image_Wait.BeginAnimation(UIElement.OpacityProperty, fadeInAnimation);
            Grid_ProgressBar.BeginAnimation(UIElement.OpacityProperty, fadeInAnimation);
            Image_Done.BeginAnimation(UIElement.OpacityProperty, fadeOutAnimation);

            DrawArc(0M);

            this.currentValue = 0M;
            this.isRunning = false;
            this.maxValue = 100;
            this.isCompleted = false;
        }
        #endregion
    }
}
