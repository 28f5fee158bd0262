/*
 * Red point update hook that receives a float deltaTime on each call.
 */
namespace Red
{
	public interface IRedUpdate
	{
		void Update(float deltaTime);
	}
}
