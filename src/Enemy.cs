/*
 * Drives one spawned enemy. Setup copies stats from an EnemyBase and places the enemy over its
 * grid cell. TakeDamage lowers HP at once and plays a 0.3 s tween; only when that tween ends does
 * HP at or below zero call Die, which removes the enemy from LevelManager's tables and destroys
 * it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering.Universal;

public class Enemy : MonoBehaviour
{
    public string Title = "";
    public EnemyBase BaseData { get; private set; }
    public float HP;
    public float Attack;
    /// <summary>
    /// The row is kept in z; LevelManager spawns enemies with y = 1.
    /// </summary>
    public Vector3Int CurrentCell;

    private DecalProjector decalProjector;
    private SpriteRenderer spriteRenderer;
    public bool TakingDamage = false;

    public void Setup(EnemyBase enemyBase, Vector3Int pos)
    {
        BaseData = enemyBase;
        Attack = enemyBase.BaseAttack;
        HP = enemyBase.BaseHP;
        Title = enemyBase.Title;
        CurrentCell = pos;

        Vector3 p = transform.localPosition;
        p.y = enemyBase.Height;
        // Height sets y, and only x and z come from the cell center, so the y of pos does not
        // affect placement.
        p.x = LevelManager.Instance.grid.GetCellCenterLocal(pos).x;
        p.z = LevelManager.Instance.grid.GetCellCenterLocal(pos).z;
        transform.localPosition = p;

        decalProjector = GetComponentInChildren<DecalProjector>();
        Vector3 pv = decalProjector.pivot;
        pv.z = enemyBase.Height;
        decalProjector.pivot = pv;

        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = enemyBase.Sprite;
    }

    public void MakeTurn()
    {
    }

    public void TakeDamage(float dmg)
    {
        float _angle = 0;
        float duration = 0.3f;
        TakingDamage = true;        
        HP -= dmg;

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOShakeScale(duration, new Vector3(0f, -0.25f, 0f), 10, 90, true, ShakeRandomnessMode.Full))
        .Join(DOTween.To(() => _angle, x =>
        {
            // The angle runs from 0 to 360 degrees, so _HitEffect traces 0, 1, 0, -1, 0 across the
            // tween.
            float sin = Mathf.Sin(x * Mathf.Deg2Rad);
            spriteRenderer.material.SetFloat("_HitEffect", sin);
            _angle = x;
        },
            360f, duration));
        mySequence.OnComplete(() => 
        {
            TakingDamage = false;
            if (HP <= 0)
                Die();
        });
    }

    public void Die()
    {
        LevelManager.Instance.enemiesDict.Remove(new Vector2Int(CurrentCell.x, CurrentCell.z));
        // List.Remove drops only the first matching name.
        LevelManager.Instance.cellsData[new Vector2Int(CurrentCell.x, CurrentCell.z)].Enemies.Remove(BaseData.name);
        Destroy(gameObject);
    }
}
