/*
 * Runs a nail-hammering clicker round. Each frame, Update lays out the wood, nail, hammer and side
 * panel from the screen size. It turns left clicks outside the purchase buttons, and timed
 * auto-clicks, into OnHit, and keeps a rolling earnings rate. OnHit passes a tier-scaled hit
 * amount to the current Nail, whose finished and failed events feed back into score, streak, text
 * effects and sounds. Four purchase buttons spend Score to step the hammer, nail and wood types up
 * and wrap them into higher tiers, or to buy and speed up auto-clicking. Countdown fields set by a
 * hit or reward drive short zoom, dip and fade effects that the layout methods read each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;

namespace HammerTime
{
public class Game : MonoBehaviour
{

	public long HitCounter = 1;
	/// <summary>
	/// Rewritten every frame by i_moveNailImage and read by OnHit to choose the pitch of the hit
	/// sound.
	/// </summary>
	public float m_nailProgressPerc = 0.0f; // How close to done nailing
	public long Score = 0;
	public long Hits = 0;
	public long Nails = 0;
	public float GPM = 0;

	/// <summary>
	/// Counts down to the next auto-click; because it starts at zero, the first auto hit fires on
	/// the frame after the purchase.
	/// </summary>
	private float m_autoClickCooldown = 0.0f;
	/// <summary>
	/// Interval in seconds between auto-clicks. Zero or below, as at start, means auto-clicking has
	/// not been bought, and i_updateAutoClick then does nothing.
	/// </summary>
	private float m_maxAutoClickCooldown = -1;
	public const long AutoClickBaseCost = 35;

	public Helpers.NailTypes CurrentNailType;
	public Helpers.WoodTypes CurrentWoodType;
	public Helpers.HammerTypes CurrentHammerType;

	private float m_hammerMaxFrameCount = 50;

	// Window stuff
	private float m_leftOffset = 0;
	/// <summary>
	/// Height of the wood image, copied from its rect each frame by i_handleWoodImagePosition and
	/// used to size the nail, hammer, labels and top bar.
	/// </summary>
	private float m_woodHeight = 0;
	/// <summary>
	/// Vertical position of the nail image, computed by i_moveNailImage and used to place the
	/// hammer above it.
	/// </summary>
	private float m_nailHeight = 0;

	// Gui
	private GameObject m_guiCanvas = null;
	private GameObject m_guiBackground = null;
	Color m_guiColor = new Color(0.5f, 0.15f, 0.1f);
	List<GameObject> m_buttonsList = new List<GameObject>();
	private GameObject m_spinningBackground = null;
	/// <summary>
	/// Each effect pairs a remaining time with its full length; dividing them gives a 0 to 1
	/// strength that is 1 right after the trigger.
	/// </summary>
	private float m_maxBackgroundZoomTime = 0.2f;
	private float m_backgroundZoomTime = 0.0f;
	private float m_logMoveTime = 0.0f;
	private float m_maxLogMoveTime = 0.1f;
	private float m_scoreIncreasedEffectTime = 0.0f;
	private float m_maxScoreIncreasedEffectTime = 0.5f;

	private GameObject m_scoreLabel = null;

	// Nail
	private Nail m_nail = null;
	private GameObject m_nailObject = null;
	/// <summary>
	/// Set by the failed-nail handler; it blocks further hits on that nail and tells i_newNail to
	/// undo the 45 degree tilt.
	/// </summary>
	private bool m_nailBroke = false;

	// Fluff
	private GameObject m_fluffObject = null;
	private float m_fluffVisibleTime = 0.0f;
	private float m_maxFluffVisibleTime = 0.8f;
	private string m_fluffText = "";

	// Combo
	private GameObject m_comboObject = null;
	/// <summary>
	/// Successful hits in a row. A failed nail resets it to zero, the label shows one more than its
	/// value, and it adds to nail rewards.
	/// </summary>
	private int m_comboCounter = 0;

	// Top
	private GameObject m_topBarObject = null;

	private DataManager m_dataManager = null;
	private AudioSource m_audioSource = null;

	// Rotation modifiers
	public long HammerTier = 0;
	public long NailTier = 0;
	public long WoodTier = 0;

	public long AutoClickUpgradeCost = 75;

	/// <summary>
	/// Multiplier per tier used by GetTierIncreasedValue and by the purchase cost formulas.
	/// </summary>
	public long TierIncrease = 5;

	private long m_increasedAmount = 0;

	private bool m_mouseOverButtons = false;

	/// <summary>
	/// True until the first auto-click purchase, so GetAutoUpgradeCost reports the base price
	/// instead of the upgrade price.
	/// </summary>
	private bool m_initialCost = true;

	private float m_hammerAnimationFrameCount = 0.0f;
	private Vector3 m_currentHammerRotation = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Completed one-second earning totals, oldest first, averaged into GPM.
	/// </summary>
	private List<long> m_earnings = new List<long>();
	private float m_maxEarningsTimer = 1.0f;
	private float m_earningsTimer = 0;
	/// <summary>
	/// Score earned from nails since the last bucket was committed.
	/// </summary>
	private long m_earnedOverSecond = 0;

	public float GetMaxAutoHammerCooldown()
	{
		return m_maxAutoClickCooldown;
	}

	/// <summary>
	/// A value above zero enables auto-clicking from the next Update.
	/// </summary>
	public void SetMaxAutoHammer(float maxAutoClickCooldown)
	{
		m_maxAutoClickCooldown = maxAutoClickCooldown;
	}

	public bool GetInitalCost()
	{
		return m_initialCost;
	}

	public void SetInitialCost(bool initialCost)
	{
		m_initialCost = initialCost;
	}

	// Start is called before the first frame update
	void Start()
	{
		// The cursor and nail objects are set up before the first nail. This lets i_newNail reset
		// the nail image, and gives the success and fail handlers the AudioSource added here.
		Texture2D cursorTex = Resources.Load<Texture2D>("Sprites/MouseCursor_01");
		Cursor.SetCursor(cursorTex, new Vector2(0,0), CursorMode.ForceSoftware);
		m_nailObject = GameObject.Find("NailCanvas/NailImage");
		m_topBarObject = GameObject.Find("TopBarImage");
		m_nailObject.AddComponent<AudioSource>();
		i_newNail(CurrentNailType, CurrentWoodType);
		// Builds the backgrounds and the four buttons now. m_leftOffset is still zero at this
		// point, so the first Update corrects the layout.
		i_updateGui();
		m_audioSource = this.GetComponent<AudioSource>();
		m_dataManager = new DataManager();
		m_dataManager.InitDatamanager(this);
	}

	// Update is called once per frame
	void Update()
	{
		// A click counts as a purchase, not a hit, when any button's handler reports that it is
		// hovered.
		bool mouseOverButtons = false;
		foreach (var button in m_buttonsList)
		{
			if (button.GetComponent<ButtonEventHandlerScript>().IsHoveredOver)
			{
				mouseOverButtons = true;
				break;
			}
		}
		// The second cursor sprite shows while the log dip from the last hit is still running,
		// which lasts about 0.1 seconds.
		if (m_logMoveTime > 0) 
		{
			Texture2D cursorTex = Resources.Load<Texture2D>("Sprites/MouseCursor_02");
			Cursor.SetCursor(cursorTex, Vector2.zero, CursorMode.Auto);
		} 
		else
		{
			Texture2D cursorTex = Resources.Load<Texture2D>("Sprites/MouseCursor_01");
			Cursor.SetCursor(cursorTex, Vector2.zero, CursorMode.Auto);
		}

		m_mouseOverButtons = mouseOverButtons;
		if (Input.GetMouseButtonDown(0) && m_mouseOverButtons == false)
		{
			OnHit();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape leaves to the Menu scene; F5 and F9 hand saving and loading to the
			// DataManager.
			SceneManager.LoadScene("Menu");
		}
		if (Input.GetKeyDown(KeyCode.F5))
		{
			m_dataManager.SaveFile();
		}
		if (Input.GetKeyDown(KeyCode.F9))
		{
			m_dataManager.LoadFile();
		}

		// Set left offset for window
		m_leftOffset = Screen.width / 3f;

		// The wood runs first because it refreshes m_woodHeight, which the nail, hammer and GUI
		// layout all size from in the same frame. m_leftOffset above reserves the left third of
		// the screen for the panel, for example 640 of 1920 pixels.
		i_handleWoodImagePosition();
		i_moveNailImage();
		i_handleHammerAnim();
		i_updateGui();

		if (m_backgroundZoomTime > 0)
		{
			m_backgroundZoomTime -= Time.deltaTime;
		}

		if (m_logMoveTime > 0)
		{
			m_logMoveTime -= Time.deltaTime;
		}

		// Earnings check
		// Counts down through the pending bucket and then commits it. The list holds at most
		// five one-second buckets, so GPM is a rolling average per second, shown with "/s".
		// For example, buckets 10, 0, 20, 0 and 20 give a GPM of 10.
		if (m_earningsTimer > 0)
		{
			m_earningsTimer -= Time.deltaTime;
		}
		else
		{
			if (m_earnings.Count == 5)
				m_earnings.Remove(m_earnings.First());
			m_earnings.Add(m_earnedOverSecond);
			m_earnedOverSecond = 0;
			m_earningsTimer = m_maxEarningsTimer;
		}
		long total = 0;
		foreach(long s in m_earnings)
		{
			total += s;
		}
		if (m_earnings.Count > 0)
			GPM = (float)total / m_earnings.Count;
		i_updateAutoClick();
		// Cleared at the end so the hover state is rebuilt from the buttons on every frame.
		m_mouseOverButtons = false;
	}

	void OnDestroy()
	{
	}

	// Called when mouse is clicked on window area
	public void OnHit()
	{
		// Every click spends a swing. It restarts the log dip, tilts the hammer and plays a sound,
		// even when it only replaces a finished or broken nail.
		i_handleHammer();
		m_logMoveTime = m_maxLogMoveTime;

		// A nail counts as spent once its HitCounter is zero or below, or after it broke; the
		// click then swaps in a fresh Nail instead of hitting.
		if (m_nail.HitCounter > 0 && m_nailBroke == false)
		{
			// The hit amount is the hammer's CountPerHit scaled by HammerTier; for example, 3 at
			// tier 2 gives 3 * 2 * 5 = 30.
			m_nail.Hit(GetTierIncreasedValue(Helpers.GetHammerData(CurrentHammerType).CountPerHit, HammerTier));
			// A hit that breaks the nail leaves the streak at zero.
			if (m_nailBroke == false)
			{
				m_comboCounter++;
			}
		}
		else
		{
			i_newNail(CurrentNailType, CurrentWoodType);
		}
		m_currentHammerRotation = new Vector3(0.0f, 0.0f, 45.0f);
		m_backgroundZoomTime = m_maxBackgroundZoomTime;
		AudioClip hitSound = Resources.Load<AudioClip>(Helpers.GetHammerData(CurrentHammerType).HitSoundPath);
		// Pitch rises as progress falls: at progress 0.25 it is a random 0.93 to 1.07 plus 0.3.
		// The progress read here comes from the previous frame's layout.
		if (m_nailProgressPerc <= 0.0f)
		{
			m_audioSource.pitch = 1.0f;
		}
		else
		{
			m_audioSource.pitch = UnityEngine.Random.Range(0.93f, 1.07f) + (0.4f * (1.0f - m_nailProgressPerc));
		}
		m_audioSource.PlayOneShot(hitSound, 1.0f);
		// Auto-clicks also pass through here, so Hits and the streak count them too.
		Hits++;
	}

	void i_updateGui()
	{
		// The backgrounds and buttons are created lazily on the first call, with the loaded
		// prefabs parented to GuiCanvas.
		if (m_guiBackground == null)
		{
			// Create main window
			m_guiCanvas = GameObject.Find("GuiCanvas");
			m_spinningBackground = GameObject.Instantiate(Resources.Load("Prefabs/BackgroundImage")) as GameObject;
			m_spinningBackground.transform.SetParent(m_guiCanvas.transform);
			m_guiBackground = GameObject.Instantiate(Resources.Load("Prefabs/BorderImage")) as GameObject;
			m_guiBackground.transform.SetParent(m_guiCanvas.transform);
		}
		if (m_buttonsList.Count == 0)
		{
			i_initButtons();
		}

		// Modify main window position
		RectTransform rect = m_guiBackground.GetComponent<RectTransform>();
		// The side panel spans the reserved left strip at full screen height, tinted with
		// m_guiColor.
		rect.transform.position = new Vector3(0, rect.sizeDelta.y, 0);
		float width = m_leftOffset;
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);
		Image img = m_guiBackground.GetComponent<Image>();
		img.color = m_guiColor;

		// Other background
		m_spinningBackground.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * 16.0f);
		// zoom is 1 right after a hit and falls to 0 over 0.2 seconds. Over that span the spinning
		// square shrinks from three times the play-area width back to twice it.
		float zoom = m_backgroundZoomTime / m_maxBackgroundZoomTime;
		RectTransform spinningBackRect = m_spinningBackground.GetComponent<RectTransform>();
		spinningBackRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (Screen.width - m_leftOffset) * 2 * (1 + zoom * 0.5f));
		spinningBackRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Screen.width - m_leftOffset) * 2 * (1 + zoom * 0.5f));
		spinningBackRect.transform.position = new Vector3(m_leftOffset + (Screen.width - m_leftOffset) / 2, m_woodHeight, 0);
		Image img2 = m_spinningBackground.GetComponent<Image>();
		// The hue ping-pongs at 0.01 per second, so it takes 100 seconds to sweep from 0 to 1 and
		// 200 to return. The camera clear colour is a copy darkened to 90 percent.
		Color colour = HSBColor.ToColor(new HSBColor(Mathf.PingPong((Time.time) * 0.01f, 1), 1, 1));
		img2.color = colour;
		Camera.main.backgroundColor = colour * 0.9f;

		RectTransform topRect = m_topBarObject.GetComponent<RectTransform>();
		// The top bar sits at half the wood height, is half as tall, and spans the play area to
		// the right of the panel.
		topRect.transform.position = new Vector3(m_leftOffset, m_woodHeight * 0.5f, 0);
		topRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width - m_leftOffset);
		topRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_woodHeight * 0.5f);

		i_updateButtons();
		i_updateScoreLabel();
		i_updateFluffLabel();
		i_updateComboLabel();
		i_updateScoreBar();
	}

	private void i_updateScoreBar()
	{
		// Lays out three text children in equal thirds of the top bar by child index. Child 2
		// (Nails) goes on the left, child 1 (the GPM rate) in the middle and child 0 (Hits) on the
		// right, so the prefab's child order must match.
		RectTransform rect = m_topBarObject.GetComponent<RectTransform>();
		Image img = m_topBarObject.GetComponent<Image>();
		img.color = m_guiColor;

		Transform child = m_topBarObject.transform.GetChild(0);
		child.GetComponent<Text>().text = "Hits: " + Hits;

		Transform child2 = m_topBarObject.transform.GetChild(1);
		// GPM is shown with two decimals, so 10 becomes 10.00.
		child2.GetComponent<Text>().text = "$ " + GPM.ToString("0.00") + "/s";

		Transform child3 = m_topBarObject.transform.GetChild(2);
		child3.GetComponent<Text>().text = "Nails: " + Nails;

		RectTransform childRect3 = child3.GetComponent<RectTransform>();
		childRect3.transform.position = new Vector3(rect.transform.position.x, rect.transform.position.y, 0);
		childRect3.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.sizeDelta.x / 3f);
		childRect3.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.sizeDelta.y);

		RectTransform childRect2 = child2.GetComponent<RectTransform>();
		childRect2.transform.position = new Vector3(rect.transform.position.x + (rect.sizeDelta.x / 3f) * 1, rect.transform.position.y, 0);
		childRect2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.sizeDelta.x / 3f);
		childRect2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.sizeDelta.y);

		RectTransform childRect = child.GetComponent<RectTransform>();
		childRect.transform.position = new Vector3(rect.transform.position.x + (rect.sizeDelta.x / 3f) * 2, rect.transform.position.y, 0);
		childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.sizeDelta.x / 3f);
		childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.sizeDelta.y);

	}

	private void i_updateScoreLabel()
	{
		if (m_scoreLabel == null)
		{
			m_scoreLabel = GameObject.Find("ScoreText");
		}
		if (m_scoreIncreasedEffectTime > 0)
		{
			m_scoreIncreasedEffectTime -= Time.deltaTime;
		}
		// After a reward, zoom runs from 1 to 0 over 0.5 seconds. The text starts gold at size 72
		// and shrinks to 48 while its colour darkens to black.
		float zoom = m_scoreIncreasedEffectTime / m_maxScoreIncreasedEffectTime;

		RectTransform rect = m_scoreLabel.GetComponent<RectTransform>();
		rect.transform.position = new Vector3(m_leftOffset, Screen.height - (m_woodHeight * 0.2f), 0);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width - m_leftOffset);
		Text txt = m_scoreLabel.GetComponent<Text>();
		txt.color = new Color(1 * zoom, 0.8f * zoom, 0.1f * zoom);
		txt.fontSize = (int)(48 + 24 * zoom);
		// The n0 format adds group separators with no decimals under the current culture, for
		// example 1234567 as 1,234,567 in English cultures.
		txt.text = "$ " + String.Format("{0:n0}", Score);
	}

	private void i_updateFluffLabel()
	{
		if (m_fluffObject == null)
		{
			m_fluffObject = GameObject.Find("FluffText");
		}
		TextMeshProUGUI txt = m_fluffObject.GetComponent<TextMeshProUGUI>();
		// The ratio is taken before the countdown, so it is 1 on the first frame. The text then
		// grows from 96 to 128 and fades out over 0.8 seconds.
		float visibleTime = m_fluffVisibleTime / m_maxFluffVisibleTime;
		if (m_fluffVisibleTime > 0)
		{
			m_fluffVisibleTime -= Time.deltaTime;
			txt.fontSize = (int)(96 + (32 * (1.0f - visibleTime)));
			txt.text = m_fluffText;
		}
		else
		{
			txt.text = "";
		}
		txt.color = new Color(1, 1, 1, 1.0f * visibleTime);
		RectTransform rect = m_fluffObject.GetComponent<RectTransform>();
		// Placed four wood heights up, two wood heights tall, and as wide as the play area.
		rect.transform.position = new Vector3(m_leftOffset, m_woodHeight * 4, 0);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width - m_leftOffset);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_woodHeight * 2);
	}

	private Color GetComboColor()
	{
		// The colour steps with the streak: white below 10, gold from 10 to 24, orange-red from 25
		// to 49. From 50 on, the hue cycles fully about every 3.3 seconds, since 2 / 0.6 ≈ 3.3.
		if (m_comboCounter < 10)
			return new Color(1, 1, 1, 1);
		else if (m_comboCounter < 25)
			return new Color(1.0f, 0.8f, 0.1f, 1);
		else if (m_comboCounter < 50)
			return new Color(1.0f, 0.3f, 0.1f, 1);
		else
			return HSBColor.ToColor(new HSBColor(Mathf.PingPong((Time.time) * 0.6f, 1), 1, 1));
	}

	private void i_updateComboLabel()
	{
		if (m_comboObject == null)
		{
			m_comboObject = GameObject.Find("ComboText");
		}
		TextMeshProUGUI txt = m_comboObject.GetComponent<TextMeshProUGUI>();
		// The label shows one more than the counter, so the first good hit reads Streak x2. Its
		// size follows the wood height and swells by up to a tenth of it with the background zoom.
		if (m_comboCounter > 0)
		{
			float backgroundZoom = m_backgroundZoomTime / m_maxBackgroundZoomTime;
			txt.fontSize = (int)((m_woodHeight * 0.8f) + ((m_woodHeight * 0.1f) * backgroundZoom));
			txt.text = "Streak x" + (m_comboCounter + 1);
		}
		else
		{
			txt.text = "";
		}
		txt.color = GetComboColor();
		// The outline turns white only above 50, so a streak of exactly 50 already cycles colour
		// but keeps a black outline.
		if (m_comboCounter > 50)
		{
			txt.outlineColor = Color.white;
		}
		else
		{
			txt.outlineColor = Color.black;
		}
		
		RectTransform rect = m_comboObject.GetComponent<RectTransform>();
		rect.transform.position = new Vector3(m_leftOffset, Screen.height - m_woodHeight, 0);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width - m_leftOffset);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_woodHeight);
	}

	private void i_initButtons()
	{
		// Creates the buttons in a fixed order: hammer, nail, wood, auto-click. i_updateButtons
		// stacks them top to bottom by that index, and each button's handler type is set after it
		// joins m_buttonsList.
		m_guiCanvas = GameObject.Find("GuiCanvas");
		// Create hammer purchase button
		{
			GameObject btn = GameObject.Instantiate(Resources.Load("Prefabs/ButtonPrefab")) as GameObject;
			btn.transform.SetParent(m_guiCanvas.transform);
			btn.GetComponent<Button>().onClick.AddListener(i_onHammerButtonClicked);
			m_buttonsList.Add(btn);
			btn.GetComponent<ButtonEventHandlerScript>().SetButtonType(ButtonEventHandlerScript.ButtonTypes.BT_Hammer);
		}
		// Create nail purchase button
		{
			GameObject btn = GameObject.Instantiate(Resources.Load("Prefabs/ButtonPrefab")) as GameObject;
			btn.transform.SetParent(m_guiCanvas.transform);
			btn.GetComponent<Button>().onClick.AddListener(i_onNailButtonClicked);
			m_buttonsList.Add(btn);
			btn.GetComponent<ButtonEventHandlerScript>().SetButtonType(ButtonEventHandlerScript.ButtonTypes.BT_Nail);
		}
		// Create wood purchase button
		{
			GameObject btn = GameObject.Instantiate(Resources.Load("Prefabs/ButtonPrefab")) as GameObject;
			btn.transform.SetParent(m_guiCanvas.transform);
			btn.GetComponent<Button>().onClick.AddListener(i_onWoodButtonClicked);
			m_buttonsList.Add(btn);
			btn.GetComponent<ButtonEventHandlerScript>().SetButtonType(ButtonEventHandlerScript.ButtonTypes.BT_Wood);
		}
		// Create autoclick purchase button
		{
			GameObject btn = GameObject.Instantiate(Resources.Load("Prefabs/ButtonPrefab")) as GameObject;
			btn.transform.SetParent(m_guiCanvas.transform);
			btn.GetComponent<Button>().onClick.AddListener(i_onAutoClickPurchaseButtonClicked);
			m_buttonsList.Add(btn);
			btn.GetComponent<ButtonEventHandlerScript>().SetButtonType(ButtonEventHandlerScript.ButtonTypes.BT_Auto);
		}
	}

	private void i_onAutoClickPurchaseButtonClicked()
	{
		// The sound source is GuiCanvas's AudioSource, re-pitched on every attempt, though only
		// successful purchases play the clip.
		AudioSource audioSource = m_guiCanvas.GetComponent<AudioSource>();
		AudioClip purchaseHitSound = Resources.Load<AudioClip>("Sounds/PurchaseSuccessSound_01");
		audioSource.pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		// The first purchase costs AutoClickBaseCost (35) and turns on a 2 second interval; it is
		// possible only while auto-clicking is off.
		if (Score >= AutoClickBaseCost && m_maxAutoClickCooldown <= 0.0f)
		{
			m_maxAutoClickCooldown = 2.0f;
			Score -= AutoClickBaseCost;
			Debug.Log("Upgrade Purchased");
			m_initialCost = false;
			audioSource.PlayOneShot(purchaseHitSound, 1.0f);
		}
		else if (Score >= AutoClickUpgradeCost)
		{
			// Later purchases pay the current upgrade price, 75 then 93 then 116, and each one
			// shortens the interval: 2.0, 1.9, 1.805 seconds.
			Score -= AutoClickUpgradeCost;
			// 25% price increase to next upgrade
			AutoClickUpgradeCost = (long)(AutoClickUpgradeCost * 1.25f);

			// Increase auto hit speed with diminishing returns every time player purchases hammer swing increase
			m_maxAutoClickCooldown *= 0.95f;
			audioSource.PlayOneShot(purchaseHitSound, 1.0f);
			Debug.Log("Upgrade Purchased");
		}
		else
		{
			Debug.Log("Not enough SCORE, needed for next upgrade: " + AutoClickUpgradeCost);
		}
	}

	public long GetAutoUpgradeCost()
	{
		// Before the first purchase the reported price is the base price; afterwards it is the
		// rising upgrade price.
		if (m_initialCost)
		{
			return AutoClickBaseCost;
		}
		else
		{
			return AutoClickUpgradeCost;
		}
	}

	private void i_onHammerButtonClicked()
	{
		AudioSource audioSource = m_guiCanvas.GetComponent<AudioSource>();
		AudioClip purchaseHitSound = Resources.Load<AudioClip>("Sounds/PurchaseSuccessSound_01");
		audioSource.pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		// The price comes from the next hammer's UpgradeCost. From HT_Mjolnir, it comes from
		// HT_Steel one tier higher.
		var type = CurrentHammerType + 1;
		var tier = HammerTier;
		if (CurrentHammerType == Helpers.HammerTypes.HT_Mjolnir)
		{
			type = Helpers.HammerTypes.HT_Steel;
			tier++;
		}
		// The tier-scaled price is increased by Mjolnir's UpgradeCost times tier times
		// TierIncrease. At tier 0 this is just the next hammer's price. Wrapping from tier 0 costs
		// 5 times Steel's price plus 5 times Mjolnir's.
		long cost = GetTierIncreasedValue(Helpers.GetHammerData(type).UpgradeCost, tier) + (Helpers.GetHammerData(Helpers.HammerTypes.HT_Mjolnir).UpgradeCost * tier * TierIncrease);
		if (Score >= cost)
		{
			// Below the last type before HT_Count the hammer advances. Otherwise it resets to
			// HT_Steel and HammerTier rises, which scales CountPerHit in OnHit.
			if (CurrentHammerType < Helpers.HammerTypes.HT_Count - 1)
			{
				CurrentHammerType++;
				audioSource.PlayOneShot(purchaseHitSound, 1.0f);
				Debug.Log("Upgrade purchased");
			}
			else
			{
				CurrentHammerType = Helpers.HammerTypes.HT_Steel;
				HammerTier++;
			}
			// Score is spent only after the check above confirms it covers the whole cost.
			Score -= cost;
		}
	}

	private void i_onNailButtonClicked()
	{
		AudioSource audioSource = m_guiCanvas.GetComponent<AudioSource>();
		AudioClip purchaseHitSound = Resources.Load<AudioClip>("Sounds/PurchaseSuccessSound_01");
		audioSource.pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		// Priced the same way as hammers, with NT_Unobtanium wrapping to NT_Steel at NailTier plus
		// one.
		var type = CurrentNailType + 1;
		var tier = NailTier;
		if (CurrentNailType == Helpers.NailTypes.NT_Unobtanium)
		{
			type = Helpers.NailTypes.NT_Steel;
			tier++;
		}
		long cost = GetTierIncreasedValue(Helpers.GetNailData(type).UpgradeCost, tier) + (Helpers.GetNailData(Helpers.NailTypes.NT_Unobtanium).UpgradeCost * tier * TierIncrease);
		if (Score >= cost)
		{
			if (CurrentNailType < Helpers.NailTypes.NT_Count - 1)
			{
				CurrentNailType++;
				audioSource.PlayOneShot(purchaseHitSound, 1.0f);
				Debug.Log("Upgrade purchased");
			}
			else
			{
				CurrentNailType = Helpers.NailTypes.NT_Steel;
				NailTier++;
			}
			// The current nail is replaced at once with a fresh Nail, so the purchase takes effect
			// on the next hit.
			i_newNail(CurrentNailType, CurrentWoodType);
			Score -= cost;
		}
	}

	private void i_onWoodButtonClicked()
	{
		AudioSource audioSource = m_guiCanvas.GetComponent<AudioSource>();
		AudioClip purchaseHitSound = Resources.Load<AudioClip>("Sounds/PurchaseSuccessSound_01");
		audioSource.pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		// Priced like the other upgrades, with WT_GreenMossLog wrapping to WT_OakLog at WoodTier
		// plus one. WoodTier also scales the hardness that i_moveNailImage divides by.
		var type = CurrentWoodType + 1;
		var tier = WoodTier;
		if (CurrentWoodType == Helpers.WoodTypes.WT_GreenMossLog)
		{
			type = Helpers.WoodTypes.WT_OakLog;
			tier++;
		}
		long cost = GetTierIncreasedValue(Helpers.GetWoodData(type).UpgradeCost, tier) + (Helpers.GetWoodData(Helpers.WoodTypes.WT_GreenMossLog).UpgradeCost * tier * TierIncrease);
		if (Score >= cost)
		{
			if (CurrentWoodType < Helpers.WoodTypes.WT_Count - 1)
			{
				CurrentWoodType++;
				audioSource.PlayOneShot(purchaseHitSound, 1.0f);
				Debug.Log("Upgrade purchased");
			}
			else
			{
				CurrentWoodType = Helpers.WoodTypes.WT_OakLog;
				WoodTier++;
			}
			Score -= cost;
		}
	}

	private void i_updateButtons()
	{
		// Fixed at four to match the buttons made in i_initButtons. With a 640 pixel panel on a
		// 1080 pixel screen, width is 627.2, padding is 12.8, each button is 254 high, and button
		// i sits at y = 1073.6 - 270 * i.
		int buttonAmount = 4;
		for (int i = 0; i < buttonAmount; i++)
		{
			GameObject refbtn = m_buttonsList[i];

			float width = m_leftOffset * 0.98f;
			float padding = m_leftOffset - (width);

			RectTransform btnRect = refbtn.GetComponent<RectTransform>();
			btnRect.transform.position = new Vector3(padding / 2, Screen.height - (Screen.height / (float)buttonAmount) * i - padding / 2, 0);
			btnRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			btnRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((Screen.height - padding) / buttonAmount) - padding);
		}
	}

	private void i_updateAutoClick()
	{
		// Does nothing until auto-clicking is bought. When the countdown runs out, it reloads the
		// full interval and fires one OnHit, so leftover frame time is dropped and at most one
		// auto hit happens per frame.
		if (m_maxAutoClickCooldown <= 0.0f)
		{
			return;
		}

		if (m_autoClickCooldown > 0.0f)
		{
			m_autoClickCooldown -= Time.deltaTime;
			return;
		}
		m_autoClickCooldown = m_maxAutoClickCooldown;
		OnHit();
	}

	private void i_handleHammerAnim()
	{
		// The hammer image is looked up under this object each frame and its sprite reloaded from
		// the current hammer's data, so a purchase shows on the next frame.
		Transform objTransform = this.gameObject.transform.Find("HammerCanvas/HammerImage");
		if (objTransform == null)
		{
			Debug.Log("no hammer found");
			return;
		}

		// Modify hammer image
		RectTransform hammerRect = objTransform.GetComponent<RectTransform>();
		objTransform.GetComponent<Image>().sprite = Resources.Load<Sprite>(Helpers.GetHammerData(CurrentHammerType).ImagePath);
		hammerRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_woodHeight * 6);
		hammerRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_woodHeight * 6);
		// The hammer is six wood heights square. It sits right of the play-area centre by 0.735 of
		// its width and 11/16 of a wood height above the nail.
		hammerRect.transform.position = new Vector3((Screen.width - m_leftOffset) / 2 - hammerRect.sizeDelta.x/2 + m_leftOffset + (hammerRect.sizeDelta.x * 0.735f), m_nailHeight + (m_woodHeight/16.0f) * 11, 0);
		Vector3 desiredRotation = new Vector3(0.0f, 0.0f, 0.0f);
		// OnHit sets 45 degrees. Each frame moves deltaTime * 10 of the remaining angle back
		// toward 0, about a sixth per frame at 60 fps.
		m_currentHammerRotation = new Vector3(0.0f, 0.0f, Mathf.LerpAngle(m_currentHammerRotation.z, desiredRotation.z, Time.deltaTime * 10));
		hammerRect.transform.eulerAngles = m_currentHammerRotation;
	}

	private void i_handleWoodImagePosition()
	{
		// Modify wood image
		Transform objTransform = this.gameObject.transform.Find("WoodCanvas/WoodImage");
		if (objTransform == null)
		{
			Debug.Log("no wood found");
			return;
		}
		Image img = objTransform.GetComponent<Image>();
		img.sprite = Resources.Load<Sprite>(Helpers.GetWoodData(CurrentWoodType).ImagePath);
		RectTransform rect = objTransform.GetComponent<RectTransform>();
		// During the 0.1 second dip after a hit, the log drops by a sixteenth of the wood height
		// and eases back as the timer runs out. Its y uses the rect height from before this
		// frame's resize.
		float logMoveTime = m_logMoveTime / m_maxLogMoveTime;
		rect.transform.position = new Vector3(m_leftOffset, Mathf.Lerp(rect.sizeDelta.y, rect.sizeDelta.y - (m_woodHeight / 16.0f), logMoveTime), 0);
		float width = Screen.width - m_leftOffset;
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		// The wood is as tall as an eighth of the play-area width, so 1280 wide gives 160, and
		// that height becomes m_woodHeight for the rest of the frame.
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, width / 8);
		m_woodHeight = rect.sizeDelta.y;
	}

	private void i_moveNailImage()
	{
		if (m_nailObject == null)
		{
			Debug.Log("no nail found");
			return;
		}
		RectTransform rect = m_nailObject.GetComponent<RectTransform>();
		Image image = m_nailObject.GetComponent<Image>();
		image.sprite = Resources.Load<Sprite>(Helpers.GetNailData(CurrentNailType).ImagePath);
		Helpers.NailData nailData = Helpers.GetNailData(CurrentNailType);
		Helpers.WoodData woodData = Helpers.GetWoodData(CurrentWoodType);
		long hitCount = 0;
		// A HitCounter at or below zero counts as zero progress.
		if (m_nail.HitCounter > 0)
		{
			hitCount = m_nail.HitCounter;
		}
		// Progress divides the nail's HitCounter by the wood's Hardness scaled by WoodTier. A
		// HitCounter of 30 against a hardness of 120 at tier 0 gives 0.25, which raises the nail
		// by a quarter of its height.
		m_nailProgressPerc = (float)hitCount / GetTierIncreasedValue(woodData.Hardness, WoodTier);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_woodHeight * 2);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_woodHeight * 2);

		float logMoveTime = m_logMoveTime / m_maxLogMoveTime;

		// animScale matches the log's dip, so the nail sinks with the wood during the hit
		// animation.
		float animScale = Mathf.Lerp(0, m_woodHeight / 16.0f, logMoveTime);
		m_nailHeight = m_woodHeight + (rect.sizeDelta.y * m_nailProgressPerc) - animScale;
		rect.transform.position = new Vector3((Screen.width - m_leftOffset)/2 - rect.sizeDelta.x/2 + m_leftOffset, m_nailHeight, 0);
	}

	private void i_handleHammer()
	{
		m_hammerAnimationFrameCount = m_hammerMaxFrameCount;
	}

	private void i_onNailFinished(object sender, long data)
	{
		// How far the nail type ranks above the wood type
		long multip = 1;
		// With nail type 3 and wood type 1, multip is 2, so a data value of 300 becomes 300 / 3 =
		// 100. A streak of 25 then adds (int)2.5 = 2 times (HammerTier + 1). A nail ranked at or
		// below the wood keeps multip at 1, which still divides by 1.5.
		if ((int)CurrentNailType > (int)CurrentWoodType)
		{
			multip = Math.Abs((int)CurrentNailType - (int)CurrentWoodType);
		}
		long scoreIncrease = (long)(data / (multip * 1.5f));
		scoreIncrease += ((int)(m_comboCounter * 0.1f) * (HammerTier + 1));
		Score += scoreIncrease;
		// The reward also goes into the pending earnings bucket, and it starts the score pulse and
		// the fluff text.
		m_earnedOverSecond += scoreIncrease;
		m_scoreIncreasedEffectTime = m_maxScoreIncreasedEffectTime;
		m_increasedAmount = scoreIncrease;
		m_fluffVisibleTime = m_maxFluffVisibleTime;
		// The fluff line is picked uniformly from Helpers.FluffTextList. Next's upper bound is
		// exclusive, so the index stays within the list.
		int randIndex = new System.Random().Next(0, Helpers.FluffTextList.Count);
		m_fluffText = Helpers.FluffTextList[randIndex];
		AudioClip successNailSound = Resources.Load<AudioClip>("Sounds/SuccessNail_01");
		m_nailObject.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		m_nailObject.GetComponent<AudioSource>().PlayOneShot(successNailSound, 1.0f);
		Nails++;
	}

	private void i_onNailFinishedFailed(object sender, long data)
	{
		// The broken flag is set before the null check, so later clicks replace the nail even
		// without an image. i_newNail undoes the tilt applied here.
		m_nailBroke = true;
		if (m_nailObject == null)
		{
			return;
		}
		m_nailObject.GetComponent<RectTransform>().Rotate(new Vector3(0.0f, 0.0f, 45.0f));
		m_nailObject.GetComponent<Image>().color = new Color(1f, 0.5f, 0.5f);
		m_fluffVisibleTime = m_maxFluffVisibleTime;
		m_fluffText = "Bad!";
		// A failure ends the streak and shows Bad! in the fluff label.
		m_comboCounter = 0;
		AudioClip failNailSound = Resources.Load<AudioClip>("Sounds/FailNail_01");
		m_nailObject.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.93f, 1.07f);
		m_nailObject.GetComponent<AudioSource>().PlayOneShot(failNailSound, 1.0f);
	}

	private void i_newNail(Helpers.NailTypes nailType, Helpers.WoodTypes woodType)
	{
		// Handlers move from the old Nail to the new one, so a replaced nail's events no longer
		// reach this game.
		if (m_nail != null)
		{
			m_nail.OnNailFinished -= i_onNailFinished;
			m_nail.OnNailFinishedFailed -= i_onNailFinishedFailed;
		}
		m_nail = new Nail(this);
		m_nail.OnNailFinished += i_onNailFinished;
		m_nail.OnNailFinishedFailed += i_onNailFinishedFailed;
		if (m_nailObject == null)
		{
			return;
		}

		// The 45 degree tilt from a failure is undone only when the flag shows it was applied. The
		// flag is cleared afterwards, keeping rotation and flag in step.
		if (m_nailBroke)
		{
			m_nailObject.GetComponent<RectTransform>().Rotate(new Vector3(0.0f, 0.0f, -45.0f));
		}
		m_nailObject.GetComponent<Image>().color = new Color(1f, 1f, 1f);
		m_nailBroke = false;
	}

	// Tier rotation calc
	public long GetTierIncreasedValue(long input, long tier)
	{
		// Tier 0 returns the input unchanged; tier n multiplies by n * TierIncrease, so 10 becomes
		// 50 at tier 1 and 100 at tier 2.
		if (tier == 0)
		{
			return input;
		}
		return input * (tier * TierIncrease);
	}

}

}
