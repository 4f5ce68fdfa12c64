using System.Windows.Forms;

namespace LanneVex
{
    /// <summary>
    /// The certificate list; Utils reads its request groups and checked items.
    /// </summary>
    public class ListViewEx : ListView
    {
        public ListViewEx()
        {
            DoubleBuffered = true;
        }
    }
}
