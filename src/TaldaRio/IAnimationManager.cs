using System.Collections.Generic;
using TaldaRio;
using UnityEngine;
using System;

namespace TaldaRio
{
	/// <summary>
	/// Interface of the game animation manager.
	/// </summary>
	public interface IAnimationManager
	{
		/// <summary>
		/// Registers the given animation bank.
		/// </summary>
		/// 
		/// <param name="bank">Bank to register.</param>
		/// 
		/// <returns><code>true</code> if the bank was initialized and registered successfully.</returns>
		bool RegisterBank(AnimationBank bank);

		/// <summary>
		/// Registers the given animation banks.
		/// </summary>
		/// 
		/// <param name="banks">List of banks to register.</param>
		/// 
		/// <returns><code>true</code> if all banks were initialized and registered successfully.</returns>
		bool RegisterBanks(List<AnimationBank> banks);

		/// <summary>
		/// Unregisters the given animation bank.
		/// </summary>
		/// 
		/// <param name="bank">Bank to unregister.</param>
		/// 
		/// <returns><code>true</code> if the given bank was found and successfully unregistered.</returns>
		bool UnregisterBank(AnimationBank bank);

		/// <summary>
		/// Unregisters the given animation banks.
		/// </summary>
		/// 
		/// <param name="banks">List of banks to unregister.</param>
		/// 
		/// <returns><code>true</code> if at least one of the given banks was found and successfully unregistered.</returns>
		bool UnregisterBanks(List<AnimationBank> banks);

		/// <summary>
		/// Gets the animation bank from the given animation key.
		/// </summary>
		/// 
		/// <param name="key">Key of the animation bank.</param>
		/// 
		/// <returns>The animation bank with the given animation key or <code>null</code> if it was not found.</returns>
		AnimationBank GetBank(string key);

		/// <summary>
		/// Retrieves the cached frame of the given animation clip.
		/// </summary>
		/// 
		/// <param name="clip">Animation clip reference.</param>
		/// 
		/// <returns>Cached frame of the given animation clip.</returns>
		int GetCachedFrame(tk2dSpriteAnimationClip clip);

		/// <summary>
		/// Updates the frame cache of the given animation bank.
		/// </summary>
		/// 
		/// <param name="clip">Animation clip to be updated with the given frame.</param>
		/// <param name="frame">Frame to be set to the given animation cache.</param>
		void UpdateFrameCache(tk2dSpriteAnimationClip clip, int frame);

		/// <summary>
		/// Clears the frame cache of the given animation bank.
		/// </summary>
		/// 
		/// <param name="clip">Animation clip which cache should be cleared.</param>
		void ClearFrameCache(tk2dSpriteAnimationClip clip);

		/// <summary>
		/// Resets the frame cache.
		/// </summary>
		void ResetFrameCache();

		/// <summary>
		/// Gets the animation from the given animation key.
		/// </summary>
		/// 
		/// <param name="animationKey">Key of the animation.</param>
		/// 
		/// <returns>Animation of the given animation key of <code>null</code> if it was not found.</returns>
		AnimBundle.AnimationDefinition GetAnimation(string animationKey);

		/// <summary>
		/// Gets the animation from the given animation key.
		/// </summary>
		/// 
		/// <param name="animation">Key of the animation.</param>
		/// 
		/// <returns>Animation of the given animation key of <code>null</code> if it was not found.</returns>
		AnimBundle.AnimationDefinition GetAnimation(Enum animation);

		/// <summary>
		/// Determines whether the animation with the given animation key exists or not.
		/// </summary>
		/// 
		/// <param name="animationKey">Key of the animation.</param>
		/// 
		/// <returns><code>true</code> if the animation exists.</returns>
		bool HasAnimation(string animationKey);

		/// <summary>
		/// Determines whether the animation with the given animation key exists or not.
		/// </summary>
		/// 
		/// <param name="animation">Key of the animation.</param>
		/// 
		/// <returns><code>true</code> if the animation exists.</returns>
		bool HasAnimation(Enum animation);
	}
}
