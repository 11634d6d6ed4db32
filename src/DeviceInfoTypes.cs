using System;

namespace NativeAccess
{
    /// <summary>
    /// AC line status as the native layer reports it.
    /// </summary>
    public enum BatteryPowerStatus : byte
    {
        Offline = 0,
        Online = 1,
        BackupPower = 2,
        Unknown = 255
    }

    /// <summary>
    /// Unknown is 255, which has every bit set, so a bit test such as (status &amp; Low) != 0 also
    /// holds for Unknown; check for Unknown first.
    /// </summary>
    [Flags]
    public enum BatteryChargeStatus : byte
    {
        High = 1,
        Low = 2,
        Critical = 4,
        Charging = 8,
        NoBattery = 128,
        Unknown = 255
    }

    public enum BatteryChemistry : byte
    {
        Alkaline = 1,
        NiCd = 2,
        NiMH = 3,
        LiIon = 4,
        LiPoly = 5,
        ZincAir = 6,
        Unknown = 255
    }

    [Flags]
    public enum CellularSystem : uint
    {
        None = 0,
        IS95A = 1,
        IS95B = 2,
        CDMA1XRTT = 4,
        GSM = 8,
        GPRS = 16,
        EDGE = 32,
        EVDO = 64,
        EVDV = 128,
        UMTS = 256,
        HSDPA = 512
    }
}
