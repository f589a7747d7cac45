/*
 * Turns the app's correction, diagnostic and full reports into output a user can see. For a
 * correction report, GetDatas builds a list of summary cards and a plain-text summary. The PDF
 * methods write each of the three report kinds as a document at a given path. Saving goes through
 * a business-layer Reports object held for the instance. After each successful save, the shared
 * AppVars.List_LocalReports is reloaded from that object before Ev_ReportsChanged is raised, so
 * listeners read the fresh list. Each PDF method starts a new PdfDoc and adds a title and the
 * current local time. It then appends only the sections whose data is present and returns the bool
 * from Save.
 */
using System.Text;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.Business_Reports;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.Belsatix.App.Main.Processes.Actions;

/// <summary>
/// Действия с отчетами - формирование отчетов pdf
/// </summary>
public class Action_ReportBuilder
{
    /// <summary>
    /// Ссылка на лог
    /// </summary>
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    /// <summary>
    /// Business-layer report store created in the constructor. All three save methods use it, first
    /// to add a report and then to reload the whole list with GetList. It is read without a null
    /// check, so it has to be assigned before any save call. Nothing else in the class replaces it.
    /// </summary>
    private readonly Reports _bl_Reports;
    /// <summary>
    /// Raised only after a save succeeded and AppVars.List_LocalReports has already been replaced,
    /// so a handler that reads the shared list sees the report just added. The sender is this
    /// builder and the arguments are empty. A failed save raises nothing. All three save methods
    /// share this event, so a listener cannot tell from it which kind of report was stored.
    /// </summary>
    public event EventHandler Ev_ReportsChanged;

    /// <summary>
    /// Конструктор
    /// </summary>
    public Action_ReportBuilder()
    {
        // The logger category comes from the runtime type via GetType, so a derived class would
        // log under its own name. The trace call below is the only logging this class does.
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
        // Target-typed new creates the store. The save methods below dereference it directly, so
        // it is set here in the constructor.
        _bl_Reports = new();
    }
    /// <summary>
    /// Builds two views of one correction report in a single pass: a list of summary cards and a
    /// text summary. Groups are visited in a fixed order: duplicate, garbage and large files,
    /// registry, autoruns, services, then Chrome, Edge, Firefox, Opera and Yandex. Cards and text
    /// lines therefore come out in that order. The twelve file, registry, autorun and service lists
    /// are read with .Count directly, so they must be non-null. Only the browser entries are
    /// null-checked. A report with all lists empty and no browser flags set gives an empty list and
    /// an empty string.
    /// </summary>
    public (List<Model_Diagnostic_Report>, string) GetDatas(CCorrection_Report Report)
    {
        // Cards accumulate here in visiting order. A list group adds at most two cards (one for
        // successes, one for failures) and a browser adds at most one.
        List<Model_Diagnostic_Report> listData = new List<Model_Diagnostic_Report>();
        // The summary text gets one line per non-empty list or set browser flag, plus a blank line
        // closing each group that wrote anything.
        var sb = new StringBuilder();
        // Блок 1 - работа с файлами
        if (Report.List_FilesDublicates_Deleted.Count > 0 || Report.List_FilesDublicates_Deleted_Error.Count > 0)
        {
            // The outer test opens the group if either list has entries. These inner tests then
            // report success and failure separately, and either may appear without the other.
            if (Report.List_FilesDublicates_Deleted.Count > 0)
            {
                int dublicates = Report.List_FilesDublicates_Deleted.Count;
                // Success card: Count is the list size as a string, Text is the caption, IsVisible
                // is true and List_Datas is set from the report's own list. Example: 3 deleted
                // duplicates give a card with Count "3" and one text line that names 3 files.
                Model_Diagnostic_Report dublicates_rep = new Model_Diagnostic_Report { Count = dublicates.ToString(), Text = "Очищено дубликатов", IsVisible = true, List_Datas = Report.List_FilesDublicates_Deleted };
                listData.Add(dublicates_rep);
                sb.AppendLine($"Удаление дубликатов файлов выполнено успешно для {dublicates} файлов");
            }
            if (Report.List_FilesDublicates_Deleted_Error.Count > 0)
            {
                int dublicates_error = Report.List_FilesDublicates_Deleted_Error.Count;
                // The failure card carries only the count, with no caption or item list, and
                // IsVisible false. It still takes a slot in the list, so later card positions
                // shift when failures exist. Example: 3 deleted and 1 failed duplicates put a
                // visible "3" card at index 0 and a hidden "1" card at index 1.
                Model_Diagnostic_Report dublicateserror_rep = new Model_Diagnostic_Report { Count = dublicates_error.ToString(), IsVisible = false };
                listData.Add(dublicateserror_rep);

                sb.AppendLine($"Удаление дубликатов файлов выполнить не удалось для {dublicates_error} файлов, файлы недоступны или заблокированы системой");
            }
            // One blank line per group, written after both branches and only when the outer test
            // passed, so groups with nothing to report leave no gap in the text.
            sb.AppendLine("");
        }
        // Garbage files use the same success/failure pattern as duplicates, with their own
        // caption. Their cards follow any duplicate cards.
        if (Report.List_FilesGarbage_Deleted.Count > 0 || Report.List_FilesGarbage_Deleted_Error.Count > 0)
        {
            if (Report.List_FilesGarbage_Deleted.Count > 0)
            {
                int garbage = Report.List_FilesGarbage_Deleted.Count;
                Model_Diagnostic_Report garbage_rep = new Model_Diagnostic_Report { Count = garbage.ToString(), Text = "Очищено мусорных", IsVisible = true, List_Datas = Report.List_FilesGarbage_Deleted };
                listData.Add(garbage_rep);
                sb.AppendLine($"Удаление мусорных файлов выполнено успешно для {garbage} файлов");
            }
            if (Report.List_FilesGarbage_Deleted_Error.Count > 0)
            {
                int garbage_error = Report.List_FilesGarbage_Deleted_Error.Count;
                Model_Diagnostic_Report garbageerror_rep_ = new Model_Diagnostic_Report { Count = garbage_error.ToString(), IsVisible = false };
                listData.Add(garbageerror_rep_);
                sb.AppendLine($"Удаление мусорных файлов выполнить не удалось для {garbage_error} файлов, файлы недоступны или заблокированы системой");
            }
            sb.AppendLine("");
        }
        // Large files repeat the pattern. All three file groups word their counts in files, and
        // their failure lines give inaccessible or system-locked files as the cause.
        if (Report.List_FilesLarge_Deleted.Count > 0 || Report.List_FilesLarge_Deleted_Error.Count > 0)
        {
            if (Report.List_FilesLarge_Deleted.Count > 0)
            {
                int large = Report.List_FilesLarge_Deleted.Count;
                Model_Diagnostic_Report large_rep = new Model_Diagnostic_Report { Count = large.ToString(), Text = "Очищено больших", IsVisible = true, List_Datas = Report.List_FilesLarge_Deleted };
                listData.Add(large_rep);
                sb.AppendLine($"Удаление больших файлов выполнено успешно для {large} файлов");
            }
            if (Report.List_FilesLarge_Deleted_Error.Count > 0)
            {
                int large_error = Report.List_FilesLarge_Deleted_Error.Count;
                Model_Diagnostic_Report largeerror_rep = new Model_Diagnostic_Report { Count = large_error.ToString(), IsVisible = false };
                listData.Add(largeerror_rep);
                sb.AppendLine($"Удаление больших файлов выполнить не удалось для {large_error} файлов, файлы недоступны или заблокированы системой");
            }
            sb.AppendLine("");
        }


        // Блок 2 - работа с реестром
        if (Report.List_Registry_Deleted.Count > 0 || Report.List_Registry_Deleted_Error.Count > 0)
        {
            if (Report.List_Registry_Deleted.Count > 0)
            {
                int registry = Report.List_Registry_Deleted.Count;
                Model_Diagnostic_Report registry_rep = new Model_Diagnostic_Report { Count = registry.ToString(), Text = "Очищено в реестре", IsVisible = true, List_Datas = Report.List_Registry_Deleted };
                listData.Add(registry_rep);
                sb.AppendLine($"Корректировка реестра выполнена успешно для {registry} записей");
            }
            if (Report.List_Registry_Deleted_Error.Count > 0)
            {
                int registry_error = Report.List_Registry_Deleted_Error.Count;
                Model_Diagnostic_Report errorregistry_rep = new Model_Diagnostic_Report { Count = registry_error.ToString(), IsVisible = false };
                listData.Add(errorregistry_rep);
                sb.AppendLine($"Корректировку реестра выполнить не удалось для {registry_error} записей, они заблокированы системой");
            }
            sb.AppendLine("");
        }

        // Блок 3 - работа с автозагрузкой
        if (Report.List_ProgrammsAutoruns_Stoped.Count > 0 || Report.List_ProgrammsAutoruns_Stoped_Error.Count > 0)
        {
            if (Report.List_ProgrammsAutoruns_Stoped.Count > 0)
            {
                int autoruns = Report.List_ProgrammsAutoruns_Stoped.Count;
                Model_Diagnostic_Report autoruns_rep = new Model_Diagnostic_Report { Count = autoruns.ToString(), Text = "Автозапуск оптимизирован", IsVisible = true, List_Datas = Report.List_ProgrammsAutoruns_Stoped };
                listData.Add(autoruns_rep);
                sb.AppendLine($"Корректировка автозагрузки выполнена успешно для {autoruns} записей");
            }
            if (Report.List_ProgrammsAutoruns_Stoped_Error.Count > 0)
            {
                int autoruns_error = Report.List_ProgrammsAutoruns_Stoped_Error.Count;
                Model_Diagnostic_Report errorautoruns_rep = new Model_Diagnostic_Report { Count = autoruns_error.ToString(), IsVisible = false };
                listData.Add(errorautoruns_rep);
                sb.AppendLine($"Корректировку автозагрузки выполнить не удалось для {autoruns_error} записей, они заблокированы системой");
            }
            sb.AppendLine("");
        }

        // Блок 4 - работа со службами
        if (Report.List_ProgrammsServices_Stopped.Count > 0 || Report.List_ProgrammsServices_Stopped_Error.Count > 0)
        {
            if (Report.List_ProgrammsServices_Stopped.Count > 0)
            {
                int services = Report.List_ProgrammsServices_Stopped.Count;
                Model_Diagnostic_Report services_rep = new Model_Diagnostic_Report { Count = services.ToString(), Text = "Службы оптимизированы", IsVisible = true, List_Datas = Report.List_ProgrammsServices_Stopped };
                listData.Add(services_rep);
                sb.AppendLine($"Корректировка служб выполнена успешно для {services} служб");
            }
            if (Report.List_ProgrammsServices_Stopped_Error.Count > 0)
            {
                int services_error = Report.List_ProgrammsServices_Stopped_Error.Count;
                Model_Diagnostic_Report errorservices_rep = new Model_Diagnostic_Report { Count = services_error.ToString(), IsVisible = false };
                listData.Add(errorservices_rep);
                sb.AppendLine($"Корректировку служб выполнить не удалось для {services_error} служб, они заблокированы системой");
            }
            sb.AppendLine("");
        }

        // Блок 5 - работа с браузерами
        if (Report.Browser_Chrome != null)
        {
            int browserchrome = 0;
            if (Report.Browser_Chrome.Browser_Cache_Deleted) { browserchrome += 1; sb.AppendLine("Выполнена диагностика кеша браузера Chrome"); };
            if (Report.Browser_Chrome.Browser_Cookies_Deleted) { browserchrome += 1; sb.AppendLine("Выполнена диагностика куки браузера Chrome"); };
            if (Report.Browser_Chrome.Browser_History_Deleted) { browserchrome += 1; sb.AppendLine("Выполнена диагностика истории браузера Chrome"); };
            // The card and the closing blank line appear only when at least one flag was set. A
            // present browser with all three flags false adds nothing to either output. Browser
            // cards get no List_Datas, unlike the list-group cards.
            if (browserchrome > 0)
            {
                Model_Diagnostic_Report browserchrome_rep = new Model_Diagnostic_Report { Count = browserchrome.ToString(), Text = "Параметров Chrome оптимизировано", IsVisible = true };
                listData.Add(browserchrome_rep);
                sb.AppendLine("");
            }
        }
        // Edge repeats the Chrome logic with its own captions. Any change to the counting rule has
        // to be made in all five browser blocks.
        if (Report.Browser_Edge != null)
        {
            int browseredge = 0;
            if (Report.Browser_Edge.Browser_Cache_Deleted) { browseredge += 1; sb.AppendLine("Выполнена диагностика кеша браузера Edge"); };
            if (Report.Browser_Edge.Browser_Cookies_Deleted) { browseredge += 1; sb.AppendLine("Выполнена диагностика куки браузера Edge"); };
            if (Report.Browser_Edge.Browser_History_Deleted) { browseredge += 1; sb.AppendLine("Выполнена диагностика истории браузера Edge"); };
            if (browseredge > 0)
            {
                Model_Diagnostic_Report browseredge_rep = new Model_Diagnostic_Report { Count = browseredge.ToString(), Text = "Параметров Edge оптимизировано", IsVisible = true };
                listData.Add(browseredge_rep);
                sb.AppendLine("");
            }
        }
        if (Report.Browser_Firefox != null)
        {
            int browserfirefox = 0;
            if (Report.Browser_Firefox.Browser_Cache_Deleted) { browserfirefox += 1; sb.AppendLine("Выполнена диагностика кеша браузера Firefox"); };
            if (Report.Browser_Firefox.Browser_Cookies_Deleted) { browserfirefox += 1; sb.AppendLine("Выполнена диагностика куки браузера Firefox"); };
            if (Report.Browser_Firefox.Browser_History_Deleted) { browserfirefox += 1; sb.AppendLine("Выполнена диагностика истории браузера Firefox"); };
            if (browserfirefox > 0)
            {
                Model_Diagnostic_Report browserfirefox_rep = new Model_Diagnostic_Report { Count = browserfirefox.ToString(), Text = "Параметров Firefox оптимизировано", IsVisible = true };
                listData.Add(browserfirefox_rep);
                sb.AppendLine("");
            }
        }
        if (Report.Browser_Opera != null)
        {
            int browseropera = 0;
            if (Report.Browser_Opera.Browser_Cache_Deleted) { browseropera += 1; sb.AppendLine("Выполнена диагностика кеша браузера Opera"); };
            if (Report.Browser_Opera.Browser_Cookies_Deleted) { browseropera += 1; sb.AppendLine("Выполнена диагностика куки браузера Opera"); };
            if (Report.Browser_Opera.Browser_History_Deleted) { browseropera += 1; sb.AppendLine("Выполнена диагностика истории браузера Opera"); };
            if (browseropera > 0)
            {
                Model_Diagnostic_Report browseropera_rep = new Model_Diagnostic_Report { Count = browseropera.ToString(), Text = "Параметров Opera оптимизировано", IsVisible = true };
                listData.Add(browseropera_rep);
                sb.AppendLine("");
            }
        }
        // Yandex is visited last, so when its card is present it is always the final entry in the
        // list.
        if (Report.Browser_Yandex != null)
        {
            int browseryandex = 0;
            if (Report.Browser_Yandex.Browser_Cache_Deleted) { browseryandex += 1; sb.AppendLine("Выполнена диагностика кеша браузера Yandex"); };
            if (Report.Browser_Yandex.Browser_Cookies_Deleted) { browseryandex += 1; sb.AppendLine("Выполнена диагностика куки браузера Yandex"); };
            if (Report.Browser_Yandex.Browser_History_Deleted) { browseryandex += 1; sb.AppendLine("Выполнена диагностика истории браузера Yandex"); };
            if (browseryandex > 0)
            {
                Model_Diagnostic_Report browseryandex_rep = new Model_Diagnostic_Report { Count = browseryandex.ToString(), Text = "Параметров Yandex оптимизировано", IsVisible = true };
                listData.Add(browseryandex_rep);
                sb.AppendLine("");
            }
        }

        // The string keeps every line ending written above, including the trailing blank line of
        // the last group that produced output.
        return new(listData, sb.ToString());
    }
    /// <summary>
    /// Stores a correction report through the business layer. On success the order matters: the
    /// shared list is reloaded first and the event is raised second, so subscribers never see a
    /// list that lacks the new report. On false, no in-memory state changes and no event fires.
    /// Exceptions from the store are not caught here and reach the caller.
    /// </summary>
    public bool Save_Report_Correction(CCorrection_Report Report)
    {
        //Пробуем сохранить полученный отчет о коррекции в БД
        var isAdded = _bl_Reports.ReportAdd_Correction(Report);
        //И если это удалось
        if (isAdded)
        {
            //Обновляем список отчетов в оперативной памяти
            AppVars.List_LocalReports = _bl_Reports.GetList();

            //Выполняем событие об обновлении списка отчетов
            Ev_ReportsChanged?.Invoke(this, new EventArgs());

            //Возвращаем результат
            return true;
        }
        //Если не удалось - возвращаем отказ
        else
        {
            // A rejected add leaves AppVars.List_LocalReports as it was. Only the false result
            // tells the caller something went wrong.
            return false;
        }

    }
    /// <summary>
    /// Same save, reload and notify sequence as the correction save, using ReportAdd_Diagnostic.
    /// The whole list is re-read with GetList rather than the new report being appended.
    /// </summary>
    public bool Save_Report_Diagnostic(CDiagnostic_Result Report)
    {
        //Пробуем сохранить полученный отчет о диагностике в БД
        var isAdded = _bl_Reports.ReportAdd_Diagnostic(Report);
        //И если это удалось
        if (isAdded)
        {
            //Обновляем список отчетов в оперативной памяти
            AppVars.List_LocalReports = _bl_Reports.GetList();

            //Выполняем событие об обновлении списка отчетов
            Ev_ReportsChanged?.Invoke(this, new EventArgs());

            //Возвращаем результат
            return true;
        }
        //Если не удалось - возвращаем отказ
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Full reports follow the same sequence through ReportAdd_Full. The three save methods differ
    /// only in which add call they make.
    /// </summary>
    public bool Save_Report_Full(CFull_Report Report)
    {
        //Пробуем сохранить отчет в БД
        var isAdded = _bl_Reports.ReportAdd_Full(Report);
        //И если это удалось
        if (isAdded)
        {
            //Обновляем список отчетов в оперативной памяти
            AppVars.List_LocalReports = _bl_Reports.GetList();

            //Выполняем событие об обновлении списка отчетов
            Ev_ReportsChanged?.Invoke(this, new EventArgs());

            //Возвращаем результат
            return true;
        }
        //Если не удалось - возвращаем отказ
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Writes a diagnostic result as a PDF at FilePath and returns the result of Save. There are
    /// three sections (system, programs, browsers), and each appears only when at least one of its
    /// inputs is present. File, registry and program lists count as absent when null or empty.
    /// Browser entries count as present whenever they are non-null. Numbering restarts at 1 in
    /// every list.
    /// </summary>
    public bool ReportPDF_Diagnostic(CDiagnostic_Result Report, string FilePath)
    {
        //Инициализация нового документа
        PdfDoc doc = new PdfDoc();

        //Добавление заголовка в документ
        doc.AddHeader("Отчет по диагносике BelsaTix", 15);

        //Добавление информации об отчете в документ
        doc.AddParagraph($"Дата формирования отчета: {DateTime.Now}");
        // Empty paragraphs serve as spacer lines between blocks throughout these PDF methods.
        doc.AddParagraph("");

        #region Блоки информации
        // The heading uses the same four null-or-empty tests that guard the subsections below, so
        // it never appears without at least one subsection under it.
        if ((Report.Files_Garbage != null && Report.Files_Garbage.Count > 0) ||
            (Report.Files_Dublicates != null && Report.Files_Dublicates.Count > 0) ||
            (Report.Files_Large != null && Report.Files_Large.Count > 0) ||
            (Report.Registry_Errors != null && Report.Registry_Errors.Count > 0))
        {
            doc.AddHeader("Диагностика системы");
            doc.AddParagraph("");

            if (Report.Files_Garbage != null && Report.Files_Garbage.Count > 0)
            {
                int count = Report.Files_Garbage.Count;
                int i = 0;
                // Each entry is written as a numbered marker paragraph, then the text on its own
                // paragraph, then a spacer. A null entry prints as an empty paragraph but still
                // takes a number. Example: two paths give "1.", path, blank, "2.", path, blank.
                doc.AddParagraph($"Диагностика мусорных файлов выявила {count} файлов:");
                doc.AddParagraph("");
                foreach (var item in Report.Files_Garbage)
                {
                    i++;
                    doc.AddParagraph($"{i}.");
                    doc.AddParagraph(item ?? "");
                    doc.AddParagraph("");
                }
            }
            if (Report.Files_Dublicates != null && Report.Files_Dublicates.Count > 0)
            {
                int count = Report.Files_Dublicates.Count;
                int i = 0;
                // Here the count is the number of hash groups, not the number of files inside
                // them.
                doc.AddParagraph($"Диагностика дублей файлов выявила {count} групп файлов:");
                doc.AddParagraph("");
                foreach (CDiagnostic_DublicateByHash item in Report.Files_Dublicates)
                {
                    i++;
                    int i2 = 0;
                    // Each group header shows the shared length and hash. Here i numbers the
                    // groups, and i2 restarts at 1 inside every group. Example: groups of three
                    // and two files print group 1 with files 1–3, then group 2 with files 1–2.
                    doc.AddParagraph($"{i}. Длина файла: {item.FileLength}, Хеш файла: {item.FileHash}");
                    doc.AddParagraph("");
                    foreach (var file in item.Lins_FileNames)
                    {
                        i2++;
                        doc.AddParagraph($"{i2}.");
                        doc.AddParagraph(file ?? "");
                        doc.AddParagraph("");
                    }
                }
            }
            if (Report.Files_Large != null && Report.Files_Large.Count > 0)
            {
                int count = Report.Files_Large.Count;
                int i = 0;
                doc.AddParagraph($"Диагностика больших файлов выявила {count} файлов:");
                doc.AddParagraph("");
                // Large files print the path and Size as two paragraphs. Size is interpolated as
                // stored, with no unit added or converted.
                foreach (CDiagnostic_File item in Report.Files_Large)
                {
                    i++;
                    doc.AddParagraph($"{i}. Путь к файлу: {item.FilePath}");
                    doc.AddParagraph($"Размер: {item.Size}");
                    doc.AddParagraph("");
                }
            }
            if (Report.Registry_Errors != null && Report.Registry_Errors.Count > 0)
            {
                int count = Report.Registry_Errors.Count;
                int i = 0;
                // Registry errors are plain strings and use the same marker, text, spacer layout
                // as garbage files.
                doc.AddParagraph($"Диагностика ошибок реестра выявила {count} ошибок:");
                doc.AddParagraph("");
                foreach (var item in Report.Registry_Errors)
                {
                    i++;
                    doc.AddParagraph($"{i}.");
                    doc.AddParagraph(item ?? "");
                    doc.AddParagraph("");
                }
            }
        }
        if ((Report.Soft_Autorun != null && Report.Soft_Autorun.Count > 0) ||
            (Report.Soft_Services != null && Report.Soft_Services.Count > 0))
        {
            // Programs section: autorun entries are strings, while services are objects printed by
            // ServiceName and ServiceDisplayName.
            doc.AddHeader("Диагностика программ");
            doc.AddParagraph("");

            if (Report.Soft_Autorun != null && Report.Soft_Autorun.Count > 0)
            {
                int count = Report.Soft_Autorun.Count;
                int i = 0;
                doc.AddParagraph($"Диагностика программ автозапуска выявила {count} программ:");
                doc.AddParagraph("");
                foreach (var item in Report.Soft_Autorun)
                {
                    i++;
                    doc.AddParagraph($"{i}.");
                    doc.AddParagraph(item ?? "");
                    doc.AddParagraph("");
                }
            }
            if (Report.Soft_Services != null && Report.Soft_Services.Count > 0)
            {
                int count = Report.Soft_Services.Count;
                int i = 0;
                doc.AddParagraph($"Диагностика необязательных служб выявила {count} служб:");
                doc.AddParagraph("");
                foreach (var item in Report.Soft_Services)
                {
                    i++;
                    doc.AddParagraph($"{i}.");
                    // String concatenation turns a null name or description into empty text
                    // instead of throwing, so a service with missing fields still prints its two
                    // labels.
                    doc.AddParagraph("Наименование службы: " + item.ServiceName);
                    doc.AddParagraph("Описание службы: " + item.ServiceDisplayName);
                    doc.AddParagraph("");
                }
            }
        }
        // The browsers section opens if any of the five entries is non-null. All five then get a
        // heading: present ones say problems were found, null ones say none were.
        if (Report.Browser_Chrome != null || Report.Browser_Edge != null || Report.Browser_Firefox != null || Report.Browser_Opera != null || Report.Browser_Yandex != null)
        {
            doc.AddHeader("Диагностика браузеров");
            doc.AddParagraph("");
            if (Report.Browser_Chrome != null)
            {
                doc.AddHeader("Диагностика браузера Chrome выявила следующие недостатки:");
                doc.AddParagraph("");
                // Inside a present browser only positive counts are printed. An entry whose three
                // counts are all zero shows the "found the following" heading with nothing beneath
                // it.
                if (Report.Browser_Chrome.Cache_Count > 0)
                {
                    int count = Report.Browser_Chrome.Cache_Count;
                    doc.AddParagraph($"Количество найденных cache: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Chrome.Cookie_Count > 0)
                {
                    int count = Report.Browser_Chrome.Cookie_Count;
                    doc.AddParagraph($"Количество найденных cookie: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Chrome.History_Count > 0)
                {
                    int count = Report.Browser_Chrome.History_Count;
                    doc.AddParagraph($"Количество найденных записей истории: {count}");
                    doc.AddParagraph("");
                }
            }
            else
            {
                // A null entry is worded as "no problems found" and gets a heading of the same
                // level as the found case.
                doc.AddHeader("Диагностика браузера Chrome не выявила недостатков.");
                doc.AddParagraph("");
            }
            // Edge, Firefox, Opera and Yandex repeat the Chrome block in this fixed order, each
            // with its own name in the headings.
            if (Report.Browser_Edge != null)
            {
                doc.AddHeader("Диагностика браузера Edge выявила следующие недостатки:");
                doc.AddParagraph("");
                if (Report.Browser_Edge.Cache_Count > 0)
                {
                    int count = Report.Browser_Edge.Cache_Count;
                    doc.AddParagraph($"Количество найденных cache: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Edge.Cookie_Count > 0)
                {
                    int count = Report.Browser_Edge.Cookie_Count;
                    doc.AddParagraph($"Количество найденных cookie: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Edge.History_Count > 0)
                {
                    int count = Report.Browser_Edge.History_Count;
                    doc.AddParagraph($"Количество найденных записей истории: {count}");
                    doc.AddParagraph("");
                }
            }
            else
            {
                doc.AddHeader("Диагностика браузера Edge не выявила недостатков.");
                doc.AddParagraph("");
            }
            if (Report.Browser_Firefox != null)
            {
                doc.AddHeader("Диагностика браузера Firefox выявила следующие недостатки:");
                doc.AddParagraph("");
                if (Report.Browser_Firefox.Cache_Count > 0)
                {
                    int count = Report.Browser_Firefox.Cache_Count;
                    doc.AddParagraph($"Количество найденных cache: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Firefox.Cookie_Count > 0)
                {
                    int count = Report.Browser_Firefox.Cookie_Count;
                    doc.AddParagraph($"Количество найденных cookie: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Firefox.History_Count > 0)
                {
                    int count = Report.Browser_Firefox.History_Count;
                    doc.AddParagraph($"Количество найденных записей истории: {count}");
                    doc.AddParagraph("");
                }
            }
            else
            {
                doc.AddHeader("Диагностика браузера Firefox не выявила недостатков.");
                doc.AddParagraph("");
            }
            if (Report.Browser_Opera != null)
            {
                doc.AddHeader("Диагностика браузера Opera выявила следующие недостатки:");
                doc.AddParagraph("");
                if (Report.Browser_Opera.Cache_Count > 0)
                {
                    int count = Report.Browser_Opera.Cache_Count;
                    doc.AddParagraph($"Количество найденных cache: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Opera.Cookie_Count > 0)
                {
                    int count = Report.Browser_Opera.Cookie_Count;
                    doc.AddParagraph($"Количество найденных cookie: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Opera.History_Count > 0)
                {
                    int count = Report.Browser_Opera.History_Count;
                    doc.AddParagraph($"Количество найденных записей истории: {count}");
                    doc.AddParagraph("");
                }
            }
            else
            {
                doc.AddHeader("Диагностика браузера Opera не выявила недостатков.");
                doc.AddParagraph("");
            }
            if (Report.Browser_Yandex != null)
            {
                doc.AddHeader("Диагностика браузера Yandex выявила следующие недостатки:");
                doc.AddParagraph("");
                if (Report.Browser_Yandex.Cache_Count > 0)
                {
                    int count = Report.Browser_Yandex.Cache_Count;
                    doc.AddParagraph($"Количество найденных cache: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Yandex.Cookie_Count > 0)
                {
                    int count = Report.Browser_Yandex.Cookie_Count;
                    doc.AddParagraph($"Количество найденных cookie: {count}");
                    doc.AddParagraph("");
                }
                if (Report.Browser_Yandex.History_Count > 0)
                {
                    int count = Report.Browser_Yandex.History_Count;
                    doc.AddParagraph($"Количество найденных записей истории: {count}");
                    doc.AddParagraph("");
                }
            }
            else
            {
                doc.AddHeader("Диагностика браузера Yandex не выявила недостатков.");
                doc.AddParagraph("");
            }
        }
        #endregion

        //Запись документа по выбранному пути
        return doc.Save(FilePath);
    }
    /// <summary>
    /// PDF counterpart of GetDatas. It visits the same groups in the same order under the same
    /// non-empty tests, but gives each group a heading and prints the full item lists instead of
    /// counts alone. The twelve lists are read without null checks and must be non-null. Browser
    /// entries are null-checked. Unlike the diagnostic PDF, no spacer follows the date line.
    /// </summary>
    public bool ReportPDF_Correction(CCorrection_Report Report, string FilePath)
    {
        //Инициализация нового документа
        PdfDoc doc = new PdfDoc();

        //Добавление заголовка в документ
        doc.AddHeader("Отчет по очистке BelsaTix", 15);

        //Добавление информации об отчете в документ
        doc.AddParagraph($"Дата формирования отчета: {DateTime.Now}");

        // Блок 1 - работа с файлами
        if (Report.List_FilesDublicates_Deleted.Count > 0 || Report.List_FilesDublicates_Deleted_Error.Count > 0)
        {
            // The heading is written once per group, before either branch, so a group that has
            // only failures still gets it.
            doc.AddHeader("Работа с дубликатами файлов");
            if (Report.List_FilesDublicates_Deleted.Count > 0)
            {
                int count = Report.List_FilesDublicates_Deleted.Count;
                doc.AddParagraph($"Удаление дубликатов файлов выполнено успешно для {count} файлов");
                doc.AddParagraph("");
                doc.AddParagraph("Список удаленных файлов:");
                // A foreach with a declared string type casts each element to string. Each entry
                // becomes one unnumbered paragraph, in list order.
                foreach (string item in Report.List_FilesDublicates_Deleted)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_FilesDublicates_Deleted_Error.Count > 0)
            {
                int count = Report.List_FilesDublicates_Deleted_Error.Count;
                doc.AddParagraph($"Удаление дубликатов файлов не выполнено для {count} файлов");
                doc.AddParagraph("");
                // Failed items get their own count line and list, below the successful ones when
                // both exist.
                doc.AddParagraph("Список файлов, которые не удалось удалить:");
                foreach (string item in Report.List_FilesDublicates_Deleted_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            // This extra spacer adds to the one that closes each branch, so groups end with two
            // blank paragraphs.
            doc.AddParagraph("");
        }
        if (Report.List_FilesGarbage_Deleted.Count > 0 || Report.List_FilesGarbage_Deleted_Error.Count > 0)
        {
            doc.AddHeader("Работа с мусорными файлами");
            if (Report.List_FilesGarbage_Deleted.Count > 0)
            {
                int count = Report.List_FilesGarbage_Deleted.Count;
                doc.AddParagraph($"Удаление мусорных файлов выполнено успешно для {count} файлов");
                doc.AddParagraph("");
                doc.AddParagraph("Список удаленных файлов:");
                foreach (string item in Report.List_FilesGarbage_Deleted)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_FilesGarbage_Deleted_Error.Count > 0)
            {
                int count = Report.List_FilesGarbage_Deleted_Error.Count;
                doc.AddParagraph($"Удаление мусорных файлов не выполнено для {count} файлов");
                doc.AddParagraph("");
                doc.AddParagraph("Список файлов, которые не удалось удалить:");
                foreach (string item in Report.List_FilesGarbage_Deleted_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            doc.AddParagraph("");
        }
        if (Report.List_FilesLarge_Deleted.Count > 0 || Report.List_FilesLarge_Deleted_Error.Count > 0)
        {
            doc.AddHeader("Работа с большими файлами");
            if (Report.List_FilesLarge_Deleted.Count > 0)
            {
                int count = Report.List_FilesLarge_Deleted.Count;
                doc.AddParagraph($"Удаление больших файлов выполнено успешно для {count} файлов");
                doc.AddParagraph("");
                doc.AddParagraph("Список удаленных файлов:");
                foreach (string item in Report.List_FilesLarge_Deleted)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_FilesLarge_Deleted_Error.Count > 0)
            {
                int count = Report.List_FilesLarge_Deleted_Error.Count;
                doc.AddParagraph($"Удаление больших файлов не выполнено для {count} файлов");
                doc.AddParagraph("");
                doc.AddParagraph("Список файлов, которые не удалось удалить:");
                foreach (string item in Report.List_FilesLarge_Deleted_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            doc.AddParagraph("");
        }


        // Блок 2 - работа с реестром
        if (Report.List_Registry_Deleted.Count > 0 || Report.List_Registry_Deleted_Error.Count > 0)
        {
            // Registry, autorun and service groups count elements or services instead of files and
            // label their item lists as corrected data. Entries are printed as stored.
            doc.AddHeader("Работа с реестром");
            if (Report.List_Registry_Deleted.Count > 0)
            {
                int count = Report.List_Registry_Deleted.Count;
                doc.AddParagraph($"Корректировка реестра выполнена успешно для {count} элементов");
                doc.AddParagraph("");
                doc.AddParagraph("Список скорректированных данных:");
                foreach (string item in Report.List_Registry_Deleted)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_Registry_Deleted_Error.Count > 0)
            {
                int count = Report.List_Registry_Deleted_Error.Count;
                doc.AddParagraph($"Корректировка реестра не выполнена для {count} элементов");
                doc.AddParagraph("");
                doc.AddParagraph("Список данных, которые не удалось скорректировать:");
                foreach (string item in Report.List_Registry_Deleted_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            doc.AddParagraph("");
        }

        // Блок 3 - работа с автозагрузкой
        if (Report.List_ProgrammsAutoruns_Stoped.Count > 0 || Report.List_ProgrammsAutoruns_Stoped_Error.Count > 0)
        {
            doc.AddHeader("Работа с автозапуском");
            if (Report.List_ProgrammsAutoruns_Stoped.Count > 0)
            {
                int count = Report.List_ProgrammsAutoruns_Stoped.Count;
                doc.AddParagraph($"Корректировка автозапуска выполнена успешно для {count} элементов");
                doc.AddParagraph("");
                doc.AddParagraph("Список скорректированных данных:");
                foreach (string item in Report.List_ProgrammsAutoruns_Stoped)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_ProgrammsAutoruns_Stoped_Error.Count > 0)
            {
                int count = Report.List_ProgrammsAutoruns_Stoped_Error.Count;
                doc.AddParagraph($"Корректировка автозапуска не выполнена для {count} элементов");
                doc.AddParagraph("");
                doc.AddParagraph("Список данных, которые не удалось скорректировать:");
                foreach (string item in Report.List_ProgrammsAutoruns_Stoped_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            doc.AddParagraph("");
        }

        // Блок 4 - работа со службами
        if (Report.List_ProgrammsServices_Stopped.Count > 0 || Report.List_ProgrammsServices_Stopped_Error.Count > 0)
        {
            doc.AddHeader("Работа со службами");
            if (Report.List_ProgrammsServices_Stopped.Count > 0)
            {
                int count = Report.List_ProgrammsServices_Stopped.Count;
                doc.AddParagraph($"Корректировка выполнена успешно для {count} служб");
                doc.AddParagraph("");
                doc.AddParagraph("Список скорректированных данных:");
                foreach (string item in Report.List_ProgrammsServices_Stopped)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            if (Report.List_ProgrammsServices_Stopped_Error.Count > 0)
            {
                int count = Report.List_ProgrammsServices_Stopped_Error.Count;
                doc.AddParagraph($"Корректировка не выполнена для {count} служб");
                doc.AddParagraph("");
                doc.AddParagraph("Список данных, которые не удалось скорректировать:");
                foreach (string item in Report.List_ProgrammsServices_Stopped_Error)
                {
                    doc.AddParagraph(item);
                }
                doc.AddParagraph("");
            }
            doc.AddParagraph("");
        }

        // Блок 5 - работа с браузерами
        if (Report.Browser_Chrome != null)
        {
            // Unlike GetDatas, a present browser always gets a heading here, even when none of its
            // flags is set. The counter only decides whether a spacer follows the flag lines.
            doc.AddHeader("Работа с браузером Chrome");
            int count = 0;
            if (Report.Browser_Chrome.Browser_Cache_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика кеша браузера Chrome"); };
            if (Report.Browser_Chrome.Browser_Cookies_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика куки браузера Chrome"); };
            if (Report.Browser_Chrome.Browser_History_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика истории браузера Chrome"); };
            if (count > 0) doc.AddParagraph("");
        }
        if (Report.Browser_Edge != null)
        {
            doc.AddHeader("Работа с браузером Edge");
            int count = 0;
            if (Report.Browser_Edge.Browser_Cache_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика кеша браузера Edge"); };
            if (Report.Browser_Edge.Browser_Cookies_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика куки браузера Edge"); };
            if (Report.Browser_Edge.Browser_History_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика истории браузера Edge"); };
            if (count > 0) doc.AddParagraph("");
        }
        if (Report.Browser_Firefox != null)
        {
            doc.AddHeader("Работа с браузером Firefox");
            int count = 0;
            if (Report.Browser_Firefox.Browser_Cache_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика кеша браузера Firefox"); };
            if (Report.Browser_Firefox.Browser_Cookies_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика куки браузера Firefox"); };
            if (Report.Browser_Firefox.Browser_History_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика истории браузера Firefox"); };
            if (count > 0) doc.AddParagraph("");
        }
        if (Report.Browser_Opera != null)
        {
            doc.AddHeader("Работа с браузером Opera");
            int count = 0;
            if (Report.Browser_Opera.Browser_Cache_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика кеша браузера Opera"); };
            if (Report.Browser_Opera.Browser_Cookies_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика куки браузера Opera"); };
            if (Report.Browser_Opera.Browser_History_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика истории браузера Opera"); };
            if (count > 0) doc.AddParagraph("");
        }
        if (Report.Browser_Yandex != null)
        {
            doc.AddHeader("Работа с браузером Yandex");
            int count = 0;
            if (Report.Browser_Yandex.Browser_Cache_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика кеша браузера Yandex"); };
            if (Report.Browser_Yandex.Browser_Cookies_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика куки браузера Yandex"); };
            if (Report.Browser_Yandex.Browser_History_Deleted) { count += 1; doc.AddParagraph("Выполнена диагностика истории браузера Yandex"); };
            if (count > 0) doc.AddParagraph("");
        }

        //Запись документа по выбранному пути
        return doc.Save(FilePath);
    }



    /// <summary>
    /// Формирование полного отчета в pdf 
    /// </summary>
    /// <param name="FilePath"></param>
    /// <returns></returns>
    public bool ReportPDF_Full(CFull_Report Report, string FilePath)
    {
        //Инициализация нового документа
        PdfDoc doc = new PdfDoc();

        //Добавление заголовка в документ
        doc.AddHeader("Полный отчет BelsaTix", 15);

        //Добавление информации об отчете в документ
        doc.AddParagraph($"Дата формирования отчета: {DateTime.Now}");

        //Добавление информации о данных по авторизованному клиенту
        if (Report.ClientID != null || Report.Client_Guid != null)
        {
            // Client block. Either identifier opens it, each present one prints with its own
            // spacer, and one more spacer closes the block.
            doc.AddHeader($"Информация об авторизованном клиенте");
            doc.AddParagraph($"");
            if (Report.ClientID != null) { doc.AddParagraph($"ID Авторизованного в системе клиента: {Report.ClientID}"); doc.AddParagraph($""); }
            if (Report.Client_Guid != null) { doc.AddParagraph("GUID Авторизованного в системе клиента: " + Report.Client_Guid); doc.AddParagraph($""); }
            doc.AddParagraph($"");
        }

        //Добавление информации о конфигурации запущенной программы
        if (Report.Version != null ||
            Report.DeviceID_ID != null ||
            Report.DeviceID != null ||
            Report.IsLogined != null ||
            Report.Status_FlagVpn != null ||
            Report.Status_FlagAi != null ||
            Report.Status_DateLast_Subscriptions != null ||
            Report.Status_DateLast_Notifications != null ||
            Report.Status_DateLast_Chat != null ||
            Report.Status_DateLast_Servers_Update != null ||
            Report.Status_DateLast_Devices_Update != null ||
            Report.InetAviable != null ||
            Report.VlessEnabled != null ||
            Report.ConnectedVpnServerID != null)
        {
            // Configuration block. The gate lists the same fourteen nullable fields that are
            // printed below, so each field appears only when it has a value, and the heading
            // appears only when at least one does.
            doc.AddHeader("Конфигурация");
            doc.AddParagraph("");
            if (Report.Version != null)
            {
                var value = Report.Version;
                doc.AddParagraph("Версия приложения: " + value);
                doc.AddParagraph("");
            }
            if (Report.DeviceID_ID != null)
            {
                var value = Report.DeviceID_ID;
                doc.AddParagraph($"ID авторизованного устройства: {value}");
                doc.AddParagraph("");
            }
            if (Report.DeviceID != null)
            {
                var value = Report.DeviceID;
                doc.AddParagraph("GUID авторизованного устройства: " + value);
                doc.AddParagraph("");
            }
            if (Report.IsLogined != null)
            {
                // Nullable bools have three outcomes: null skips the line, while true and false
                // each have their own wording. The cast happens after the null test, so it has a
                // value to read.
                if ((bool)Report.IsLogined) doc.AddParagraph("Статус авторизации: Авторизация пройдена"); else doc.AddParagraph("Статус авторизации: Авторизация не пройдена");
                doc.AddParagraph("");
            }
            if (Report.Status_FlagVpn != null)
            {
                // The VPN and AI subscription flags follow the same three-way rule, reporting each
                // subscription as connected or not connected.
                if ((bool)Report.Status_FlagVpn) doc.AddParagraph("Статус подписки VPN: Подключена"); else doc.AddParagraph("Статус подписки VPN: Не подключена");
                doc.AddParagraph("");
            }

            if (Report.Status_FlagAi != null)
            {
                if ((bool)Report.Status_FlagAi) doc.AddParagraph("Статус подписки AI: Подключена"); else doc.AddParagraph("Статус подписки AI: Не подключена");
                doc.AddParagraph("");
            }

            if (Report.Status_DateLast_Subscriptions != null)
            {
                // Date values are interpolated with the current culture's default format. No
                // time-zone or format conversion is applied.
                var value = Report.Status_DateLast_Subscriptions;
                doc.AddParagraph($"Дата последнего обновления списка подписок на api: {value}");
                doc.AddParagraph("");
            }
            if (Report.Status_DateLast_Notifications != null)
            {
                var value = Report.Status_DateLast_Notifications;
                doc.AddParagraph($"Дата последнего обновления списка нотификаций на api: {value}");
                doc.AddParagraph("");
            }
            if (Report.Status_DateLast_Chat != null)
            {
                var value = Report.Status_DateLast_Chat;
                doc.AddParagraph($"Дата последнего обновления списка чатов на api: {value}");
                doc.AddParagraph("");
            }
            if (Report.Status_DateLast_Servers_Update != null)
            {
                var value = Report.Status_DateLast_Servers_Update;
                doc.AddParagraph($"Дата последнего обновления списка vpn-серверов на api: {value}");
                doc.AddParagraph("");
            }
            if (Report.Status_DateLast_Devices_Update != null)
            {
                var value = Report.Status_DateLast_Devices_Update;
                doc.AddParagraph($"Дата последнего обновления списка устройств на api: {value}");
                doc.AddParagraph("");
            }

            if (Report.InetAviable != null)
            {
                // Internet and Vless availability use the same null, true or false scheme as the
                // login status above.
                if ((bool)Report.InetAviable) doc.AddParagraph("Подключение к сети интернет: Доступно"); else doc.AddParagraph("Подключение к сети интернет: Не доступно");
                doc.AddParagraph("");
            }

            if (Report.VlessEnabled != null)
            {
                if ((bool)Report.VlessEnabled) doc.AddParagraph("Доступность Vless: Доступно"); else doc.AddParagraph("Доступность Vless: Не доступно");
                doc.AddParagraph("");
            }

            if (Report.ConnectedVpnServerID != null)
            {
                var value = Report.ConnectedVpnServerID;
                if (value != null) { doc.AddParagraph($"ID подключенного VPN: {value}"); doc.AddParagraph(""); }
            }
        }

        //Добавление информации о данных, полученных с api
        if (Report.ClientData != null || Report.List_Devices != null || Report.List_SubscribeClient != null || Report.SubscribeClient != null ||
            Report.SubscribeClient_MaxAllowedDevices != null || Report.List_Notifications != null || Report.List_Notifications_Unreaded != null ||
            Report.List_Talks != null || Report.TalksAI_MaxID != null)
        {
            // API data block. It opens when any of its nine sources is non-null. Only client data,
            // devices and subscriptions produce lines of their own below.
            doc.AddHeader("Данные с API");
            doc.AddParagraph("");
            if (Report.ClientData != null)
            {
                // The account fields are read into locals once. Email and phone print only when
                // non-null. The four linked-account flags below each produce one of two lines, so
                // a present ClientData always adds at least four lines.
                var account_email = Report.ClientData.Account_Email;
                var account_phone = Report.ClientData.Account_Phone;
                var account_google = Report.ClientData.Account_Google;
                var account_apple = Report.ClientData.Account_Apple;
                var account_yandex = Report.ClientData.Account_Yandex;
                var account_vk = Report.ClientData.Account_Vk;
                if (account_email != null)
                {
                    doc.AddParagraph("Email клиента: " + account_email);
                    doc.AddParagraph("");
                }
                if (account_phone != null)
                {
                    doc.AddParagraph("Телефон клиента: " + account_phone);
                    doc.AddParagraph("");
                }
                // Each flag is cast to bool and chooses between "linked" and "not linked". Both
                // branches add a spacer, so the layout is the same either way.
                if ((bool)account_google) { doc.AddParagraph("Состояние Google аккаунта: Привязан"); doc.AddParagraph(""); } else { doc.AddParagraph("Состояние Google аккаунта: Не привязан"); doc.AddParagraph(""); }
                if ((bool)account_apple) { doc.AddParagraph("Состояние Apple аккаунта: Привязан"); doc.AddParagraph(""); } else { doc.AddParagraph("Состояние Apple аккаунта: Не привязан"); doc.AddParagraph(""); }
                if ((bool)account_yandex) { doc.AddParagraph("Состояние Yandex аккаунта: Привязан"); doc.AddParagraph(""); } else { doc.AddParagraph("Состояние Yandex аккаунта: Не привязан"); doc.AddParagraph(""); }
                if ((bool)account_vk) { doc.AddParagraph("Состояние VK аккаунта: Привязан"); doc.AddParagraph(""); } else { doc.AddParagraph("Состояние VK аккаунта: Не привязан"); doc.AddParagraph(""); }
            }
            if (Report.List_Devices != null && Report.List_Devices.Count > 0)
            {
                doc.AddParagraph("Список подключенных устройств:");
                doc.AddParagraph("");
                int i = 0;
                // Each device takes two paragraphs. The first holds its IDs and both the type code
                // and type name. The second holds its name, last activity date and app version.
                // Numbering follows list order from 1.
                foreach (CDevice item in Report.List_Devices)
                {
                    i++;
                    doc.AddParagraph($"{i}. ID: {item.ID}, Тип устройства: {item.Client_Device_TypeID}, {item.Client_Device_Type}, DeviceID: {item.DeviceID},");
                    doc.AddParagraph($"Название устройства: {item.Name}, Дата последней активности: {item.Date_LastEvent}, Версия приложения: {item.Version},");
                    doc.AddParagraph("");
                }
            }
            if (Report.List_SubscribeClient != null && Report.List_SubscribeClient.Count > 0)
            {
                doc.AddParagraph("Список подписок:");
                doc.AddParagraph("");
                int i = 0;
                foreach (CSubscribeClient item in Report.List_SubscribeClient)
                {
                    string statusText = "Не установлено";
                    // The status is mapped to text from the enum. Active, Ended, Upgrade and
                    // Cancel have their own wording, and every other value, including any added
                    // to the enum later, prints as "disabled". The initial "not set" text is
                    // always overwritten by one of the branches.
                    switch (item.Subscribe_Client_StatusID)
                    {
                        case Busines.Definitions.Enums.ESubscribeClient_Status.Active:
                            statusText = "Подписка активна";
                            break;
                        case Busines.Definitions.Enums.ESubscribeClient_Status.Ended:
                            statusText = "Подписка истекла";
                            break;
                        case Busines.Definitions.Enums.ESubscribeClient_Status.Upgrade:
                            statusText = "Подписка изменена";
                            break;
                        case Busines.Definitions.Enums.ESubscribeClient_Status.Cancel:
                            statusText = "Подписка отменена";
                            break;
                        default:
                            statusText = "Подписка отключена";
                            break;
                    }

                    i++;
                    // Three paragraphs per subscription. The first has the IDs and the mapped
                    // status text. The second has the raw Subscribe_Client_Status value, the
                    // license type code and both language names. The third has the device count,
                    // dates and tariff sum.
                    doc.AddParagraph($"{i}. ID: {item.ID}, Родительская подписка ID: {item.Subscribe_Client_ParentID}, Статус подписки: {statusText},");
                    doc.AddParagraph($"Статус подписки клиента: {item.Subscribe_Client_Status}, Тип лицензии код: {item.Subscribe_TypeID}, Тип лицензии RU: {item.Subscribe_Type_RU}, Тип лицензии EN: {item.Subscribe_Type_EN},");
                    doc.AddParagraph($"Количество устройств: {item.DeviceCount}, Дата окончания подписки: {item.Date_End}, Сумма тарифа: {item.Tariff_Summ}, Дата начала действия: {item.Date_Start}, Дата платежа: {item.Date_NextPay},");

                    doc.AddParagraph("");
                }
            }
        }

        //Добавление информации о характеристиках компьютера
        if (Report.Cpu_Name != null ||
            Report.Cpu_Load != null ||
            Report.Cpu_Temp != null ||
            Report.Ram_Size != null ||
            Report.Ram_Load != null ||
            Report.Disk_Load != null ||
            Report.Disks != null ||
            Report.Video_Name != null ||
            Report.Os_Name != null ||
            Report.Os_Bit != null ||
            Report.List_Programms != null ||
            Report.List_Programms_Rarely != null ||
            Report.List_Programm_Autoruns != null ||
            Report.List_Programms_Services != null ||
            Report.List_Programms_Processes != null ||
            Report.List_Programms_Processes_CurrentUser != null ||
            Report.NetInfo_Details != null ||
            Report.NetInfo_List_Processes != null ||
            Report.NetInfo_List_Processes_Summs != null ||
            Report.NetInfo_List_Wifi != null)
        {
            // Computer block. The gate also lists Ram_Load, the program lists,
            // NetInfo_List_Processes_CurrentUser and similar fields that have no output of their
            // own below. Any of them alone opens the section, and then the heading can stand with
            // nothing under it.
            doc.AddHeader("Данные о компьютере");
            doc.AddParagraph("");
            if (Report.Cpu_Name != null)
            {
                var value = Report.Cpu_Name;
                doc.AddParagraph("Установленный процессор: " + value + ",");
                doc.AddParagraph("");
            }
            if (Report.Cpu_Load != null)
            {
                var value = Report.Cpu_Load;
                // The units after load, temperature and RAM size (%, °C, GB) are fixed text
                // appended to the raw value. Nothing converts the value to match them.
                doc.AddParagraph($"Текущая нагрузка процессора: {value}%,");
                doc.AddParagraph("");
            }
            if (Report.Cpu_Temp != null)
            {
                var value = Report.Cpu_Temp;
                doc.AddParagraph($"Текущая температура процессора: {value}°C,");
                doc.AddParagraph("");
            }
            if (Report.Ram_Size != null)
            {
                var value = Report.Ram_Size;
                doc.AddParagraph($"Размер установленой оперативной памяти: {value}ГБ,");
                doc.AddParagraph("");
            }
            if (Report.Disk_Load != null)
            {
                var value = Report.Disk_Load;
                // The load is converted to decimal? and then interpolated with a percent sign, so
                // it prints in the current culture's decimal format.
                decimal? value2 = value != null ? (decimal?)value : null;
                doc.AddParagraph($"Процент загрузки жесткого диска: {value2}%,");
                doc.AddParagraph("");
            }
            if (Report.Video_Name != null)
            {
                var value = Report.Video_Name;
                doc.AddParagraph("Установленная видеокарта: " + value + ",");
                doc.AddParagraph("");
            }
            if (Report.Os_Name != null)
            {
                var value = Report.Os_Name;
                doc.AddParagraph("Операционная система: " + value + ",");
                doc.AddParagraph("");
            }
            if (Report.Os_Bit != null)
            {
                var value = Report.Os_Bit;
                doc.AddParagraph("Разрядность: " + value + ",");
                doc.AddParagraph("");
            }

            // Each disk prints as a numbered block of eleven paragraphs and a spacer. The sizes
            // carry a fixed GB label, while the free-percent and speed fields print without a
            // unit.
            if (Report.Disks != null && Report.Disks.Count > 0)
            {
                doc.AddParagraph("Диски");
                doc.AddParagraph("");
                int i = 0;
                foreach (var item in Report.Disks)
                {
                    i++;
                    doc.AddParagraph($"{i}. Тип диска: {item.DiskType}, Наименование: {item.Name},");
                    doc.AddParagraph($"Файловая система: {item.FileSystem}, Метка диска: {item.Label}, Корневая директория: {item.RootDir},");
                    doc.AddParagraph($"Размер: {item.Size} ГБ,");
                    doc.AddParagraph($"Занятый размер: {item.Size_Uzed} ГБ,");
                    doc.AddParagraph($"Свободный размер: {item.Size_Free} ГБ,");
                    doc.AddParagraph($"Свободный размер с учетом квоты: {item.Size_Free_Quota} ГБ,");
                    doc.AddParagraph($"Свободный размер в %: {item.Size_Free_Persent},");
                    doc.AddParagraph("Физическое имя диска на котором расположен логический диск: " + item.PhyzicalName + ",");
                    doc.AddParagraph($"Текущая скорость чтения диска: {item.CurrentSpeed_Read},");
                    doc.AddParagraph($"Текущая скорость записи диска: {item.CurrentSpeed_Write},");
                    // IsOsDisk is used as a plain bool, so every disk block ends with either
                    // "system" or "not system".
                    if (item.IsOsDisk)
                    {
                        doc.AddParagraph("Системный");
                    }
                    else
                    {
                        doc.AddParagraph("Не системный");
                    }
                    doc.AddParagraph("");
                }
            }

            // A present NetInfo_Details always adds the adapter-state and Wi-Fi-connected lines,
            // since both flags are tested as plain bools. The string fields print only when
            // non-null.
            if (Report.NetInfo_Details != null)
            {
                doc.AddParagraph("Состояние сетевого соединения");
                doc.AddParagraph("");
                var Flag_PresentActiveAdapter = Report.NetInfo_Details.Flag_PresentActiveAdapter;
                var ISP_Provider = Report.NetInfo_Details.ISP_Provider;
                var IP_Addresses_str = Report.NetInfo_Details.IP_Addresses_str;
                var Wifi_Flag_Connected = Report.NetInfo_Details.Wifi_Flag_Connected;
                var Wifi_SSID = Report.NetInfo_Details.Wifi_SSID;
                var Wifi_Mode = Report.NetInfo_Details.Wifi_Mode;
                var Wifi_Chanel = Report.NetInfo_Details.Wifi_Chanel;
                var Wifi_Password = Report.NetInfo_Details.Wifi_Password;
                var GateWayIps_str = Report.NetInfo_Details.GateWayIps_str;

                if (Flag_PresentActiveAdapter)
                {
                    doc.AddParagraph("Сетевое подключение: Активно");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph("Сетевое подключение: Не активно");
                    doc.AddParagraph("");
                }
                if (ISP_Provider != null)
                {
                    doc.AddParagraph("Провайдер: " + ISP_Provider);
                    doc.AddParagraph("");
                }
                if (IP_Addresses_str != null)
                {
                    doc.AddParagraph("Список активных ip-адресов: " + IP_Addresses_str);
                    doc.AddParagraph("");
                }
                if (Wifi_Flag_Connected)
                {
                    doc.AddParagraph("Wi-Fi Подключен");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph("Wi-Fi Отключен");
                    doc.AddParagraph("");
                }
                if (Wifi_SSID != null)
                {
                    doc.AddParagraph("Wi-Fi SSID: " + Wifi_SSID);
                    doc.AddParagraph("");
                }
                if (Wifi_Mode != null)
                {
                    doc.AddParagraph("Wi-Fi Mode: " + Wifi_Mode);
                    doc.AddParagraph("");
                }
                if (Wifi_Chanel != null)
                {
                    doc.AddParagraph("Wi-Fi Channel: " + Wifi_Chanel);
                    doc.AddParagraph("");
                }
                if (Wifi_Password != null)
                {
                    // Only the presence of a stored Wi-Fi password is shown. The value is replaced
                    // by a fixed mask and never written to the document.
                    doc.AddParagraph("Wi-Fi Pass: ********");
                    doc.AddParagraph("");
                }
                if (GateWayIps_str != null)
                {
                    doc.AddParagraph("IP адреса шлюзов основного интерфейса: " + GateWayIps_str);
                    doc.AddParagraph("");
                }
            }

            // Per-process traffic list. Each process takes four paragraphs with its ID, name and
            // download, upload and total speeds.
            if (Report.NetInfo_List_Processes != null && Report.NetInfo_List_Processes.Count > 0)
            {
                doc.AddParagraph("Сетевая информация - список потребляющих трафик процессов");
                doc.AddParagraph("");
                int i = 0;
                foreach (CNetInfo_Processes item in Report.NetInfo_List_Processes)
                {
                    i++;
                    doc.AddParagraph($"{i}. ID: {item.ID}, Наименование: {item.Name},");
                    doc.AddParagraph($"Скорость загрузки процесса: {item.Speed_Download},");
                    doc.AddParagraph($"Скорость отдачи процесса: {item.Speed_Upload} Кб,");
                    doc.AddParagraph($"Общая сетевая скорость процесса: {item.Speed_Total},");
                    doc.AddParagraph("");
                }
            }
            // Same layout as the list above, but its entries are combined per process name.
            if (Report.NetInfo_List_Processes_Summs != null && Report.NetInfo_List_Processes_Summs.Count > 0)
            {
                doc.AddParagraph("Сетевая информация - список потребляющих трафик процессов - суммированный по имени процесса");
                doc.AddParagraph("");
                int i = 0;
                foreach (CNetInfo_Processes item in Report.NetInfo_List_Processes_Summs)
                {
                    i++;
                    doc.AddParagraph($"{i}. ID: {item.ID}, Наименование: {item.Name},");
                    doc.AddParagraph($"Скорость загрузки процесса: {item.Speed_Download},");
                    doc.AddParagraph($"Скорость отдачи процесса: {item.Speed_Upload} Кб,");
                    doc.AddParagraph($"Общая сетевая скорость процесса: {item.Speed_Total},");
                    doc.AddParagraph("");
                }
            }
            if (Report.NetInfo_List_Wifi != null && Report.NetInfo_List_Wifi.Count > 0)
            {
                doc.AddParagraph("Сетевая информация - список WiFi");
                doc.AddParagraph("");
                int i = 0;
                // Each visible network prints SSID and signal and link quality, then BSS type,
                // auth algorithm, protocol, security flag, channel, centre frequency, RSSI and MAC
                // address, one paragraph each.
                foreach (CNetInfo_Wifi_SSID item in Report.NetInfo_List_Wifi)
                {
                    i++;
                    doc.AddParagraph($"{i}. SSID: {item.SSID}, Качество сигнала: {item.SignalQuality}, Качество соединения: {item.LinkQuality},");
                    doc.AddParagraph("Режим работы: " + item.Dot11BssType + ",");
                    doc.AddParagraph("Алгоритм аунтификации: " + item.Dot11DefaultAuthAlgorithm + " Кб,");
                    doc.AddParagraph("Протокол Wifi: " + item.Protocol + ",");
                    doc.AddParagraph($"Безопасность включена: {item.SecurityEnabled},");
                    doc.AddParagraph($"Канал: {item.Channel},");
                    doc.AddParagraph($"Частота в МГц: {item.CenterFrequency},");
                    doc.AddParagraph("Сигнал в dB: " + item.Rssi + ",");
                    doc.AddParagraph("MAC- адрес: " + item.MacAddress + ",");
                    doc.AddParagraph("");
                }
            }
        }

        //Добавление информации о данных отладки и диагностики программы
        if (Report.FlagArg_isStartup != null ||
            Report.FlagArg_isDebug != null ||
            Report.LastVpnServerID != null ||
            Report.Diagnostic_Params != null ||
            Report.Diagnostic_Result != null ||
            Report.Correction_Params != null ||
            Report.Correction_Report != null ||
            Report.List_LocalReports != null)
        {
            // Debug block. Diagnostic_Result, Correction_Params and Correction_Report in the gate
            // print nothing here, so if only they are set the heading appears alone.
            doc.AddHeader("Отладочные данные и данные диагностики");
            doc.AddParagraph("");
            if (Report.FlagArg_isStartup != null)
            {
                // Startup and debug flags are nullable. Null skips the line, and otherwise the
                // cast picks the enabled or disabled wording.
                var value = Report.FlagArg_isStartup;
                if ((bool)value)
                {
                    doc.AddParagraph("Автозапуск программы включен.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph("Автозапуск программы отключен.");
                    doc.AddParagraph("");
                }
            }
            if (Report.FlagArg_isDebug != null)
            {
                var value = Report.FlagArg_isDebug;
                if ((bool)value)
                {
                    doc.AddParagraph($"Режим отладки: Включен.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Режим отладки: Отключен.");
                    doc.AddParagraph("");
                }
            }
            if (Report.LastVpnServerID != null)
            {
                var value = Report.LastVpnServerID;
                doc.AddParagraph($"ID последнего подключенного VPN cервера: {value}.");
                doc.AddParagraph("");
            }
            // When Diagnostic_Params is present, each of its six bool switches always prints as
            // enabled or disabled. Each browser follows: a null browser sub-object prints a single
            // "disabled" line. A present one prints its three switches in the order history,
            // cache, cookies, which differs from the cache, cookies, history order used in the
            // correction outputs.
            if (Report.Diagnostic_Params != null)
            {
                if (Report.Diagnostic_Params.Files_Garbage)
                {
                    doc.AddParagraph($"Диагностика мусорных файлов: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика мусорных файлов: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Files_Dublicates)
                {
                    doc.AddParagraph($"Диагностика дублей файлов: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика дублей файлов: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Files_Large)
                {
                    doc.AddParagraph($"Диагностика больших файлов: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика больших файлов: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Registry_Errors)
                {
                    doc.AddParagraph($"Диагностика ошибок реестра: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика ошибок реестра: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Soft_Autorun)
                {
                    doc.AddParagraph($"Диагностика программ автозагрузки: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика программ автозагрузки: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Soft_Services)
                {
                    doc.AddParagraph($"Диагностика необязательных служб: включена.");
                    doc.AddParagraph("");
                }
                else
                {
                    doc.AddParagraph($"Диагностика необязательных служб: отключена.");
                    doc.AddParagraph("");
                }
                if (Report.Diagnostic_Params.Browser_Chrome != null)
                {
                    doc.AddParagraph($"Диагностика браузера Chrome:");
                    doc.AddParagraph($"");
                    var Browser_History = Report.Diagnostic_Params.Browser_Chrome.Browser_History;
                    var Browser_Cache = Report.Diagnostic_Params.Browser_Chrome.Browser_Cache;
                    var Browser_Cookies = Report.Diagnostic_Params.Browser_Chrome.Browser_Cookies;
                    if (Browser_History)
                    {
                        doc.AddParagraph($"Диагностика истории браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика истории браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cache)
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cookies)
                    {
                        doc.AddParagraph($"Диагностика куки браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика куки браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                }
                else
                {
                    doc.AddParagraph($"Диагностика браузера Chrome: отключена.");
                    doc.AddParagraph($"");
                }
                // Edge, Firefox, Opera and Yandex repeat the Chrome block with their own headings,
                // so each browser always adds either one line or four lines with spacers.
                if (Report.Diagnostic_Params.Browser_Edge != null)
                {
                    doc.AddParagraph($"Диагностика браузера Edge:");
                    doc.AddParagraph($"");
                    var Browser_History = Report.Diagnostic_Params.Browser_Edge.Browser_History;
                    var Browser_Cache = Report.Diagnostic_Params.Browser_Edge.Browser_Cache;
                    var Browser_Cookies = Report.Diagnostic_Params.Browser_Edge.Browser_Cookies;
                    if (Browser_History)
                    {
                        doc.AddParagraph($"Диагностика истории браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика истории браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cache)
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cookies)
                    {
                        doc.AddParagraph($"Диагностика куки браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика куки браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                }
                else
                {
                    doc.AddParagraph($"Диагностика браузера Edge: отключена.");
                    doc.AddParagraph($"");
                }
                if (Report.Diagnostic_Params.Browser_Firefox != null)
                {
                    doc.AddParagraph($"Диагностика браузера Firefox:");
                    doc.AddParagraph($"");
                    var Browser_History = Report.Diagnostic_Params.Browser_Firefox.Browser_History;
                    var Browser_Cache = Report.Diagnostic_Params.Browser_Firefox.Browser_Cache;
                    var Browser_Cookies = Report.Diagnostic_Params.Browser_Firefox.Browser_Cookies;
                    if (Browser_History)
                    {
                        doc.AddParagraph($"Диагностика истории браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика истории браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cache)
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cookies)
                    {
                        doc.AddParagraph($"Диагностика куки браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика куки браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                }
                else
                {
                    doc.AddParagraph($"Диагностика браузера Firefox: отключена.");
                    doc.AddParagraph($"");
                }
                if (Report.Diagnostic_Params.Browser_Opera != null)
                {
                    doc.AddParagraph($"Диагностика браузера Opera:");
                    doc.AddParagraph($"");
                    var Browser_History = Report.Diagnostic_Params.Browser_Opera.Browser_History;
                    var Browser_Cache = Report.Diagnostic_Params.Browser_Opera.Browser_Cache;
                    var Browser_Cookies = Report.Diagnostic_Params.Browser_Opera.Browser_Cookies;
                    if (Browser_History)
                    {
                        doc.AddParagraph($"Диагностика истории браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика истории браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cache)
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cookies)
                    {
                        doc.AddParagraph($"Диагностика куки браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика куки браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                }
                else
                {
                    doc.AddParagraph($"Диагностика браузера Opera: отключена.");
                    doc.AddParagraph($"");
                }
                if (Report.Diagnostic_Params.Browser_Yandex != null)
                {
                    doc.AddParagraph($"Диагностика браузера Yandex:");
                    doc.AddParagraph($"");
                    var Browser_History = Report.Diagnostic_Params.Browser_Yandex.Browser_History;
                    var Browser_Cache = Report.Diagnostic_Params.Browser_Yandex.Browser_Cache;
                    var Browser_Cookies = Report.Diagnostic_Params.Browser_Yandex.Browser_Cookies;
                    if (Browser_History)
                    {
                        doc.AddParagraph($"Диагностика истории браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика истории браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cache)
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика кеша браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                    if (Browser_Cookies)
                    {
                        doc.AddParagraph($"Диагностика куки браузера: включена.");
                        doc.AddParagraph($"");
                    }
                    else
                    {
                        doc.AddParagraph($"Диагностика куки браузера: отключена.");
                        doc.AddParagraph($"");
                    }
                }
                else
                {
                    doc.AddParagraph($"Диагностика браузера Yandex: отключена.");
                    doc.AddParagraph($"");
                }
            }
            if (Report.List_LocalReports != null && Report.List_LocalReports.Count > 0)
            {
                // The local report list prints only when it has entries. Each report gets one
                // numbered line with its ID, date and a type label.
                doc.AddParagraph("Список локальных отчетов");
                doc.AddParagraph("");
                int i = 0;
                foreach (CReport item in Report.List_LocalReports)
                {
                    string reportType = "Отчет";
                    // The type maps to a label that ends in a period, and unknown types fall to
                    // the default label. Every branch sets the label, so the initial value never
                    // reaches the output.
                    switch (item.ReportTypeID)
                    {
                        case EVRINO.Belsatix.Common.Enums.EReportType.Full:
                            reportType = "Полный отчет.";
                            break;
                        case EVRINO.Belsatix.Common.Enums.EReportType.DiagnosticResult:
                            reportType = "Отчет диагностики.";
                            break;
                        case EVRINO.Belsatix.Common.Enums.EReportType.CorrectionResult:
                            reportType = "Отчет коррекции.";
                            break;
                        default:
                            reportType = "Отчет.";
                            break;
                    }

                    i++;
                    // Numbering starts at 1 and follows the order of the list as stored in the
                    // full report.
                    doc.AddParagraph($"{i}. ID: {item.ID}, Дата отчета: {item.Date_Report}, Тип отчета: {reportType}");
                    doc.AddParagraph("");
                }
            }
        }

        //Запись документа по выбранному пути
        return doc.Save(FilePath);
    }
}
