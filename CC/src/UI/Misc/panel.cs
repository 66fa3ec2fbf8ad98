using System.ComponentModel;
using System.Windows.Forms;

namespace CC.UI.Misc
{
    public class panel : Panel
    {
        public panel()
        {
        }

        public panel(IContainer container)
        {
            container.Add(this);
        }
    }
}
