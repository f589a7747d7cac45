// Stand-in for the CartesianChart of LiveChartsCore.SkiaSharpView.WPF (that package is not served):
// a WPF element with the bindable members the program's views use. It hands the chart to the served
// LiveChartsCore.SkiaSharpView (SKCartesianChart), draws it into a bitmap and shows that bitmap,
// again whenever the series, their values, the axes or the element's size change. No pointer
// interaction: the tooltip paints are passed on but only matter to an interactive chart.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView.SKCharts;
using SkiaSharp;

namespace LiveChartsCore.SkiaSharpView.WPF
{
	public class CartesianChart : FrameworkElement
	{
		public static readonly DependencyProperty SeriesProperty = Register(nameof(Series), typeof(IEnumerable<ISeries>));
		public static readonly DependencyProperty XAxesProperty = Register(nameof(XAxes), typeof(IEnumerable<ICartesianAxis>));
		public static readonly DependencyProperty YAxesProperty = Register(nameof(YAxes), typeof(IEnumerable<ICartesianAxis>));
		public static readonly DependencyProperty DrawMarginProperty = Register(nameof(DrawMargin), typeof(Margin));
		public static readonly DependencyProperty TooltipTextPaintProperty = Register(nameof(TooltipTextPaint), typeof(Paint));
		public static readonly DependencyProperty TooltipBackgroundPaintProperty = Register(nameof(TooltipBackgroundPaint), typeof(Paint));

		public IEnumerable<ISeries>? Series { get => (IEnumerable<ISeries>?)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
		public IEnumerable<ICartesianAxis>? XAxes { get => (IEnumerable<ICartesianAxis>?)GetValue(XAxesProperty); set => SetValue(XAxesProperty, value); }
		public IEnumerable<ICartesianAxis>? YAxes { get => (IEnumerable<ICartesianAxis>?)GetValue(YAxesProperty); set => SetValue(YAxesProperty, value); }
		public Margin? DrawMargin { get => (Margin?)GetValue(DrawMarginProperty); set => SetValue(DrawMarginProperty, value); }
		public Paint? TooltipTextPaint { get => (Paint?)GetValue(TooltipTextPaintProperty); set => SetValue(TooltipTextPaintProperty, value); }
		public Paint? TooltipBackgroundPaint { get => (Paint?)GetValue(TooltipBackgroundPaintProperty); set => SetValue(TooltipBackgroundPaintProperty, value); }

		// One in-memory chart for the element's lifetime: the series keep their per-chart state in it.
		private readonly SKCartesianChart _chart = new()
		{
			Background = SKColors.Transparent,
			AnimationsSpeed = TimeSpan.Zero,
			EasingFunction = null
		};
		private BitmapSource? _image;
		private bool _renderQueued;
		// Everything whose change event is subscribed now, so it can be unsubscribed on the next change.
		private readonly List<object> _watched = new();

		private static DependencyProperty Register(string name, Type type) =>
			DependencyProperty.Register(name, type, typeof(CartesianChart),
				new FrameworkPropertyMetadata(null, (d, _) => ((CartesianChart)d).Watch()));

		/// <summary>
		/// Subscribes to the series collection, each series and its values, and the axes, then
		/// queues a redraw.
		/// </summary>
		private void Watch()
		{
			foreach (var source in _watched)
			{
				if (source is INotifyCollectionChanged collection) collection.CollectionChanged -= Source_CollectionChanged;
				if (source is INotifyPropertyChanged element) element.PropertyChanged -= Source_PropertyChanged;
			}
			_watched.Clear();

			var sources = new List<object?> { Series };
			foreach (var series in Series ?? [])
			{
				sources.Add(series);
				sources.Add(series.Values);
			}
			sources.AddRange(XAxes ?? []);
			sources.AddRange(YAxes ?? []);

			foreach (var source in sources)
			{
				if (source is null || _watched.Contains(source)) continue;
				if (source is INotifyCollectionChanged collection) collection.CollectionChanged += Source_CollectionChanged;
				if (source is INotifyPropertyChanged element) element.PropertyChanged += Source_PropertyChanged;
				_watched.Add(source);
			}

			QueueRender();
		}

		// A series may be given a new values collection or the list may get new series: watch again.
		private void Source_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => Dispatcher.BeginInvoke(Watch);
		private void Source_PropertyChanged(object? sender, PropertyChangedEventArgs e) => Dispatcher.BeginInvoke(Watch);

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			QueueRender();
		}

		/// <summary>
		/// One redraw for all the changes made in one pass (a new point and the removal of the
		/// oldest come one after the other).
		/// </summary>
		private void QueueRender()
		{
			if (_renderQueued) return;
			_renderQueued = true;
			Dispatcher.BeginInvoke(DispatcherPriority.Render, () =>
			{
				_renderQueued = false;
				_image = DrawChart((int)Math.Round(ActualWidth), (int)Math.Round(ActualHeight));
				InvalidateVisual();
			});
		}

		private BitmapSource? DrawChart(int width, int height)
		{
			if (width <= 0 || height <= 0 || Series is null) return null;

			_chart.Width = width;
			_chart.Height = height;
			_chart.Series = Series.ToArray();
			if (XAxes is not null) _chart.XAxes = XAxes.ToArray();
			if (YAxes is not null) _chart.YAxes = YAxes.ToArray();
			_chart.DrawMargin = DrawMargin;
			_chart.TooltipTextPaint = TooltipTextPaint;
			_chart.TooltipBackgroundPaint = TooltipBackgroundPaint;

			using SKImage image = _chart.GetImage();
			var info = new SKImageInfo(image.Width, image.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			using var bitmap = new SKBitmap(info);
			image.ReadPixels(info, bitmap.GetPixels(), bitmap.RowBytes, 0, 0);

			var source = BitmapSource.Create(info.Width, info.Height, 96, 96, PixelFormats.Pbgra32, null,
				bitmap.GetPixels(), bitmap.ByteCount, bitmap.RowBytes);
			source.Freeze();
			return source;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			if (_image is not null)
				drawingContext.DrawImage(_image, new Rect(0, 0, ActualWidth, ActualHeight));
		}
	}
}
