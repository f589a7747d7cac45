/*
 * Shows a country in a table cell, either as a Russian name with a flag image derived from a
 * country code or as free text, depending on a mode switch. Setting the code property runs a
 * static change callback that forwards the new string to an instance method. That method's switch
 * maps each recognised two-letter uppercase code to a hard-coded name in TextBlock_Main and to an
 * image, found by resource key, in Image_Main. A second string property writes straight into
 * TextBlock_Full, and a write-only boolean chooses which of the two text blocks is visible. The
 * named elements come from the markup, so the constructor has to load it before any of these
 * setters can run.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Interaction logic for Component_Table_Country.xaml
    /// </summary>
    public partial class Component_Table_Country : UserControl
    {


        /// <summary>
        /// The code is stored in the dependency property system rather than in a field, so it can
        /// be the target of a binding or a style setter. Reading it returns null until something
        /// assigns a value, because the metadata below gives no default.
        /// </summary>
        public string Prop_CountyCode { get => (string)GetValue(Prop_CountyCodeProperty); set => SetValue(Prop_CountyCodeProperty, value); }
        /// <summary>
        /// The name passed to Register must match the CLR wrapper's name for XAML and bindings to
        /// resolve it. With no default value in the metadata, the callback does not run at
        /// construction, so TextBlock_Main and Image_Main show whatever the markup gives them until
        /// a code is first assigned.
        /// </summary>
        public static readonly DependencyProperty Prop_CountyCodeProperty =
            DependencyProperty.Register("Prop_CountyCode", typeof(string), typeof(Component_Table_Country),
                new PropertyMetadata(propertyChangedCallback: new PropertyChangedCallback(OnProp_CountyCodePropertyChanged)));
        /// <summary>
        /// WPF calls this only when the effective value actually changes, so assigning "DE" twice
        /// in a row updates the display once. A later change from a code back to null also triggers
        /// it, and the switch's default branch then clears both elements.
        /// </summary>
        private static void OnProp_CountyCodePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static because the metadata is shared by every instance of the
            // control. d is the particular instance whose property changed, and the pattern test
            // turns it into the typed control before handing off to the instance method.
            if (d is Component_Table_Country control)
            {
                // The as cast turns any non-string value into null, which the switch sends to its
                // default branch. Since the property is typed string, this in practice passes
                // either the new string or null straight through.
                control.UpdateProp_CountyCodeProperty(e.NewValue as string);
            }
        }
        /// <summary>
        /// Every branch writes both TextBlock_Main and Image_Main, so after a normal return the two
        /// describe the same code, or both are empty. The method reads nothing else from the
        /// control and keeps no record of the previous code.
        /// </summary>
        private void UpdateProp_CountyCodeProperty(string CountryCode)
        {
            // A switch on a string uses ordinal, case-sensitive equality and sends null to
            // default, so "de", "De" or "DE " do not match "DE"; callers must pass trimmed,
            // uppercase two-letter codes. The compiler rejects two identical case labels, so each
            // code can appear only once in this switch.
            switch (CountryCode)
            {
                // For "AD" the image key is built from the shared prefix SVG_Icons_Countryes_,
                // then the lowercase code "ad", then the DrawingImage suffix. Every other branch
                // builds its key by this same pattern, which is the pattern to follow when adding
                // a code together with its resource.
                case "AD" :
                    // The text is assigned before the image lookup. If FindResource below throws,
                    // the new name is therefore already showing while Image_Main still holds the
                    // previous image.
                    TextBlock_Main.Text = "Андорра";
                    // FindResource searches this element and its ancestors, then the application
                    // resources, and throws when the key is found nowhere. If the callback fires
                    // before the control is placed in a window, only the control's own resources
                    // and the application resources can be reached. The explicit cast also throws
                    // if the resource found is not an ImageSource.
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_adDrawingImage");
                    break;
                case "AE" :
                    TextBlock_Main.Text = "Объединенные Арабские Эмираты";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_aeDrawingImage");
                    break;
                case "AF" :
                    TextBlock_Main.Text = "Афганистан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_afDrawingImage");
                    break;
                case "AG" :
                    TextBlock_Main.Text = "Антигуа и Барбуда";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_agDrawingImage");
                    break;
                case "AI" :
                    TextBlock_Main.Text = "Ангилья";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_aiDrawingImage");
                    break;
                case "AL" :
                    TextBlock_Main.Text = "Албания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_alDrawingImage");
                    break;
                case "AM" :
                    TextBlock_Main.Text = "Армения";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_amDrawingImage");
                    break;
                case "AO" :
                    TextBlock_Main.Text = "Ангола";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_aoDrawingImage");
                    break;
                // Cases are listed in alphabetical order of the code, which only helps reading; a
                // string switch matches the same way whatever the order of its labels. A new code
                // can go anywhere, but keeping the order makes an accidental duplicate easy to
                // spot before the compiler reports it.
                case "AR" :
                    TextBlock_Main.Text = "Аргентина";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_arDrawingImage");
                    break;
                // "AS" and "WS" both yield names containing Самоа, and the word Американское on
                // this one is the only difference in the text. Their image keys still differ by
                // code, "as" against "ws".
                case "AS" :
                    TextBlock_Main.Text = "Американское Самоа";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_asDrawingImage");
                    break;
                case "AT" :
                    TextBlock_Main.Text = "Австрия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_atDrawingImage");
                    break;
                case "AU" :
                    TextBlock_Main.Text = "Австралия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_auDrawingImage");
                    break;
                case "AW" :
                    TextBlock_Main.Text = "Аруба";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_awDrawingImage");
                    break;
                case "AZ" :
                    TextBlock_Main.Text = "Азербайджан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_azDrawingImage");
                    break;
                // Each branch ends in break because C# forbids falling from one non-empty case
                // into the next. Two codes meant to show the same result would need stacked labels
                // over one body, a form this switch does not use anywhere.
                case "BA" :
                    TextBlock_Main.Text = "Босния и Герцеговина";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_baDrawingImage");
                    break;
                case "BB" :
                    TextBlock_Main.Text = "Барбадос";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bbDrawingImage");
                    break;
                case "BD" :
                    TextBlock_Main.Text = "Бангладеш";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bdDrawingImage");
                    break;
                case "BE" :
                    TextBlock_Main.Text = "Бельгия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_beDrawingImage");
                    break;
                case "BF" :
                    TextBlock_Main.Text = "Буркина-Фасо";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bfDrawingImage");
                    break;
                case "BG" :
                    TextBlock_Main.Text = "Болгария";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bgDrawingImage");
                    break;
                case "BH" :
                    TextBlock_Main.Text = "Бахрейн";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bhDrawingImage");
                    break;
                case "BI" :
                    TextBlock_Main.Text = "Бурунди";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_biDrawingImage");
                    break;
                case "BJ" :
                    TextBlock_Main.Text = "Бенин";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bjDrawingImage");
                    break;
                // The list covers dependent territories and islands as well as states, as this
                // entry shows. Each of them behaves exactly like a state here, with its own name
                // string and its own image key.
                case "BL" :
                    TextBlock_Main.Text = "Остров Сент-Бартелеми";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_blDrawingImage");
                    break;
                case "BM" :
                    TextBlock_Main.Text = "Бермудские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bmDrawingImage");
                    break;
                case "BN" :
                    TextBlock_Main.Text = "Бруней";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bnDrawingImage");
                    break;
                case "BO" :
                    TextBlock_Main.Text = "Боливия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_boDrawingImage");
                    break;
                case "BR" :
                    TextBlock_Main.Text = "Бразилия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_brDrawingImage");
                    break;
                case "BS" :
                    TextBlock_Main.Text = "Багамские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bsDrawingImage");
                    break;
                case "BT" :
                    TextBlock_Main.Text = "Бутан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_btDrawingImage");
                    break;
                case "BW" :
                    TextBlock_Main.Text = "Ботсвана";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bwDrawingImage");
                    break;
                // Worked trace: assigning "BY" sets TextBlock_Main to Беларусь and requests
                // SVG_Icons_Countryes_byDrawingImage. Assigning "by" matches no label and goes
                // through default instead, leaving both elements empty.
                case "BY" :
                    TextBlock_Main.Text = "Беларусь";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_byDrawingImage");
                    break;
                case "BZ" :
                    TextBlock_Main.Text = "Белиз";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_bzDrawingImage");
                    break;
                case "CA" :
                    TextBlock_Main.Text = "Канада";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_caDrawingImage");
                    break;
                case "CC" :
                    TextBlock_Main.Text = "Кокосовые Острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ccDrawingImage");
                    break;
                // The two Congo entries share the word Конго and differ only in the city after the
                // dash. CD shows Киншаса and CG, two branches further down, shows Браззавиль, each
                // with its own image key.
                case "CD" :
                    TextBlock_Main.Text = "Конго - Киншаса";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cdDrawingImage");
                    break;
                case "CF" :
                    TextBlock_Main.Text = "Центральноафриканская Республика";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cfDrawingImage");
                    break;
                case "CG" :
                    TextBlock_Main.Text = "Конго - Браззавиль";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cgDrawingImage");
                    break;
                case "CH" :
                    TextBlock_Main.Text = "Швейцария";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_chDrawingImage");
                    break;
                // The apostrophe inside this name is an ordinary character in a C# string literal
                // and needs no escaping, unlike a double quote.
                case "CI" :
                    TextBlock_Main.Text = "Кот-д'Ивуар";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ciDrawingImage");
                    break;
                case "CK" :
                    TextBlock_Main.Text = "Острова Кука";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ckDrawingImage");
                    break;
                case "CL" :
                    TextBlock_Main.Text = "Чили";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_clDrawingImage");
                    break;
                case "CM" :
                    TextBlock_Main.Text = "Камерун";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cmDrawingImage");
                    break;
                case "CN" :
                    TextBlock_Main.Text = "Китай";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cnDrawingImage");
                    break;
                case "CO" :
                    TextBlock_Main.Text = "Колумбия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_coDrawingImage");
                    break;
                case "CR" :
                    TextBlock_Main.Text = "Коста-Рика";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_crDrawingImage");
                    break;
                case "CU" :
                    TextBlock_Main.Text = "Куба";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cuDrawingImage");
                    break;
                case "CV" :
                    TextBlock_Main.Text = "Кабо-Верде";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cvDrawingImage");
                    break;
                case "CX" :
                    TextBlock_Main.Text = "Остров Рождества";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cxDrawingImage");
                    break;
                case "CY" :
                    TextBlock_Main.Text = "Кипр";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_cyDrawingImage");
                    break;
                case "CZ" :
                    TextBlock_Main.Text = "Чехия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_czDrawingImage");
                    break;
                // Codes are matched as data, not as words. Labels elsewhere in the switch that
                // look like English words, such as "DO", "IN", "IS", "NO" and "TO", are plain
                // two-character constants just like this one.
                case "DE" :
                    TextBlock_Main.Text = "Германия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_deDrawingImage");
                    break;
                case "DJ" :
                    TextBlock_Main.Text = "Джибути";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_djDrawingImage");
                    break;
                case "DK" :
                    TextBlock_Main.Text = "Дания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_dkDrawingImage");
                    break;
                case "DM" :
                    TextBlock_Main.Text = "Доминика";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_dmDrawingImage");
                    break;
                // "DM" just above and "DO" here both have names beginning with Доминик. Only the
                // code selects a branch, so a caller that knows only the name has no way to reach
                // either one through this method.
                case "DO" :
                    TextBlock_Main.Text = "Доминиканская Республика";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_doDrawingImage");
                    break;
                case "DZ" :
                    TextBlock_Main.Text = "Алжир";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_dzDrawingImage");
                    break;
                // Only the code decides the result: nothing in this method reads Prop_Text or
                // Prop_AutoCountryDetect. This name is therefore written to TextBlock_Main even
                // while that block is collapsed and the free-text block is the one on screen.
                case "EC" :
                    TextBlock_Main.Text = "Эквадор";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ecDrawingImage");
                    break;
                case "EE" :
                    TextBlock_Main.Text = "Эстония";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_eeDrawingImage");
                    break;
                case "EG" :
                    TextBlock_Main.Text = "Египет";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_egDrawingImage");
                    break;
                case "ER" :
                    TextBlock_Main.Text = "Эритрея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_erDrawingImage");
                    break;
                // The Russian names are literals in code rather than entries in a resource
                // dictionary, so a spelling change means editing the string in the matching
                // branch. The image, by contrast, is replaced by editing the resource that has the
                // same key, with no change here.
                case "ES" :
                    TextBlock_Main.Text = "Испания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_esDrawingImage");
                    break;
                case "ET" :
                    TextBlock_Main.Text = "Эфиопия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_etDrawingImage");
                    break;
                case "FI" :
                    TextBlock_Main.Text = "Финляндия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_fiDrawingImage");
                    break;
                case "FJ" :
                    TextBlock_Main.Text = "Фиджи";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_fjDrawingImage");
                    break;
                case "FK" :
                    TextBlock_Main.Text = "Фолклендские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_fkDrawingImage");
                    break;
                case "FM" :
                    TextBlock_Main.Text = "Микронезия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_fmDrawingImage");
                    break;
                case "FO" :
                    TextBlock_Main.Text = "Фарерские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_foDrawingImage");
                    break;
                case "FR" :
                    TextBlock_Main.Text = "Франция";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_frDrawingImage");
                    break;
                case "GA" :
                    TextBlock_Main.Text = "Габон";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gaDrawingImage");
                    break;
                // The United Kingdom is listed under "GB". A caller passing "UK" therefore reaches
                // the default branch and gets an empty name and no image.
                case "GB" :
                    TextBlock_Main.Text = "Великобритания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gbDrawingImage");
                    break;
                case "GD" :
                    TextBlock_Main.Text = "Гренада";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gdDrawingImage");
                    break;
                case "GE" :
                    TextBlock_Main.Text = "Грузия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_geDrawingImage");
                    break;
                case "GF" :
                    TextBlock_Main.Text = "Французская Гвиана";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gfDrawingImage");
                    break;
                case "GG" :
                    TextBlock_Main.Text = "Гернси";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ggDrawingImage");
                    break;
                case "GH" :
                    TextBlock_Main.Text = "Гана";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ghDrawingImage");
                    break;
                case "GI" :
                    TextBlock_Main.Text = "Гибралтар";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_giDrawingImage");
                    break;
                case "GL" :
                    TextBlock_Main.Text = "Гренландия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_glDrawingImage");
                    break;
                case "GM" :
                    TextBlock_Main.Text = "Гамбия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gmDrawingImage");
                    break;
                // Four codes produce names containing Гвинея: GN here, GQ with Экваториальная in
                // front, GW with -Бисау after it, and PG as Папуа - Новая Гвинея. Each of the four
                // has its own image key.
                case "GN" :
                    TextBlock_Main.Text = "Гвинея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gnDrawingImage");
                    break;
                case "GP" :
                    TextBlock_Main.Text = "Гваделупа";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gpDrawingImage");
                    break;
                case "GQ" :
                    TextBlock_Main.Text = "Экваториальная Гвинея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gqDrawingImage");
                    break;
                case "GR" :
                    TextBlock_Main.Text = "Греция";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_grDrawingImage");
                    break;
                case "GS" :
                    TextBlock_Main.Text = "Южная Георгия и Южные Сандвичевы острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gsDrawingImage");
                    break;
                case "GT" :
                    TextBlock_Main.Text = "Гватемала";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gtDrawingImage");
                    break;
                case "GU" :
                    TextBlock_Main.Text = "Гуам";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_guDrawingImage");
                    break;
                case "GW" :
                    TextBlock_Main.Text = "Гвинея-Бисау";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gwDrawingImage");
                    break;
                case "GY" :
                    TextBlock_Main.Text = "Гайана";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_gyDrawingImage");
                    break;
                // Hong Kong here and Macao under "MO" are separate codes whose names mention
                // China. Each requests its own image key, "hk" and "mo", rather than the one for
                // "CN".
                case "HK" :
                    TextBlock_Main.Text = "САР Гонконг Китай";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_hkDrawingImage");
                    break;
                case "HN" :
                    TextBlock_Main.Text = "Гондурас";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_hnDrawingImage");
                    break;
                case "HR" :
                    TextBlock_Main.Text = "Хорватия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_hrDrawingImage");
                    break;
                case "HT" :
                    TextBlock_Main.Text = "Гаити";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_htDrawingImage");
                    break;
                case "HU" :
                    TextBlock_Main.Text = "Венгрия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_huDrawingImage");
                    break;
                // The lookup runs again on every code change, because nothing caches the
                // ImageSource in a field. Switching codes therefore costs one resource search plus
                // two property assignments.
                case "ID" :
                    TextBlock_Main.Text = "Индонезия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_idDrawingImage");
                    break;
                case "IE" :
                    TextBlock_Main.Text = "Ирландия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ieDrawingImage");
                    break;
                case "IL" :
                    TextBlock_Main.Text = "Израиль";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ilDrawingImage");
                    break;
                case "IM" :
                    TextBlock_Main.Text = "Остров Мэн";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_imDrawingImage");
                    break;
                case "IN" :
                    TextBlock_Main.Text = "Индия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_inDrawingImage");
                    break;
                case "IO" :
                    TextBlock_Main.Text = "Британская территория в Индийском океане";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ioDrawingImage");
                    break;
                case "IQ" :
                    TextBlock_Main.Text = "Ирак";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_iqDrawingImage");
                    break;
                case "IR" :
                    TextBlock_Main.Text = "Иран";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_irDrawingImage");
                    break;
                case "IS" :
                    TextBlock_Main.Text = "Исландия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_isDrawingImage");
                    break;
                case "IT" :
                    TextBlock_Main.Text = "Италия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_itDrawingImage");
                    break;
                // Jersey, Guernsey and the Isle of Man ("JE", "GG", "IM") have branches of their
                // own, separate from "GB". A row that stores one of these codes shows that
                // island's name rather than Великобритания.
                case "JE" :
                    TextBlock_Main.Text = "Джерси";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_jeDrawingImage");
                    break;
                case "JM" :
                    TextBlock_Main.Text = "Ямайка";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_jmDrawingImage");
                    break;
                case "JO" :
                    TextBlock_Main.Text = "Иордания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_joDrawingImage");
                    break;
                case "JP" :
                    TextBlock_Main.Text = "Япония";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_jpDrawingImage");
                    break;
                case "KE" :
                    TextBlock_Main.Text = "Кения";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_keDrawingImage");
                    break;
                case "KG" :
                    TextBlock_Main.Text = "Кыргызстан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kgDrawingImage");
                    break;
                case "KH" :
                    TextBlock_Main.Text = "Камбоджа";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_khDrawingImage");
                    break;
                case "KI" :
                    TextBlock_Main.Text = "Кирибати";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kiDrawingImage");
                    break;
                case "KM" :
                    TextBlock_Main.Text = "Коморские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kmDrawingImage");
                    break;
                case "KN" :
                    TextBlock_Main.Text = "Сент-Китс и Невис";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_knDrawingImage");
                    break;
                // North and South Korea differ only in the first word of the name, Северная versus
                // Южная. "KP" and "KR" are easy to swap when editing, and their image keys "kp"
                // and "kr" must follow the same pairing.
                case "KP" :
                    TextBlock_Main.Text = "Северная Корея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kpDrawingImage");
                    break;
                case "KR" :
                    TextBlock_Main.Text = "Южная Корея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_krDrawingImage");
                    break;
                case "KW" :
                    TextBlock_Main.Text = "Кувейт";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kwDrawingImage");
                    break;
                case "KY" :
                    TextBlock_Main.Text = "Каймановы острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kyDrawingImage");
                    break;
                case "KZ" :
                    TextBlock_Main.Text = "Казахстан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_kzDrawingImage");
                    break;
                // Each branch replaces the previous value outright: TextBlock_Main.Text is
                // overwritten, not appended to, so the control shows exactly one country at a
                // time.
                case "LA" :
                    TextBlock_Main.Text = "Лаос";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_laDrawingImage");
                    break;
                case "LB" :
                    TextBlock_Main.Text = "Ливан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lbDrawingImage");
                    break;
                case "LC" :
                    TextBlock_Main.Text = "Сент-Люсия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lcDrawingImage");
                    break;
                case "LI" :
                    TextBlock_Main.Text = "Лихтенштейн";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_liDrawingImage");
                    break;
                case "LK" :
                    TextBlock_Main.Text = "Шри-Ланка";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lkDrawingImage");
                    break;
                case "LR" :
                    TextBlock_Main.Text = "Либерия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lrDrawingImage");
                    break;
                case "LS" :
                    TextBlock_Main.Text = "Лесото";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lsDrawingImage");
                    break;
                case "LT" :
                    TextBlock_Main.Text = "Литва";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ltDrawingImage");
                    break;
                case "LU" :
                    TextBlock_Main.Text = "Люксембург";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_luDrawingImage");
                    break;
                case "LV" :
                    TextBlock_Main.Text = "Латвия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lvDrawingImage");
                    break;
                case "LY" :
                    TextBlock_Main.Text = "Ливия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_lyDrawingImage");
                    break;
                case "MA" :
                    TextBlock_Main.Text = "Марокко";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_maDrawingImage");
                    break;
                case "MC" :
                    TextBlock_Main.Text = "Монако";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mcDrawingImage");
                    break;
                case "MD" :
                    TextBlock_Main.Text = "Молдова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mdDrawingImage");
                    break;
                case "ME" :
                    TextBlock_Main.Text = "Черногория";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_meDrawingImage");
                    break;
                case "MF" :
                    TextBlock_Main.Text = "Остров Святого Мартина";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mfDrawingImage");
                    break;
                case "MG" :
                    TextBlock_Main.Text = "Мадагаскар";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mgDrawingImage");
                    break;
                case "MH" :
                    TextBlock_Main.Text = "Маршалловы острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mhDrawingImage");
                    break;
                case "MK" :
                    TextBlock_Main.Text = "Северная Македония";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mkDrawingImage");
                    break;
                case "ML" :
                    TextBlock_Main.Text = "Мали";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mlDrawingImage");
                    break;
                // The alternate name in parentheses is part of the literal and is shown exactly as
                // written; the brackets mean nothing to the code.
                case "MM" :
                    TextBlock_Main.Text = "Мьянма (Бирма)";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mmDrawingImage");
                    break;
                case "MN" :
                    TextBlock_Main.Text = "Монголия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mnDrawingImage");
                    break;
                case "MO" :
                    TextBlock_Main.Text = "Сар Макао Китай";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_moDrawingImage");
                    break;
                case "MP" :
                    TextBlock_Main.Text = "Северные Марианские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mpDrawingImage");
                    break;
                case "MQ" :
                    TextBlock_Main.Text = "Мартиника";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mqDrawingImage");
                    break;
                case "MR" :
                    TextBlock_Main.Text = "Мавритания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mrDrawingImage");
                    break;
                case "MS" :
                    TextBlock_Main.Text = "Монтсеррат";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_msDrawingImage");
                    break;
                case "MT" :
                    TextBlock_Main.Text = "Мальта";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mtDrawingImage");
                    break;
                case "MU" :
                    TextBlock_Main.Text = "Маврикий";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_muDrawingImage");
                    break;
                case "MV" :
                    TextBlock_Main.Text = "Мальдивы";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mvDrawingImage");
                    break;
                case "MW" :
                    TextBlock_Main.Text = "Малави";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mwDrawingImage");
                    break;
                case "MX" :
                    TextBlock_Main.Text = "Мексика";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mxDrawingImage");
                    break;
                case "MY" :
                    TextBlock_Main.Text = "Малайзия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_myDrawingImage");
                    break;
                case "MZ" :
                    TextBlock_Main.Text = "Мозамбик";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_mzDrawingImage");
                    break;
                // "NA" is a real label here and maps to Намибия. A data source that uses "NA" to
                // mean "not available" would therefore show this country rather than an empty
                // cell.
                case "NA" :
                    TextBlock_Main.Text = "Намибия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_naDrawingImage");
                    break;
                case "NC" :
                    TextBlock_Main.Text = "Новая Каледония";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ncDrawingImage");
                    break;
                // "NE" and "NG" sit almost next to each other, with names Нигер and Нигерия that
                // differ only by an added ending. Their image keys "ne" and "ng" keep the two
                // apart.
                case "NE" :
                    TextBlock_Main.Text = "Нигер";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_neDrawingImage");
                    break;
                case "NF" :
                    TextBlock_Main.Text = "Остров Норфолк";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_nfDrawingImage");
                    break;
                case "NG" :
                    TextBlock_Main.Text = "Нигерия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ngDrawingImage");
                    break;
                case "NI" :
                    TextBlock_Main.Text = "Никарагуа";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_niDrawingImage");
                    break;
                case "NL" :
                    TextBlock_Main.Text = "Нидерланды";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_nlDrawingImage");
                    break;
                case "NO" :
                    TextBlock_Main.Text = "Норвегия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_noDrawingImage");
                    break;
                case "NP" :
                    TextBlock_Main.Text = "Непал";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_npDrawingImage");
                    break;
                case "NR" :
                    TextBlock_Main.Text = "Науру";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_nrDrawingImage");
                    break;
                case "NU" :
                    TextBlock_Main.Text = "Ниуэ";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_nuDrawingImage");
                    break;
                case "NZ" :
                    TextBlock_Main.Text = "Новая Зеландия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_nzDrawingImage");
                    break;
                // This is the only code in the switch that starts with O, so any other O code
                // reaches default and clears the cell.
                case "OM" :
                    TextBlock_Main.Text = "Оман";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_omDrawingImage");
                    break;
                case "PA" :
                    TextBlock_Main.Text = "Панама";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_paDrawingImage");
                    break;
                case "PE" :
                    TextBlock_Main.Text = "Перу";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_peDrawingImage");
                    break;
                case "PF" :
                    TextBlock_Main.Text = "Французская Полинезия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pfDrawingImage");
                    break;
                case "PG" :
                    TextBlock_Main.Text = "Папуа - Новая Гвинея";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pgDrawingImage");
                    break;
                case "PH" :
                    TextBlock_Main.Text = "Филиппины";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_phDrawingImage");
                    break;
                case "PK" :
                    TextBlock_Main.Text = "Пакистан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pkDrawingImage");
                    break;
                case "PL" :
                    TextBlock_Main.Text = "Польша";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_plDrawingImage");
                    break;
                case "PM" :
                    TextBlock_Main.Text = "Сен-Пьер и Микелон";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pmDrawingImage");
                    break;
                case "PN" :
                    TextBlock_Main.Text = "Острова Питкэрн";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pnDrawingImage");
                    break;
                case "PR" :
                    TextBlock_Main.Text = "Пуэрто-Рико";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_prDrawingImage");
                    break;
                case "PS" :
                    TextBlock_Main.Text = "Палестинские территории";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_psDrawingImage");
                    break;
                case "PT" :
                    TextBlock_Main.Text = "Португалия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ptDrawingImage");
                    break;
                case "PW" :
                    TextBlock_Main.Text = "Палау";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pwDrawingImage");
                    break;
                case "PY" :
                    TextBlock_Main.Text = "Парагвай";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_pyDrawingImage");
                    break;
                case "QA" :
                    TextBlock_Main.Text = "Катар";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_qaDrawingImage");
                    break;
                // Réunion, Guadeloupe, Martinique, French Guiana and Mayotte ("RE", "GP", "MQ",
                // "GF", "YT") each have their own branch rather than mapping to "FR". Each shows
                // its own name and requests its own image key.
                case "RE" :
                    TextBlock_Main.Text = "Реюньон";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_reDrawingImage");
                    break;
                case "RO" :
                    TextBlock_Main.Text = "Румыния";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_roDrawingImage");
                    break;
                case "RS" :
                    TextBlock_Main.Text = "Сербия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_rsDrawingImage");
                    break;
                // Worked trace: assigning "RU" sets the text to Россия and requests
                // SVG_Icons_Countryes_ruDrawingImage. If that resource is absent, the text is
                // already set when the exception is thrown from the lookup.
                case "RU" :
                    TextBlock_Main.Text = "Россия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ruDrawingImage");
                    break;
                case "RW" :
                    TextBlock_Main.Text = "Руанда";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_rwDrawingImage");
                    break;
                case "SA" :
                    TextBlock_Main.Text = "Саудовская Аравия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_saDrawingImage");
                    break;
                case "SB" :
                    TextBlock_Main.Text = "Соломоновы острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_sbDrawingImage");
                    break;
                case "SC" :
                    TextBlock_Main.Text = "Сейшельские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_scDrawingImage");
                    break;
                case "SD" :
                    TextBlock_Main.Text = "Судан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_sdDrawingImage");
                    break;
                case "SE" :
                    TextBlock_Main.Text = "Швеция";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_seDrawingImage");
                    break;
                case "SG" :
                    TextBlock_Main.Text = "Сингапур";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_sgDrawingImage");
                    break;
                case "SH" :
                    TextBlock_Main.Text = "Остров Святой Елены";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_shDrawingImage");
                    break;
                case "SI" :
                    TextBlock_Main.Text = "Словения";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_siDrawingImage");
                    break;
                // Several names are compound, as here, and are stored whole. The switch never
                // splits or joins strings, so the text shown is exactly the literal in the branch.
                case "SJ" :
                    TextBlock_Main.Text = "Шпицберген и Ян-Майен";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_sjDrawingImage");
                    break;
                case "SK" :
                    TextBlock_Main.Text = "Словакия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_skDrawingImage");
                    break;
                case "SL" :
                    TextBlock_Main.Text = "Сьерра-Леоне";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_slDrawingImage");
                    break;
                case "SM" :
                    TextBlock_Main.Text = "Сан-Марино";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_smDrawingImage");
                    break;
                case "SN" :
                    TextBlock_Main.Text = "Сенегал";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_snDrawingImage");
                    break;
                case "SO" :
                    TextBlock_Main.Text = "Сомали";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_soDrawingImage");
                    break;
                case "SR" :
                    TextBlock_Main.Text = "Суринам";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_srDrawingImage");
                    break;
                case "ST" :
                    TextBlock_Main.Text = "Сан-Томе И Принсипи";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_stDrawingImage");
                    break;
                case "SV" :
                    TextBlock_Main.Text = "Эль-Сальвадор";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_svDrawingImage");
                    break;
                case "SY" :
                    TextBlock_Main.Text = "Сирия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_syDrawingImage");
                    break;
                case "SZ" :
                    TextBlock_Main.Text = "Эсватини";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_szDrawingImage");
                    break;
                case "TC" :
                    TextBlock_Main.Text = "Острова Теркс и Кайкос";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tcDrawingImage");
                    break;
                case "TD" :
                    TextBlock_Main.Text = "Чад";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tdDrawingImage");
                    break;
                case "TG" :
                    TextBlock_Main.Text = "Того";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tgDrawingImage");
                    break;
                case "TH" :
                    TextBlock_Main.Text = "Таиланд";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_thDrawingImage");
                    break;
                case "TJ" :
                    TextBlock_Main.Text = "Таджикистан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tjDrawingImage");
                    break;
                case "TK" :
                    TextBlock_Main.Text = "Токелау";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tkDrawingImage");
                    break;
                case "TL" :
                    TextBlock_Main.Text = "Тимор-Лешти";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tlDrawingImage");
                    break;
                case "TM" :
                    TextBlock_Main.Text = "Туркменистан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tmDrawingImage");
                    break;
                case "TN" :
                    TextBlock_Main.Text = "Тунис";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tnDrawingImage");
                    break;
                case "TO" :
                    TextBlock_Main.Text = "Тонга";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_toDrawingImage");
                    break;
                case "TR" :
                    TextBlock_Main.Text = "Турция";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_trDrawingImage");
                    break;
                case "TT" :
                    TextBlock_Main.Text = "Тринидад и Тобаго";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ttDrawingImage");
                    break;
                case "TV" :
                    TextBlock_Main.Text = "Тувалу";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tvDrawingImage");
                    break;
                case "TW" :
                    TextBlock_Main.Text = "Тайвань";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_twDrawingImage");
                    break;
                case "TZ" :
                    TextBlock_Main.Text = "Танзания";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_tzDrawingImage");
                    break;
                case "UA" :
                    TextBlock_Main.Text = "Украина";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_uaDrawingImage");
                    break;
                case "UG" :
                    TextBlock_Main.Text = "Уганда";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ugDrawingImage");
                    break;
                // "US" shows Соединенные Штаты. Its territories listed here ("AS", "GU", "MP",
                // "PR", "VI") each have separate branches and are not folded into this one.
                case "US" :
                    TextBlock_Main.Text = "Соединенные Штаты";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_usDrawingImage");
                    break;
                case "UY" :
                    TextBlock_Main.Text = "Уругвай";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_uyDrawingImage");
                    break;
                case "UZ" :
                    TextBlock_Main.Text = "Узбекистан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_uzDrawingImage");
                    break;
                case "VA" :
                    TextBlock_Main.Text = "Город Ватикан";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_vaDrawingImage");
                    break;
                case "VC" :
                    TextBlock_Main.Text = "Сент-Винсент и Гренадины";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_vcDrawingImage");
                    break;
                case "VE" :
                    TextBlock_Main.Text = "Венесуэла";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_veDrawingImage");
                    break;
                // "VG" and "VI" both name Virgin Islands, one with Британские in front and the
                // other with США after. The codes keep their names and image keys apart.
                case "VG" :
                    TextBlock_Main.Text = "Британские Виргинские острова";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_vgDrawingImage");
                    break;
                case "VI" :
                    TextBlock_Main.Text = "Виргинские острова США";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_viDrawingImage");
                    break;
                case "VN" :
                    TextBlock_Main.Text = "Вьетнам";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_vnDrawingImage");
                    break;
                case "VU" :
                    TextBlock_Main.Text = "Вануату";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_vuDrawingImage");
                    break;
                case "WF" :
                    TextBlock_Main.Text = "Уоллис и Футуна";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_wfDrawingImage");
                    break;
                case "WS" :
                    TextBlock_Main.Text = "Самоа";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_wsDrawingImage");
                    break;
                case "YE" :
                    TextBlock_Main.Text = "Йемен";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_yeDrawingImage");
                    break;
                case "YT" :
                    TextBlock_Main.Text = "Майотта";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_ytDrawingImage");
                    break;
                // "ZA" is alphabetically the last but two of the labels. A code that sorts after
                // "ZW", lies between two labels or is the empty string reaches the default branch
                // below.
                case "ZA" :
                    TextBlock_Main.Text = "Южная Африка";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_zaDrawingImage");
                    break;
                case "ZM" :
                    TextBlock_Main.Text = "Замбия";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_zmDrawingImage");
                    break;
                case "ZW" :
                    TextBlock_Main.Text = "Зимбабве";
                    Image_Main.Source = (System.Windows.Media.ImageSource)FindResource("SVG_Icons_Countryes_zwDrawingImage");
                    break;
                // Unknown, empty or null codes clear the name and the flag, so a reused cell
                // does not keep showing the previous country.
                default:
                    TextBlock_Main.Text = string.Empty;
                    Image_Main.Source = null;
                    break;
            }
        }
        /// <summary>
        /// Prop_Text holds free text for TextBlock_Full and is independent of Prop_CountyCode.
        /// Setting either property never touches the other one's text block.
        /// </summary>
        public string Prop_Text { get => (string)GetValue(Prop_TextProperty); set => SetValue(Prop_TextProperty, value); }
        /// <summary>
        /// The default "Нидерланды" only affects what the getter returns before any assignment. WPF
        /// does not call the change callback for a default value, so TextBlock_Full keeps its
        /// markup content until Prop_Text is first set. A first assignment of that same string also
        /// does not fire the callback, since the effective value does not change.
        /// </summary>
        public static readonly DependencyProperty Prop_TextProperty =
            DependencyProperty.Register("Prop_Text", typeof(string), typeof(Component_Table_Country),
                new PropertyMetadata(defaultValue: "Нидерланды", propertyChangedCallback: OnPropNameChanged));
        /// <summary>
        /// Receives every change of Prop_Text and copies the new value into TextBlock_Full. Unlike
        /// the code path there is no mapping, so any string, including one that names no country,
        /// is shown exactly as given.
        /// </summary>
        private static void OnPropNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Component_Table_Country;
            // e.NewValue as string passes either the new string or null straight to the text
            // block, with no trimming or formatting.
            control.TextBlock_Full.Text = e.NewValue as string;
        }
        /// <summary>
        /// This is a write-only CLR property rather than a dependency property. It can be set from
        /// code or as a literal attribute in XAML, but it cannot be the target of a binding, and
        /// with no getter the current mode cannot be read back.
        /// </summary>
        public bool Prop_AutoCountryDetect
        {
            set
            {
                // true selects the code-derived display: TextBlock_Main, which the code switch
                // fills, becomes visible, and the free-text block is removed from layout. Neither
                // branch touches Image_Main, so the image stays visible in both modes.
                if (value)
                {
                    // Collapsed, unlike Hidden, gives up the element's layout space, so the
                    // visible block can use the room the hidden one would have taken.
                    TextBlock_Full.Visibility = Visibility.Collapsed;
                    TextBlock_Main.Visibility = Visibility.Visible;
                }
                else
                {
                    // false shows Prop_Text's content instead. TextBlock_Main keeps its text, so
                    // setting the mode back to true shows the last code's name again without
                    // running the switch.
                    TextBlock_Full.Visibility = Visibility.Visible;
                    TextBlock_Main.Visibility = Visibility.Collapsed;
                }
            }
        }
        public Component_Table_Country()
        {
            // InitializeComponent loads the markup and assigns TextBlock_Main, TextBlock_Full and
            // Image_Main. Both change callbacks and the mode setter write to those elements, so
            // they depend on this call having run first. Until a mode is set, the two text blocks
            // keep the visibility the markup declares.
            InitializeComponent();
        }
    }
}
