using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BMonkey : MonoBehaviour {
	
	public MonkeyType monkeyType;
	public string monkeyName;
	public GameObject mainBody;
	public GameObject shadow;
	public MonkeyFace face;
	public ItemManager itemManager;
	public AnimationManager animManager;
	public Camera personalCamera;
	public Camera introCamera;
	public tk2dTextMesh nameLabel;
	public PlayerInfoLabel introInfoLabel;
	public InGameMessage message;
	public Texture2D baseTexture;
	[HideInInspector]
	public Texture2D	mainTexture;
	public Transform dartPos;
	public GameObject die;
	public tk2dSprite rankIcon;
	
	[HideInInspector]
	public Outfit	mainOutfit = new Outfit();
	public Outfit	previewOutfit = new Outfit();
	public Outfit	emptyOutfit = new Outfit();
	[HideInInspector]
	public bool		isPreviewingOutfit;
	[HideInInspector]
	public bool 	isTempOutfit;
	[HideInInspector]
	public bool		isEmptyOutfit;
	
	public Transform	head;
	public Transform	leftHand;
	public Transform	leftForearm;
	public Transform	rightHand;
	public Transform	rightHand2;
	public Transform	rightForearm;
	public Transform	spine;
	public Transform	pelvis;
	public Transform	blowpipeHolder;
	public Transform	shieldHolder;
	public Transform	shotgunHolder;
	public Transform	maceHolder;
	public Transform	impactPoint;
	public GameObject	floatingHead;
	
	[HideInInspector]
	public BMonkeySettings	settings;
	
	GameObject	queueEffect;
	[HideInInspector]
	public GamePlayer	gamePlayer;
	public MonkeySoundManager	soundManager;
	
	bool	isShowEyes = true;
	bool	isShowMouth = true;
	
	string celebrationAnimName = string.Empty;
	public float audioPitch = 1; // for controlling optional celebration audio sound speed change
	
	private string debugStr = string.Empty;
	
	void Awake() {
		SetBaseTexture();
		
		HideMessage();
		HideDie();
		DisableAllCameras();
	}
	
	/// <summary>
	/// Set base texture in Awake, so all monkeys make their own texture.
	/// </summary>
	public void SetBaseTexture()
	{
		Jungle jungle = Jungle.GetInstance();
		settings = jungle.allMonkeySettings[(int)monkeyType];
		
		// apply character variation for theme system
		int currentHighQualityMasterTextureLimitLevel = QualitySettings.masterTextureLimit;
		if(currentHighQualityMasterTextureLimitLevel == 0){
			//high quality
			baseTexture = Resources.Load("MonkeySkins/"+monkeyName+"_Skin_D") as Texture2D;	
		}else{
        	//low quality
			baseTexture = Resources.Load("MonkeySkins/"+monkeyName+"_Skin_D_Lo") as Texture2D;	
		}		
		
		mainTexture = Instantiate(baseTexture) as Texture2D;
		if (GetComponentInChildren<SkinnedMeshRenderer>() != null) {
			GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = mainTexture;
		}
	}
	
	void Start() {
		animManager.InitAnims((int)monkeyType);
		if (gamePlayer != null) {
			float rand = Random.Range(0f, animation["Idle"].length);
			animManager.EnableIdles(0.5f, 3f);
			animManager.DoIdle(rand);
			
			gamePlayer.PopulateCharacter();
		}
	}
	
	void Update() {
		if(nameLabel != null)
		{	
			UpdateNameLabel();
		}
	}
	
	public void UpdateNameLabel()
	{
		// turn to match camera
		nameLabel.transform.forward = Camera.main.transform.forward;
		// scale to match observer distance
		float scale = ((Camera.main.transform.position - nameLabel.transform.position).magnitude)/(8.7f);
		nameLabel.transform.localScale = Vector3.one*scale;
	}
	
	public static BMonkey GenerateCharacter(GamePlayer p, string[] charParams) {		
		// first, spawn correct character prefab
		int charType = int.Parse(charParams[0]);
		BMonkeySettings		settings = Jungle.GetInstance().allMonkeySettings[charType];
		GameObject	c = Instantiate(Resources.Load(settings.name) as GameObject, Vector3.zero, Quaternion.identity) as GameObject;

		// grab the component, set the player variables, and spawn the fancies
		BMonkey character = c.GetComponent<BMonkey>();
		character.gamePlayer = p;
				
		if (charParams.Length > 1) {
			// add outfit...
			string[]	allItems = charParams[1].Split('`');
			character.CreateOutfitFromData(allItems);
		}		 
		if ((charParams.Length > 2) && (charParams[2] != "0")) {
			// victory dance exists
			character.celebrationAnimName = charParams[2];
		}
		return character;
	}
	
	public void HideForIntro() {
		mainBody.active = false;
		face.Hide();
	}
	public void ShowForIntro() {
		mainBody.active = true;
		face.Show();
	}
	
	public void SetCullingLayers(int playerId) {
		// set the layer of the object and all components to match cameras
		gameObject.layer = 20+playerId;
		mainBody.layer = 20+playerId;
		shadow.layer = 20+playerId;
		introInfoLabel.gameObject.layer = 20+playerId;
		rankIcon.gameObject.layer = 20+playerId;
		
		face.leftEye.target.layer = 20+playerId;
		face.rightEye.target.layer = 20+playerId;
		face.mouth.target.layer = 20+playerId;
		if (introCamera != null) {
			// reset the depth and culling mask of the intro camera too
			introCamera.depth = 10f+playerId;
			introCamera.cullingMask = 1 << (20+playerId);
			introCamera.cullingMask |= 1 << (LayerMask.NameToLayer("IntroCube")&31);
		}
	}
	
	public void SetToLayer(string layerName) {		
		// set the layer of the object and all components to match layer name param
		int layerI = LayerMask.NameToLayer(layerName);
		gameObject.layer = layerI;
		mainBody.layer = layerI;
		face.leftEye.target.layer = layerI;
		face.rightEye.target.layer = layerI;
		face.mouth.target.layer = layerI;		
	}
	
	public void EnablePersonalCamera() {	
		if (!personalCamera.gameObject.active) {
			// make sure personal camera exists
			personalCamera.gameObject.active = true;
			
			// if this guy exists in the game, use the personal camera
			if (gamePlayer != null) {
				CameraManager.GetInstance().ChangeToCamera(personalCamera);
			}
		}
	}
	public void DisablePersonalCamera() {
		if (personalCamera != null) {
			personalCamera.gameObject.active = false;
			
			// if this guy exists in the game, make sure camera is back
			if (gamePlayer != null) {
				CameraManager.GetInstance().ResetCamera();
			}
		}
	}
	public void DestroyPersonalCamera() {
		if (personalCamera != null) {
			Destroy(personalCamera.gameObject);
		}
	}
	
	public void EnableIntroCamera(int id) {
		introCamera.gameObject.active = true;
		introCamera.GetComponent<AudioListener>().enabled = false;
		introInfoLabel.gameObject.active = true;
		rankIcon.gameObject.active = true;
		transform.localRotation = Quaternion.identity;
		switch (gamePlayer.playerId) {
			case 0:
				introCamera.rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
				break;
			case 1:
				introCamera.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
				break;
			case 2:
				introCamera.rect = new Rect(0f, 0f, 0.5f, 0.5f);
				break;
			case 3:
				introCamera.rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
				break;
		}
		
	}
	public void DisableIntroCamera() {
		if (introCamera != null) {
			introCamera.gameObject.active = false;
			introCamera.GetComponent<AudioListener>().enabled = false;
			if (introInfoLabel != null) {
				// if also has an info label connected then disable it when camera disables
				introInfoLabel.gameObject.active = false;
				rankIcon.gameObject.active = false;
			}
		}
	}
	public void DestroyIntroCamera() {
		if (introCamera != null) {
			Destroy(introCamera.gameObject);
			if (introInfoLabel != null) {
				Destroy(introInfoLabel.gameObject);
				Destroy(rankIcon.gameObject);
			}
		}
	}
	
	public void DisableAllCameras() {
		DisableIntroCamera();
		DisablePersonalCamera();
	}
	public void DestroyAllCameras() {
		DestroyIntroCamera();
		DestroyPersonalCamera();
	}
	
	public void DestroyNameLabel() {
		// some monkeys have no name label yet still call this
		if (nameLabel != null) { 
			Destroy(nameLabel.gameObject);
		}
	}
	
	Vector3 targetPos;
	public IEnumerator JumpTo(Vector3 targetPos) {
		this.targetPos = targetPos;
		iTween.LookTo(gameObject, iTween.Hash("time", 0.2f, "looktarget", targetPos, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(Random.Range(0f, 0.3f));
		switch (monkeyType) {
		case MonkeyType.ORANGUTAN:
			animation["Jump"].speed = 0.6f;
			break;
		default:
			animation["Jump"].speed = 0.75f;
			break;
		}
		
		animManager.PlayAnim("Jump");
		while (animManager.isAnimating)
			yield return null;
		yield break;
	}
	
	public void OnStartJumpMove() {
		float		time = 0.75f/animation["Jump"].speed; // take account for speed if changed
		switch (monkeyType) {
		case MonkeyType.MONKEY:
			time = 0.8f/animation["Jump"].speed;
			break;
		case MonkeyType.CHIMP:
			time = 0.58f/animation["Jump"].speed;
			break;
		case MonkeyType.ORANGUTAN:
			time = 0.65f/animation["Jump"].speed;
			break;
		case MonkeyType.GORILLA:
			time = 0.7f/animation["Jump"].speed;
			break;
		default:
			time = 0.75f/animation["Jump"].speed;
			break;
		}
		StartCoroutine(soundManager.OnJump());
		iTween.MoveTo(gameObject, iTween.Hash("time", time, "position", targetPos, "easetype", iTween.EaseType.linear));
	}
	
	public event System.Action onMoveTilesDown;
	public void OnMoveTiles() {
		if (onMoveTilesDown != null) {
			onMoveTilesDown();
		}
	}
	
	public void ShowMessage(string text, Color col) {
		ShowMessage(text, col, Color.clear, false);
	}
	public void ShowMessage(string text, Color col, Color col2, bool useGradient) {
		message.gameObject.active = true;
		message.Play(text, col, col2, useGradient);
	}
	public void HideMessage() {
		if (message != null) {
			message.gameObject.active = false;
		}
	}
	
	public IEnumerator Pass() {		
		EnablePersonalCamera();
		ChangeExpression(EyeType.SURPRISE, MouthType.SAD);
		
		animManager.PlayAnim("Shrug");
		while (animManager.isAnimating)
			yield return null;
	}
	
	
	public void OnChangeExpression() {		
		ShowQueuedExpression();
	}
	
	
	public IEnumerator CaveTapBack() {
		if(!animManager.isAnimating)
		{
			ChangeExpression(EyeType.SCRUNCH, MouthType.FEAR);
			animManager.PlayAnim("Stumble");
			while (animManager.isAnimating)
				yield return null;
		}
	}
	
	public IEnumerator CaveKnockback() {
		if(!animManager.isAnimating)
		{
			ChangeExpression(EyeType.SCRUNCH, MouthType.FEAR);
			animManager.PlayAnim("Knockback");
			while (animManager.isAnimating)
				yield return null;
			ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
			animManager.PlayAnim("GetUp");
			while (animManager.isAnimating)
				yield return null;
		}
	}
	
	public IEnumerator LookDown() {
		ChangeExpression(EyeType.LOOK_DOWN, MouthType.WRY);
		animManager.PlayAnim("LookDown");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator GainShield() {
		audio.clip = BonusManager.GetInstance().shieldSound;
		audio.Play();
		animation["GainShield"].speed = 1.3f;
		animManager.PlayAnim("GainShield");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnCreateShield() {
		itemManager.CreateShield();
	}
	
	public void DoShieldProtect() {
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShieldStart");
	}
	public void DoShieldProtectAbove() {
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShieldAboveStart");
	}
	
	public IEnumerator DoShieldImpact() {
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShieldImpact");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator EndShield() {
		animManager.isReturnToIdle = true;
		animManager.PlayAnim("ShieldEnd");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator EndShieldAbove() {
		animManager.isReturnToIdle = true;
		animManager.PlayAnim("ShieldAboveEnd");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void ShowBloodSplat() {
	}
	
	public IEnumerator Knockback(bool isReturnToIdle, Transform faceDir, bool isBloodSplat) {
		yield return StartCoroutine(Knockback(isReturnToIdle, faceDir, isBloodSplat, true));
	}
	public IEnumerator Knockback(bool isReturnToIdle, Transform faceDir, bool isBloodSplat, bool isEnablePersonalCam) {
		transform.LookAt(faceDir);
		yield return StartCoroutine(Knockback(isReturnToIdle, isBloodSplat, isEnablePersonalCam));
	}
	public IEnumerator Knockback(bool isReturnToIdle) {
		yield return StartCoroutine(Knockback(isReturnToIdle, false, true));
	}
	public IEnumerator Knockback(bool isReturnToIdle, bool isBloodSplat) {
		yield return StartCoroutine(Knockback(isReturnToIdle, -1, isBloodSplat, true));
	}
	public IEnumerator Knockback(bool isReturnToIdle, bool isBloodSplat, bool isEnablePersonalCam) {
		yield return StartCoroutine(Knockback(isReturnToIdle, -1, isBloodSplat, isEnablePersonalCam));
	}
	public IEnumerator Knockback(bool isReturnToIdle, float speed) {
		yield return StartCoroutine(Knockback(isReturnToIdle, speed, false, true));
	}
	public IEnumerator Knockback(bool isReturnToIdle, float speed, bool isEnablePersonalCam) {
		yield return StartCoroutine(Knockback(isReturnToIdle, speed, false, isEnablePersonalCam));
	}
	public IEnumerator Knockback(bool isReturnToIdle, float speed, bool isBloodSplat, bool isEnablePersonalCam) {
		Debug.Log("BMonkey.Knockback - isEnablePersonalCam:"+isEnablePersonalCam);
		animManager.isReturnToIdle = isReturnToIdle;
		ChangeExpression(EyeType.SCRUNCH, MouthType.WIDE);
		animation["Knockback"].speed = speed < 0 ? Random.Range(0.8f, 1.2f) : speed;
		animManager.PlayAnim("Knockback");
		
		if (gamePlayer.health <= 0) {
			
			if(gamePlayer.ai != AIIntelligence.TRAINING)
				soundManager.OnDie();
			
			// skip on training mode so the over camera will stay active
			if(gamePlayer.ai != AIIntelligence.TRAINING && isEnablePersonalCam){
				EnablePersonalCamera();
			}
			
			UpdateTimeScale(0.3f); // slow down to drive home the point
		} else {
			soundManager.OnKnockback();
		}
		while (animManager.isAnimating)
				yield return null;
		UpdateTimeScale(1f);
		
		
		
		if (gamePlayer.health <= 0) {
			// if last to be knocked back, he's dead and now needs to
			// remove all bonuses and close his eyes
			ChangeExpression(EyeType.CLOSED, MouthType.FEAR);
			yield return new WaitForSeconds(1f);
			gamePlayer.RemoveBonuses();
		}
	}
	
	public IEnumerator Getup() {
		// if low health then have scared look
		if (gamePlayer.health < 30) {
			ChangeExpression(EyeType.AFRAID, MouthType.FEAR);
		} else {
			// normal color
			ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
		}		
		animation["GetUp"].speed = 1.2f-(100-gamePlayer.health)/200f;
		animManager.PlayAnim("GetUp");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator Stumble() {
		animManager.PlayAnim("Stumble");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnEndStumbleBack() {
		face.ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
	}
	public void UpdateTimeScale( float timeScale){
		
		Time.timeScale = timeScale;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
	}
	
	public IEnumerator DoShotgun() {
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShotgunReveal");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator DoShotgunFire(float speed) {
		Debug.Log("BMonkey.DoShotgunFire - speed:"+speed+", t:"+Time.realtimeSinceStartup);
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShotgunShoot");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator DoShotgunReload() {
		itemManager.shotgun.GetComponent<ShotgunObj>().Reload();
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("ShotgunReload");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator DoShotgunHolster() {
		Debug.Log("BMonkey.DoShotgunHolster");
		animManager.isReturnToIdle = true;
		animManager.PlayAnim("ShotgunHolster");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnCreateShotgun() {
		// reveal tool
		ShowQueuedExpression();
		itemManager.OnCreateShotgun();
	}
	public void OnPrepShotgun() {
		// move one of the shells into the cartridge and set up the targeting
		Shotgun.PrepShot();
	}
	public void OnFireShotgun() {
		StartCoroutine(Shotgun.ApplyShot());
	}
	public void OnFiredShotgun() {
		// reload the shot and also do the shock line for next time
		Shotgun.PrepShot();
	}
	public void OnDestroyShotgun() {
		itemManager.OnRemoveShotgun();
	}
	
	public IEnumerator DoBananaBombs() {
		animManager.PlayAnim("BananaBombs");
		while (animManager.isAnimating)
				yield return null;
		GetComponent<BananaManager>().DestroyBananas();
	}
	public void OnCreateBananas() {
		GetComponent<BananaManager>().CreateBananas();
	}
	
	public void OnFireBananaBombs() {
		StartCoroutine(BananaBombs.Activate());
	}
	
	public IEnumerator DoGatlingGun() {
		animManager.PlayAnim("GatlingGun");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnCreateGatlingGun() {
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRIN);
		itemManager.OnCreateGatlingGun();		
	}
	public void OnStartGatlingGun() {
		itemManager.gatlingGun.animation["Take 001"].speed = 2f;
		itemManager.gatlingGun.animation.Play();
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRIN);
	}
	public void OnFireGatlingGun() {
		ChangeExpression(EyeType.SCRUNCH, MouthType.WIDE);
		itemManager.gatlingGun.BroadcastMessage("OnFireSpecialWeapon");
		StartCoroutine(GatlingGun.Activate());
	}
	public void OnStopGatlingGun() {
		itemManager.gatlingGun.BroadcastMessage("OnStopSpecialWeapon");
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.SMILE);
	}
	public void OnDestroyGatlingGun() {
		itemManager.OnDestroyGatlingGun();
	}
	
	public IEnumerator DoMace(bool hasMace) {
		animation["MaceReveal"].speed = 1.5f;
		animManager.PlayAnim("MaceReveal");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator UnsheathMace() {
		itemManager.mace.GetComponent<MaceObj>().Unsheath();
		animManager.isReturnToIdle = false;
		animManager.PlayAnim("MaceUnsheath");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator SheathMace() {
		animManager.isReturnToIdle = true;
		animManager.PlayAnim("MaceSheath");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator UseMace() {
		animManager.PlayAnim("MaceHit");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator UseMaceBlocked() {
		animManager.PlayAnim("MaceRebound");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnCreateMace() {
		ShowQueuedExpression();
		itemManager.OnCreateMace();
		itemManager.mace.GetComponent<MaceObj>().Unsheath();
	}
	public void OnMaceSwing() {
		itemManager.mace.GetComponent<MaceObj>().Strike();
	}
	public void OnMaceImpact() {
		ShowQueuedExpression();
		JobManager.instance.StartCoroutine(Mace.ApplyImpact());
	}
	public void OnMaceSheath() {
		itemManager.mace.transform.parent.parent = GetBodyPart(BodyPart.SPINE);
	}
	public void OnMaceUnsheath() {
		itemManager.mace.transform.parent.parent = GetBodyPart(BodyPart.RIGHT_HAND2);
	}
	public void OnMaceTailToHand() {
		itemManager.mace.transform.parent.parent = GetBodyPart(BodyPart.RIGHT_HAND2);
	}
	
	
	public IEnumerator DoShockwave() {
		animation["Shockwave"].speed = 0.7f;
		animManager.PlayAnim("Shockwave");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnShockwaveStart() {
		if (monkeyType == MonkeyType.ORANGUTAN) {
			Shockwave.ShowBuildEffect(this, leftHand);
		} else {
			Shockwave.ShowBuildEffect(this, rightHand);
		}
	}
	public void OnShockwaveChangeCamera() {
		animation["Shockwave"].speed = 1.5f;
		Shockwave.ChangeCamera();
	}
	public void OnShockwaveStrike() {
		animation["Shockwave"].speed = 0.5f;
		Shockwave.ShowStrikeEffects();
	}
	
	
	public IEnumerator DoSmackdown() {
		animation["Smackdown"].speed = 0.7f;
		animManager.PlayAnim("Smackdown");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnSmackdownStart() {
		Smackdown.ShowBuildEffect(this, rightHand);
	}
	public void OnSmackdownStrike() {
		Smackdown.ShowStrikeEffects();
	}
	
	public IEnumerator DoCleanse() {
		animManager.PlayAnim("Cleanse");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnCleanseDo() {
		Cleanse.ShowEffect();
	}
	
	
	public IEnumerator DoLightning() {
		animManager.PlayAnim("Lightning");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnLightningStart() {
		ShowQueuedExpression();
		Lightning.ShowBuildEffect(this, GetBodyPart(BodyPart.LEFT_HAND), GetBodyPart(BodyPart.RIGHT_HAND));
	}
	public void OnLightningActivate() {
		ShowQueuedExpression();
		StartCoroutine(Lightning.ShowStrikeEffects());
	}
	
	
	public IEnumerator DoMeteor() {
		animManager.PlayAnim("Meteor");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnMeteorStart() {
		ShowQueuedExpression();
		Meteor.ShowBuildEffect(this, GetBodyPart(BodyPart.LEFT_HAND), GetBodyPart(BodyPart.RIGHT_HAND));
	}
	public void OnMeteorActivate() {
		face.ShowQueuedExpression();
		StartCoroutine(Meteor.ShowStrike());
	}
	
	public IEnumerator DoVanish() {
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.WRY);
		animManager.PlayAnim("Vanish");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnVanishSmoke() {
		Vanish.ShowEffect(this);
	}
	
	
	public void Hide() {
		mainBody.renderer.enabled = false;
		shadow.renderer.enabled = false;
		nameLabel.gameObject.SetActiveRecursively(false);
		message.gameObject.active = false;
		mainOutfit.HideActiveAddons();
		
		face.Hide();
	}
	public void Show() {
		face.Show();
		mainBody.renderer.enabled = true;
		shadow.renderer.enabled = true;
		nameLabel.gameObject.SetActiveRecursively(true);
		message.gameObject.active = false;
		mainOutfit.ShowActiveAddons();
		HideDie();
	}
	
	public void RefreshShaders() {
		if (gamePlayer != null && gamePlayer.HasBonus(BonusType.BERSERKER)) {
			mainBody.renderer.sharedMaterial.shader = Shader.Find("VertexLit");
		} else {
			mainBody.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
		}
		// if still playing and copyface exists then use main body render (if not used level_select throws crash because gameplayer is null
		if (gamePlayer != null && gamePlayer.health > 0 && face.copyFace.gameObject != null) {
			face.copyFace.gameObject.renderer.sharedMaterial.shader = mainBody.renderer.sharedMaterial.shader;
		}
	}
	
	public IEnumerator Channel() {
		animManager.PlayAnim("Channel");
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnChannelStart() {
		switch (gamePlayer.lastBonus)  {
		case BonusType.HEALTH:
			ShowQueuedExpression();
			Health.ShowEffect(gamePlayer);
			break;
		case BonusType.EXTRA_JUMP:
			ShowQueuedExpression();
			ExtraJump.ShowEffect(gamePlayer);
			break;
		default:
			break;
		}
	}
	public void OnChannelEnd() {
		ChangeExpression(EyeType.DEFAULT, MouthType.SMILE);
	}
	
	public IEnumerator DoBerserker() {
		animManager.PlayAnim("Berserker");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnBerserkerStart() {
		ShowQueuedExpression();
		Berserker.ShowEffect(this);
	}
	
	public IEnumerator CastSleep() {
		animManager.PlayAnim("CastSleep");	
		while (animManager.isAnimating)
				yield return null;
	}
	public void OnCastSleep() {
		Sleep.ApplyEffect();
	}
	
	public void ReceiveSleep() {
		animation["Sleep"].time = 0;
		animation["Sleep"].speed = 1f;
		
		animManager.PlayAnim("Sleep");
	}
	
	public void OnSleepLoop() {
		Debug.Log("BMonkey.OnSleepLoop");
		animation["Sleep"].speed = 0f;
	}
	public void CompleteSleepLoop() {
		animation.Blend("Idle", 1f, 0.6f);
	}
	
	public IEnumerator BlowDart(GamePlayer targetPlayer) {
		ChangeEyes(EyeType.ANGRY_THIN);

		// Turn towards target before firing.
		transform.LookAt(targetPlayer.character.transform);
		animManager.PlayAnim("BlowDart");
		
		// this will be waiting for the dart to end
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void OnCreateBlowPipe() {
		itemManager.CreateBlowPipe();
		Poison.DoTargetReaction();
	}
	public void OnStartBlow() {
		itemManager.blowPipe.audio.Play();
		ChangeExpression(EyeType.SCRUNCH, MouthType.OH);
	}
	public void OnEndBlow() {
		face.ResetLook();
	}
	public void OnCreateDart() {
		// wait until the dart has ended..
		StartCoroutine(Poison.BlowDart(itemManager.CreateDart()));
	}
	public void OnDestroyBlowPipe() {
		itemManager.DestroyBlowPipe();
	}
	
	public IEnumerator DoFrustration() {
		ChangeExpression(EyeType.SCRUNCH, MouthType.GRITTED);
		animManager.PlayAnim("Frustration");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public void DoChuckle() {
		StartCoroutine(DoChuckle(false));
	}
	public IEnumerator DoChuckle(bool isSendMessage) {
		soundManager.OnLaugh();
		ChangeExpression(EyeType.CLOSED, MouthType.GRIN);
		animManager.PlayAnim("Chuckle");
		while (animManager.isAnimating)
				yield return null;
		if (isSendMessage) {
			Messenger.postMessage(GameMessageType.OnActionComplete);
		}
	}
	
	public void DoSmallCelebrate(int soundType) {
		StartCoroutine(DoSmallCelebrate(soundType, false));
	}
	// switch for different voices for winners
	public IEnumerator DoSmallCelebrate(int soundType, bool isSendMessage) {
		
		if (soundType == 0) {
			soundManager.OnCelebrateShort();
		} else if (soundType == 1) {
			soundManager.OnCelebrate();
		}
		
		ChangeExpression(EyeType.CLOSED, MouthType.LAUGH);
		animManager.PlayAnim("SmallCelebrate2");
		while (animManager.isAnimating)
				yield return null;
		
		// send OnActionComplete when the caller asks for it
		if (isSendMessage) {
			Messenger.postMessage(GameMessageType.OnActionComplete);
		}
	}
	
	public void ChangeExpression(EyeType eyes, MouthType mouth) {
		// AI oponents dont display expressions as they dont need it
		if (gamePlayer != null) {
			// sleep trap! Dont allow expression change!
			if (!gamePlayer.HasBonus(BonusType.SLEEP)) {
				face.ChangeExpression( eyes,  mouth);
			}
		} else {
			face.ChangeExpression( eyes,  mouth);
		}
	}
	public void ShowQueuedExpression() {
		if (gamePlayer != null) {
			// sleep trap! Dont allow expression change!
			if (!gamePlayer.HasBonus(BonusType.SLEEP)) {
				face.ShowQueuedExpression();
			}
		} else {
			face.ShowQueuedExpression();
		}
	}
	
	public void ChangeEyes(EyeType eyes) {	
		if (!gamePlayer.HasBonus(BonusType.SLEEP)) {
			face.ChangeEyes(eyes);
		}
	}
	
	public void ChangeMouth(MouthType mouth) {
		if (!gamePlayer.HasBonus(BonusType.SLEEP)) {
			face.ChangeMouth(mouth);
		}
	}
	
	public IEnumerator FaceDir(Transform target) {
		animManager.PlayAnim("ShuffleRight");
		iTween.LookTo(gameObject, iTween.Hash("looktarget", target, "time", 2f, "easetype", iTween.EaseType.linear));
		while (iTween.Count(gameObject) > 0)
				yield return null;
	}
	
	public IEnumerator RollDie(int targetNum) {
		
		Debug.Log("BMonkey.RollDie("+targetNum+")");
		
		 die.active = true;
        die.transform.localScale = Vector3.one;
        switch (targetNum) {
            case 0:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
                break;
            case 1:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
                break;
            case 2:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0, 90,0));
                break;
            case 3:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0, 270,0));
                break;
            case 4:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
                break;
            case 5:
                die.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
                break;
        }
		soundManager.PlayClip(BonusManager.GetInstance().diceSound);
        iTween.PunchScale(die, Vector3.one*1.4f, 0.6f);
        iTween.RotateFrom(die, iTween.Hash("time", 1.3f, "islocal", true, "x", Random.Range(-360,360), "y", Random.Range(-360, 360), "z", Random.Range(-360, 360)));
		while (iTween.Count(die) > 0)
			yield return null;
	}
	
	public void HideDie() {
		if (die != null) {
			die.active = false;
		}
	}
	
	GamePlayer shovee;
	public IEnumerator Shove(GamePlayer opp) {
		shovee = opp;
		ChangeExpression(EyeType.DEFAULT, MouthType.GRITTED);
		opp.character.ChangeExpression(EyeType.AFRAID, MouthType.OH);
		// play through full animation and wait
		animManager.PlayAnim("Shove");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator PunchLeft(GamePlayer opp) {
		shovee = opp;
		ChangeExpression(EyeType.LOOK_LEFT, MouthType.GRITTED);
		opp.character.ChangeExpression(EyeType.LOOK_RIGHT, MouthType.OH);
		
		// play through full animation and wait
		animManager.PlayAnim("PunchToLeft");
		while (animManager.isAnimating)
				yield return null;
	}
	public IEnumerator PunchRight(GamePlayer opp) {
		
		shovee = opp;
		
		ChangeExpression(EyeType.LOOK_RIGHT, MouthType.GRITTED);
		opp.character.ChangeExpression(EyeType.LOOK_LEFT, MouthType.OH);
		
		// play through full animation and wait
		animManager.PlayAnim("PunchToRight");
		while (animManager.isAnimating)
				yield return null;
	}
	
	public IEnumerator WalkToCentreOfTile() {
		
		animManager.PlayAnim("Hop");
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRIN);
		Vector2 tilePos = Arena.GetInstance().GetTilePosition( gamePlayer.x, gamePlayer.y);
		while (animManager.isAnimating)
				yield return null;
		transform.position = new Vector3(tilePos.x, gameObject.transform.position.y, tilePos.y);
		animManager.PlayAnim("Idle");
	}
	
	public IEnumerator OnPushedOffTile() {
		soundManager.OnPunched();
		
		bool isDead;
		
		switch (shovee.dir) {
		case 0:
			shovee.y--;
			break;
		case 90:
			shovee.x++;
			break;
		case 180:
			shovee.y++;
			break;
		case 270:
			shovee.x--;
			break;
		}
		if (shovee.CheckOutOfBounds())  {
			isDead = shovee.RemoveHealth(100, gamePlayer.playerId);
		} else {
			isDead = shovee.RemoveHealth(10, gamePlayer.playerId);
			Vector2 tilePos = Arena.GetInstance().GetTilePosition( shovee.x, shovee.y);
			iTween.MoveTo(shovee.character.gameObject, new Vector3(tilePos.x, shovee.character.transform.position.y, tilePos.y), 0.8f);
		}
		
		yield return JobManager.instance.StartCoroutine(shovee.character.Knockback(false));
		
		if (!isDead) {
			yield return JobManager.instance.StartCoroutine(shovee.character.Getup());
		}
	}
	
	public IEnumerator Celebrate() {
		Debug.Log("Celebrate");
		
		ChangeExpression(EyeType.CLOSED, MouthType.LAUGH);
		animManager.isReturnToIdle = false;
		string anim = string.Empty;
		Debug.Log("---celebrationAnimName:"+celebrationAnimName);
		if (celebrationAnimName != string.Empty) {
			// yes, have a custom anim to play when winning!		
			anim = celebrationAnimName;			
			AnimationClip	animClip = Jungle.GetInstance().wardrobe.GetAnimationByName((int)monkeyType, monkeyName+"@"+anim);
			Debug.Log("---animClip:"+animClip);
			if (animClip != null)
				animManager.AddVictoryAnim((int)monkeyType, animClip, false);
		} else
			anim = "SmallCelebrate2";
		Debug.Log("---anim:"+anim);
		animManager.PlayAnim(anim);
		
		// show zoomed out view instead
		EnablePersonalCamera();
		personalCamera.fieldOfView = 37f;
		personalCamera.GetComponent<PersonalCamera>().RotateAroundPlayer(4f, 4f, animation[anim].length, Vector3.up);
		
		while (animManager.isAnimating) {
			yield return null;
		}
		yield return new WaitForSeconds(0.4f);
		personalCamera.GetComponent<PersonalCamera>().StopMovement();
	}
	
	public void UpdateToTilePosition() {
		Vector2 pos = Arena.GetInstance().GetTilePosition(gamePlayer.x, gamePlayer.y);
		transform.position = new Vector3(pos.x, transform.position.y, pos.y);
	}
	
	
	/// <summary>
	/// Updates the color of the mat on the forecast panels - specific to the player.
	/// </summary>
	public void OnUpdateMatColour(Color col){		
		mainBody.renderer.sharedMaterial.color = col; 
	}
	
	public Transform GetBodyPart(BodyPart parent) {
		switch (parent) {
		case BodyPart.HEAD:
			return head;
		case BodyPart.LEFT_FOREARM:
			return leftForearm;
		case BodyPart.RIGHT_FOREARM:
			return rightForearm;
		case BodyPart.LEFT_HAND:
			return leftHand;
		case BodyPart.RIGHT_HAND:
			return rightHand;
		case BodyPart.RIGHT_HAND2:
			return rightHand2;
		case BodyPart.SPINE:
			return spine;
		case BodyPart.PELVIS:
			return pelvis;
		default:
			return null;
		}
	}
	
	public void SetOutfit(Outfit outfit) {
		mainOutfit = outfit;
	}
	
	public void CreateOutfitFromData(string[] itemList) {
		mainOutfit = new Outfit();
		mainOutfit.LoadData(itemList);
	}
	
	public void ResetPreviewOutfit() {
		isPreviewingOutfit = false;
		previewOutfit.Clear(true);
	}
	
	public void RefreshCharacter() {
		RefreshCharacter(false);
	}
	public void RefreshCharacter(bool isForce) {
		isShowEyes = true;
		isShowMouth = true;
		RefreshAddon();
		RefreshOutfit(isForce);
		face.SetDefaultEyes(isShowEyes);
		face.SetDefaultMouth(isShowMouth);
	}
	
	public void RefreshAddon() {
		if (isPreviewingOutfit) {
			RefreshAddon(previewOutfit);
		} else if (isEmptyOutfit) {
			RefreshAddon(emptyOutfit);
		} else {
			RefreshAddon(mainOutfit);
		}
	}
	public void RefreshAddon(Outfit outfit) {
		outfit.DestroyActiveAddons();
		for (int i=0; i<outfit.addons.Count; i++) {
			AddonItem item = outfit.addons[i];
			if (item.id != -1) {
				GameObject addon = Instantiate(item.prefab) as GameObject;
				if (gamePlayer != null) {
					addon.layer = 20+gamePlayer.playerId;
				}
				addon.transform.parent = GetBodyPart(item.parentNode);
				addon.transform.localPosition = Vector3.zero;
				addon.transform.localRotation = Quaternion.identity;
				addon.renderer.sharedMaterial = mainBody.renderer.sharedMaterial;
				
				outfit.AddActiveAddon(addon);
			}
		}
	}
	
	public void RefreshOutfit() {
		RefreshOutfit(false);
	}
	public void RefreshOutfit(bool isForce) {
		if (isPreviewingOutfit) {
			RefreshOutfit(previewOutfit, isForce);
		} else if (isEmptyOutfit) {
			RefreshOutfit(emptyOutfit, isForce);
		} else {
			RefreshOutfit(mainOutfit, isForce);
		}
	}
	public void RefreshOutfit(Outfit outfit){
		RefreshOutfit(outfit, false);
	}
	public void RefreshOutfit(Outfit outfit, bool isForce) {
		bool	isShow = true;
		if (!outfit.isEmpty || isForce) {
			if (isShow) {					
				isShowEyes = true;
				isShowMouth = true;
				
#if UNITY_EDITOR
				Debug.LogWarning("BMonkey.RefreshOutfit(outfit) - isForce:"+isForce+", outfit:" + outfit.DisplayString());
#endif
				
				Wardrobe	closet = Jungle.GetInstance().wardrobe;
				int		texW = mainTexture.width;
				int		texH = mainTexture.height;
				
				debugStr += "texW:"+texW+"\n";
				debugStr += "texH:"+texH+"\n";
				debugStr += "mainTexture:"+mainTexture+"\n";
				debugStr += "mainTexture.width:"+mainTexture.width+"\n";
				debugStr += "mainTexture.height:"+mainTexture.height+"\n";
				
				RenderTexture	renderTexSource = RenderTexture.GetTemporary(texW, texH, 16);
				
				RenderTexture.active = renderTexSource;
				Graphics.Blit(baseTexture, renderTexSource);
				
				
				
				
				float	bW = texW;
				float	bH = texH;
				
				float w3 = Screen.width/bW;
				float h3 = Screen.height/bH;
				
				debugStr += ("bW:" + bW + ", bH:" + bH + ", w3:" + w3 + ", h3:" + h3 + "\n");
				
				
				List<WearableItem>	allItems = outfit.GetAllWearableItems();
				allItems.Sort( delegate(WearableItem p1, WearableItem p2) { return p1.weight.CompareTo(p2.weight); });
				
				Shader	shaderObj = Jungle.GetInstance().wardrobe.shader;
				
				debugStr += "allItems.Count:"+allItems.Count+", outfit.addons.Count:"+outfit.addons.Count+"\n";
				foreach (WearableItem item in allItems) {
					if (item.id != -1) {
						Material		mat = new Material(shaderObj);
						
						if(item.colour.a > 0) mat.color = item.colour;
						
						if (item.isHideEyes) {
							isShowEyes = false;
						}
						if (item.isHideMouth) {
							isShowMouth = false;
						}
						
						Texture	tex1 = closet.GetTextureByName((int)monkeyType, item.textureName);
						
						debugStr += "item.textureName:"+item.textureName+", tex1:"+tex1+", item.isTextureLo:"+item.isTextureLo+"\n";
						
						if (tex1 != null) {
							float			tscale = (float)texW/((item.isTextureLo) ? 512f : 1024f);
							float			pscale = (float)texW/1024f;
							debugStr += "tS:"+tscale+", pS:"+pscale+", tex1.w:"+tex1.width+", tex1.h:"+tex1.height+", c.x:"+item.coords.x+", c.y:"+item.coords.y+"\n";
							Graphics.DrawTexture(new Rect(item.coords.x*pscale*w3, item.coords.y*pscale*h3, tex1.width*w3*tscale, tex1.height*h3*tscale), tex1, mat);
						}
					}
				}
				
				mainTexture.ReadPixels(new Rect(0,0, texW, texH), 0, 0, false);
				mainTexture.Apply();
				
				RenderTexture.ReleaseTemporary(renderTexSource);
				Resources.UnloadUnusedAssets();
				
				face.ToggleEyes(isShowEyes);
				face.ToggleMouth(isShowMouth);
				
				if(gamePlayer != null)
				{
					Resources.UnloadAsset(baseTexture);
					baseTexture = null;
				}
			}
		}
	}
	
	private void UpdateFaceItem(Transform target){
		//flip uvs
		Mesh	mesh = target.GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;

		for (int j=0; j<uvs.Length; j++) {
			Vector2 temp = uvs[j];
			temp.y = temp.y-0.125f;
			uvs[j] = temp;
		}

		mesh.uv = uvs;
	}
	
	public void OnGUI()
	{
	}
}
