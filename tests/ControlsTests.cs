/*
 * Xunit tests of the pager and the checked combo box. The pager raises PageChanged only when a
 * button actually moves it to another page. The combo box raises ItemClick with the new state
 * before its checked items change, and raises AllClick once after all items have changed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Wms.Controls;
using WmsSDK.Model;
using Xunit;

public class ControlsTests
{
    [Fact]
    public void PagerRaisesPageChangedWithinFirstAndLastPage()
    {
        using (var form = new Form())
        {
            var pager = new PageSplit { PageSize = 20, TotalCount = 45 };
            form.Controls.Add(pager);
            // The form is shown so the pager's buttons are visible, since PerformClick does
            // nothing on a button that cannot be selected.
            form.Show();
            var seen = new List<int>();
            pager.PageChanged += (s, e) => seen.Add(pager.PageNo);
            foreach (var name in new[] { "btnPrev", "btnLast", "btnNext", "btnPrev", "btnFirst", "btnFirst" })
                ((Button)pager.Controls.Find(name, true)[0]).PerformClick();
            // 45 rows at 20 per page make 3 pages. From page 1: Prev stays, Last goes to 3, Next
            // stays, Prev goes to 2, First goes to 1, and the second First stays.
            Assert.Equal(new[] { 3, 2, 1 }, seen);
        }
    }

    private static CheckedComboBox Waves()
    {
        var ccb = new CheckedComboBox();
        foreach (var name in new[] { "W1", "W2", "W3" })
            ccb.Items.Add(new WaveCustomerStoreModel { waveName = name });
        return ccb;
    }

    [Fact]
    public void ItemClickComesWithNewStateBeforeCheckedItemsChanges()
    {
        var ccb = Waves();
        // Item 0 is ticked before the handler is attached, so this change is not recorded.
        ccb.SetItemChecked(0, true);
        var seen = new List<string>();
        ccb.ItemClick += (s, e) => seen.Add(e.Index + ":" + e.NewValue + ":" + ccb.CheckedItems.Count);
        ccb.SetItemChecked(2, true);
        ccb.SetItemChecked(0, false);
        // The count is taken before each change: while item 2 is being ticked only item 0 is
        // counted, and while item 0 is being unticked both are counted.
        Assert.Equal(new[] { "2:Checked:1", "0:Unchecked:2" }, seen);
        Assert.Equal("W3", ((WaveCustomerStoreModel)Assert.Single(ccb.CheckedItems)).waveName);
    }

    [Fact]
    public void AllClickComesOnceAfterEveryItemChanged()
    {
        var ccb = Waves();
        var seen = new List<int>();
        ccb.ItemClick += (s, e) => seen.Add(-1);
        ccb.AllClick += (s, e) => seen.Add(ccb.CheckedItems.Count);
        // Ticking and then clearing the all box each give a single AllClick, counting 3 and then 0
        // checked items, and no ItemClick.
        ccb.allBox.Checked = true;
        ccb.allBox.Checked = false;
        Assert.Equal(new[] { 3, 0 }, seen);
    }
}
