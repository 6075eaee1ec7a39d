/*
 * Runs a motorbike intro before a game mode starts. OnStart plays the engine loop, sets a light
 * camera shake, scrolls two background copies and spawns passing blocks until isLaunched. OnLaunch
 * starts a haptic loop, swaps the sound and slides the building in, then calls Jump when it
 * arrives. Jump stops the scrolling and eases fog and vibration spacing. JumpComplete hides the
 * riders, slows time, calls StartGame and shakes the camera hard. The static run counter gives the
 * first run of a session a deeper slow-motion.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using TORDATRA.BrariDex;

public class MotoIntro : GameModeIntro
{
	private const string WHEELIE_TRIGGER = "Wheelie";
	private const string JUMP_TRIGGER = "Jump";

	private const float IDLE_TIME_BETWEEN_VIBRATIONS_START = 0.0175f;
	private const float IDLE_TIME_BETWEEN_VIBRATIONS_END = 0.2f;

	public Animator motorbikeAnimator;
	public Animator bikerAnimator;
	public CinemachineVirtualCamera vCam;
	public ParticleSystem explosion;
	public Transform building;
	public Transform blockPrefab;
	public Vector3 blockInitPos;
	public AudioClip motoLoopSnd;
	public AudioClip motoEndSnd;
	public List<AudioClip> explosionSnd;
	public bool disableBuildingOnExplosion;
	public float disableBuildingAfterDelay;
	public List<Transform> backgroundAdditionalContainers;

	public float introCamShakeAmplitude = 0.03f;
	public float introCamShakeFrequency = 2f;
	public float explosionCamShakeAmplitude = 1f;
	public float explosionCamShakeFrequency = 15f;
	public float explosionCamShakeTime = 1f;

	public float buildingTweenTargetX = -32.6f;

	/// <summary>
	/// Built from the x local Euler angles of the "Man1_LowTrunk" child and of the biker; with both
	/// at 0 the angle is -90 - 0 - 0 + 5 = -85.
	/// </summary>
	public override float gymnastAngle =>
		-90f - bikerAnimator.transform.Find("Man1_LowTrunk").localEulerAngles.x - bikerAnimator.transform.localEulerAngles.x + 5f;
	public override Vector3 gymnastPosition => bikerAnimator.transform.Find("Man1_LowTrunk").position;

	/// <summary>
	/// Vibrate reads this each frame, and Jump tweens it from 0.0175 to 0.2 s, so pulses go from
	/// nearly every frame to five per second.
	/// </summary>
	private float idleTimeBetweenVibrations = IDLE_TIME_BETWEEN_VIBRATIONS_START;
	private GameObject bgInstance1;
	private GameObject bgInstance2;

	private float targetFogDensity;

	/// <summary>
	/// Static, so it keeps counting across intros in the same session; zero selects the stronger
	/// first-run slow-motion in JumpComplete.
	/// </summary>
	private static int nbRunInSession;

	protected override void OnStart()
	{
		SoundManager.instance.PlaySfx(motoLoopSnd, true, 1f, true);

		CinemachineBasicMultiChannelPerlin noise = vCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
		noise.m_FrequencyGain = introCamShakeFrequency;
		noise.m_AmplitudeGain = introCamShakeAmplitude;

		GameObject container = new GameObject("BackgroundContainer");
		bgInstance1 = Instantiate(EnvironmentManager.instance.backgroundInstance, container.transform);
		bgInstance2 = Instantiate(EnvironmentManager.instance.backgroundInstance, container.transform);

		// The copies start 600 apart and each moves 600 left over 2 s, then restarts: one goes
		// from -300 to -900 while the other goes from 300 to -300.
		bgInstance1.transform.Translate(-300f, 0f, 0f);
		bgInstance2.transform.Translate(300f, 0f, 0f);
		bgInstance1.transform.DOMoveX(-600f, 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetRelative(true);
		bgInstance2.transform.DOMoveX(-600f, 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetRelative(true);

		foreach (Transform cont in backgroundAdditionalContainers)
		{
			Instantiate(
				EnvironmentManager.instance.backgroundInstance,
				Vector3.zero,
				Quaternion.identity,
				cont
			);
		}
		
		// The source background is hidden so only the copies show.
		EnvironmentManager.instance.backgroundInstance.SetActive(false);

		// The scene's fog density is saved here and eased back in Jump.
		targetFogDensity = RenderSettings.fogDensity;
		RenderSettings.fogDensity = 0.002f;

		StartCoroutine(InstantiateBlocks());
	}

	private IEnumerator InstantiateBlocks()
	{
		// isLaunched stops spawning after launch; each block slides to x -50 in 1.4 s, is
		// destroyed, and the next follows after 0.3 to 3 s.
		while(!isLaunched)
		{
			Transform blockInstance = Instantiate(blockPrefab, blockInitPos, blockPrefab.rotation);
			blockInstance.DOMoveX(-50f, 1.4f).SetEase(Ease.Linear).OnComplete(() =>
			{
				Destroy(blockInstance.gameObject);
			});
			yield return new WaitForSeconds(Random.Range(0.3f, 3f));
		}
	}

	private IEnumerator Vibrate()
	{
		// float.MinValue makes the first check pass, so the first pulse fires at once.
		float timeLastImpact = float.MinValue;
		while(true)
		{
			// Real time is used, so slow-motion does not change the pulse rate.
			if (Time.realtimeSinceStartup >= timeLastImpact + this.idleTimeBetweenVibrations)
			{
				Vibration.Haptic(Haptic.FeedbackMode.Impact_Light, false);
				timeLastImpact = Time.realtimeSinceStartup;
			}
			yield return null;
		}
	}

	protected override void OnLaunch()
	{
		// Started by name so StopCoroutine(nameof(Vibrate)) in Explode can stop it; Unity stops a
		// string-started coroutine only by name.
		StartCoroutine(nameof(Vibrate));

		SoundManager.instance.StopSfx();
		SoundManager.instance.PlaySfx(motoEndSnd, true, 1f, false, true);

		// The building's travel time reuses the 0.2 s constant; Jump runs when it lands.
		building.DOLocalMoveX(buildingTweenTargetX, IDLE_TIME_BETWEEN_VIBRATIONS_END).SetEase(Ease.Linear).OnComplete(Jump);

		vCam.enabled = false;

		CinemachineFramingTransposer composer = vCam.GetCinemachineComponent<CinemachineFramingTransposer>();
		composer.m_ScreenY = 0.9f;
	}

	private void Jump()
	{
		// Kills the endless scroll tweens, leaving the backgrounds where they are.
		bgInstance1.transform.DOKill();
		bgInstance2.transform.DOKill();
		motorbikeAnimator.SetTrigger(JUMP_TRIGGER);
		bikerAnimator.SetTrigger(JUMP_TRIGGER);

		DOTween.To(() => RenderSettings.fogDensity, v => RenderSettings.fogDensity = v, targetFogDensity, 0.6f);

		DOTween.To(
			() => this.idleTimeBetweenVibrations,
			v => this.idleTimeBetweenVibrations = v,
			IDLE_TIME_BETWEEN_VIBRATIONS_END,
			0.6f
		);
	}

	private void Explode()
	{
		StopCoroutine(nameof(Vibrate));
		explosion.gameObject.SetActive(true);
		explosion.Play();

		TimeManager.instance.SetTimeScaleInstantly(0.4f, true);
	}

	protected override void CoolMove()
	{
		PopAWheelie();
	}

	public void PopAWheelie()
	{
		motorbikeAnimator.SetTrigger(WHEELIE_TRIGGER);
	}

	private void JumpComplete()
	{
		// Picks a random clip; the list needs at least one.
		SoundManager.instance.PlaySfx(explosionSnd[Random.Range(0, explosionSnd.Count)], true, 1f, false, true);

		// First run: drop to 0.1 and tween toward 0.4; later runs: 0.4 toward 0.5.
		TimeManager.instance.SetTimeScaleInstantly(nbRunInSession == 0 ? 0.1f : 0.4f, false);
		TimeManager.instance.TweenTimeScale(nbRunInSession == 0 ? 0.4f : 0.5f, 0.4f, 0f, Ease.Unset);

		motorbikeAnimator.gameObject.SetActive(false);
		bikerAnimator.gameObject.SetActive(false);

		if (disableBuildingOnExplosion)
		{
			StartCoroutine(DisableBuildingAfterDelay(disableBuildingAfterDelay));
		}

		StartGame();

		CinemachineBasicMultiChannelPerlin noise = vCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
		noise.m_FrequencyGain = explosionCamShakeFrequency;
		noise.m_AmplitudeGain = explosionCamShakeAmplitude;
		// The strong shake set above fades to zero over explosionCamShakeTime.
		DOTween.To(() => noise.m_AmplitudeGain, v => noise.m_AmplitudeGain = v, 0f, explosionCamShakeTime);

		StartCoroutine(HapticExplosion());

		// Counted last, so this run used the previous count.
		nbRunInSession++;
	}

	private IEnumerator DisableBuildingAfterDelay(float delay)
	{
		// Scaled time, so slow-motion stretches the real delay.
		yield return new WaitForSeconds(delay);
		building.gameObject.SetActive(false);
	}

	/// <summary>
	/// Three heavy pulses 75 ms apart in real time, unaffected by slow-motion.
	/// </summary>
	private IEnumerator HapticExplosion()
	{
		Vibration.Haptic(Haptic.FeedbackMode.Impact_Heavy, false);
		yield return new WaitForSecondsRealtime(0.075f);

		Vibration.Haptic(Haptic.FeedbackMode.Impact_Heavy, false);
		yield return new WaitForSecondsRealtime(0.075f);

		Vibration.Haptic(Haptic.FeedbackMode.Impact_Heavy, false);
	}
}
