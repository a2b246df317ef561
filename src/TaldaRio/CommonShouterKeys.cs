namespace TaldaRio
{
	/// <summary>
	/// Enum representing the loaded shout type constants from bundle.
	/// </summary>
	public enum CommonShouterKeys
	{
		/// <summary>
		/// The values are implicit, 0 to 7. Add new keys at the end so the existing numbers stay
		/// unchanged.
		/// </summary>
		BackgroundMusic,			//< Representation for all menu background music
		BackgroundMusicGame,		//< Representation for game menu background music
		BackgroundMusicEntry,		//< Representation for entry menu background music
		Welcome,					//< Hello when user entering the game
		WelcomeGame,				//< Hello when user entered the game
		ButtonClick,				//< When user clicked something
		QuizSuccess,				//< On quiz state, when the user name got successfull recognized
		QuizFailure					//< On quiz state, when the user name was failed to be recognized
	}


}
