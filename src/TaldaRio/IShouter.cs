using System.Collections.Generic;
using TaldaRio;
using UnityEngine;
using System;

namespace TaldaRio
{
	/// <summary>
	/// Interface of the game shouter.
	/// </summary>
	public interface IShouter
	{
		/// <summary>
		/// Registers the given shout bank.
		/// </summary>
		/// 
		/// <param name="bank">Bank to register.</param>
		/// 
		/// <returns><code>true</code> if the bank was initialized and registered successfully.</returns>
		bool RegisterBank(ShouterBank bank);

		/// <summary>
		/// Registers the given shout banks.
		/// </summary>
		/// 
		/// <param name="banks">List of banks to register.</param>
		/// 
		/// <returns><code>true</code> if all banks were initialized and registered successfully.</returns>
		bool RegisterBanks(List<ShouterBank> banks);

		/// <summary>
		/// Unregisters the given shout bank.
		/// </summary>
		/// 
		/// <param name="bank">Bank to unregister.</param>
		/// 
		/// <returns><code>true</code> if the given bank was found and successfully unregistered.</returns>
		bool UnregisterBank(ShouterBank bank);

		/// <summary>
		/// Unregisters the given shout banks.
		/// </summary>
		/// 
		/// <param name="bank">List of banks to unregister.</param>
		/// 
		/// <returns><code>true</code> if at least one of the given banks was found and successfully unregistered.</returns>
		bool UnregisterBanks(List<ShouterBank> bank);

		/// <summary>
		/// Gets the shout bank from the given shout key.
		/// </summary>
		/// 
		/// <param name="shout">Key of the shout bank.</param>
		/// 
		/// <returns>The shout bank with the given shout key or <code>null</code> if it was not found.</returns>
		ShouterBank GetShouterBank(string shout);

		/// <summary>
		/// Gets the registered shout keys.
		/// </summary>
		/// 
		/// <returns>List of the registered keys.</returns>
		List<string> GetKeys();

		/// <summary>
		/// Determines whether the bank with the given shout key exists or not.
		/// </summary>
		/// <param name="shout">Key of the shout.</param>
		/// <returns><code>true</code> if the shout key exists and has at least one audio clip.</returns>
		bool HasShout(string shout);

		/// <summary>
		/// Shout a sound from the bank with the given shout key.
		/// </summary>
		/// <param name="shout">Shout key for the sound to shout.</param>
		/// <returns>The audio source instance.</returns>
		AudioSource Shout(string shout, System.Action onFinished = null);

		/// <summary>
		/// Shout a sound from the bank with the given shout key and audio clip index.
		/// </summary>
		/// <param name="shout">Shout key for the sound to shout.</param>
		/// <param name="index">Index of the audio clip to shout.</param>
		/// <returns>The audio source instance.</returns>
		AudioSource Shout(string shout, int index, System.Action onFinished = null);

		/// <summary>
		/// Gets the active loop for a shout key. The overload below takes the key as an enum value.
		/// </summary>
		LoopSource GetActiveShoutLoop(string shout);

		LoopSource GetActiveShoutLoop(Enum shout);

		/// <summary>
		/// Shout a looping sound from the bank with the given shout key.
		/// </summary>
		/// <param name="shout"></param>
		/// <returns></returns>
		AudioSource ShoutLoop(string shout);

		/// <summary>
		/// Stops the loops that belong to the given bank.
		/// </summary>
		void StopLoopsFrom(ShouterBank bank);

		/// <summary>
		/// fade defaults to true and the fade time to 0.25 seconds. The parameter is spelled
		/// fateTime, so named arguments must use that spelling.
		/// </summary>
		void StopShoutLoop(string shout, bool fade = true, float fateTime = 0.25f);

		/// <summary>
		/// Enum-key variant of the string overload above, with the same fateTime spelling and
		/// defaults.
		/// </summary>
		void StopShoutLoop(Enum shout, bool fade = true, float fateTime = 0.25f);

		/// <summary>
		/// Unlike StopShoutLoop, this takes no fade parameters.
		/// </summary>
		void ClearShoutLoop(string shout);

		void ClearShoutLoop(Enum shout);

		#region Enum Key variants

		/// <summary>
		/// Shout a sound from the bank with the given shout key.
		/// </summary>
		/// <param name="shout">Shout key for the sound to shout.</param>
		/// <returns>The audio source instance.</returns>
		AudioSource Shout(Enum shout, System.Action onFinished = null);

		/// <summary>
		/// Shout a sound from the bank with the given shout key and audio clip index.
		/// </summary>
		/// <param name="shout">Shout key for the sound to shout.</param>
		/// <param name="index">Index of the audio clip to shout.</param>
		/// <returns>The audio source instance.</returns>
		AudioSource Shout(Enum shout, int index, System.Action onFinished = null);

		/// <summary>
		/// Shout a looping sound from the bank with the given shout key.
		/// </summary>
		/// <param name="shout"></param>
		/// <returns></returns>
		AudioSource ShoutLoop(Enum shout);

		#endregion

		/// <summary>
		/// Returns an AudioSource for the shout. loop asks for a looping source.
		/// </summary>
		AudioSource LoadShout(string shout, bool loop);

		AudioSource LoadShout(Enum shout, bool loop);

		/// <summary>
		/// Returns nothing, unlike Shout, so callers get no AudioSource back.
		/// </summary>
		void QueueShout(string shout);

		void QueueShout(Enum shout);

		bool IsMusicPlaying();

		void MuteMusic(bool mute);

		void EnableMusic(bool enable);

		/// <summary>
		/// volume defaults to -1 when omitted. The result is a bool, and the music source itself
		/// comes from GetCurrentMusic.
		/// </summary>
		bool ShoutMusic(string shout, float volume = -1);

		/// <summary>
		/// Enum-key variant with the same volume default of -1.
		/// </summary>
		bool ShoutMusic(Enum shout, float volume = -1);

		AudioSource GetCurrentMusic();
	}
}
