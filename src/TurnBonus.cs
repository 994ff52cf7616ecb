/*
 * Tracks a bonus lasting several turns: turnsLeft starts at the given count, AddTurns raises it,
 * and DecrementTurn lowers it by one with no floor.
 */
using UnityEngine;

public class TurnBonus : Bonus {
	
	public Color dispColour = new Color(0, 192/255f, 1);
	
	public int turnsLeft;
	
	public string nameCode;
		
	public bool isValidAutoDecrement = true;
	
	public TurnBonus(int turns){
		turnsLeft = turns;
	}
		
	public void AddTurns(int extraTurns){
		turnsLeft += extraTurns;
	}
	
	public void DecrementTurn(){
		turnsLeft --;
	}
	
	public int GetTurnsLeft(){
		return turnsLeft;
	}
}
