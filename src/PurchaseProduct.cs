/*
 * Holds one store product's details as read-only strings, set once in the constructor, which
 * PurchaseManager.GetProduct finds by identifier. The price stays text, so numeric use must parse
 * it, and formattedPrice is kept separately for display next to the currency symbol and code.
 */
using UnityEngine;

/// <summary>
/// This script is used to hold information associated with one purchasable product
/// </summary>
public class PurchaseProduct
{
	private string _identifier;
	private string _title;
	private string _description;
	private string _price;
	private string _currencySymbol;
	private string _currencyCode;
	private string _formattedPrice;
	
	/// <summary>
	/// All seven parameters are strings, so arguments passed in the wrong order still compile.
	/// </summary>
	public PurchaseProduct(string identifier, string title, string description, string price, string currencySymbol, string currencyCode, string formattedPrice)
	{
		_identifier = identifier;
		_title = title;
		_description = description;
		_price = price;
		_currencySymbol = currencySymbol;
		_currencyCode = currencyCode;
		_formattedPrice = formattedPrice;
	}
	
	public string identifier
	{
		get { return _identifier; }
	}
	
	public string title
	{
		get { return _title; }
	}
	
	public string description
	{
		get { return _description; }
	}
	
	public string price
	{
		get { return _price; }
	}
	
	public string currencySymbol
	{
		get { return _currencySymbol; }
	}
	
	public string currencyCode
	{
		get { return _currencyCode; }
	}
	
	public string formattedPrice
	{
		get { return _formattedPrice; }
	}
}
