/*
 * Builds the fan selection window in code and runs a search when Search is clicked. The
 * constructor loads the catalog once and lists each fan's type in the combo box in catalog order.
 * It then lays out labelled inputs with addRow and names fifteen grid columns at ColumnHeaders
 * positions. The click handler maps the selected index back to the same FAN, parses the text boxes
 * into a SearchParams and calls DoSearchEx on that fan. Each returned SearchResult becomes one
 * grid row, and the grid is cleared first so only the latest search shows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TestApp
{
    /// <summary>
    /// The main window: a duty point in, the fitting fans out, one grid row per SearchResult in
    /// the columns that ColumnHeaders lays out.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The tests set and read these controls directly.
        /// </summary>
        internal ComboBox fanTypeComboBox = new ComboBox();
        internal TextBox flowTextBox = new TextBox();
        internal TextBox spTextBox = new TextBox();
        internal TextBox ovTextBox = new TextBox();
        internal TextBox temperatureTextBox = new TextBox();
        internal TextBox altitudeTextBox = new TextBox();
        internal CheckBox defaultOVCheckBox = new CheckBox();
        internal Button searchButton = new Button();
        internal DataGridView resultsGrid = new DataGridView();
        // initReader adds to a FAN's lists, so the FANs are loaded once and kept.
        private ArrayList fans;

        public MainForm()
        {
            Text = "Fan Selection";
            ClientSize = new Size(1000, 480);

            fans = FanCatalog.Load();
            // Types are added in catalog order, so SelectedIndex is also an index into fans.
            foreach (FAN fan in fans)
            {
                fanTypeComboBox.Items.Add(fan.type);
            }
            fanTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList allows only listed types; with an empty catalog, setting index 0 throws
            // ArgumentOutOfRangeException.
            fanTypeComboBox.SelectedIndex = 0;
            // These defaults are sent by a search when the boxes are left alone, and the grid test
            // expects 70 in TEMP.
            temperatureTextBox.Text = "70";
            altitudeTextBox.Text = "0";
            defaultOVCheckBox.Text = "Default outlet velocities";
            defaultOVCheckBox.AutoSize = true;
            searchButton.Text = "Search";
            searchButton.Click += new EventHandler(searchButton_Click);

            addRow(0, "Fan type", fanTypeComboBox);
            addRow(1, "Flow (CFM)", flowTextBox);
            addRow(2, "Static pressure (in. wg)", spTextBox);
            addRow(3, "Outlet velocity (FPM)", ovTextBox);
            addRow(4, "Temperature (F)", temperatureTextBox);
            addRow(5, "Altitude (ft)", altitudeTextBox);
            addRow(6, "", defaultOVCheckBox);
            searchButton.Location = new Point(320, 12);
            Controls.Add(searchButton);

            // ColumnCount must be set before the Columns indexer is used, and each ColumnHeaders
            // value used here must be below 15.
            resultsGrid.ColumnCount = 15;
            resultsGrid.Columns[ColumnHeaders.SELECTION].HeaderText = "Selection";
            resultsGrid.Columns[ColumnHeaders.SIZE].HeaderText = "Size";
            resultsGrid.Columns[ColumnHeaders.TYPE].HeaderText = "Type";
            resultsGrid.Columns[ColumnHeaders.FLOW].HeaderText = "Flow";
            resultsGrid.Columns[ColumnHeaders.SP].HeaderText = "SP";
            resultsGrid.Columns[ColumnHeaders.RPM].HeaderText = "RPM";
            resultsGrid.Columns[ColumnHeaders.CS_HP].HeaderText = "CS HP";
            resultsGrid.Columns[ColumnHeaders.HP].HeaderText = "HP";
            resultsGrid.Columns[ColumnHeaders.OV].HeaderText = "OV";
            resultsGrid.Columns[ColumnHeaders.CLASS].HeaderText = "Class";
            resultsGrid.Columns[ColumnHeaders.EFF].HeaderText = "Eff";
            resultsGrid.Columns[ColumnHeaders.QTY].HeaderText = "Qty";
            resultsGrid.Columns[ColumnHeaders.TEMP].HeaderText = "Temp";
            resultsGrid.Columns[ColumnHeaders.ALTI].HeaderText = "Alti";
            resultsGrid.Columns[ColumnHeaders.TYPE_NEW].HeaderText = "Type New";
            // Only the HP column gets a two-decimal display format; the cell still holds the full
            // double.
            resultsGrid.Columns[ColumnHeaders.HP].DefaultCellStyle.Format = "0.00";
            resultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            resultsGrid.ReadOnly = true;
            // Without the blank new-row at the bottom, Rows.Count equals the number of results, as
            // the grid test checks.
            resultsGrid.AllowUserToAddRows = false;
            resultsGrid.Location = new Point(12, 220);
            resultsGrid.Size = new Size(976, 248);
            resultsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(resultsGrid);
        }

        /// <summary>
        /// Labels go at x 12 and controls at x 170, 28 pixels per row, with labels 3 pixels lower
        /// to line up with the control text; row 6 lands at y 180, above the grid at 220.
        /// </summary>
        private void addRow(int row, string text, Control control)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, 15 + row * 28);
            label.AutoSize = true;
            control.Location = new Point(170, 12 + row * 28);
            Controls.Add(label);
            Controls.Add(control);
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            FAN fan = (FAN)fans[fanTypeComboBox.SelectedIndex];
            SearchParams searchParams = new SearchParams();
            // The || chain stops at the first field that fails to parse. A blank OV box is skipped
            // and outletVelocity stays -1, meaning no velocity, while OV text that is not an
            // integer rejects the search.
            if (!int.TryParse(flowTextBox.Text, out searchParams.flow)
                || !double.TryParse(spTextBox.Text, out searchParams.staticPressure)
                || (ovTextBox.Text.Trim() != "" && !int.TryParse(ovTextBox.Text, out searchParams.outletVelocity))
                || !double.TryParse(temperatureTextBox.Text, out searchParams.temperature)
                || !double.TryParse(altitudeTextBox.Text, out searchParams.altitude))
            {
                MessageBox.Show("Flow, static pressure, outlet velocity, temperature and altitude must be numbers.");
                return;
            }
            searchParams.defaultOV = defaultOVCheckBox.Checked;
            searchParams.type = fan.type;

            ArrayList results = fan.DoSearchEx(searchParams);
            // The grid is cleared only after the input parses, so a rejected search leaves the
            // previous rows on screen.
            resultsGrid.Rows.Clear();
            foreach (SearchResult result in results)
            {
                // Rows.Add() returns the new row's index, which is used to fetch that row's cells.
                DataGridViewCellCollection cells = resultsGrid.Rows[resultsGrid.Rows.Add()].Cells;
                cells[ColumnHeaders.SIZE].Value = result.SIZE;
                // TYPE shows the selected fan's type, while TYPE_NEW shows the result's own TYPE,
                // which can differ; for Hi-Pressure the tests expect a percentage suffix.
                cells[ColumnHeaders.TYPE].Value = fan.type;
                cells[ColumnHeaders.FLOW].Value = result.FLOW;
                cells[ColumnHeaders.SP].Value = result.STATICPRESSURE;
                cells[ColumnHeaders.RPM].Value = result.RPM;
                cells[ColumnHeaders.HP].Value = result.HP;
                cells[ColumnHeaders.OV].Value = result.OV;
                cells[ColumnHeaders.CLASS].Value = result.Class;
                cells[ColumnHeaders.EFF].Value = result.efficiency;
                // The high-pressure and Axial2 searches leave temperature and altitude unset on
                // their results, so the cells show what was asked for.
                cells[ColumnHeaders.TEMP].Value = searchParams.temperature;
                cells[ColumnHeaders.ALTI].Value = searchParams.altitude;
                cells[ColumnHeaders.TYPE_NEW].Value = result.TYPE;
            }
        }
    }
}
