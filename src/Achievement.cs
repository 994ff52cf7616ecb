/// <summary>
/// Holds one achievement's identity and its completion percentage, where 100 means complete and the
/// id is the type's integer value. UpdatePercent changes the value only when it differs, and can
/// then raise onUpdated with the new completion state, so repeating an identical update stays
/// silent.
/// </summary>
public class Achievement {
	
	public AchievementType type;
	public int id;
	public string name;
	public string description;
	public int percent;
	
	public event System.Action<Achievement, bool> onUpdated;

	public Achievement(AchievementType type, string name, string description, int percent) {
		this.id = (int)type;
		this.type = type;
		this.name = name;
		this.description = description;
		this.percent = percent;
	}
	
	public bool IsComplete() {
		return this.percent == 100;
	}
	
	public void UpdatePercent(int percent, bool triggerUpdate) {
		if (percent != this.percent) {
			this.percent = percent;
			if (triggerUpdate) {
				this.Update();
			}
		}
	}
	
	private void Update() {
		if(this.onUpdated != null) {
			this.onUpdated(this, this.IsComplete());
		}
	}
}
