/*
 * Stores in PlayerPrefs, one entry per history type and user id, the dateAdded of the last ghost
 * played. GetPlayState compares that with a ghost's dateAdded: equal means played, none stored
 * means never played, and anything else means an older ghost was played.
 */
using UnityEngine;
using ZenroRa;

public class GhostHistory {
	public enum State {
		NeverPlayed,
		HasPlayed,
		PlayedOlder
	}

	public string type = string.Empty;

	public GhostHistory (string type) {
		this.type = type;
	}

	public State GetPlayState (Ghost ghost) {
		string state = PlayerPrefs.GetString("GhostHistory_" + type + "_" + ghost.user.id, string.Empty);
		GeekLog.Log<GhostHistory>("GetPlayState( " + ghost.id +  " " + ghost.dateAdded + " ) - " + state);
		if(state == ghost.dateAdded) {
			return State.HasPlayed;
		} else if(state == string.Empty) {
			return State.NeverPlayed;
		} else {
			return State.PlayedOlder;
		}
	}

	public void RecordPlay (Ghost ghost) {
		PlayerPrefs.SetString("GhostHistory_" + type + "_" + ghost.user.id, ghost.dateAdded);
		GeekLog.Log<GhostHistory>("RecordPlay( " + ghost.id + " " + ghost.dateAdded + " ) - " + ghost.dateAdded);
	}
}
