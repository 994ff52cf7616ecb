/*
 * Serializable key plus project and instance numbers for one service.
 */
using System;
[Serializable]
public class GamenetSettings
{
	public string key;
	public int projectId;
	public int instanceId;
}
