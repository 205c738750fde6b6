/*
 * Receives commands from the background pipe server and turns them into actions on the
 * shoulder-surfing reminder window. A command whose content type is the reminder effect first sets
 * the window's feature name for TGL or ADL, then queues the matching effect action on the window's
 * dispatcher; a culture command rebuilds the window under a new UI culture. Effect actions come
 * from a dictionary built once in the constructor, and each one reaches the window through the
 * static SingleInstance, which the most recently constructed window sets, not through the local
 * field.
 */
using MIRIVO.Bg.CommonLib.BackgroundSysPipe;
using MIRIVO.Cross.Logging;
using MIRIVO.Sys.Basic;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Forms = System.Windows.Forms;

namespace MIRIVO.Sys.SmartCamera
{
    public class Entry : BaseEntry
    {
        /// <summary>
        /// Replaced by a new window whenever the culture command arrives; feature-name updates go
        /// through this field.
        /// </summary>
        ShoulderSurfingReminderWindow shoulderSurfingReminderWindow = null;

        /// <summary>
        /// Maps each reminder effect to the UI action that presents it; an effect with no entry is
        /// silently ignored.
        /// </summary>
        readonly Dictionary<Cross.SmartCamera.ShoulderSurfingReminderEffect, System.Action> ShowShoulderReminderActionSelector = null;

        public Entry()
        {
            // Subscribes to a static event, so commands can arrive as soon as this object exists.
            SysPipeServer.OnCommandReceived += SysPipeServer_OnCommandReceived;
            // Constructing the window also sets ShoulderSurfingReminderWindow.SingleInstance,
            // which every effect action depends on.
            shoulderSurfingReminderWindow = new ShoulderSurfingReminderWindow();
            ShowShoulderReminderActionSelector = GetShowShoulderReminderActionSelector();
        }

        private void SysPipeServer_OnCommandReceived(object sender, CommandEventArgs e)
        {
            SysLoggingHelper.Log($"SmartCamera receives command'{e.Command}', ContentType'{e.ContentType}', Content'{e.Content}'");
            // Effect-typed commands other than the two CPU cases match no switch case and do
            // nothing beyond the logging.
            if (e.ContentType == typeof(Cross.SmartCamera.ShoulderSurfingReminderEffect))
            {
                SysLoggingHelper.Log($"Show ShoulderSurfing Reminder with {e.Content}");

                switch (e.Command)
                {
                    case Command.ShowTgl_ShoulderSurfingReminder:
                        // The feature name is set before the show so the bound text is already
                        // current when the window appears.
                        shoulderSurfingReminderWindow.UpdateFeatureName(Cross.SmartCamera.Enums.CpuGen.TGL);
                        ShowShoulderSurfingReminder(e.Content);
                        break;
                    case Command.ShowAdl_ShoulderSurfingReminder:
                        shoulderSurfingReminderWindow.UpdateFeatureName(Cross.SmartCamera.Enums.CpuGen.ADL);
                        ShowShoulderSurfingReminder(e.Content);
                        break;
                }
            }
            else if (e.Command == Command.SetCultureForShoulderSurfingNotification)
            {
                SetCultureForShoulderSurfingNotification(e.Content);
            }
        }

        private void SetCultureForShoulderSurfingNotification(string cultureName)
        {
            try
            {
                SysLoggingHelper.Log("Set Culture with " + cultureName);
                // Dispatcher.Invoke runs synchronously on the application's UI thread, so the
                // culture applies to that thread and the new window is created there.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // An unknown culture name throws here; Invoke rethrows it to this method, the
                    // catch logs it, and the existing window stays in use.
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);
                    // The new window's constructor reads its resource strings under the new
                    // culture and becomes the new SingleInstance.
                    shoulderSurfingReminderWindow = new ShoulderSurfingReminderWindow();
                });
            }
            catch (System.Exception ex)
            {
                SysLoggingHelper.Log($"SetCulture error: {ex}");
            }
        }

        private void ShowShoulderSurfingReminder(Cross.SmartCamera.ShoulderSurfingReminderEffect effect)
        {
            try
            {
                // If no window exists yet, nothing happens; InvokeAsync returns at once, so the
                // catch covers only the queuing, not errors inside the action.
                ShoulderSurfingReminderWindow.SingleInstance?.Dispatcher.InvokeAsync(() =>
                {
                    if (ShowShoulderReminderActionSelector.ContainsKey(effect))
                    {
                        ShowShoulderReminderActionSelector[effect]?.Invoke();
                    }
                });
                SysLoggingHelper.Log("MIRIVO.Sys.SmartCamera.ShowShoulderSurfingReminder()");
            }
            catch (System.Exception ex)
            {
                SysLoggingHelper.Log($"ShowShoulderSurfingReminder(): {ex}");
            }
        }

        private Dictionary<Cross.SmartCamera.ShoulderSurfingReminderEffect, System.Action> GetShowShoulderReminderActionSelector()
        {
            return new Dictionary<Cross.SmartCamera.ShoulderSurfingReminderEffect, System.Action>()
            {
                //None = 3,
                { Cross.SmartCamera.ShoulderSurfingReminderEffect.None, () =>
                    {
                        // None and Blur run the same steps: show the window with a transparent
                        // background and native blur turned off.
                        TheGeneralActionBeforeShowShoulderSurfingReminder();

                        ShoulderSurfingReminderWindow.SingleInstance.BlurGrid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                        MIRIVO.Sys.CommonLib.WindowHelper.DisableBlur(ShoulderSurfingReminderWindow.SingleInstance.WindowHandle);
                    }
                },
                //Blur = 0,
                { Cross.SmartCamera.ShoulderSurfingReminderEffect.Blur, () =>
                    {
                        TheGeneralActionBeforeShowShoulderSurfingReminder();

                        ShoulderSurfingReminderWindow.SingleInstance.BlurGrid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                        MIRIVO.Sys.CommonLib.WindowHelper.DisableBlur(ShoulderSurfingReminderWindow.SingleInstance.WindowHandle);
                    }
                },
                //Acrylic = 1,
                { Cross.SmartCamera.ShoulderSurfingReminderEffect.Acrylic, () =>
                    {
                        TheGeneralActionBeforeShowShoulderSurfingReminder();

                        // Acrylic uses a white background, then resets and re-enables native blur
                        // on the window handle.
                        ShoulderSurfingReminderWindow.SingleInstance.BlurGrid.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

                        // Blur is disabled before it is enabled, so a repeated Acrylic request
                        // starts from a known state.
                        MIRIVO.Sys.CommonLib.WindowHelper.DisableBlur(ShoulderSurfingReminderWindow.SingleInstance.WindowHandle);
                        MIRIVO.Sys.CommonLib.WindowHelper.EnableBlur(ShoulderSurfingReminderWindow.SingleInstance.WindowHandle);
                    }
                },
                //Black = 2,
                { Cross.SmartCamera.ShoulderSurfingReminderEffect.Black, () =>
                    {
                        // Black only hides the window; it does not show it first.
                        ShoulderSurfingReminderWindow.SingleInstance.Hide();
                    }
                },
            };
        }

        /// <summary>
        /// Shared show routine: targets the first entry of Screen.AllScreens, which is not checked
        /// to be the primary display, and adds a new Closed handler on every call.
        /// </summary>
        private void TheGeneralActionBeforeShowShoulderSurfingReminder()
        {
            string screenDeviceName = Forms.Screen.AllScreens[0].DeviceName;
            ShoulderSurfingReminderWindow.SingleInstance.Closed += (object sender2, System.EventArgs e2) =>
            {
                // Closing the window shuts down its dispatcher, which ends UI work queued on that
                // thread.
                ShoulderSurfingReminderWindow.SingleInstance.Dispatcher.InvokeShutdown();
            };

            // Show makes the window visible; ShowOnScreen then sizes it to the screen's working
            // area and forces it topmost.
            ShoulderSurfingReminderWindow.SingleInstance.Show();
            ShoulderSurfingReminderWindow.SingleInstance.ShowOnScreen(screenDeviceName);
        }
    }
}
