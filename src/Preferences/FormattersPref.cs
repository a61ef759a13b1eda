/*
 * A preference page that edits the shared date formatter factory through reflection. Each row's
 * combo writes a public field of DateFormatterFactory, named from asParts or asSeparators. Its
 * choices come from a matching dictionary field or from lsSeparators. A combo change writes the
 * field, refreshes the factory and assigns its current layout again, then renames the layouts in
 * the list. bLoading keeps the control events and the factory's change notice from acting while
 * the page fills or updates itself. The page subscribes to formatter changes when it is built and
 * unsubscribes when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using FileOrganiser.Classes;
using FileOrganiser.Controls;
using FileOrganiser.Cultures;
using FileOrganiser.Formatters;

namespace FileOrganiser.Preferences
{
    /// <summary>
    /// The date formatter tab: picks the level layout among the date formatter's presets, the
    /// format of each date part and the separators between parts.
    /// </summary>
    public class FormattersPref : UIControl
    {
        // Each part: the factory's format field, its dictionary of formats, and its label.
        private static readonly string[] asParts = { "Year", "Month", "Day", "WeekDay", "Hour", "Minute", "Second" };
        /// <summary>
        /// Separator rows follow the seven part rows, so combo index 7 maps to sDateSeparator, 8 to
        /// sTimeSeparator and 9 to sWeekSeparator. Every separator row offers the same lsSeparators
        /// choices.
        /// </summary>
        private static readonly string[] asSeparators = { "sDateSeparator", "sTimeSeparator", "sWeekSeparator" };

        /// <summary>
        /// Row 0 holds the layout list across both columns, and each later row holds a label in the
        /// auto-sized column and a combo filling the rest.
        /// </summary>
        private TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private ListBox lbFormats = new ListBox() { Dock = DockStyle.Fill, Height = 160, IntegralHeight = false };
        private List<Label> lsLabels = new List<Label>();
        private List<ComboBox> lsCombos = new List<ComboBox>();
        /// <summary>
        /// While this is true the two selection handlers and OnFormatterChange do nothing, so
        /// filling the controls does not write back into the factory.
        /// </summary>
        private bool bLoading = false;

        public FormattersPref()
        {
            Tag = Texts.PreferencesTab_Formatters;

            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(lbFormats, 0, 0);
            table.SetColumnSpan(lbFormats, 2);
            // Ten rows are made. lsLabels and lsCombos keep the same index as FieldName, which the
            // handlers rely on to find a combo's field.
            for (int i = 0; i < asParts.Length + asSeparators.Length; i++)
            {
                Label label = new Label() { AutoSize = true, Anchor = AnchorStyles.Left };
                ComboBox combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
                combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
                table.Controls.Add(label, 0, i + 1);
                table.Controls.Add(combo, 1, i + 1);
                lsLabels.Add(label);
                lsCombos.Add(combo);
            }
            lbFormats.SelectedIndexChanged += new EventHandler(lbFormats_SelectedIndexChanged);
            Controls.Add(table);
            SetLabels();

            FormatterFactory.OnFormatterChange += OnFormatterChange;
            // Unsubscribing on dispose stops the static event from holding on to a disposed page
            // and calling it.
            Disposed += (s, e) => FormatterFactory.OnFormatterChange -= OnFormatterChange;
        }

        private DateFormatterFactory Factory
        {
            // Read afresh on each use, so the page always works on the factory the config holds
            // now; the cast expects the Date formatter to be a DateFormatterFactory.
            get { return (DateFormatterFactory)Program.Config.formatterFactory.GetFormatter(EFormatter.Date); }
        }

        public override void Init()
        {
            LoadValues();
        }

        private void SetLabels()
        {
            // Ten names in row order; each separator label names the two parts it joins, e.g. Day
            // / Month.
            string[] asNames = { Texts.Formatters_Year, Texts.Formatters_Month, Texts.Formatters_Day, Texts.Formatters_WeekDay, Texts.Formatters_Hour, Texts.Formatters_Min, Texts.Formatters_Sec,
                Texts.Formatters_Day + " / " + Texts.Formatters_Month, Texts.Formatters_Hour + " : " + Texts.Formatters_Min, Texts.Formatters_Day + " , " + Texts.Formatters_WeekDay };
            for (int i = 0; i < asNames.Length; i++)
                lsLabels[i].Text = asNames[i];
        }

        /// <summary>
        /// Fills the list and the combos from the factory, selecting its current choices.
        /// </summary>
        private void LoadValues()
        {
            bLoading = true;
            DateFormatterFactory factory = Factory;

            lbFormats.Items.Clear();
            foreach (DateFormatter df in factory.DateFormats)
                lbFormats.Items.Add(new CBItem() { Text = df.GetName(), Data = df });
            // IndexOf gives -1 when the current formatter is not among the presets, which leaves
            // the list with nothing selected.
            lbFormats.SelectedIndex = factory.DateFormats.IndexOf(factory.DateFormatter);

            for (int i = 0; i < lsCombos.Count; i++)
            {
                ComboBox combo = lsCombos[i];
                combo.Items.Clear();
                if (i < asParts.Length)
                    foreach (KeyValuePair<string, string> kvp in (Dictionary<string, string>)Field("dc" + asParts[i] + "Formats").GetValue(factory))
                        combo.Items.Add(new CBItem() { Text = kvp.Value, Data = kvp.Key });
                else
                    foreach (string sSeparator in factory.lsSeparators)
                        combo.Items.Add(new CBItem() { Text = "\"" + sSeparator + "\"", Data = sSeparator });

                // The current choice is matched by data rather than by text; a value not in the
                // list leaves the combo unselected.
                string sValue = (string)Field(FieldName(i)).GetValue(factory);
                for (int j = 0; j < combo.Items.Count; j++)
                    if ((string)((CBItem)combo.Items[j]).Data == sValue)
                        combo.SelectedIndex = j;
            }
            bLoading = false;
        }

        private static string FieldName(int i)
        {
            // Example: i = 1 gives sMonthFormat, and i = 8 gives asSeparators[1], sTimeSeparator.
            return i < asParts.Length ? "s" + asParts[i] + "Format" : asSeparators[i - asParts.Length];
        }

        private static FieldInfo Field(string sName)
        {
            // GetField with only a name finds public fields only, and returns null for a name that
            // does not match one.
            return typeof(DateFormatterFactory).GetField(sName);
        }

        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // SelectedItem is null when the combo has been cleared, and then there is nothing to
            // write.
            if (bLoading || combo.SelectedItem == null)
                return;
            Field(FieldName(lsCombos.IndexOf(combo))).SetValue(Factory, ((CBItem)combo.SelectedItem).Data);
            // Set before Refresh so the change notices raised by the next calls do not reload the
            // page and reset the combo being used.
            bLoading = true;
            Factory.Refresh();
            // Picking the layout again announces the change, so the tree is regrouped with it.
            Factory.DateFormatter = Factory.DateFormatter;
            // The layout names show the new formats and separators.
            for (int i = 0; i < lbFormats.Items.Count; i++)
            {
                CBItem item = (CBItem)lbFormats.Items[i];
                item.Text = ((DateFormatter)item.Data).GetName();
                // Putting the item back in its own slot makes the list box show the new text;
                // changing Text on the item alone does not.
                lbFormats.Items[i] = item;
            }
            bLoading = false;
        }

        private void lbFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bLoading || lbFormats.SelectedItem == null)
                return;
            // Only a choice made by the user reaches here, because the guard above stops the
            // refill in LoadValues from writing back.
            Factory.DateFormatter = (DateFormatter)((CBItem)lbFormats.SelectedItem).Data;
        }

        /// <summary>
        /// A changed date formatter (a new language, or a change made here) is shown again.
        /// </summary>
        public void OnFormatterChange(IFormatter formatter, EChange e)
        {
            // Only edits to the date factory reload the page, and not while the page is updating
            // itself.
            if (!bLoading && formatter == Factory && e == EChange.EDIT)
                LoadValues();
        }

        protected override void UICultureChanged(CultureInfo newCulture)
        {
            // Tag holds the tab title, so it is read again in the new language. The list and combo
            // texts are only renewed when a formatter change reloads them.
            Tag = Texts.PreferencesTab_Formatters;
            SetLabels();
        }
    }
}
