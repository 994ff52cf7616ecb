/*
 * Drives the player scoreboard and the turn timer bar. A dedicated camera draws the scoreboard
 * into a render texture. Above quality level 1 it renders every frame into the second texture.
 * Otherwise it stays disabled, and LateUpdate renders it once after bonus or player messages, or
 * ForceLateRender, mark it dirty. The timer advances only while an owner calls CustomUpdate, which
 * shrinks the bar and calls CompleteTimer to raise onTimerComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scoreboard : MonoBehaviour {
	
	public event System.Action onTimerComplete;
	public ScoreboardPlayer[] playerDispList = new ScoreboardPlayer[4];
	public RenderTexture[] renderTextures;
	public Camera scoreboardCam;
	public GameObject timer;
	public AudioClip timerLoop;
	
	private float endTime;
	private int timerLen;
	private float startTimerScaleX;
	private bool isTiming;
	private tk2dSprite timerSprite;
	
	private int changeLoop;
	
	private bool isRender = false;
	private bool isRenderLateMode;
	
	public bool isScoreboardEnabled = true;

	void Awake() {
		timerSprite = timer.GetComponent<tk2dSprite>();
		startTimerScaleX = timerSprite.scale.x;
		timer.gameObject.active = false;
		for (int i = 0, count = playerDispList.Length; i < count; i++) {
			playerDispList[i].gameObject.SetActiveRecursively(false);
		}
		
		Messenger<int>.addListener(GameMessageType.OnBonusUpdated, OnPlayerBonusUpdate);
		Messenger<int>.addListener(GameMessageType.OnScoreboardPlayerUpdated, OnPlayerUpdate);
		
        isRenderLateMode = true;
        if (BMQualityManager.GetLevel() > 1) {
	    	isRenderLateMode = false;
	    	scoreboardCam.targetTexture = this.renderTextures[1];
	    } else {
	    	scoreboardCam.targetTexture = this.renderTextures[0];
	    }
	    scoreboardCam.enabled = !isRenderLateMode;
	}

	void OnDestroy() {
		Messenger<int>.removeListener(GameMessageType.OnBonusUpdated, OnPlayerBonusUpdate);
		Messenger<int>.removeListener(GameMessageType.OnScoreboardPlayerUpdated, OnPlayerUpdate);
	}
	
	public void SetPlayers(List<GamePlayer> playerList) {
		for (int i = 0, count = playerList.Count; i < count; i++) {
			// Panel i shows player i, so player ids in the messages must follow this list's order.
			GamePlayer player = playerList[i];
			ScoreboardPlayer spDisp = playerDispList[i];
			spDisp.gameObject.SetActiveRecursively(true);

			GameObject spDispPlayer = playerDispList[i].SetPlayer(player);
			// The panel's MonkeyFace becomes the player's face copyFace.
			player.character.face.copyFace = spDispPlayer.GetComponent<MonkeyFace>();
		}
	}
	
	private void OnPlayerBonusUpdate(int playerId) {
		if (isScoreboardEnabled) {
			playerDispList[playerId].UpdateBonuses();
			isRender = true;
		}
	}
	
	private void OnPlayerUpdate(int playerId) {
		if (isScoreboardEnabled) {
			isRender = true;
		}
	}
	
	public void ForceLateRender() {
		isRender = true;
	}
	
	public void StartTimer(int amount) {
		changeLoop = 0;
		
		audio.clip = this.timerLoop;
		// Shorter timers loop at a higher pitch: 5.6 seconds gives pitch 1, 5 gives about 1.13,
		// and 3 gives about 1.58.
		audio.pitch = 1.0f + (5.6f - amount)/4.5f;
		audio.Play();

		timerLen = amount;
		// The deadline uses Time.time, so it follows game time scaling.
		endTime = Time.time + amount;
		timer.gameObject.active = true;
		timerSprite.scale = new Vector3(startTimerScaleX, timerSprite.scale.y, timerSprite.scale.z);
		isTiming = true;
	}
	
	public void CompleteTimer() {
		isTiming = false;
		timer.gameObject.active = false;
		if (onTimerComplete != null) {
			onTimerComplete();
		}
	}
	
	public void CustomUpdate() {
		if (isTiming) {
			float timeLeft = endTime - Time.time;
			if (timeLeft < 0) {
				CompleteTimer();
			} else {
				// The bar width is the remaining fraction of its start width; with timerLen 10 and
				// 2.5 seconds left, it is a quarter as wide.
				timerSprite.scale = new Vector3(startTimerScaleX*(timeLeft / timerLen), timerSprite.scale.y, timerSprite.scale.z);
			}
		}
	}
	
	void LateUpdate() {
		// In per-frame mode the flag is ignored; in late mode it is cleared after one manual
		// render.
		if (isRenderLateMode && isRender) {
			scoreboardCam.Render();
			isRender = false;
		}
	}
}
