/*
 * Drives a shown MainForm through its controls and checks that one Search click fills the grid
 * exactly as a direct DoSearchEx call on a freshly loaded SWSI-2 fan would, row by row at the
 * ColumnHeaders positions. Show comes first because PerformClick raises Click only on a button
 * that can be selected.
 */
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace TestApp.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void SearchFillsTheGridAtColumnHeadersPositions()
        {
            MainForm form = new MainForm();
            form.Show();
            form.fanTypeComboBox.SelectedItem = "SWSI-2";
            form.flowTextBox.Text = "5000";
            form.spTextBox.Text = "8";
            form.searchButton.PerformClick();

            FAN fan = SearchTests.LoadFan("SWSI-2");
            ArrayList expected = fan.DoSearchEx(SearchTests.Duty(fan, 5000, 8, -1, false));

            Assert.NotEmpty(expected);
            Assert.Equal(expected.Count, form.resultsGrid.Rows.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                SearchResult result = (SearchResult)expected[i];
                DataGridViewCellCollection cells = form.resultsGrid.Rows[i].Cells;
                Assert.Equal(result.SIZE, cells[ColumnHeaders.SIZE].Value);
                Assert.Equal(result.RPM, cells[ColumnHeaders.RPM].Value);
                Assert.Equal("SWSI-2", cells[ColumnHeaders.TYPE].Value);
                Assert.Equal(result.TYPE, cells[ColumnHeaders.TYPE_NEW].Value);
                // The default "70" is parsed as a double, so the boxed cell value equals 70.0 and
                // would not equal an int 70.
                Assert.Equal(70.0, cells[ColumnHeaders.TEMP].Value);
            }
            form.Close();
        }
    }
}
