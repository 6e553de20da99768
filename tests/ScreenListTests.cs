/*
 * Drives the two send-print screens through ScreenHelper and compares each grid with what the same
 * query returns from WmsClient directly. Both screens are tested for paging and wave filtering;
 * the Torrofen screen also for store and start-date filters. A printer chosen on either screen
 * must reach config.xml and be preselected when the other opens. Each click must show no message
 * box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Wms.Controls;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using Xunit;
using static WmsApp.Tests.ScreenHelper;

namespace WmsApp.Tests
{
    // Both screens as the program joins them, against the WMS server stand-in and the PDF printer test.sh starts.
    public class ScreenListTests
    {
        private readonly WmsClient client = new WmsClient("http://127.0.0.1:18765/");

        /// <summary>
        /// Builds the query the screen should send, the first page of 20 rows for the customer and
        /// waves, and returns the order numbers the server lists; callers preset other filters such
        /// as storedCode or startTime on the request.
        /// </summary>
        private List<string> Expected(ShipmentOrderPageRequest request, string customerCode, params string[] waveNames)
        {
            request.customerCode = customerCode;
            request.waveNames = waveNames.ToList();
            request.pageNo = 1;
            request.pageSize = 20;
            return client.Execute(request).result.rows.Select(r => r.orderNo).ToList();
        }

        private static Form Open(string screen, string customerCode)
        {
            // Any name other than ElviRo opens the Torrofen screen.
            return screen == "ElviRo" ? Open<ElviRoSendPrintForm>(customerCode) : (Form)Open<TorrofenSendPrintForm>(customerCode);
        }

        [Theory]
        [InlineData("ElviRo", "51001")]
        [InlineData("Torrofen", "52000")]
        public void ScreenListsTheCustomersOrdersPageByPageAndByTickedWaves(string screen, string customerCode)
        {
            using (var form = Open(screen, customerCode))
            {
                var all = Expected(new ShipmentOrderPageRequest(), customerCode);
                // More than six orders make sure the second page of three is full.
                Assert.True(all.Count > 6);
                Assert.Equal(all, OrderNos(form));

                var pager = Find<PageSplit>(form, "pageSplit1");
                // With pages of three, btnNext must show orders four to six of the full list.
                pager.PageSize = 3;
                Assert.Empty(Click(form, "btnNext"));
                Assert.Equal(all.Skip(3).Take(3), OrderNos(form));

                // Back to 20 rows, so the grid matches Expected, which always asks for a page of
                // 20.
                pager.PageSize = 20;
                var waves = Find<CheckedComboBox>(form, "ccbWave");
                waves.SetItemChecked(0, true);
                Assert.Empty(Click(form, "btnQuery"));
                var ofWave = Expected(new ShipmentOrderPageRequest(), customerCode, ((WaveCustomerStoreModel)waves.Items[0]).waveName);
                // The count must lie between one and one less than the full list, which shows that
                // the wave filter narrows it.
                Assert.InRange(ofWave.Count, 1, all.Count - 1);
                Assert.Equal(ofWave, OrderNos(form));
            }
        }

        [Fact]
        public void TorrofenNarrowsTheListByTheChosenStoreAndTheTickedStartDate()
        {
            using (var form = Open<TorrofenSendPrintForm>("52000"))
            {
                int all = OrderNos(form).Count;
                var cbStore = Find<ComboBox>(form, "cbStore");
                cbStore.SelectedIndex = 3;
                Assert.Empty(Click(form, "btnQuery"));
                var ofStore = Expected(new ShipmentOrderPageRequest { storedCode = ((StoreModel)cbStore.SelectedItem).storedCode }, "52000");
                Assert.InRange(ofStore.Count, 1, all - 1);
                Assert.Equal(ofStore, OrderNos(form));

                // Index 0 drops the store filter again, since the expected date query sets no
                // storedCode.
                cbStore.SelectedIndex = 0;
                var dtBegin = Find<DateTimePicker>(form, "dtBegin");
                dtBegin.Value = new DateTime(2024, 9, 3);
                // Ticking the picker's box makes the start date a filter, matched by startTime in
                // the expected query.
                dtBegin.Checked = true;
                Assert.Empty(Click(form, "btnQuery"));
                var fromDate = Expected(new ShipmentOrderPageRequest { startTime = new DateTime(2024, 9, 3) }, "52000");
                Assert.InRange(fromDate.Count, 1, all - 1);
                Assert.Equal(fromDate, OrderNos(form));
            }
        }

        /// <summary>Returns the printer saved in config.xml, and saves the one given unless null.</summary>
        private static string SetPrinter(string path, string printer)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            // Selects the value attribute of the config element keyed obprint; if it is missing,
            // the node is null and reading Value throws NullReferenceException.
            var obprint = doc.SelectSingleNode("/configs/config[@key='obprint']/@value");
            string old = obprint.Value;
            if (printer != null)
            {
                obprint.Value = printer;
                doc.Save(path);
            }
            return old;
        }

        [Fact]
        public void PrinterChosenOnOneScreenIsSavedAndShownAtTheNextOpen()
        {
            string path = Path.Combine(Application.StartupPath, "config.xml");
            string saved = File.ReadAllText(path);
            try
            {
                // Both orders run, so each screen is checked both as the one that saves and the
                // one that reads.
                foreach (var screens in new[] { new[] { "ElviRo", "Torrofen" }, new[] { "Torrofen", "ElviRo" } })
                {
                    // A printer name the list does not offer leaves the combo box with nothing
                    // selected.
                    SetPrinter(path, "none");
                    using (var form = Open(screens[0], "51001"))
                    {
                        var cbPrinter = Find<ComboBox>(form, "cbPrinter");
                        Assert.Equal(-1, cbPrinter.SelectedIndex);
                        cbPrinter.SelectedItem = "PDF";
                    }
                    // The choice is in config.xml once the first screen is disposed, and the
                    // second screen preselects it.
                    Assert.Equal("PDF", SetPrinter(path, null));
                    using (var form = Open(screens[1], "51001"))
                    {
                        Assert.Equal("PDF", Find<ComboBox>(form, "cbPrinter").Text);
                    }
                }
            }
            finally
            {
                // The file is restored whatever the outcome, so the printer setting does not carry
                // into later runs.
                File.WriteAllText(path, saved);
            }
        }
    }
}
