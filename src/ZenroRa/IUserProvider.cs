/*
 * Factory contract whose CreateUser method returns a User.
 */
namespace ZenroRa
{
	public interface IUserProvider
	{
		User CreateUser ();
	}
}
