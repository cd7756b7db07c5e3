/*
 * Shows one MainViewModel for the window's whole life: it is created with the window and set as
 * DataContext, the value field's lost-focus event is passed on to that field's command, and
 * closing the window unloads the driver.
 */
using System;
using System.Windows;
using ElineApp.viewmodels;

namespace ElineApp
{
    public partial class MainWindow : Window
    {
        private readonly MainViewModel mainViewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = mainViewModel;
        }

        /// <summary>
        /// Runs the value field's LostFocusCommand, since System.Windows.Interactivity is not
        /// served.
        /// </summary>
        private void OnValueLostFocus(object sender, RoutedEventArgs e)
        {
            ((ValuePropertyViewModel<uint>)((FrameworkElement)sender).DataContext).LostFocusCommand.Execute(e);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            mainViewModel.UnloadDriver();
        }
    }
}
