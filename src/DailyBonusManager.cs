/*
 * Gives out at most one daily bonus per UTC calendar day and announces it through a static event.
 * CheckForDailyBonus saves today's date in PlayerPrefs and draws a definition by weight, skipping
 * any that checkValidDef rejects. It then scales the amount by a consecutive-day streak, also kept
 * in PlayerPrefs. Nothing fires on a day already handled, on a first run while isDailyFirst is
 * off, or when the weights add up to zero.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DailyBonusManager : MonoBehaviour
{
	public delegate void DailyBonusTriggered(DailyBonus bonus);
	public static event DailyBonusTriggered onDailyBonusTriggered;
	
	public static void CheckForDailyBonus()
	{
		DateTime now = DateTime.UtcNow;
		// The date is stored as invariant-culture DateTime text, so it parses back the same after
		// a change of device language or region.
		string lastDate = PlayerPrefs.GetString("lastDate", string.Empty);
		bool first = lastDate.Length == 0;

		if(lastDate != now.Date.ToString(CultureInfo.InvariantCulture))
		{
			// The date is saved before any roll, so the day is used up even when no bonus is
			// produced.
			PlayerPrefs.SetString("lastDate", now.Date.ToString(CultureInfo.InvariantCulture));

			bool isValid = true;

			if(first && !GameSettings.instance.definition.isDailyFirst)
			{
				isValid = false;
			}

			if(isValid)
			{
				DailyBonusDef[] bonuses = GameSettings.instance.definition.dailyBonuses;
				if(bonuses != null)
				{
					int max = bonuses.Length;

					int totalWeight = 0;
					for(int i = 0; i < max; i++)
					{
						DailyBonusDef bonus = bonuses[i];
						totalWeight += bonus.weight;
					}
					
					if(totalWeight > 0)
					{
						int rand = UnityEngine.Random.Range(0, totalWeight);
						int total = 0;
						DailyBonusDef bonusDef = bonuses[0];
						// With weights 3 and 1, rand is 0 to 3: values 0 to 2 land on the first
						// entry and 3 lands on the second. A rejected match passes on to later
						// entries, and if none pass, bonuses[0] is used without being checked.
						for(int i = 0; i < max; i++)
						{
							DailyBonusDef bonus = bonuses[i];
							total += bonus.weight;

							// Check the def is valid
							if(rand < total && checkValidDef(bonus))
							{
								bonusDef = bonus;
								break;
							}
						}
						
						int seqDays = 0;
						if(lastDate.Length > 0)
						{
							TimeSpan span = now - DateTime.Parse(lastDate, CultureInfo.InvariantCulture);
							// lastDate holds a midnight, so a visit yesterday gives a span of 1 to
							// 2 days. Any longer gap resets the streak to 0, and a first run
							// leaves curSeq alone.
							if(span.Days == 1)
							{
								seqDays = PlayerPrefs.GetInt("curSeq", 0);
								seqDays++;
								// With dailyBonusMaxDays set to 7, the streak climbs to 6 and then
								// wraps back to 0.
								if(seqDays >= GameSettings.instance.definition.dailyBonusMaxDays)
								{
									seqDays = 0;
								}
								PlayerPrefs.SetInt("curSeq", seqDays);
							}
							else
							{
								PlayerPrefs.SetInt("curSeq", 0);
							}
						}
						
						DailyBonus db = new DailyBonus();
						db.type = bonusDef.type;
						db.seqDays = seqDays;
						// With startMin 10, startMax 20, seqMin 2, seqMax 5 and seqDays 3, the
						// amount is 10 to 19 plus 6 to 12.
						db.amount = UnityEngine.Random.Range(bonusDef.startMin, bonusDef.startMax) + UnityEngine.Random.Range(bonusDef.seqMin, bonusDef.seqMax) * seqDays;
						db.isFirst = first;

						if(onDailyBonusTriggered != null)
						{
							onDailyBonusTriggered(db);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the energy type is filtered: it is rejected while the profile has infinite energy, and
	/// every other type passes.
	/// </summary>
	public static bool checkValidDef(DailyBonusDef bonusDef)
	{
		bool isValid = true;
		switch(bonusDef.type)
		{
		case "energy":
			isValid = !PlayerProfile.GetInstance().IsInfiniteEnergy();
			break;
		default:
			break;
		}

		return isValid;
	}
}
