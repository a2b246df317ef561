/*
 * Holds animation banks by key, plus a per-clip frame cache that lets clips of the same symbol
 * resume from a shared frame. Animation lookups search every registered bank, and a bank
 * registered under an existing key replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using TaldaRio;

/// <summary>The game's animation banks by key and the frame cache that keeps clips of the same symbol in step.</summary>
public class LocoSlotsAnimationManager : PersistentSingleton<LocoSlotsAnimationManager, ReuseGameObject>, IAnimationManager
{
    private readonly Dictionary<string, AnimationBank> banks = new Dictionary<string, AnimationBank>();
    private readonly Dictionary<tk2dSpriteAnimationClip, int> frameCache = new Dictionary<tk2dSpriteAnimationClip, int>();

    public bool RegisterBank(AnimationBank bank)
    {
        // A null bank, an empty key or a failed Init rejects the bank; the same key overwrites the
        // previous bank.
        if (!bank || string.IsNullOrEmpty(bank.Key) || !bank.Init()) return false;
        banks[bank.Key] = bank;
        return true;
    }

    public bool RegisterBanks(List<AnimationBank> newBanks)
    {
        bool all = true;
        // &= keeps registering the remaining banks after a failure; the result is true only if
        // every bank registered.
        foreach (AnimationBank bank in newBanks) all &= RegisterBank(bank);
        return all;
    }

    public bool UnregisterBank(AnimationBank bank)
    {
        AnimationBank registered;
        // The bank is removed only if it is the very one registered under its key, so a newer bank
        // under that key stays.
        if (!bank || !banks.TryGetValue(bank.Key, out registered) || registered != bank) return false;
        return banks.Remove(bank.Key);
    }

    public bool UnregisterBanks(List<AnimationBank> oldBanks)
    {
        bool any = false;
        // The result is true if at least one bank was removed.
        foreach (AnimationBank bank in oldBanks) any |= UnregisterBank(bank);
        return any;
    }

    public AnimationBank GetBank(string key)
    {
        AnimationBank bank;
        // The trailing bank test also treats a destroyed Unity object as absent.
        return key != null && banks.TryGetValue(key, out bank) && bank ? bank : null;
    }

    public int GetCachedFrame(tk2dSpriteAnimationClip clip)
    {
        int frame;
        // An uncached or null clip starts at frame 0.
        return clip != null && frameCache.TryGetValue(clip, out frame) ? frame : 0;
    }

    public void UpdateFrameCache(tk2dSpriteAnimationClip clip, int frame)
    {
        if (clip != null) frameCache[clip] = frame;
    }

    public void ClearFrameCache(tk2dSpriteAnimationClip clip)
    {
        if (clip != null) frameCache.Remove(clip);
    }

    public void ResetFrameCache()
    {
        frameCache.Clear();
    }

    public AnimBundle.AnimationDefinition GetAnimation(string animationKey)
    {
        // The first bank that has the key wins. Dictionary enumeration order is not guaranteed, so
        // duplicate keys across banks give an unspecified winner.
        foreach (AnimationBank bank in banks.Values)
        {
            AnimBundle.AnimationDefinition animation = bank ? bank.GetAnimation(animationKey) : null;
            if (animation != null) return animation;
        }
        return null;
    }

    public AnimBundle.AnimationDefinition GetAnimation(Enum animation)
    {
        // Enum values are looked up by their name.
        return GetAnimation(animation.ToString());
    }

    public bool HasAnimation(string animationKey)
    {
        return GetAnimation(animationKey) != null;
    }

    public bool HasAnimation(Enum animation)
    {
        return HasAnimation(animation.ToString());
    }
}
