/*
 * Base for components that load their tracking definition from game settings by name. The
 * definition is loaded in Start and again each time GameSettings raises gameSettingsUpdated, with
 * the subscription held only while the component is enabled. Subclasses react in
 * OnGotValidDefintion.
 */
using UnityEngine;

public abstract class RawPlotBehaviour : MonoBehaviour {
	
	[HideInInspector]
	public bool useJSON = true;
	
	public RawplotItem definition;
	
	[HideInInspector]
	public string name = string.Empty;
	
	// Use this for initialization
	void Awake () {
		if (useJSON) {
			definition = new RawplotItem();
		}
	}

	void Start () {
		OnSettingsUpdated();
	}
	
	protected virtual void OnEnable() {
		GameSettings.gameSettingsUpdated += OnSettingsUpdated;
	}
	
	protected virtual void OnDisable() {
		GameSettings.gameSettingsUpdated -= OnSettingsUpdated;
	}
	
	protected virtual void OnGotValidDefintion() {
	}
	
	
	/// <summary>
	/// With useJSON, the definition is rebuilt and the hook fires only when a tracking entry with
	/// this name exists. Otherwise the definition set in the inspector is used as it is.
	/// </summary>
	void OnSettingsUpdated() {
		if (useJSON) {
			definition = new RawplotItem();
			if (GameSettings.instance.definition.GetRawplotItem(ref definition, name)) {
				OnGotValidDefintion();
			}
		} else {
			OnGotValidDefintion();
		}
	}
}
