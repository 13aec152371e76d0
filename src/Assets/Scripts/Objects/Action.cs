/*
 * An abstract Controls.Action with only a protected constructor, so instances come only from
 * subclasses.
 */
namespace Controls
{
	public abstract class Action
	{
		protected Action()
		{
		}
	}
}
