/*
 * Component contract whose only operation is Clear, taking no arguments.
 */
namespace Map
{
	public interface ISurroundPointComp
	{
		void Clear();
	}
}
