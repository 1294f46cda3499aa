// Stand-in for Xamarin.Essentials.DeviceInfo, DevicePlatform, DeviceIdiom and DeviceType: the
// host runs the app as the Android device, so the platform is Android, the model and OS version
// are this machine's.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// Always Phone in this stub, whatever the host; Essentials reports the device's actual
        /// idiom.
        /// </summary>
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        // The host is the device the technician holds (its `scan` feeds the camera scanner).
        public static DeviceType DeviceType => DeviceType.Physical;

        public static string Model => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();
    }

    public enum DeviceType
    {
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        DevicePlatform(string devicePlatform) => this.devicePlatform = devicePlatform;

        public bool Equals(DevicePlatform other) => string.Equals(devicePlatform, other.devicePlatform, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform == null ? 0 : devicePlatform.GetHashCode();

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string deviceIdiom;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");

        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");

        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        DeviceIdiom(string deviceIdiom) => this.deviceIdiom = deviceIdiom;

        public bool Equals(DeviceIdiom other) => string.Equals(deviceIdiom, other.deviceIdiom, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => deviceIdiom == null ? 0 : deviceIdiom.GetHashCode();

        public override string ToString() => deviceIdiom ?? string.Empty;
    }
}
