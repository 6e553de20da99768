/*
 * Handles the merged reprint button, and only for one fixed customer code. It first checks that at
 * least one grid row is ticked and that each ticked row's store allows merged printing. It then
 * groups the ticked order numbers by delivery date, store code and order label, and prints each
 * group once through PrintBuDaMerge. While printing, the button is disabled and relabelled; the
 * finally block restores it, and any exception is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WmsSDK;
using Wms.Controls;

namespace WmsApp
{
    public partial class TorrofenSendPrintForm : TabWindow
    {
        private void btnBuDaMerge_Click(object sender, EventArgs e)
        {
            try
            {
                // Any other customer code returns at once, but the finally block still runs and
                // resets the button.
                if (UserInfo.CustomerCode != "52000")
                {
                    return;
                }
                // 检查是否至少选中1行
                int checkedCount = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // Column 0 is the tick box; EditedFormattedValue includes a tick not yet
                    // committed to the cell, and the cast expects a bool.
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        checkedCount++;
                    }
                }
                if (checkedCount == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }

                //检查门店是否支持合单，mergeType=1则门店支持合单打印
                string storedNames = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        // An empty mergeType counts as 0, which means unsupported; a non-numeric
                        // value makes int.Parse throw into the catch below.
                        int mergeType = dgv.Rows[i].Cells["mergeType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["mergeType"].Value.ToString());
                        if (mergeType != 1)
                        {
                            storedNames = storedNames + storedName + "不支持合并打印;";
                        }
                    }
                }

                // All unsupported stores are reported in one message, and nothing is printed if
                // even one ticked row fails.
                if (!string.IsNullOrWhiteSpace(storedNames))
                {
                    MessageBox.Show(storedNames);
                    return;
                }

                btnBuDaMerge.Text = "正在打印...";
                btnBuDaMerge.Enabled = false;

                // 按 配送日期+门店+订单标签 分组
                Dictionary<string, List<string>> merged = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string orderLabel = dgv.Rows[i].Cells["orderLabel"].Value == null ? "" : dgv.Rows[i].Cells["orderLabel"].Value.ToString();
                        // For example, two rows with the same date, store S1 and label L share the
                        // key "date@S1@L" and print together, while a third row with label M
                        // prints on its own; empty cells become empty key parts.
                        string key = deliveryDate + "@" + storedCode + "@" + orderLabel;
                        if (!merged.ContainsKey(key))
                        {
                            List<string> list = new List<string>();
                            list.Add(orderNo);
                            merged.Add(key, list);
                        }
                        else
                        {
                            // Appends to the list already stored for this key, so each group keeps
                            // its orders in grid order.
                            var result = merged.FirstOrDefault(p => p.Key.Equals(key)).Value;
                            result.Add(orderNo);
                            merged[key] = result;
                        }
                    }
                }

                // 逐组打印
                foreach (var item in merged)
                {
                    // One print call per group; an exception here skips every later group.
                    PrintBuDaMerge(item.Key, item.Value);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("" + ex.Message);
            }
            finally
            {
                // Runs on every path, including early returns and errors.
                btnBuDaMerge.Enabled = true;
                btnBuDaMerge.Text = "补打合并打印";

            }


        }

    }
}
