/*
 * Exposes four text boxes as one dotted string, joining their texts on read and splitting on
 * write.
 */
namespace IpUserControls
{
    public partial class IpUserControl : System.Windows.Controls.UserControl
    {
        public IpUserControl()
        {
            InitializeComponent();
        }

        public string Value // Define IP as STRING for REGs bank temporary
        {
            get
            {
                string ip = Part0.Text + "." + Part1.Text + "." + Part2.Text + "." + Part3.Text;
                return ip;
            }
            set
            {
                // The first four dot-separated pieces fill Part0 to Part3 and any extra pieces are
                // ignored. Fewer than four pieces throws IndexOutOfRangeException.
                string[] ip = value.Split('.');
                Part0.Text = ip[0];
                Part1.Text = ip[1];
                Part2.Text = ip[2];
                Part3.Text = ip[3];
            }
        }
    }
}
