using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A monster of the day's fight (pool "GamePool", prefab "Enemy"), spawned in the fight's room.
/// </summary>
public class Enemy : MonoBehaviour
{
    public Text textHp;

    [System.NonSerialized]
    public Vector3 fightPos;
    [System.NonSerialized]
    public int hp;
    [System.NonSerialized]
    public int maxHp;
    [System.NonSerialized]
    public int attack;

    public void Init(int hp, int attack, Vector3 localPos)
    {
        this.hp = hp;
        maxHp = hp;
        this.attack = attack;
        transform.localPosition = localPos;
        // Miners stop this far to the left of the enemy and hit it from there.
        fightPos = localPos - Vector3.right * 0.3f;
        UpdateHp();
    }

    public bool IsDead()
    {
        return hp <= 0;
    }

    public void TakeDamage(int damage)
    {
        hp = Mathf.Max(hp - damage, 0);
        UpdateHp();
    }

    void UpdateHp()
    {
        textHp.text = "HP " + hp + "/" + maxHp;
    }
}
