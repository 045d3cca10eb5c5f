/*
 * Builds per-user paths under local application data for settings and license storage, and names
 * the trial and registration files kept there.
 */
using System;
using System.IO;

namespace License
{
    public static class LocalFolders
    {
        private static string LocalApplicationFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BradaVik", "ImageDebugger");
        public static string LocalSettingFolder => Path.Combine(LocalApplicationFolder, "Setting");
        public static string LicenseFolder => Path.Combine(LocalApplicationFolder, "License");
        public static string TrialFileName => "Trial4.bin";
        public static string RegisterFileName => "Register.bin";
    }
}
