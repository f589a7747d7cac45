using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// Subscription row whose StatusBrush picks a text brush from the application resources according
/// to SubscribeStatus.
/// </summary>
public class Model_Subscriptions
{
    public int ID { get; set; }
    public string SubscribeType { get; set; }
    public string SubscribeDate { get; set; }
    public string SubscribePrice { get; set; }
    public EStatus SubscribeStatus { get; set; }

    /// <summary>
    /// Computed on every read and never announced, so a bound view keeps its colour if the status
    /// changes later.
    /// </summary>
    public Brush StatusBrush => GetStatusBrush();

    private Brush GetStatusBrush()
    {
        // Only NoActive uses the disabled brush; every other value uses the main brush.
        // FindResource throws if a key is missing.
        switch (SubscribeStatus)
        {
            case EStatus.Active:
                return (SolidColorBrush)System.Windows.Application.Current.FindResource("LabelMain_Brush");
            case EStatus.WillActive:
                return (SolidColorBrush)System.Windows.Application.Current.FindResource("LabelMain_Brush");
            case EStatus.NoActive:
                return (SolidColorBrush)System.Windows.Application.Current.FindResource("LabelDisabled_Brush");
            default:
                return (SolidColorBrush)System.Windows.Application.Current.FindResource("LabelMain_Brush");
        }
    }
}
