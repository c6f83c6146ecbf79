/*
 * Vibrates the device for 0.3 or 2 seconds, but only when the Vibration preference is on. An unset
 * preference counts as on, matching the default Settings shows.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Timers;

namespace BeARich.ViewModels
{
    public static class VibrationVM
    {
        public static void VibrateShort()
        {
            if (Preferences.Default.Get<bool>("Vibration", true))
            {
                Vibration.Default.Vibrate(TimeSpan.FromSeconds(0.3));
            }
        }

        public static void VibrateLong() 
        {
            if (Preferences.Default.Get<bool>("Vibration", true))
            {
                Vibration.Default.Vibrate(TimeSpan.FromSeconds(2));
            }
        }
    }
}
