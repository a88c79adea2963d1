namespace CE.Element.BasicElement
{
    /// <summary>
	/// Interface for element creator.
	/// </summary>
	internal interface ICEElementCreator
	{
		/// <summary>
		/// Returns whether an element was created for sClassName.
		/// </summary>
		bool CreateBasicElement(string sClassName, out CCEBasicElement basicElement);
	}
}
