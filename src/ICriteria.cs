/// <summary>
/// Condition contract with an Init method and a boolean IsMet check.
/// </summary>
public interface ICriteria
{
	void Init();
	bool IsMet();
}
