/*
 * Runs a rhythm runner in which forward position is tied to music progress. Each frame, Update
 * reads keys or touches, applies gravity, jump and fall-grace timers, and moves sideways through
 * the CharacterController. It then eases z toward the point given by the music's progress and sets
 * the music pitch from forward velocity. Hits ahead call KillPlayer, and ResetPlace rewinds the
 * music and the player. Sidesteps and jumps score by how small difference is and build a combo
 * that multiplies every score change.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public Vector3 velocity;
	Vector3 moveDirection = Vector3.zero;

	public GameObject music;
	Animator anim;

	public float speed, acceleration = 0.1f, turnSpeed = 1.0f, maxSpeed = 5, damping = 0.05f;
	public bool jumpActive, jumpEnabled;
	public float jumpImpulse = 5, gravity = 0.05f;
	public bool onground, prevonground;
	public int score, deathCount;
	public float deathTimer;

	public GameObject leftDrumStick;
	public GameObject rightDrumStick;

	public float jumpSensitivity = 0.2f, moveSensitivity = 0.2f;

	CharacterController characterController;
	MusicController mc;
	Vector3 headOffset = Vector3.zero;
	Vector3 centerOffset = Vector3.zero;
	public Vector3 Feet
	{
		get { return transform.position; }
	}

	public Vector3 Center
	{
		get { return transform.position + centerOffset; }
	}

	public Vector3 Head
	{
		get { return transform.position + headOffset; }
	}

	public float jumpCounter;
	public float jumpBeat;
	public float fallImmuneCount;

	public bool rhythmJump;
	public float difference;

	Transform cameraTransform;
	public Transform cameraDeathPos;

	void Awake()
	{
		MonoSingleton<GameController>.Instance.Player = this;
		characterController = GetComponent<CharacterController>();
		// The center offset comes from the controller bounds, and the head offset keeps its x and
		// z but takes y from the top of the bounds.
		centerOffset = characterController.bounds.center - transform.position;
		headOffset = centerOffset;
		headOffset.y = characterController.bounds.max.y - transform.position.y;
	}

	public bool rhythm, animRhythm;
	public int combo;

	public TextMesh comboText;

	public Animator moveAnimator;

	public GameObject moveAnimObj;

	public TrailRenderer trail;
	public GameObject buttonPanel;
	public Canvas gui;
	void Start()
	{
		music = FindObjectOfType<MusicController>().gameObject;
		mc = FindObjectOfType<MusicController>();
		anim = GetComponentInChildren<Animator>();

		var wb = FindObjectOfType<WorldBender>();
		if (wb != null)
		{
			wb.hero = gameObject;
		}
		cameraTransform = MonoSingleton<GameController>.Instance.PlayerCamera.transform;
		// Retries are stored per level under a key made from the CurrentLevel preference.
		deathCount = PlayerPrefs.GetInt("PlayerRetries" + PlayerPrefs.GetInt("CurrentLevel"));
		ResetPlace();
	}
	public bool win;

	public GameObject dot;

	void Update()
	{
		if (!mc.playing||win)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.A))
		{
			PressButton(1);
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			PressButton(2);
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			PressJump();
		}
		// After the y flip below, rectangles use a top-left origin: r1 is the lower-right area
		// (sidestep right), r2 the lower-left (sidestep left) and r3 the upper half below a
		// 70-pixel strip (jump).
		Rect r1 = new Rect(Screen.width / 2, Screen.height / 2, Screen.width / 2, Screen.height);
		Rect r2 = new Rect(0, Screen.height / 2, Screen.width / 2, Screen.height / 2);
		Rect r3 = new Rect( 0,70,Screen.width,Screen.height/2-70);
		foreach (var touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && mc.buttonActive)
			{
				var pos = touch.position;
				pos.y = Screen.height - pos.y;

				if (r1.Contains(pos))
				{
					PressButton(2);
				}
				if (r2.Contains(pos))
				{
					PressButton(1);
				}
				if (r3.Contains(pos))
				{
					PressJump();
				}
			}
		}
		if (fallImmuneCount >= 0)
		{
			fallImmuneCount -= Time.deltaTime;
		}

		if (jumpCounter >= 0)
		{
			jumpCounter -= Time.deltaTime;
		}
		else
		{
			jumpActive = false;
		}

		// Counts down only while above 1, so after a kill sets 3 it stops near 1 and the player
		// stays dead until ResetPlace sets -3.
		if (deathTimer > 1)
		{
			deathTimer -= Time.deltaTime;
		}
		if (velocity.magnitude > 0)
		{
			velocity.x = Mathf.Lerp(velocity.x, 0, damping);
			velocity.z = Mathf.Lerp(velocity.z, 0, damping);
		}
		if (Input.GetKey(KeyCode.LeftShift))
		{
			speed = 0.23f;
		}
		else
		{
			speed = 1f;
		}
		if (animRhythm)
		{
			anim.SetTrigger("Roll");
		}

		RaycastHit rh;
		// Grounded only when a downward ray within 1.6 units hits a collider tagged Track.
		onground = Physics.Raycast(transform.position, Vector3.up * -1, out rh, 1.6f) && rh.collider.tag == "Track";

		if (!onground && !jumpActive)
		{
			velocity.y -= gravity;
		}
		else if (onground && !jumpActive)
		{
			velocity.y = 0;
		}

		// Walking off an edge gives a grace of moveSensitivity/2 seconds, 0.1 at the default, in
		// which vertical velocity is held at 0.
		if (prevonground && !onground && !jumpActive)
		{
			fallImmuneCount = moveSensitivity / 2;
		}
		if (jumpActive)
		{
			if (jumpCounter >= 0)
			{
				velocity.y = Mathf.Lerp(velocity.y, 0, 0.1f);
			}
			else
			{
				velocity.y = -gravity * 50;
			}
		}
		if (deathTimer < 0.1f)
		{
			// Unity's Mathf.Sign returns 1 for 0, so with no vertical input the player still
			// speeds up forward, capped at 1 below.
			velocity.z += acceleration * Mathf.Sign(Input.GetAxis("Vertical"));
		}

		// The ray points backward when velocity.z is negative; anything not tagged Gold, Kill or
		// WinChecker bounces the player back and, while alive, kills them.
		if (Physics.Raycast(transform.position, transform.forward * velocity.z, out rh, 1.6f) && rh.collider.tag != "Gold" && rh.collider.tag != "Kill"&&rh.collider.tag!="WinChecker")
		{
			if (deathTimer < 0.1f)
			{
				KillPlayer();
			}
			velocity.z = -velocity.z;
		}
		if (Mathf.Abs(velocity.z) > 1)
		{
			velocity.z = Mathf.Sign(velocity.z);
		}

		if (fallImmuneCount >= 0)
		{
			velocity.y = 0;
		}

		characterController.Move(new Vector3(velocity.x, velocity.y, 0));
		// Z follows the music, not velocity: percent 0.5, maxSpeed 5 and bar 8 give a target of
		// 20.
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, (float)(mc.percent * maxSpeed * mc.bar)), 0.2f);
		if (!win)
		{
			// Moving backward gives a negative pitch; holding shift scales it to 0.23.
			mc.audioSource.pitch = velocity.z * speed;
		}
		else
		{
			mc.audioSource.pitch = 1;
		}

		anim.speed = Mathf.Abs(velocity.z) * 0.8f;
		if (velocity.z < 0)
		{
			anim.SetBool("Back", true);
		}
		else
		{
			anim.SetBool("Back", false);
		}
		// The red channel reaches full at a combo of 40.
		trail.material.color = new Color(combo / 40f, 0.2f, 0.2f);

		comboText.text = "X\n" + combo;
		comboText.color = new Color(combo / 40f, 0.2f, 0.2f);
		prevonground = onground;
	}
	public void AddScore(int pts)
	{
		// A combo of 0 makes any change, gain or penalty, zero.
		score += pts*combo;
	}
	public void AddDeathCount()
	{
		deathCount++;
	}
	public void KillPlayer()
	{
		deathTimer = 3;
		// Applied before combo is cleared, so a combo of 5 costs 20 points.
		AddScore(-4);
		combo = 0;
		AddDeathCount();

		gui.enabled = false;
		gui.GetComponent<GuiController>().RandomizeRetText();
		buttonPanel.SetActive(false);
		mc.buttonActive = false;
		// Adds one to this level's stored retries and keeps the best score seen.
		PlayerPrefs.SetInt("PlayerRetries" + PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("PlayerRetries" + PlayerPrefs.GetInt("CurrentLevel")) + 1);
		if (PlayerPrefs.GetInt("PlayerScore" + PlayerPrefs.GetInt("CurrentLevel")) < score)
		{
			PlayerPrefs.SetInt("PlayerScore" + PlayerPrefs.GetInt("CurrentLevel"), score);
		}
	}
	public void WinPlayer()
	{
		win = true;
		AddScore(100);
		gui.enabled = false;
		gui.GetComponent<GuiController>().RandomizeWinText();
		if (PlayerPrefs.GetInt("PlayerScore" + PlayerPrefs.GetInt("CurrentLevel")) < score)
		{
			PlayerPrefs.SetInt("PlayerScore" + PlayerPrefs.GetInt("CurrentLevel"), score);
		}
	}
	public void ResetPlace()
	{
		// A value of -3 passes the deathTimer < -2 test that the input handlers need and puts the
		// camera back in its follow pose.
		deathTimer = -3;
		velocity = Vector3.zero;
		transform.position = Vector3.zero;
		mc.audioSource.time = 0;
		mc.musicTimer = 0;
		mc.percent = 0;
		combo = 0;
		score = 0;
		mc.playing = false;
		mc.audioSource.Stop();
		trail.material.color = new Color(combo / 40f, 0.2f, 0.2f);

		comboText.text = "X\n" + combo;
		comboText.color = new Color(combo / 40f, 0.2f, 0.2f);
	}
	public void PressButton(int b)
	{
		if (b == 1)
		{
			// Only a freshly reset player, with deathTimer below -2, can move.
			if (deathTimer < -2)
			{
				transform.position = transform.position + new Vector3(-5, 0, 0);
				moveAnimObj.transform.localScale = new Vector3(1, 1, 1);
				moveAnimator.SetTrigger("Moved");
				print("Moved : " + difference + "Segment" + mc.segment);
				dot.GetComponent<RectTransform>().localPosition = new Vector3(-difference * 575, 0, 0);
				// An on-time step briefly stops falling and scores (0.5 - |difference|) * 100
				// times the current combo, e.g. a difference of 0.1 gives 40 per combo level.
				if (Mathf.Abs(difference) < moveSensitivity)
				{
					if (!jumpActive)
					{
						fallImmuneCount = 0.1f;
					}
					AddScore((int)((0.5 - Mathf.Abs(difference)) * 100));
					combo++;
				}
				else
				{
					combo = 0;
				}
			}
		}
		else if (b == 2)
		{
			if (deathTimer < -2)
			{
				transform.position = transform.position + new Vector3(5, 0, 0);

				moveAnimObj.transform.localScale = new Vector3(-1, 1, 1);
				moveAnimator.SetTrigger("Moved");
				print("Moved : " + difference + "Segment" + mc.segment);
				dot.GetComponent<RectTransform>().localPosition = new Vector3(-difference * 575, 0, 0);
				if (Mathf.Abs(difference) < moveSensitivity)
				{
					if (!jumpActive)
					{
						fallImmuneCount = 0.1f;
					}
					AddScore((int)((0.5 - Mathf.Abs(difference)) * 100));
					combo++;
				}
				else
				{
					combo = 0;
				}
			}
		}
	}
	public void PressJump()
	{
		// Off the ground, a jump is still allowed if its timing is within moveSensitivity, but it
		// only scores within jumpSensitivity.
		if (onground || Mathf.Abs(difference) < moveSensitivity)
		{
			if (!jumpActive && deathTimer < -2)
			{
				if (Mathf.Abs(difference) < jumpSensitivity)
				{
					AddScore((int)((0.5 - Mathf.Abs(difference)) * 100));
					combo++;
				}
				print("Jumped : " + difference);
				dot.GetComponent<RectTransform>().localPosition = new Vector3(-difference * 575, 0, 0);
				fallImmuneCount = 0;
				jumpActive = true;
				// How long the jump is held: clip length 120, bar 60, sensitivity 4 and jumpBeat 1
				// give 120/240 + 0.07 = 0.57 seconds.
				jumpCounter = mc.audioClip.length / (mc.bar * mc.sensitivity / jumpBeat) + 0.07f;
				velocity.y = jumpImpulse;
			}
		}
	}
	private void DrawQuad(Rect position, Color color)
	{
		// Builds a one-pixel texture of the color and sets it as the default box background before
		// drawing the box.
		Texture2D texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, color);
		texture.Apply();

		GUI.skin.box.normal.background = texture;

		GUI.Box(position, GUIContent.none);
	}
}
