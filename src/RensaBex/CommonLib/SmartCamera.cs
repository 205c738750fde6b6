namespace MIRIVO.Cross.SmartCamera
{
    public enum ShoulderSurfingReminderEffect
    {
        Blur = 0,
        Acrylic = 1,
        Black = 2,
        None = 3,
    }
}

namespace MIRIVO.Cross.SmartCamera.Enums
{
    public enum CpuGen
    {
        TGL,
        ADL,
    }
}
