/*
 * Plays the game's sounds from banks of clips keyed by name, registered in Awake from two bank
 * definitions over the same Resources folder. One-shot shouts borrow a pooled AudioSource from
 * FreeSource, which reuses a source only once it is idle and held by no loop or by the queue.
 * Loops are remembered by key so they can later be stopped or faded, and the queue plays its keys
 * one after another from Update. Music has its own source that is kept outside the pool. Every
 * source is a component on this object, which survives scene loads, and the enum overloads and
 * static helpers forward to the string methods by the enum member's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

/// <summary>The game's sound player: one bank per key, pooled one-shot sources, loops by key, a shout queue and the music.</summary>
public class LocoSlotsShouter : Singleton<LocoSlotsShouter, SingletonNoFeatures>, IShouter
{
    /// <summary>Resources folder of the clips: one clip per key.</summary>
    public const string CLIP_FOLDER = "LocoSlots/Sounds";

    /// <summary>
    /// Each member name is the bank key that the enum overloads look up through shout.ToString(),
    /// so renaming a member changes which bank it plays.
    /// </summary>
    public enum LSSoundKeys
    {
        // Slot0..Slot11 must stay consecutive: a symbol id maps to Slot0 + id.
        Slot0, Slot1, Slot2, Slot3, Slot4, Slot5, Slot6, Slot7, Slot8, Slot9, Slot10, Slot11,
        Slot,
        Wheel,
        CollectDiamonds,
        CurtainClose,
        CurtainOpen,
        SoundEffect01,
        BonusOpen,
        BonusReveal,
        BonusSpecialReveal,
        BonusBadReveal,
        BonusWin,
        BonusChanceWin,
        BonusLose,
        BonusGood,
        BonusBad,
        BonusKeyTurn,
        BonusOpenDoor,
        GameOver,
        // ExplainBonus0..ExplainBonus4 must stay consecutive: ShoutExplainBonusStatic(i) plays ExplainBonus0 + i.
        ExplainBonus0, ExplainBonus1, ExplainBonus2, ExplainBonus3, ExplainBonus4,
        Wagon,
        WagonStop,
    }

    /// <summary>
    /// Holds one bank per key; registering a bank under a key already in use replaces the earlier
    /// bank.
    /// </summary>
    private readonly Dictionary<string, ShouterBank> banks = new Dictionary<string, ShouterBank>();
    /// <summary>
    /// An entry stays until StopShoutLoop removes it, and while it stays, its source is kept out of
    /// the free pool.
    /// </summary>
    private readonly Dictionary<string, LoopSource> loops = new Dictionary<string, LoopSource>();
    /// <summary>
    /// Pool of sources for one-shots and loops; it grows when no member is free, and nothing here
    /// removes entries.
    /// </summary>
    private readonly List<AudioSource> sources = new List<AudioSource>();
    private readonly Queue<string> queue = new Queue<string>();
    /// <summary>
    /// Source of the queued shout now playing; FreeSource skips it, so a one-shot cannot take it
    /// over mid-clip.
    /// </summary>
    private AudioSource queuedSource;
    private AudioSource musicSource;
    private string musicKey;
    /// <summary>
    /// ShoutMusic checks this flag, so a new track is only stored while music is disabled and waits
    /// for EnableMusic(true).
    /// </summary>
    private bool musicEnabled = true;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        // Created before any bank and never added to sources, so FreeSource can never hand out the
        // music source.
        musicSource = NewSource();
        // The Loco banks go in first, so a common key with the same name would replace the Loco
        // bank, because RegisterBank overwrites.
        RegisterBanks(new LocoShouterBankDefinition().CreateBanks(CLIP_FOLDER));
        RegisterBanks(new CommonBankDefinition().CreateBanks(CLIP_FOLDER));
    }

    private class CommonBankDefinition : TaldaRio.RSG.ShouterBankDefinition
    {
        public override List<string> GetKeys()
        {
            return typeof(CommonShouterKeys).EnumNames();
        }
    }

    private void Update()
    {
        // The next queued key starts only after the previous queued clip has stopped, so queued
        // shouts never overlap one another.
        if (queue.Count > 0 && !queuedSource.isPlayingSafe())
        {
            queuedSource = Shout(queue.Dequeue());
        }
    }

    #region Banks

    public bool RegisterBank(ShouterBank bank)
    {
        // Null banks and empty keys are refused, which is what makes RegisterBanks return false.
        if (bank == null || string.IsNullOrEmpty(bank.Key)) return false;
        banks[bank.Key] = bank;
        return true;
    }

    public bool RegisterBanks(List<ShouterBank> newBanks)
    {
        bool all = true;
        // The &= operator does not short-circuit, so every bank is still tried after one fails.
        foreach (ShouterBank bank in newBanks) all &= RegisterBank(bank);
        return all;
    }

    public bool UnregisterBank(ShouterBank bank)
    {
        // Only the exact instance registered under the key is removed, so a stale bank whose key
        // was overwritten leaves the newer bank and its loops alone.
        if (bank == null || !banks.ContainsKey(bank.Key) || banks[bank.Key] != bank) return false;
        // Stops this bank's loops at once, without a fade, so none keeps playing after the bank is
        // gone.
        StopLoopsFrom(bank);
        return banks.Remove(bank.Key);
    }

    public bool UnregisterBanks(List<ShouterBank> oldBanks)
    {
        bool any = false;
        foreach (ShouterBank bank in oldBanks) any |= UnregisterBank(bank);
        return any;
    }

    public ShouterBank GetShouterBank(string shout)
    {
        ShouterBank bank;
        return shout != null && banks.TryGetValue(shout, out bank) ? bank : null;
    }

    public List<string> GetKeys()
    {
        // Returns a copy, so callers cannot change the registry through the list.
        return new List<string>(banks.Keys);
    }

    public bool HasShout(string shout)
    {
        ShouterBank bank = GetShouterBank(shout);
        return bank != null && bank.HasClips;
    }

    #endregion

    #region Shouts

    public AudioSource Shout(string shout, Action onFinished = null)
    {
        return Shout(shout, -1, onFinished);
    }

    /// <summary>Plays one clip of the bank (index -1: a random one); onFinished runs when it ends, at once when nothing plays.</summary>
    public AudioSource Shout(string shout, int index, Action onFinished = null)
    {
        AudioSource source = Prepare(shout, index, false, FreeSource());
        if (source) source.Play();
        // The callback waits for the source to stop; when nothing plays, WaitEnd calls it right
        // away, inside StartCoroutine.
        if (onFinished != null) StartCoroutine(WaitEnd(source, onFinished));
        return source;
    }

    public AudioSource ShoutLoop(string shout)
    {
        LoopSource active = GetActiveShoutLoop(shout);
        // A second call for a key that is still playing returns the running source instead of
        // starting a second copy.
        if (active != null && active.Audio.isPlayingSafe()) return active.Audio;

        AudioSource source = Prepare(shout, -1, true, FreeSource());
        if (!source) return null;
        source.Play();
        // The bank is stored with the loop so that StopLoopsFrom can find it when the bank is
        // unregistered.
        loops[shout] = new LoopSource(shout, GetShouterBank(shout), source);
        return source;
    }

    public LoopSource GetActiveShoutLoop(string shout)
    {
        LoopSource loop;
        return shout != null && loops.TryGetValue(shout, out loop) ? loop : null;
    }

    public void StopLoopsFrom(ShouterBank bank)
    {
        // Iterates over a copy because StopShoutLoop removes entries from loops, which would break
        // a live enumerator.
        foreach (LoopSource loop in new List<LoopSource>(loops.Values))
        {
            if (loop.Bank == bank) StopShoutLoop(loop.Key, false);
        }
    }

    /// <summary>Stops the loop of the key, at once or fading out over fateTime seconds.</summary>
    public void StopShoutLoop(string shout, bool fade = true, float fateTime = 0.25f)
    {
        LoopSource loop = GetActiveShoutLoop(shout);
        if (loop == null) return;
        // Removed before the fade starts, so a new ShoutLoop for the key gets a fresh source while
        // the old one fades; FreeSource skips the old source until its Stop.
        loops.Remove(shout);
        // The source fades only when fading is asked for, the time is positive and the source is
        // still playing; otherwise it stops at once.
        if (fade && fateTime > 0f && loop.Audio.isPlayingSafe())
        {
            StartCoroutine(FadeOut(loop.Audio, fateTime));
        }
        else
        {
            loop.Audio.Stop();
        }
    }

    public void ClearShoutLoop(string shout)
    {
        StopShoutLoop(shout, false);
    }

    /// <summary>An AudioSource with the shout's clip, ready to play; null without clips.</summary>
    public AudioSource LoadShout(string shout, bool loop)
    {
        // The new source is never added to the pool, so FreeSource never reuses it and the caller
        // decides when it plays.
        return Prepare(shout, -1, loop, NewSource());
    }

    public void QueueShout(string shout)
    {
        // Keys without clips are dropped here, so Update never waits on a queued key that would
        // play nothing.
        if (HasShout(shout)) queue.Enqueue(shout);
    }

    #endregion

    #region Music

    public bool IsMusicPlaying()
    {
        return musicSource.isPlaying;
    }

    public void MuteMusic(bool mute)
    {
        // Muting keeps the track running silently, whereas EnableMusic(false) stops it.
        musicSource.mute = mute;
    }

    public void EnableMusic(bool enable)
    {
        musicEnabled = enable;
        // Since disabling stops the track instead of pausing it, enabling again restarts the last
        // ShoutMusic clip from its beginning.
        if (!enable) musicSource.Stop();
        else if (musicSource.clip != null && !musicSource.isPlaying) musicSource.Play();
    }

    /// <summary>Loops the shout as the music (volume -1: the bank's volume); false when it has no clip.</summary>
    public bool ShoutMusic(string shout, float volume = -1)
    {
        ShouterBank bank = GetShouterBank(shout);
        if (bank == null || !bank.HasClips) return false;
        // The same key while it is playing is left untouched, so the track does not restart; the
        // volume argument is ignored in that case.
        if (musicKey == shout && musicSource.isPlaying) return true;

        musicKey = shout;
        musicSource.clip = bank.GetClip();
        musicSource.loop = true;
        // A volume of -1 (or any negative number) takes bank.Volume, 0.5 gives 0.5, and 0 gives
        // silence.
        musicSource.volume = volume < 0 ? bank.Volume : volume;
        if (musicEnabled) musicSource.Play();
        return true;
    }

    public AudioSource GetCurrentMusic()
    {
        return musicSource;
    }

    #endregion

    #region Enum key variants

    public AudioSource Shout(Enum shout, Action onFinished = null) { return Shout(shout.ToString(), onFinished); }
    public AudioSource Shout(Enum shout, int index, Action onFinished = null) { return Shout(shout.ToString(), index, onFinished); }
    public AudioSource ShoutLoop(Enum shout) { return ShoutLoop(shout.ToString()); }
    public LoopSource GetActiveShoutLoop(Enum shout) { return GetActiveShoutLoop(shout.ToString()); }
    public void StopShoutLoop(Enum shout, bool fade = true, float fateTime = 0.25f) { StopShoutLoop(shout.ToString(), fade, fateTime); }
    public void ClearShoutLoop(Enum shout) { ClearShoutLoop(shout.ToString()); }
    public AudioSource LoadShout(Enum shout, bool loop) { return LoadShout(shout.ToString(), loop); }
    public void QueueShout(Enum shout) { QueueShout(shout.ToString()); }
    public bool ShoutMusic(Enum shout, float volume = -1) { return ShoutMusic(shout.ToString(), volume); }

    #endregion

    #region Static helpers

    public static AudioSource ShoutStatic(LSSoundKeys shout)
    {
        return Instance ? Instance.Shout(shout) : null;
    }

    public static AudioSource ShoutExplainBonusStatic(int index)
    {
        // The index is clamped to 0..4 (ExplainBonus4 - ExplainBonus0 is 4): 7 plays
        // ExplainBonus4, -2 plays ExplainBonus0 and 2 plays ExplainBonus2.
        return ShoutStatic(LSSoundKeys.ExplainBonus0 + Mathf.Clamp(index, 0, LSSoundKeys.ExplainBonus4 - LSSoundKeys.ExplainBonus0));
    }

    public static void ShoutWagonStartStatic()
    {
        if (Instance) Instance.ShoutLoop(LSSoundKeys.Wagon);
    }

    public static void ShoutWagonStopStatic()
    {
        if (!Instance) return;
        // The wagon loop fades out over the default 0.25 s while WagonStop plays on another pooled
        // source.
        Instance.StopShoutLoop(LSSoundKeys.Wagon);
        Instance.Shout(LSSoundKeys.WagonStop);
    }

    public static void StopShoutWheelStatic()
    {
        if (Instance) Instance.StopShoutLoop(LSSoundKeys.Wheel);
    }

    #endregion

    private AudioSource Prepare(string shout, int index, bool loop, AudioSource source)
    {
        ShouterBank bank = GetShouterBank(shout);
        AudioClip clip = bank != null ? bank.GetClip(index) : null;
        if (clip == null) return null;
        source.clip = clip;
        source.loop = loop;
        // Clip, loop and volume are all set on each use, because a pooled source keeps its
        // settings from the last shout.
        source.volume = bank.Volume;
        return source;
    }

    private AudioSource NewSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        // Keeps a freshly added source silent until Play is called.
        source.playOnAwake = false;
        return source;
    }

    // A source that plays nothing and belongs to no loop, the music or the queue.
    private AudioSource FreeSource()
    {
        foreach (AudioSource source in sources)
        {
            // Music and LoadShout sources are not in this list, so only pooled sources are ever
            // returned here.
            if (!source.isPlaying && source != queuedSource && !IsLoopSource(source)) return source;
        }
        AudioSource created = NewSource();
        sources.Add(created);
        return created;
    }

    private bool IsLoopSource(AudioSource source)
    {
        foreach (LoopSource loop in loops.Values)
        {
            if (loop.Audio == source) return true;
        }
        return false;
    }

    private IEnumerator WaitEnd(AudioSource source, Action onFinished)
    {
        while (source.isPlayingSafe()) yield return null;
        onFinished();
    }

    private IEnumerator FadeOut(AudioSource source, float seconds)
    {
        // For example, with start 0.8 and 0.25 s, the volume is 0.4 at t = 0.125; the loop also
        // ends early if something else stops the source.
        float start = source.volume;
        for (float t = 0f; t < seconds && source.isPlaying; t += Time.deltaTime)
        {
            source.volume = start * (1f - t / seconds);
            yield return null;
        }
        source.Stop();
        // Restores the volume after Stop, so the pooled source does not keep the faded level.
        source.volume = start;
    }
}
