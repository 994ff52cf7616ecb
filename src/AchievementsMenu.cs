using UnityEngine;

/// <summary>
/// The achievements wall the Cave's camera moves to: a trophy per achievement, on the layer the
/// Cave's camera input reads in this view; back returns the Cave to the monkeys.
/// </summary>
public class AchievementsMenu : Window2 {
	public InputElement backButton;

	protected override void Awake()
	{
		base.Awake();
		int count = AchievementManager.GetInstance().GetTotalAchievements();
		for(int i = 0; i < count; i++)
		{
			GameObject trophy = new GameObject("Trophy" + i);
			trophy.layer = LayerMask.NameToLayer("Achievements");
			trophy.transform.parent = transform;
			trophy.AddComponent<MeshRenderer>();
			trophy.AddComponent<AchievementTrophy>().achievementType = (AchievementType)i;
		}
	}

	protected override void Enable()
	{
		backButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		backButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP && target == backButton)
		{
			Cave.GetInstance().GoToMonkeys();
		}
	}
}
