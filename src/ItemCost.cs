/*
 * One price entry: the kind of cost and its amount.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemCost {
	
	public ItemCostType type;
	public int val;
}
