/*
 * Implements IUserProvider so that each CreateUser call returns a new BMUser.
 */
using ZenroRa;

public class BMUserProvider : IUserProvider {
	public User CreateUser()
	{
		return new BMUser();
	}
}
