/*
 * Shows the networks from a Wi-Fi scan in a data grid that can be sorted by column. Assigning
 * Prop_Datas_Wifi turns each scan entry into a Model_WiFi, keeps a copy in arrival order, and
 * binds the grid to a list ordered by the current _esort. Clicking a sort header sets _esort from
 * that header's state and rebinds the grid through SortList. Because _esort persists, later scans
 * keep the chosen order. The pause and refresh buttons act on the shared
 * MainWindow.Data_Timer_Network, and refresh also plays a short fade on a reload overlay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Pages;

/// <summary>
/// Логика взаимодействия для Page_Browsers_WiFiDetaled.xaml
/// </summary>
public partial class Page_Browsers_WiFiDetaled : UserControl
{
    /// <summary>
    /// Each column has an ascending member and a _Desc member one higher. _NotSet (0) means no
    /// sort, and SortList then returns the arrival-order copy.
    /// </summary>
    public enum ESortColumn
    {
        _NotSet = 0,

        ID = 3,
        ID_Desc = 4,

        Name = 7,
        Name_Desc = 8,

        Strength = 11,
        Strength_Desc = 12,

        Protocol = 15,
        Protocol_Desc = 16,

        Secure = 19,
        Secure_Desc = 20,

        Channel = 23,
        Channel_Desc = 24,

        Freq = 27,
        Freq_Desc = 28,

        MAC = 31,
        MAC_Desc = 32,
    }

    /// <summary>
    /// The list the grid is bound to. SortList replaces it with new collections rather than
    /// reordering it in place.
    /// </summary>
    private ObservableCollection<Model_WiFi> _list_Data_Wifi = [];
    /// <summary>
    /// The copy SortList returns when _esort is _NotSet, so clearing a sort brings back the order
    /// the entries were added in.
    /// </summary>
    private ObservableCollection<Model_WiFi> _list_Data_WiFi_NotSorted = [];
    /// <summary>
    /// Kept across scans, so each new Prop_Datas_Wifi assignment is shown in the order the user
    /// last chose.
    /// </summary>
    private ESortColumn _esort { get; set; } = ESortColumn._NotSet;
    public System.Collections.Generic.List<CNetInfo_Wifi_SSID> Prop_Datas_Wifi { set {
        // The list is cleared before the null or empty check, so an empty scan empties the
        // collection and the grid is rebound to it.
        this._list_Data_Wifi.Clear();
        // Replaced rather than cleared, so the new scan's snapshot does not hold the previous
        // scan's entries.
        this._list_Data_WiFi_NotSorted = new();
        // Rebinding here keeps the grid showing the cleared list even when the loop below adds
        // nothing.
        this.DataGrid_Main.ItemsSource = this._list_Data_Wifi;
        if (value != null && value.Count > 0)
        {
            foreach (var item in value)
            {
                // Signal quality is grouped into four bands by GetSingalStrength. Channel and
                // frequency are stored as strings, which affects how SortList orders them.
                var toadd = new Model_WiFi()
                {
                    WiFiName = item.SSID,
                    SignalStrength = GetSingalStrength(item.SignalQuality),
                    Protocol = item.Protocol,
                    Safety = item.Dot11BssType,
                    Channel = item.Channel.ToString(),
                    Frequency = item.CenterFrequency.ToString(),
                    Mac = item.MacAddress,
                };
                _list_Data_Wifi.Add(toadd);
                // The snapshot and re-sort run once per added item. Each pass snapshots the
                // current list, then replaces _list_Data_Wifi with a new sorted collection, and
                // the next item is appended to that one. After the last item, the grid shows every
                // entry in _esort order.
                this._list_Data_WiFi_NotSorted = new(this._list_Data_Wifi);
                _list_Data_Wifi = SortList(this._list_Data_Wifi);
                this.DataGrid_Main.ItemsSource = this._list_Data_Wifi;
            }
        }
    } }
    /// <summary>
    /// Played on Border_ReloadAnimation's opacity by Button_Refresh_Click: fade-in when the overlay
    /// appears, fade-out before it is hidden.
    /// </summary>
    public DoubleAnimation Animation_OpacityIn;
    public DoubleAnimation Animation_OpacityOut;

    /// <summary>
    /// Write-only; sets the grid's height directly.
    /// </summary>
    public double Prop_Height { set { this.DataGrid_Main.Height = value;} }

    public Page_Browsers_WiFiDetaled()
    {
        this.InitializeComponent();
    }

    public event RoutedEventHandler Ev_GoBack_Button_Click;


    /// <summary>
    /// Bands use strict greater-than. For example, 81 maps to Max, 80 to High, 60 to Medium, and 30
    /// or less (including 0) to Low. The parameter is unsigned, so negative input cannot reach this
    /// method.
    /// </summary>
    private ESignalStrength GetSingalStrength(uint Signal)
    {
        if (Signal > 80) return ESignalStrength.Max;
        if (Signal > 60) return ESignalStrength.High;
        if (Signal > 30) return ESignalStrength.Medium;
        else return ESignalStrength.Low;
    }

    private void GoBack_Button_Click(object sender, RoutedEventArgs e) => this.Ev_GoBack_Button_Click?.Invoke(this, e);
    /// <summary>
    /// The button's Prop_Enabled value at click time decides the action: when it is set, the shared
    /// network timer is stopped; otherwise the timer is started.
    /// </summary>
    private void Button_Pause_Click(object sender, RoutedEventArgs e)
    {
        if (this.Button_Pause.Prop_Enabled)
        {
            MainWindow.Data_Timer_Network.Stop();
        }
        else
        {
            MainWindow.Data_Timer_Network.Start();
        }
    }

    /// <summary>
    /// Shows the overlay and fades it in, then calls Start_Once on the shared network timer. The
    /// overlay stays for one second, fades out over a 300 ms wait, and is then hidden again. Under
    /// WPF, the code after each await resumes on the UI thread, so the control can be touched
    /// directly. Because the method is async void, exceptions from these steps are not returned to
    /// the caller.
    /// </summary>
    private async void Button_Refresh_Click(object sender, RoutedEventArgs e)
    {
        this.Border_ReloadAnimation.Visibility = Visibility.Visible;
        this.Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);
        MainWindow.Data_Timer_Network.Start_Once();

        await System.Threading.Tasks.Task.Delay(1000);
        this.Border_ReloadAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);
        await System.Threading.Tasks.Task.Delay(300);
        this.Border_ReloadAnimation.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Resets all seven column headers, including the one just clicked. Sort_Click therefore sets
    /// the clicked header's state again afterwards. No ID header exists, so the ID sort members are
    /// never chosen here.
    /// </summary>
    private void SetDefaultSort()
    {
        this.TableHeader_Name.Prop_Sort = ESort.Default;
        this.TableHeader_Strength.Prop_Sort = ESort.Default;
        this.TableHeader_Protocol.Prop_Sort = ESort.Default;
        this.TableHeader_Secure.Prop_Sort = ESort.Default;
        this.TableHeader_Channel.Prop_Sort = ESort.Default;
        this.TableHeader_Freq.Prop_Sort = ESort.Default;
        this.TableHeader_MAC.Prop_Sort = ESort.Default;
    }
    /// <summary>
    /// Identifies the clicked header by comparing its Name with each header field. Each branch does
    /// the same thing: a header reading AtoZ picks the ascending member, ZtoA picks the _Desc
    /// member, and any other state clears the sort and leaves every header at Default.
    /// </summary>
    private void Sort_Click(object sender, RoutedEventArgs e)
    {
        var con = sender as Components.Components_Table.Component_Table_SortHeader;
        if (con != null)
        {
            switch (con.Name)
            {
                case var _ when con.Name == this.TableHeader_Name.Name:
                    {
                        if (this.TableHeader_Name.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Name;
                            // Needed because SetDefaultSort just reset this header to Default
                            // along with the others.
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Name.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Name_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_Strength.Name:
                    {
                        if (this.TableHeader_Strength.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Strength;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Strength.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Strength_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_Protocol.Name:
                    {
                        if (this.TableHeader_Protocol.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Protocol;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Protocol.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Protocol_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_Secure.Name:
                    {
                        if (this.TableHeader_Secure.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Secure;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Secure.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Secure_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_Channel.Name:
                    {
                        if (this.TableHeader_Channel.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Channel;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Channel.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Channel_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_Freq.Name:
                    {
                        if (this.TableHeader_Freq.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Freq;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_Freq.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.Freq_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                case var _ when con.Name == this.TableHeader_MAC.Name:
                    {
                        if (this.TableHeader_MAC.Prop_Sort == ESort.AtoZ)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.MAC;
                            con.Prop_Sort = ESort.AtoZ;
                        }
                        else if (this.TableHeader_MAC.Prop_Sort == ESort.ZtoA)
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn.MAC_Desc;
                            con.Prop_Sort = ESort.ZtoA;
                        }
                        else
                        {
                            this.SetDefaultSort();
                            this._esort = ESortColumn._NotSet;
                        }
                        break;
                    }
                // A header whose Name matches no known column shows an error box and leaves _esort
                // unchanged.
                default: MessageBox.Show("Ошибка"); break;
            }
            // Marks the routed click as handled so it does not travel further up the element tree.
            e.Handled = true;
        }
        // This also runs when sender is not a sort header, in which case the grid is simply
        // rebound with the current sort. The result is not stored back in _list_Data_Wifi, so that
        // field keeps its earlier order until the next scan re-sorts it.
        this.DataGrid_Main.ItemsSource = this.SortList(_list_Data_Wifi);
    }

    /// <summary>
    /// Builds and returns a new collection and never changes SourceList. For _NotSet, SourceList is
    /// ignored and a copy of _list_Data_WiFi_NotSorted is returned instead.
    /// </summary>
    private ObservableCollection<Model_WiFi> SortList(ObservableCollection<Model_WiFi> SourceList)
    {
        // Starts as the unsorted source, so each case adds exactly one ordering. An unknown enum
        // value falls through and returns the source order unchanged.
        IEnumerable<Model_WiFi> ReturnTasks = SourceList;

        switch (this._esort)
        {
            case ESortColumn._NotSet:
                {
                    return new(_list_Data_WiFi_NotSorted);
                }
            case ESortColumn.ID:
                {
                    // ID, frequency and other keys are compared as stored; frequency is a
                    // string, so its values compare as text.
                    ReturnTasks = ReturnTasks.OrderBy(x => x.ID); break;
                }
            case ESortColumn.ID_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.ID); break;
                }
            case ESortColumn.Name:
                {
                    ReturnTasks = ReturnTasks.OrderBy(x => x.WiFiName); break;
                }
            case ESortColumn.Name_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.WiFiName); break;
                }
            case ESortColumn.Strength:
                {
                    // Compares SignalStrength by the enum's underlying values, so the order
                    // follows how ESignalStrength defines Low, Medium, High and Max.
                    ReturnTasks = ReturnTasks.OrderBy(x => x.SignalStrength); break;
                }
            case ESortColumn.Strength_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.SignalStrength); break;
                }
            case ESortColumn.Protocol:
                {
                    ReturnTasks = ReturnTasks.OrderBy(x => x.Protocol); break;
                }
            case ESortColumn.Protocol_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.Protocol); break;
                }
            case ESortColumn.Secure:
                {
                    ReturnTasks = ReturnTasks.OrderBy(x => x.Safety); break;
                }
            case ESortColumn.Secure_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.Safety); break;
                }
            case ESortColumn.Channel:
                {
                    // Sorting by length first and then by text puts numeric strings in numeric
                    // order, as long as they have no leading zeros. For example, "11", "6" and
                    // "36" become "6", "11", "36", where plain text order would give "11", "36",
                    // "6".
                    ReturnTasks = ReturnTasks.OrderBy(x => x.Channel.Length).ThenBy(x => x.Channel); break;
                }
            case ESortColumn.Channel_Desc:
                {
                    // The exact reverse of the ascending channel order: longer strings first, then
                    // descending text within each length.
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.Channel.Length).ThenByDescending(x => x.Channel); break;
                }
            case ESortColumn.Freq:
                {
                    ReturnTasks = ReturnTasks.OrderBy(x => x.Frequency); break;
                }
            case ESortColumn.Freq_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.Frequency); break;
                }
            case ESortColumn.MAC:
                {
                    ReturnTasks = ReturnTasks.OrderBy(x => x.Mac); break;
                }
            case ESortColumn.MAC_Desc:
                {
                    ReturnTasks = ReturnTasks.OrderByDescending(x => x.Mac); break;
                }
        }
        // LINQ's OrderBy is stable, so entries with equal keys keep their relative order from
        // SourceList.
        return new(ReturnTasks);
    }
}
