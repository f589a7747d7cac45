/*
 * Code-behind for a circular gauge that draws a 0–100 percent value as an arc on Path_ProgressArc
 * and as text. Setting Prop_Value updates the text at once, recolors the arc by the warning and
 * error thresholds, starts an animated sweep from the last completed value and raises
 * Ev_ValueChanged. UpdateProgress steps toward the new value in half-percent increments and calls
 * DrawArc to rebuild the geometry for each frame. A version counter lets a newer value stop an
 * older animation that is still waiting in its delay.
 */
using HtmlAgilityPack;
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.RightsManagement;
using System.Security.Cryptography.X509Certificates;
using System.Reflection.Emit;
using System.Runtime.Intrinsics.Arm;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Res.Animations;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_RoundProgressBar : UserControl
    {
        /// <summary>
        /// UpdateColor compares with a strict greater-than: with the defaults 70 and 90, a value of
        /// 70 stays green, 71 turns yellow and 91 turns orange.
        /// </summary>
        private byte _Prop_Warning = 70;
        private byte _Prop_Error = 90;
        private byte _Prop_Value = 0;
        public byte Prop_Warning
        {
            set
            {
                _Prop_Warning = value;
                UpdateColor();
            }
        }
        public byte Prop_Error
        {
            set
            {


                _Prop_Error = value;
                UpdateColor();
            }
        }


        public byte Prop_Value
        {
            get
            {
                return _Prop_Value;
            }
            set
            {
                // A byte can't be negative, so only values above 100 are refused; the stored
                // value, the text and the arc then stay unchanged.
                if (value > 100)
                {
                    MessageBox.Show("Ошибка");
                }
                else
                {
                    _Prop_Value = value;
                    TextBlock_ProgressText.Text = value.ToString() + "%";
                    UpdateProgress(_Prop_Value, _prev_currentValue, maxValue);
                    UpdateColor();
                    Ev_ValueChanged?.Invoke(this, null);
                }
            }

        }
        public event RoutedEventHandler? Ev_ValueChanged;
        /// <summary>
        /// Slightly above 100 so that a value of 100 gives a fraction just under 1, and DrawArc
        /// computes a real end point instead of taking its full-circle branch.
        /// </summary>
        private double maxValue = 100.00001;
        private double _prev_currentValue = 0;
        /// <summary>
        /// Bumped by every UpdateProgress call; a running loop that sees a different value after
        /// its delay stops drawing.
        /// </summary>
        private int _animationVersion = 0;

        /// <summary>
        /// Together these fix an animation's length at about 200 / 0.5 / 0.5 = 800 ms whatever the
        /// size of the change: a change of d takes d / 0.5 steps of (200 / d) / 0.5 ms each.
        /// </summary>
        private int cycleTime = 200;
        private double cycleIterationUnit = 0.5;



        public Component_Common_RoundProgressBar()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Uses the target value rather than the animated one, so the color switches at once while
        /// the arc is still moving toward it.
        /// </summary>
        public void UpdateColor()
        {
            if (_Prop_Value > _Prop_Error)
            {
                //Меняет цвет колька на красный
                Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandOrange_Brush");
            }
            else if (_Prop_Value > _Prop_Warning)
            {
                //Меняет цвет колька на желтый
                Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandYelow_Brush");
            }
            else
            {
                //Меняет цвет кольца на хороший
                Path_ProgressArc.Stroke = (SolidColorBrush)FindResource("BrandGreen_Brush");
            }
        }
        /// <summary>
        /// async void, so callers are not held up; a newer call stops an older running animation
        /// so only the latest one draws onto the Path.
        /// </summary>
        private async void UpdateProgress(double currentValue, double prev_currentValue, double maxValue)
        {
            //Если прогресс неправильный
            if (currentValue < 0 || prev_currentValue < 0 || maxValue <= 0) return;

            // Taken before the equal-value check, so even a plain redraw cancels an animation that
            // is still running.
            int version = ++_animationVersion;

            // Избегаем двойного обновления
            if (currentValue == prev_currentValue)
            {
                DrawArc(currentValue / maxValue);
                return;
            }


            if (currentValue == prev_currentValue)
            {
                return;
            }

            //Считаем сколько милисекунд между итерациями должно пройти
            int iterationTime = Convert.ToInt32((cycleTime / (currentValue - prev_currentValue)) / cycleIterationUnit);

            //В случае результат больше
            if (currentValue > _prev_currentValue)
            {


                // Example: 20 to 60 gives (200 / 40) / 0.5 = 10 ms per step, drawing 20, 20.5 …
                // 59.5. Convert.ToInt32 rounds, so a change of 3 waits 133 ms per step.
                for (double i = prev_currentValue; i < currentValue; i += cycleIterationUnit)
                {
                    // Если значение больше 100%, то выходим
                    if (i > maxValue)
                    {
                        break;
                    }
                    double actualProgress = i / maxValue; // текущий статус в %
                    DrawArc(actualProgress);

                    // Задержка для анимации
                    await Task.Delay(iterationTime);
                    // If a newer call started during the delay, this one stops here without
                    // updating _prev_currentValue.
                    if (version != _animationVersion) return;
                }
            }
            else//В случае результат меньше
            {
                // The difference is negative here, so iterationTime is negative too and the delay
                // negates it: 60 to 20 gives -10, which is waited as 10 ms.
                for (double i = prev_currentValue; i > currentValue; i += -cycleIterationUnit)
                {
                    // Если значение больше 100%, то выходим
                    if (i > maxValue)
                    {
                        break;
                    }
                    double actualProgress = i / maxValue; // текущий статус в %
                    DrawArc(actualProgress);

                    // Задержка для анимации
                    await Task.Delay(-iterationTime);
                    if (version != _animationVersion) return;
                }
            }
            _prev_currentValue = currentValue;
        }
        private void DrawArc(double actualProgress)
        {


            // Процент заполнения и угол sweep
            double actualPercentage = actualProgress * 360;
            double angle = actualPercentage * Math.PI / 180;

            // Параметры окружности
            double centerX = 80;
            double centerY = 80;
            double radius = 73.5;

            // Координаты начальной точки (верх окружности)
            Point startPoint = new Point(
                centerX + radius * Math.Cos(-Math.PI / 2),
                centerY + radius * Math.Sin(-Math.PI / 2)
            );

            // Координаты конечной точки
            Point endPoint;
            // Angles count from the top and, with WPF's y axis pointing down, grow clockwise: 0.25
            // ends at (153.5, 80) and 0.5 ends at (80, 153.5).
            if (actualProgress >= 1)
            {
                // Для 100% - полный круг
                endPoint = startPoint;
            }
            else
            {
                // Для других значений
                endPoint = new Point(
                    centerX + radius * Math.Cos(angle - Math.PI / 2),
                    centerY + radius * Math.Sin(angle - Math.PI / 2)
                );
            }

            // Создаем геометрию дуги
            PathGeometry geometry = new PathGeometry();
            PathFigure figure = new PathFigure { StartPoint = startPoint };

            // Two clockwise arcs of this radius join the same two points; IsLargeArc picks the
            // longer one once the sweep passes 180°.
            ArcSegment arc = new ArcSegment
            {
                Point = endPoint,
                Size = new Size(radius, radius),
                IsLargeArc = actualPercentage > 180,
                SweepDirection = SweepDirection.Clockwise
            };

            figure.Segments.Add(arc);
            geometry.Figures.Add(figure);

            Path_ProgressArc.Data = geometry;
        }

    }
}
