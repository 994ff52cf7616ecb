/// <summary>
/// The script is used to hold information relating to a particular purchase made.
/// </summary>
public class Purchase
{
	private string _id;
	private string _receipt;

	public Purchase(string id)
	{
		_id = id;
	}

	public Purchase(string id, string receipt)
	{
		_id = id;
		_receipt = receipt;
	}

	public string id
	{
		get { return _id; }
	}

	public string receipt
	{
		get { return _receipt; }
	}

	/// <summary>
	/// Lets a bare product id stand in for a Purchase, with no receipt.
	/// </summary>
	public static implicit operator Purchase (string value)
	{
		return new Purchase(value);
	}

	/// <summary>
	/// Converting back gives only the id; a null Purchase throws here.
	/// </summary>
	public static implicit operator string (Purchase value)
	{
		return value.id;
	}
}
