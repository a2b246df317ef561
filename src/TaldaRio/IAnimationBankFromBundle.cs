namespace TaldaRio
{
    /// <summary>
    /// Type definition for animation banks coming from the game asset bundle.
    /// </summary>
    public interface IAnimationBankFromBundle
    {
        /// <summary>
        /// Method called when the asset bundle of this animation bank is destroyed.
        /// </summary>
        void OnBundleDestroyed();
    }
}
