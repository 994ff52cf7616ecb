/*
 * Holds a Facebook friend, a username mesh and a rank icon, with no logic.
 */
using UnityEngine;

public class FacebookInviteLabel : MonoBehaviour {

	public FacebookWrapper.Friend friend;
	public tk2dTextMesh username;
	public GeekSprite rankIcon;
}
