/*
 * Shows the monster-event popup with its rewards, a monster chosen by mine and day, a countdown
 * and fight or paid-skip buttons. Active fills the reward views, sets the skeleton and title and
 * computes skipCash. Update then mirrors GameManager's countdown and start state each frame and
 * greys the skip buttons when TotalTien cannot cover skipCash. Fight starts the event when
 * allowed, and SkipMonster pays skipCash and calls FightNow.
 */
using Firebase.Analytics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PopupMonster : MonoBehaviour
{
	public SkeletonGraphic monsterAnim;

	public GameObject gemView;

	public GameObject coinView;

	public GameObject expView;

	public GameObject cardView;

	public GameObject checkBox;

	public GameObject btFight;

	public GameObject btkip;

	public Text textGem;

	public Text textCoin;

	public Text textExp;

	public Text textCountDown;

	public Text textTitle;

	public Text textSkipCash;

	public Image btSkipImg;

	public Image btSkipImg1;

	private int skipCash;

	private bool autoFight;

	/// <summary>
	/// The gem view shows only for a positive gem count; the local auto-fight flag always starts
	/// false here.
	/// </summary>
	public void Active(double coinValue, int gemValue, bool hasCard, int exp)
	{
		autoFight = false;
		checkBox.SetActive(autoFight);
		base.gameObject.SetActive(value: true);
		GameManager.instance.SetPopup(base.gameObject);
		textCoin.text = Constant.ToDoubleString(coinValue);
		if (gemValue > 0)
		{
			textGem.text = gemValue.ToString();
			gemView.SetActive(value: true);
		}
		else
		{
			gemView.SetActive(value: false);
		}
		cardView.SetActive(hasCard);
		textExp.text = exp.ToString();
		SkeletonDataAsset[] dataAssets = MineAsset.Instance.dataAssets;
		string monsterName = "Mummy";
		// The 0.7 scale stays only for the boss asset; the normal asset resets it to 1.
		monsterAnim.transform.localScale = Vector3.one * 0.7f;
		if (GameManager.CurrentMineIndex == 1)
		{
			monsterName = "Rhino";
		}
		else if (GameManager.CurrentMineIndex == 2)
		{
			monsterName = "Spider";
		}
		else if (GameManager.CurrentMineIndex == 3)
		{
			monsterName = "Golem";
		}
		else if (GameManager.CurrentMineIndex == 4)
		{
			monsterName = "Imp";
		}
		// Boss days are days that divide evenly by BOSS_DAY; on those, mine 4 shows "Dragon"
		// instead of "Imp".
		if (GameManager.instance.Day % MonsterEvent.BOSS_DAY == 0)
		{
			monsterAnim.SetSkeletonDataAsset(dataAssets[1]);
			if (GameManager.CurrentMineIndex == 4)
			{
				monsterName = "Dragon";
			}
		}
		else
		{
			monsterAnim.SetSkeletonDataAsset(dataAssets[0]);
			monsterAnim.transform.localScale = Vector3.one;
		}
		monsterAnim.Initialize(overwrite: true);
		monsterAnim.AnimationState.SetAnimation(0, "attack", loop: true);
		// The day is padded to two digits, so day 7 reads "Level 07".
		textTitle.text = monsterName + " - Level " + GameManager.instance.Day.ToString("00");
		skipCash = GameManager.instance.GetSkipEventCash();
		textSkipCash.text = skipCash.ToString("N0");
	}

	/// <summary>
	/// Toggles the local flag and saves it to the "auto_fight" pref, which Active does not read
	/// back.
	/// </summary>
	public void OnClickCheckBox()
	{
		autoFight = !autoFight;
		checkBox.SetActive(autoFight);
		Constant.SetBoolPref("auto_fight", autoFight);
	}

	private void Update()
	{
		textCountDown.text = GameManager.instance.textCountDown.text;
		btFight.SetActive(GameManager.instance.canStartEvent);
		btkip.SetActive(!GameManager.instance.canStartEvent);
		// buttonGray sprites 6 and 7 are used when the player can pay the skip cost, 0 and 1
		// otherwise.
		if (VangManager.GetInstance().TotalTien >= skipCash)
		{
			btSkipImg.sprite = GameManager.instance.buttonGray[6];
			btSkipImg1.sprite = GameManager.instance.buttonGray[7];
		}
		else
		{
			btSkipImg.sprite = GameManager.instance.buttonGray[0];
			btSkipImg1.sprite = GameManager.instance.buttonGray[1];
		}
	}

	public void Fight()
	{
		if (GameManager.instance.canStartEvent)
		{
			GameManager.instance.StartMonsterEvent();
			GameManager.instance.MoveToMonsterFight();
			Deactive();
		}
	}

	public void SkipMonster()
	{
		// Does nothing when the balance is below skipCash; otherwise the cash is deducted and
		// logged before FightNow runs.
		if (VangManager.GetInstance().TotalTien >= skipCash)
		{
			VangManager.GetInstance().TotalTien -= skipCash;
			Parameter[] parameters = new Parameter[3]
			{
				new Parameter("cash_number", skipCash),
				new Parameter("type_items", string.Empty),
				new Parameter("action_type", "skip_monster")
			};
			Constant.LogFirebaseEvent("cash_use", parameters);
			OnSkipDone();
			btkip.SetActive(value: false);
		}
	}

	private void OnSkipDone()
	{
		GameManager.instance.FightNow();
	}

	public void Deactive()
	{
		base.gameObject.SetActive(value: false);
		GameManager.instance.RemovePopup(base.gameObject);
	}
}
