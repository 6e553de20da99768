using System.Windows.Forms;

namespace WmsApp
{
    /// <summary>The base form of the screens.</summary>
    public class TabWindow : Form
    {
    }
}
