namespace CE.Element.Attribute
{
	/// <summary>
	/// Marks a control that shows and edits attributes.
	/// </summary>
	public interface ICEAttributeControl
	{
	}
}
