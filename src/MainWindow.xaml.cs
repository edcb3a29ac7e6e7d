/*
 * Builds a QEMU command line for booting a disk image on an emulated ARM board, shows it in
 * txtCMD, and starts it in a console window through cmd.exe; it can also grow the image with
 * qemu-img. Loading, RAM edits, slider moves, browsing and Refresh all rebuild the command through
 * cmd(), which overwrites any hand edits in txtCMD. Boot runs whatever txtCMD holds at that
 * moment. The image path is kept either relative to the working directory or absolute, and the
 * userelative flag says which, so cmd and Resize_Click rebuild the full path the same way.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace WpfApp2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared state written by cmd on each rebuild; Browse_Click and Resize_Click use
        /// same-named locals and leave these fields alone.
        /// </summary>
        string curdir;
        string path;
        string image_path;
        string kernel_path;
        string args;

        /// <summary>
        /// Rebuilds the command in txtCMD from the current directory, RAM box and image box. The
        /// Emulator folder under the working directory must hold the executable and kernel.
        /// </summary>
        void cmd()
        {
            // Returns early when called before txtRam is assigned, for example from the slider's
            // change event while the window is still loading.
            if (txtRam == null) return;

            curdir = Environment.CurrentDirectory;
            path = "\"" + curdir + "\\Emulator\\qemu-system-arm.exe\" "; //path to the QEMU
             image_path = "";
            if (userelative)
            {
                // A relative image text is joined straight onto curdir, so it must start with a
                // separator, e.g. curdir "C:\App" plus "\img\os.img".
                image_path = curdir;
            }

            image_path += txtImage.Text;

            kernel_path = curdir + "\\Emulator\\kernel-qemu-4.4.34-jessie";
            //args for qemu
            args = "-kernel \"" + kernel_path + "\" -cpu arm1176 -m " + txtRam.Text + " -M versatilepb -serial stdio -append \"root=/dev/sda2 panic=1 rootfstype=ext4 rw\" -hda \"" + image_path + "\" -redir tcp:2222::22";
            txtCMD.Text = path + args;

        }
        /// <summary>
        /// Starts true, so whatever the image box holds at load is read relative to the working
        /// directory.
        /// </summary>
        bool userelative = true;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Boot_Click(object sender, RoutedEventArgs e)
        {
            Process process = new Process();
            process.StartInfo.FileName = "CMD.exe";
            // /K keeps the console open after the command exits; /S with the outer quotes hands the
            // line on as it is, so quoted paths keep their quotes.
            process.StartInfo.Arguments = " /S /K \"" + txtCMD.Text + "\"";
            process.Start();
        }

        private void txtRam_KeyUp(object sender, KeyEventArgs e)
        {
            int val;
            // Any text that is not a whole integer, e.g. "12a", empties the box. An empty box
            // stays empty.
            if (!Int32.TryParse(txtRam.Text, out val))
            {
                txtRam.Text = "";
            }
            cmd();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            cmd();
        }

        private void txtCMD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs the text as it stands in txtCMD, including any hand edits.
                Boot_Click(null, null);
            }
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            string curdir = Environment.CurrentDirectory;

            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

            dialog.InitialDirectory = curdir;
            dialog.Title = "Select system image to boot";
            dialog.Filter = "All supported|*.img; *.qcow|Raw disk image|*.img|QEMU image|*.qcow|All files|*.*";
            
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();

            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                     var text = dialog.FileName;
                    txtImage.Text = text;
                    txtImage.ToolTip =text;
                    break;
                case System.Windows.Forms.DialogResult.Cancel:
                    // The box and userelative stay as they were: a relative path read again below
                    // would no longer hold curdir and would lose its folder.
                    return;
                default:
                    txtImage.Text = null;
                    txtImage.ToolTip =null;
                    break;
            }

            // A path under the working directory is stored relative to it. For "C:\App\Img\Os.img"
            // with curdir "C:\App", the box gets "\img\os.img". The whole path is lowercased, not
            // only the removed part.
            if (txtImage.Text.ToLower().Contains(curdir.ToLower()))
            {
                userelative = true;
                txtImage.Text = txtImage.Text.ToLower().Replace(curdir.ToLower(), "");
            }
            else
            {
                userelative = false;
            }

            cmd();

        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((sliderHDD != null) && (txtHDD != null))
            {
                // Only the HDD box changes here. The boot command does not read it, and
                // Resize_Click does.
                txtHDD.Text = sliderHDD.Value.ToString();
            }

            cmd();

        }

        private void Resize_Click(object sender, RoutedEventArgs e)
        {
            string curdir = Environment.CurrentDirectory;
            string qemu_img_path = "\"" + curdir + "\\Emulator\\qemu-img.exe\"";
            string image_path = "";
            if (userelative)
            {
                image_path = curdir;
            }
            image_path += txtImage.Text;
            // The size is an increase in gigabytes, e.g. txtHDD "4" gives "resize "<image>" +4G".
            string args = " resize \"" + image_path + "\" +" + txtHDD.Text + "G";

            Process process = new Process();
            process.StartInfo.FileName = "CMD.exe";
            process.StartInfo.Arguments = " /S /K \"" + qemu_img_path + args + "\"";
            process.Start();


        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            cmd();

        }
    }


}
