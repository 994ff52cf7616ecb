/*
 * Experience and rank for a user, read from JSON with exp kept at 1 or more. GetLevel turns exp
 * into a level breakdown using either a cubic curve (level n starts at n³ exp) or a linear curve
 * of expPerLevel per level. The no-argument form uses the cubic curve.
 */
using System;
using UnityEngine;

namespace ZenroRa
{
	public class Progress : IJSONEntity
	{
		public int exp = 1;
		public int rank = 1;
		
		public struct ProgressGain
		{
			public int level;
			public int expToNextLevel; 
			public int totalExp; //Total exp
			public int nextlevelExp; //Exp threshold for next level
			public int levelExp; //Exp threshold for this level
			public float progressToNextLevel;
			
			public ProgressGain(int level, int expToNextLevel, int exp, int levelExp, int nextlevelExp)
			{
				this.level = level;
				this.expToNextLevel = expToNextLevel;
				this.totalExp = exp;
				this.levelExp = levelExp;
				this.nextlevelExp = nextlevelExp;
				// Fraction of the current level done. Example: with levelExp 27, nextlevelExp 64
				// and 34 still to go, the value is 1 - 34/37 ≈ 0.08.
				this.progressToNextLevel = 1f - (expToNextLevel / ((float)nextlevelExp - levelExp));
			}
			
			public override string ToString()
			{
				return string.Format("[ProgressGain TotalExp:{0} Level:{1} LevelExp:{2} ExpToNextLevel:{3} ProgressToNextLevel:{4}]", totalExp, level, levelExp, expToNextLevel, progressToNextLevel);
			}
		}
		
		public enum ProgressGainType{LINEAR, CUBIC};

		public ProgressGain GetLevel()
		{
			return GetLevel(10, ProgressGainType.CUBIC);
		}
		
		private int	CubicLevelToExp(int level)
		{
			// Raises levels below 1 to 1. The upper bound is the value itself, so nothing is
			// capped.
			level = Mathf.Clamp(level, 1, level);
			return Mathf.FloorToInt(Mathf.Pow(level, 3));
		}
		
		private int CubicExpToLevel(int exp)
		{
			// Integer cube root of exp; for example, exp 30 gives 3.107, which floors to level 3.
			return Mathf.Max(0, Mathf.FloorToInt(Mathf.Pow(exp, 1f/3f)));
		}
		 
		public ProgressGain GetLevel(int expPerLevel, ProgressGainType type)
        {
			int level;
			int expToNextLevel;
			// Cubic trace: exp 30 gives level 3, next threshold 4³ = 64, so 34 exp to go from a
			// level start of 27. exp 1 gives level 1, 7 to go, and progress 0.
			if(type == ProgressGainType.CUBIC)
			{
				level = CubicExpToLevel(exp);			
				expToNextLevel = CubicLevelToExp(level + 1) - exp;
				
				return new ProgressGain(level, expToNextLevel , exp, CubicLevelToExp(level), CubicLevelToExp(level + 1));
			}
			
			// Linear trace with expPerLevel 10 and exp 25: level 3, bounds 20 and 30, 5 to go,
			// progress 0.5. The levels start at 1.
			level = Mathf.FloorToInt((exp / expPerLevel)) + 1;
            expToNextLevel = expPerLevel *  level - exp;
			
			return new ProgressGain(level, expToNextLevel, exp, expPerLevel * (level - 1), expPerLevel * level);
        }
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			// A missing exp, or one below 1, becomes 1.
			exp = json.Get("exp", ref exp) ? Mathf.Max(exp, 1) : 1;
			
			json.Get("rank", ref rank);
		}
	}
}
