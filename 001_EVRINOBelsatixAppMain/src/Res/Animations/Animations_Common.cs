/*
 * Shared opacity animations for fading elements out (1 to 0) and in (0 to 1) over 200, 500, 700
 * and 1000 milliseconds. The first region eases them with QuadraticEase in EaseInOut mode, and the
 * second region runs them linearly. Each one uses FillBehavior.Stop, so when it ends the animated
 * property falls back to its base value. A caller that wants the element to stay hidden or shown
 * must set Opacity itself. Because From is set, each run starts at full or zero opacity whatever
 * the element's current value is.
 */
using System;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Res.Animations
{
    /// <summary>
    /// Each field is a single static instance used by every caller, so changing a property on one
    /// changes it for all of its users. As an example, take the 500 ms fade-out at 125 ms, a
    /// quarter of the way through. The linear version gives an opacity of 1 - 0.25 = 0.75. The
    /// eased version maps progress 0.25 to 2 × 0.25² = 0.125, so it gives 0.875. At 250 ms both
    /// versions reach 0.5. At 375 ms the eased one is at 0.125 and the linear one is at 0.25.
    /// </summary>
    public static class Animations_Common
    {
        #region Дефолтные анимации
        /// <summary>
        /// Скрыть окно плавно(скорость 200 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_EaseInOut_200ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 500 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_EaseInOut_500ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 700 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_EaseInOut_700ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.7),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 1 секунда)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_EaseInOut_1000ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(1),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };

        /// <summary>
        /// Показать плавно(скорость 200 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_EaseInOut_200ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Показать плавно(скорость 500 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_EaseInOut_500ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Показать плавно(скорость 700 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_EaseInOut_700ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.7),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Показать плавно(скорость 1 секунда)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_EaseInOut_1000ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(1),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        #endregion
        #region Гибкие
        /// <summary>
        /// Скрыть окно плавно(скорость 1 секунда)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_1000ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(1),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 700 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_700ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.7),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 500 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_500ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Скрыть окно плавно(скорость 200 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityOut_200ms = new()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Показать плавно(скорость 1 секунда)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_1000ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(1),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Показать плавно(скорость 700 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_700ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.7),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Показать плавно(скорость 500 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_500ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop
        };
        /// <summary>
        /// Показать плавно(скорость 200 мс)
        /// </summary>
        public static readonly DoubleAnimation Animation_OpacityIn_200ms = new()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop
        };
        #endregion
    }
}
