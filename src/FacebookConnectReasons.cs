/*
 * Shows intro lines and a container only while Facebook isn't ready, meaning not logged in or with
 * no local Facebook ID. Start caches the readiness in state, and Update polls it each frame and
 * redraws only when it changes.
 */
using UnityEngine;
using ZenroRa;

public class FacebookConnectReasons : MonoBehaviour {

	public tk2dTextMesh[] introText;
	public GameObject container;

	public bool facebookReady {
		get {
			return FacebookWrapper.IsLoggedIn() && !System.String.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID);
		}
	}

	bool state;

	void Update () {
		if(facebookReady != this.state) {
			this.UpdateState();
		}
	}

	void Start() {
		this.UpdateState();
	}

	void UpdateState() {
		state = facebookReady;

		// Empty parts are kept, so "a\n\nb" yields three parts and the middle mesh gets empty
		// text.
		string[] parts = GamenetOverlay.instance.extension.GetFacebookIntroText().Split(new string[]{"\r\n", "/\n", "\n", "\\n"}, System.StringSplitOptions.None);
		GeekLog.Log<FacebookConnectReasons>(GamenetOverlay.instance.extension.GetFacebookIntroText() + " " + parts.Length);
		
		// Meshes past the number of parts are hidden, and extra parts are dropped.
		for (int i = 0; i < introText.Length; i++) {
			if(parts.Length > i) {
				introText[i].gameObject.SetActiveRecursively(true);
				introText[i].text = parts[i];
				introText[i].Commit();
			} else {
				introText[i].gameObject.SetActiveRecursively(false);
			}
		}
		container.SetActiveRecursively(!state);	
	}
}
