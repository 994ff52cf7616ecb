/*
 * Shows a player's name, colored by guest status or rank tier, and a rank icon. The icon is placed
 * horizontally from the name length with constants for each MonkeyType. SetName stores the type
 * and text, then calls SetRank, which reads both.
 */
using UnityEngine;

public class PlayerInfoLabel : MonoBehaviour
{
	public tk2dTextMesh nameLabel;
	public tk2dSprite rankIcon;

	private MonkeyType monkeyType;

	private Color guestCol1 = new Color(244/255f, 221/255f, 187/255f);
	private Color guestCol2 = new Color(107/255f, 85/255f, 37/255f);

	public void SetName(string name, int rankId, bool isGuest, MonkeyType monkeyType)
	{
		this.monkeyType = monkeyType;
		nameLabel.text = name;
		// Guest colors take precedence. Otherwise rankId up to 4 uses tier 1, 5 to 7 uses tier 2,
		// and above 7 uses tier 3; -1 falls in tier 1.
		if(isGuest)
		{
			nameLabel.color = guestCol1;
			nameLabel.color2 = guestCol2;
		}
		else if(rankId <= 4)
		{
			nameLabel.color = Rank.rank1Col1;
			nameLabel.color2 = Rank.rank1Col2;
		}
		else if(rankId <= 7)
		{
			nameLabel.color = Rank.rank2Col1;
			nameLabel.color2 = Rank.rank2Col2;
		}
		else
		{
			nameLabel.color = Rank.rank3Col1;
			nameLabel.color2 = Rank.rank3Col2;
		}

		nameLabel.Commit();

		// Runs after the name text is set, because SetRank positions the icon from that text's
		// length.
		SetRank(rankId);
	}

	public void SetRank(int rank)
	{
        // -1 hides the icon; any other value selects the sprite named "Rank_" plus the number.
        if(rank == -1)
        {
            rankIcon.gameObject.active = false;
        }
        else
        {
			rankIcon.gameObject.active = true;
			rankIcon.spriteId = rankIcon.GetSpriteIdByName("Rank_" + rank);
			Vector3 rankPos = rankIcon.gameObject.transform.localPosition;
			switch(monkeyType)
			{
				case MonkeyType.MONKEY:
					// A 12-character name is the reference length. For MONKEY, an 8-character name
					// gives x = .725 - 4/22 ≈ .543, pulling the icon left.
					rankPos.x = .725f - (12 - nameLabel.text.Length) / 22.0f;
					break;
				case MonkeyType.CHIMP:
					rankPos.x = .57f - (12 - nameLabel.text.Length) / 27.0f;
					break;
				case MonkeyType.BABOON:
					rankPos.x = .68f - (12 - nameLabel.text.Length) / 25.0f;
					// Only BABOON also moves vertically, rising .0032 for each character shorter
					// than 12.
					rankPos.y = .835f + (12 - nameLabel.text.Length) * .0032f;
					break;
				case MonkeyType.ORANGUTAN:
					rankPos.x = .80f - (12 - nameLabel.text.Length) / 19.0f;
					break;
				case MonkeyType.GORILLA:
					rankPos.x = .93f - (12 - nameLabel.text.Length) / 17.0f;
					break;
			}

			rankIcon.gameObject.transform.localPosition = rankPos;
		}
	}
}
