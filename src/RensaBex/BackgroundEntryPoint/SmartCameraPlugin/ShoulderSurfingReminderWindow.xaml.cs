/*
 * A topmost reminder window that covers a chosen screen's working area, shows a localized feature
 * name and reports the user's choice back over the pipe. Each new instance registers itself as
 * SingleInstance and as its own DataContext, so bindings read FeatureName, which UpdateFeatureName
 * fills from one of two resource strings cached at construction. Once loaded it stores its native
 * handle, needed by the move, topmost and blur helpers, and hides until ShowOnScreen places it.
 * Both buttons hide the window and send the same exit command, differing only in the boolean sent.
 */
using MIRIVO.Bg.CommonLib.BackgroundSysPipe;
using MIRIVO.Cross.Logging;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace MIRIVO.Sys.SmartCamera
{
    /// <summary>
    /// ShoulderSurfingReminderWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShoulderSurfingReminderWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Cached once per instance, so they follow the UI culture in force when the window was
        /// constructed.
        /// </summary>
        private string _shoulderSurfingTGL;
        private string _shoulderSurfingADL;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        private string _featureName;
        public string FeatureName
        {
            get { return _featureName; }
            // Raising the notification lets XAML bindings on this window refresh the displayed
            // feature name.
            set { _featureName = value; OnPropertyChanged("FeatureName"); }
        }

        /// <summary>
        /// Holds only the most recently constructed window; earlier instances are no longer reached
        /// through it.
        /// </summary>
        public static ShoulderSurfingReminderWindow SingleInstance { get; private set; } = null;

        /// <summary>
        /// Stays IntPtr.Zero until Window_Loaded runs, so native helpers called earlier receive a
        /// zero handle.
        /// </summary>
        public IntPtr WindowHandle { get; private set; } = IntPtr.Zero;

        public ShoulderSurfingReminderWindow()
        {
            SingleInstance = this;
            DataContext = this;
            InitializeComponent();
            GetFeatureNameResourceStrings();
        }

        private void GetFeatureNameResourceStrings()
        {
            try
            {
                // If a lookup throws, the failure is logged and the fields stay null, so a later
                // UpdateFeatureName would set FeatureName to null.
                _shoulderSurfingTGL = Properties.Resources.ShoulderSurfing;
                _shoulderSurfingADL = Properties.Resources.ShoulderSurfingForADL;
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"GetFeatureName: {ex}");
            }
        }

        public void UpdateFeatureName(Cross.SmartCamera.Enums.CpuGen cpuGen)
        {
            try
            {
                // Values other than TGL and ADL leave FeatureName unchanged.
                switch (cpuGen)
                {
                    case Cross.SmartCamera.Enums.CpuGen.TGL:
                        FeatureName = _shoulderSurfingTGL;
                        break;
                    case Cross.SmartCamera.Enums.CpuGen.ADL:
                        FeatureName = _shoulderSurfingADL;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"UpdateFeatureName: {ex}");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handle exists only after the window is loaded, which is why it is read here
            // rather than in the constructor.
            WindowHandle = new WindowInteropHelper(this).Handle;
            MIRIVO.Sys.CommonLib.WindowHelper.SetAsToolandTopMostWindow(WindowHandle);
            // Hides immediately after loading; ShowOnScreen shows it again after moving it.
            Hide();
        }

        public void ShowOnScreen(string screenName)
        {
            Dispatcher.Invoke(() =>
            {
                // Device names match case-insensitively; if none matches, the lambda returns
                // without moving or showing the window.
                var selectedScreenToShowShoulderSurfingPromptWindow = Forms.Screen.AllScreens.Where(
                        s => s.DeviceName.Equals(screenName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (selectedScreenToShowShoulderSurfingPromptWindow == null)
                {
                    return;
                }
                // WorkingArea excludes space reserved by taskbars, so the window fills only the
                // usable part of that screen.
                MIRIVO.Sys.CommonLib.WindowHelper.MoveWindow(WindowHandle, selectedScreenToShowShoulderSurfingPromptWindow.WorkingArea.Left,
                    selectedScreenToShowShoulderSurfingPromptWindow.WorkingArea.Top,
                    selectedScreenToShowShoulderSurfingPromptWindow.WorkingArea.Width,
                    selectedScreenToShowShoulderSurfingPromptWindow.WorkingArea.Height,
                    true);
                Show();
                // Topmost is set both on the WPF window and through the native helper on the
                // handle.
                Topmost = true;
                MIRIVO.Sys.CommonLib.WindowHelper.SetWindowTopmost(WindowHandle, true);
            });
        }

        private void SnoozeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Hide();
                // Snooze sends true; TurnOffButton_Click sends the same command with false.
                SysPipeServer.SendToClient(Command.ExitShoulderSurfing_NeedNativeCodeToHandle, true);
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"{ex}");
            }
        }

        private void TurnOffButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Hide();
                SysPipeServer.SendToClient(Command.ExitShoulderSurfing_NeedNativeCodeToHandle, false);
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"{ex}");
            }
        }
    }
}
