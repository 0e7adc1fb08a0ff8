/*
 * About dialog with no logic of its own except closing itself whenever its mouse-button handler is
 * invoked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MyWater
{
    /// <summary>
    /// AboutW.xaml 的交互逻辑
    /// </summary>
    public partial class AboutW : Window
    {
        public AboutW()
        {
            InitializeComponent();
        }

        private void CloseWindow(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
