/*
 * Singleton over three balances kept in prefs. Vang is spent only when enough is held, and each
 * change is announced through OnVangChanged. TotalTien is a plain int. Each rise of TotalHuyChuong
 * is also added to AllHuyChuong, which no setter here lowers. The double values go through
 * GetDoublePref and SetDoublePref as invariant strings.
 */
using System;
using System.Globalization;
using UnityEngine;

public class VangManager
{
    /// <summary>
    /// Raised after every vang write, even an AddVang of 0; changes to tien or HuyChuong do not
    /// raise it.
    /// </summary>
    public static Action OnVangChanged;

    private const string VANG_KEY = "vang";
    private const string TIEN_KEY = "tien";
    private const string HUY_CHUONG_KEY = "huychuong";
    private const string ALL_HUY_CHUONG_KEY = "all_huychuong";

    private static VangManager instance;

    public static VangManager GetInstance()
    {
        if (instance == null)
        {
            instance = new VangManager();
        }
        return instance;
    }

    public double GetVang()
    {
        return GetDoublePref(VANG_KEY);
    }

    public void AddVang(double value)
    {
        SetVang(GetVang() + value);
    }

    public bool SpendVang(double value)
    {
        double vang = GetVang();
        // A short balance returns false and changes nothing; an equal balance is spent down to 0.
        if (vang < value)
        {
            return false;
        }
        SetVang(vang - value);
        return true;
    }

    public int TotalTien
    {
        get
        {
            return Constant.GetIntPref(TIEN_KEY, 0);
        }

        set
        {
            Constant.SetIntPref(TIEN_KEY, value);
        }
    }

    public double TotalHuyChuong
    {
        get
        {
            return GetDoublePref(HUY_CHUONG_KEY);
        }

        set
        {
            // Only rises count toward AllHuyChuong: going from 10 to 25 adds 15 to it, while going
            // from 25 to 5 leaves it as it was.
            double added = value - GetDoublePref(HUY_CHUONG_KEY);
            if (added > 0)
            {
                SetDoublePref(ALL_HUY_CHUONG_KEY, AllHuyChuong + added);
            }
            SetDoublePref(HUY_CHUONG_KEY, value);
        }
    }

    public double AllHuyChuong
    {
        get
        {
            return GetDoublePref(ALL_HUY_CHUONG_KEY);
        }
    }

    void SetVang(double value)
    {
        SetDoublePref(VANG_KEY, value);
        if (OnVangChanged != null)
        {
            OnVangChanged();
        }
    }

    // Doubles are kept as round-trip strings, since the float prefs would lose large coin values.
    static double GetDoublePref(string key)
    {
        string raw = Constant.GetStringPref(key, "0");
        double value;
        if (double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        // A missing key reads as "0", and a stored string that does not parse also gives 0.
        return 0;
    }

    static void SetDoublePref(string key, double value)
    {
        Constant.SetStringPref(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
