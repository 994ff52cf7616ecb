/*
 * One level entry: its path below Assets, whether BuildManager includes it, and whether it goes
 * first.
 */
using System;
[Serializable]
public class LevelData
{
	public string path;
	public bool include;
	public bool isDefault;
}
