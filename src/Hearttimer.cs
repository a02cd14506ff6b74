/*
 * Keeps a saved count of lives, each missing life coming back after three minutes.
 * HeartReloadTimes holds, in order, the moment each missing life returns, each entry three minutes
 * after the one before. Load rebuilds the count and that list from PlayerPrefs, DecreaseHeart
 * appends to the list, Update pops due entries and adds lives, and Saves writes everything back.
 * When the "wuxian" pref is 1, DecreaseHeart and IncreseHeart do nothing; BuyHeart sets that pref.
 * The component survives scene loads and is reached through the static instence field.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Hearttimer : MonoBehaviour
{

    public static Hearttimer instence;
    private int _Heart;
    public static int MAX_HEART = 5;
    private static TimeSpan HEART_RELOAD_TIME = new TimeSpan(0, 3, 0);
    private List<DateTime> HeartReloadTimes = new List<DateTime>();
    /// <summary>
    /// This is the time left until the next refill, and it is zero when none is pending. Update
    /// sets it, and IncreseHeart uses it to restart the refill schedule.
    /// </summary>
    private TimeSpan _NextHeart = new TimeSpan(0);
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        instence = this;
        Load();
        Debug.Log("heart_min_back");
    }

    void Start()
    {
        
    }

    public void Load()
    {

        // A cap saved earlier replaces the default of 5.
        MAX_HEART = PlayerPrefs.GetInt("MAX_HEART", MAX_HEART);
        _Heart = PlayerPrefs.GetInt("Heart", MAX_HEART);
        if (_Heart < 0)
        {
            _Heart = 0;
        }

        string timeInfo = PlayerPrefs.GetString("HeartReloadTimes", string.Empty);
        // Times are stored as comma-separated DateTime ticks. Empty pieces are skipped, so an
        // empty string gives an empty list.
        string[] times = timeInfo.Split(',');
        for (int i = 0; i < times.Length; ++i)
        {
            if (times[i].Length > 0)
            {
                HeartReloadTimes.Add(new DateTime(System.Int64.Parse(times[i])));
            }
        }
        int needTime = MAX_HEART - _Heart;
        if (needTime < 0)
        {
            needTime = 0;
        }
        // If the saved times don't match the number of missing lives, the schedule is rebuilt from
        // now. For example, 2 of 5 lives gives three entries, 3, 6 and 9 minutes ahead, because
        // DecreaseHeart(true) only appends a time.
        if (needTime != HeartReloadTimes.Count)
        {
            HeartReloadTimes.Clear();
            for (int i = 0; i < needTime; ++i)
                this.DecreaseHeart(true);
        }
    }

    /// <summary>
    /// With onlyReloadTime set, this only schedules a refill and works even at zero lives;
    /// otherwise it needs at least one life and also takes it away.
    /// </summary>
    public void DecreaseHeart(bool onlyReloadTime = false)
    {
        if (PlayerPrefs.GetInt("wuxian") == 1)
            return;
        if (_Heart <= 0 && !onlyReloadTime)
            return;

        if (_Heart <= MAX_HEART)
        {
            // Each new refill time is three minutes after the last pending one, or three minutes
            // from now if none is pending.
            int count = HeartReloadTimes.Count;
            if (count == 0)
            {
                HeartReloadTimes.Add(System.DateTime.Now + HEART_RELOAD_TIME);
            }
            else
            {
                HeartReloadTimes.Add(HeartReloadTimes[count - 1] + HEART_RELOAD_TIME);
            }
        }
        if (!onlyReloadTime)
        {
            _Heart--;
        }
    }
    public void Saves()
    {
        PlayerPrefs.SetInt("Heart", Heart);
        PlayerPrefs.SetInt("MAX_HEART", MAX_HEART);
        //存储时间戳
        string timeTick = string.Empty;
        for (int i = 0; i < HeartReloadTimes.Count; ++i)
        {
            if (i > 0)
            {
                timeTick += ",";
            }
            timeTick += HeartReloadTimes[i].Ticks.ToString();
        }
        PlayerPrefs.SetString("HeartReloadTimes", timeTick);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Walks the list from the front. Every time that has passed is removed and adds one life,
    /// capped at MAX_HEART, so several lives can return in one frame after a long absence. The
    /// first future time sets _NextHeart and stops the walk. Everything is then written to
    /// PlayerPrefs on every frame.
    /// </summary>
    void Update()
    {
        PlayerPrefs.SetInt("Heart", _Heart);
        DateTime now = DateTime.Now;
        int i = 0;
        while (i < HeartReloadTimes.Count)
        {
            if (now >= HeartReloadTimes[i])
            {
                _NextHeart = new TimeSpan(0);
                HeartReloadTimes.RemoveAt(i);
                _Heart += 1;
                if (_Heart > MAX_HEART)
                {
                    _Heart = MAX_HEART;
                }
            }
            else
            {
                _NextHeart = HeartReloadTimes[i] - now;
                break;
            }
        }
        Saves();
    }

    public int Heart
    {
        get
        {
            return _Heart;
        }
    }

    public TimeSpan NextHeartLevel
    {
        get
        {
            return _NextHeart;
        }
    }

    /// <summary>
    /// Adds c lives and drops c pending refills. The rest are rebuilt three minutes apart, starting
    /// at now plus _NextHeart. For example, with 3 pending and c = 1, two entries are made: one at
    /// the current countdown and one three minutes after it.
    /// </summary>
    public void IncreseHeart(uint c)
    {
        if (PlayerPrefs.GetInt("wuxian") == 1)
            return;
        _Heart += (int)c;
        int refreshCount = HeartReloadTimes.Count - (int)c;
        HeartReloadTimes.Clear();
        if (refreshCount > 0)
        {
            DateTime lastTime = System.DateTime.Now + _NextHeart;
            for (int i = 0; i < refreshCount; ++i)
            {
                HeartReloadTimes.Add(lastTime);
                lastTime += HEART_RELOAD_TIME;
            }
        }
    }

    /// <summary>
    /// Sets lives to MAX_HEART and writes "wuxian" = 1, after which DecreaseHeart and IncreseHeart
    /// return at once.
    /// </summary>
    public void BuyHeart()
    {
        _Heart = MAX_HEART;
        PlayerPrefs.SetInt("Heart", _Heart);
        PlayerPrefs.SetInt("wuxian", 1);
    }

    /// <summary>
    /// Grants 50 lives through IncreseHeart and saves at once. It has no effect once "wuxian" is 1.
    /// </summary>
    public void buyheart()
    {
        IncreseHeart(50);
        Saves();
    }
}
