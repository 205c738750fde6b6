using System;

namespace MIRIVO.Bg.CommonLib.BackgroundSysPipe
{
    public enum Command
    {
        ShowTgl_ShoulderSurfingReminder,
        ShowAdl_ShoulderSurfingReminder,
        SetCultureForShoulderSurfingNotification,
        ExitShoulderSurfing_NeedNativeCodeToHandle,
    }

    public class CommandEventArgs : EventArgs
    {
        public Command Command { get; set; }

        public Type ContentType { get; set; }

        /// <summary>
        /// A value of ContentType: the enum member, the string, the bool.
        /// </summary>
        public dynamic Content { get; set; }
    }
}
