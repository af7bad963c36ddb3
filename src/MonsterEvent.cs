/*
 * Runs one monster fight in a room. The constructor spawns one pooled Enemy with the day's stats,
 * finds the guardian assigned to that room and, if there is one, derives its HP and damage and
 * sends the room's miners to the enemy. Each DoUpdate lowers the time limit and runs OnSecond once
 * per whole second; in OnSecond the guardian trades hits with the enemy and the mini gun taps.
 * Every hit passes through HitEnemy, and the fight finishes in End, either when the last enemy
 * dies or when time runs out. End sets isOver, returns the miners and hands the result and rewards
 * to GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The day's monster fight in one working room (GameManager.MonsterEvent while it runs).
/// GameManager.Update drives it with DoUpdate.
/// </summary>
public class MonsterEvent
{
    // A fight lasts at most 30 s of game time; then the monster escapes and the fight is lost.
    public const float TIME_LIMIT = 30f;
    // A boss comes every 5th day.
    public const int BOSS_DAY = 5;

    public int roomID;
    public int mineID;
    public int day;
    public bool isBoss;
    public List<Enemy> listEnemy = new List<Enemy>();

    private RoomController room;
    private ManagerData guardian;
    private int guardianHp;
    private int guardianDamage;
    private bool guardianHelped;
    private List<Miner> fighters = new List<Miner>();
    private float timeLeft;
    private float tick;
    private bool isOver;

    public MonsterEvent(RoomController room, int mineID, int day)
    {
        this.room = room;
        roomID = room.index;
        this.mineID = mineID;
        this.day = day;
        isBoss = IsBossDay(day);
        timeLeft = TIME_LIMIT;

        Vector2 data = Constant.GetMonsterData(day);
        Transform t = MyPool.SpawnObj("GamePool", "Enemy", room.transform);
        Enemy enemy = t.GetComponent<Enemy>();
        // Both values from GetMonsterData are rounded; y is kept at least 1 and x at least 0
        // before they go to Enemy.Init.
        enemy.Init(Mathf.Max(1, Mathf.RoundToInt(data.y)), Mathf.Max(0, Mathf.RoundToInt(data.x)), new Vector3(0.8f, -0.15f, 0f));
        listEnemy.Add(enemy);

        guardian = FindGuardian(roomID);
        if (guardian != null)
        {
            // HP is the level-scaled health × the MANAGER_HP upgrade × the HEALTH skill factor.
            // For example, 200 × 1.1 × 1.15 = 253.
            guardianHp = Mathf.RoundToInt(guardian.GetHealth() * Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.MANAGER_HP) * guardian.GetAbilityValue(ManagerData.AbilityType.HEALTH));
            float damage = Constant.ConvertControlToDamage(guardian.GetControl()) * Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.MANAGER_DAMAGE) * guardian.GetAbilityValue(ManagerData.AbilityType.DAMAGE);
            // Damage is floored at 1, so even a weak guardian hurts the enemy every second.
            guardianDamage = Mathf.Max(1, Mathf.RoundToInt(damage));
            // Miners join only when there is a guardian, and their share is derived from
            // guardianDamage, which therefore has to be set first.
            SendMinersToFight(enemy);
        }
        // The cell number counts from 1 within the mine, so room START_ROOM + 2 reads as cell 3.
        GameManager.instance.ShowMessage((isBoss ? "The boss" : "A monster") + " attacks cell " + (roomID - Constant.START_ROOM[mineID] + 1) + "! Tap it!");
    }

    public static bool IsBossDay(int day)
    {
        // For example, days 5 and 10 are boss days and day 12 is not; day 0 also qualifies,
        // because 0 % 5 is 0.
        return day % BOSS_DAY == 0;
    }

    // Rewards: 5 minutes of income, 1 cash (5 on a boss day), a guardian card on a boss day,
    // and 10 exp a day for the guardian who helped.
    public static double GetCoinReward()
    {
        // The reward is 300 times the current income; an income of 2 gives 600.
        return GameManager.instance.GetCurrentIncome() * 300.0;
    }

    public static int GetGemReward(int day)
    {
        return IsBossDay(day) ? 5 : 1;
    }

    public static bool HasCardReward(int day)
    {
        return IsBossDay(day);
    }

    public static int GetExpReward(int day)
    {
        // For example, day 7 gives 70 exp.
        return 10 * day;
    }

    public float TimeLeft
    {
        // Clamped so the timer never shows a negative value after the last frame overshoots the
        // limit.
        get { return Mathf.Max(timeLeft, 0f); }
    }

    public void DoUpdate(float deltaTime)
    {
        if (isOver)
        {
            return;
        }
        timeLeft -= deltaTime;
        tick += deltaTime;
        // One OnSecond runs for each whole second accumulated, so a 2.5 s frame runs two and keeps
        // 0.5 s. The loop stops as soon as the fight ends.
        while (tick >= 1f && !isOver)
        {
            tick -= 1f;
            OnSecond();
        }
        // This check comes after the seconds, so a kill in the final tick counts as a win before
        // the timeout.
        if (!isOver && timeLeft <= 0f)
        {
            End(false);
        }
    }

    /// <summary>
    /// A tap (or a gun shot) in the fight's room: damage times the TAP_DAMAGE skill, +50% while the
    /// DAMAGE boost runs.
    /// </summary>
    public void OnRoomTap(int damage)
    {
        // Taps that arrive after the fight ends, or when no enemy is left, are ignored.
        if (isOver || listEnemy.Count == 0)
        {
            return;
        }
        float mut = Constant.GetSkill_CurrentUpgradeValue(Constant.SKILL_TYPE.TAP_DAMAGE);
        if (BoostManager.IsBoost(BoostManager.BoostType.DAMAGE))
        {
            mut *= 1.5f;
        }
        // For example, 1 tap damage with a 1.2 upgrade and the boost gives round(1 × 1.8) = 2. The
        // result is never below 1.
        int value = Mathf.Max(1, Mathf.RoundToInt(damage * mut));
        Enemy enemy = listEnemy[0];
        Vector3 pos = enemy.transform.position + Vector3.up;
        // Without a main camera, the number is placed at the world position as it is.
        if (Camera.main != null)
        {
            pos = Camera.main.WorldToScreenPoint(pos);
        }
        GameManager.instance.ShowText(value.ToString(), pos, Color.red);
        HitEnemy(value);
    }

    void OnSecond()
    {
        // The guardian fights only while it has HP left; once it is knocked out, only the gun
        // keeps hitting each second.
        if (guardian != null && guardianHp > 0 && listEnemy.Count > 0)
        {
            guardianHelped = true;
            // The attack is read before HitEnemy, because a kill removes and despawns the enemy.
            int attack = listEnemy[0].attack;
            HitEnemy(guardianDamage);
            // When the guardian's hit wins the fight, the guardian takes no damage back.
            if (isOver)
            {
                return;
            }
            guardianHp -= attack;
            if (guardianHp <= 0)
            {
                GameManager.instance.ShowMessage(guardian.name + " is knocked out!");
                // SendMinersBack clears fighters, so a later call from End has no miners to move.
                SendMinersBack();
            }
        }
        // The gun's tap count goes to OnRoomTap as damage, so it gets the same multipliers as a
        // finger tap.
        int taps = GunTapsPerSecond();
        if (taps > 0)
        {
            OnRoomTap(taps);
        }
    }

    // The mini gun (bought pack or AUTO_TAP boost) taps _GunDamage times a second, times the pack level + 1.
    int GunTapsPerSecond()
    {
        GameManager gm = GameManager.instance;
        int gunDamage = RemoteConfigController.GetInstance()._GunDamage;
        if (gm.isAutoPack)
        {
            // For example, _GunDamage 2 and gunPackLevel 1 give 4 taps a second; the bought pack
            // takes precedence over the boost.
            return gunDamage * (gm.gunPackLevel + 1);
        }
        if (BoostManager.IsBoost(BoostManager.BoostType.AUTO_TAP))
        {
            return gunDamage;
        }
        return 0;
    }

    void HitEnemy(int value)
    {
        Enemy enemy = listEnemy[0];
        enemy.TakeDamage(value);
        if (enemy.IsDead())
        {
            // The enemy is removed before End runs, so End does not despawn it a second time.
            listEnemy.RemoveAt(0);
            MyPool.DespawnObj("GamePool", enemy.transform);
            Mission.KillMonster(mineID);
            if (listEnemy.Count == 0)
            {
                End(true);
            }
        }
    }

    void End(bool win)
    {
        // Set first, so DoUpdate, OnSecond and OnRoomTap stop acting on this fight.
        isOver = true;
        SendMinersBack();
        for (int i = 0; i < listEnemy.Count; i++)
        {
            MyPool.DespawnObj("GamePool", listEnemy[i].transform);
        }
        listEnemy.Clear();

        GameManager gm = GameManager.instance;
        if (BoostManager._instance != null)
        {
            BoostManager._instance.EndBoostDamage();
        }
        if (!win)
        {
            // dayStatus -1 marks a lost day; the winning path below sets it to 1.
            gm.dayStatus = -1;
            gm.EndMonsterEvent();
            gm.ShowMessage("The monster escaped! It comes back on the next countdown.");
            return;
        }

        gm.dayStatus = 1;
        gm.tutorialView.isTutMonster = true;
        Mission.FightMonster(day);
        if (isBoss)
        {
            Mission.FightBoss(mineID, day);
        }
        if (guardianHelped)
        {
            Mission.HelpGuardian();
            AddGuardianExp(GetExpReward(day));
        }

        double coins = GetCoinReward();
        int gems = GetGemReward(day);
        List<KeyValuePair<ManagerData.TYPE, int>> cards = new List<KeyValuePair<ManagerData.TYPE, int>>();
        if (HasCardReward(day))
        {
            // The card is drawn for the higher of the saved MaxDay and this day.
            int maxDay = Mathf.Max(Constant.GetIntPref("MaxDay", 0), day);
            cards.Add(DALVEREX_BaseGameDataMethodExtension.GuardianApplyRandomGuardian(maxDay));
        }

        // Day advances only on a win; after a loss, the same day is fought again.
        gm.Day = day + 1;
        gm.EndMonsterEvent();
        SoundManager.PlaySound("victory");
        gm.ShowMessage("Victory! Day " + day + " is won.");
        gm.currentView.SetActive(false);
        // A boss gives as many medals as its day.
        gm.popupChestOpen.InitDayReward(coins, gems, cards, isBoss ? day : 0, isBoss);
    }

    void AddGuardianExp(int exp)
    {
        guardian.exp += exp;
        bool levelUp = false;
        // Leftover exp carries into further levels until the max level, where the remainder stays
        // in exp. At 100 exp a level, 250 exp gives two levels with 50 left over.
        while (guardian.level < guardian.GetMaxLevel() && guardian.exp >= guardian.GetExpNextLevel())
        {
            guardian.exp -= guardian.GetExpNextLevel();
            guardian.level++;
            levelUp = true;
        }
        // The guardian is the object in the shared list, changed in place, so saving the manager
        // list stores the new level and exp.
        GameData.GetInstance().SaveManager();
        if (levelUp)
        {
            Mission.GuardianLevelUp();
        }
    }

    /// <summary>
    /// Returns the first guardian whose roomIndex matches, or null when the room has none.
    /// </summary>
    static ManagerData FindGuardian(int roomIndex)
    {
        List<ManagerData> list = GameData.GetInstance().listManagerData.listManager;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].roomIndex == roomIndex)
            {
                return list[i];
            }
        }
        return null;
    }

    // The room's prisoners walk to the monster and fight beside the guardian; each shows its share.
    void SendMinersToFight(Enemy enemy)
    {
        // Scans every active Miner in the scene and keeps those whose controller is this room.
        Miner[] miners = Object.FindObjectsOfType<Miner>();
        for (int i = 0; i < miners.Length; i++)
        {
            if (miners[i].Controller == room)
            {
                fighters.Add(miners[i]);
            }
        }
        // For example, 10 damage over 3 miners shows 3 each; with no miners, fighters stays empty.
        int share = Mathf.Max(1, guardianDamage / Mathf.Max(1, fighters.Count));
        for (int i = 0; i < fighters.Count; i++)
        {
            // Each miner stands at the enemy's fight x with a random y between -0.3 and -0.02, so
            // they don't overlap exactly.
            Vector3 des = new Vector3(enemy.fightPos.x, Random.Range(-0.3f, -0.02f), 0f);
            fighters[i].Fight(share, des);
            fighters[i].target = enemy;
        }
    }

    void SendMinersBack()
    {
        for (int i = 0; i < fighters.Count; i++)
        {
            // Miners that were destroyed or deactivated during the fight are skipped.
            if (fighters[i] != null && fighters[i].gameObject.activeInHierarchy)
            {
                fighters[i].Work();
            }
        }
        fighters.Clear();
    }
}
