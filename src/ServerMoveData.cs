/*
 * Holds one player's move from the server, and ToString joins the player, the bonus and the raw
 * data entries.
 */
using UnityEngine;

public class ServerMoveData {
	public int playerId;
	public int bonusId;
	public string[] data;

	public override string ToString()
	{
		// Data entries are appended without separators: player 2, bonus 0 and data a and b give
		// p:2, b:0ab.
		string moveStr = "p:" + playerId + ", b:" + bonusId;
		for(int i=0; i<data.Length; i++)
		{
			moveStr += data[i];
		}
		return moveStr;
	}
}
