namespace CE.Form
{
	/// <summary>
	/// Summary description for ISplashFormAgent.
	/// </summary>
	public interface ISplashFormAgent
	{
		/// <summary>
		/// Called on the agent when the splash form is hidden.
		/// </summary>
		void OnSplashHide();
	}
}
