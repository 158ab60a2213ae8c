/*
 * Tracks the towers guarding a boss and moves the boss's Animator on when a side has fallen. A
 * tower part reports its own death through CheckTower, which decides the side and counts how many
 * towers there are inactive; two or more fire the "Mid" or "Der" trigger. The remaining public
 * methods switch colliders and EnemyAttack components on tower groups and the core, and show or
 * hide the health bar; nothing in this class calls them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniBoss61 : MonoBehaviour
{
    public GameObject[] TowersLeft;
    public GameObject[] TowersRight;
    public GameObject[] TowersMid;

    /// <summary>
    /// The Mid methods switch every BoxCollider on this object at once.
    /// </summary>
    private BoxCollider[] colliders;
    private Animator animator;
    private Slider sliderEnemy;

    private int count = 0;
    private bool left = false;

    void Start()
    {
        sliderEnemy = GetComponentInChildren<Slider>();
        animator = GetComponent<Animator>();
        //BoxCollider questa es la del nucl del boss
        colliders = GetComponents<BoxCollider>();

    }

    public void CheckTower(GameObject towerCheck)
    {
        // Reset on each call so a previous left result does not carry over.
        left = false;
        foreach (var tower in TowersLeft)
        {
            //Si el Collider pertenece a mi lado izquierdo
            if (tower == towerCheck)
            {
                left = true;
            }
        }

        // Any tower not in TowersLeft, including mid towers, is checked as a right tower.
        if (left)
        {
            CheckTowersLeft();
        }
        else
        {
            CheckTowersRight();
        }

    }

    void CheckTowersLeft()
    {
        count = 0;
        foreach (var tower in TowersLeft)
        {
            if (!tower.activeSelf)
            {
                count++;
                Debug.Log(count + "left");
            }
        }
        // With three left towers and two inactive, count reaches 2 and the trigger fires; it fires
        // again on each further death on that side.
        if (count >= 2)
        {
            animator.SetTrigger("Mid");
        }
    }

    void CheckTowersRight()
    {
        count = 0;
        foreach (var tower in TowersRight)
        {
            if (!tower.activeSelf)
            {
                count++;
                Debug.Log(count + "right");
            }
        }
        if (count >= 2)
        {
            animator.SetTrigger("Der");
        }
    }

    public void ActiveColliderMid()
    {
        foreach (var col in colliders)
        {
            col.enabled = true;
        }
    }

    public void DisableColliderMid()
    {
        foreach (var col in colliders)
        {
            col.enabled = false;
        }
    }

    public void ActiveColliderLeft()
    {
        foreach (var tower in TowersLeft)
        {
            BoxCollider collider = tower.GetComponent<BoxCollider>();
            collider.enabled = true;
            EnemyAttack enemyAttack = tower.GetComponent<EnemyAttack>();
            // Enabling EnemyAttack for the first time runs its Start, which schedules attacks only
            // on Enemy-tagged towers.
            enemyAttack.enabled = true;

        }

    }
    public void ActiveMidAttack()
    {
        foreach (var tower in TowersMid)
        {
            EnemyAttack enemyAttack = tower.GetComponent<EnemyAttack>();
            enemyAttack.enabled = true;
        }
    }
    public void DisableColliderLeft()
    {
        foreach (var tower in TowersLeft)
        {
            BoxCollider collider = tower.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
    }

    public void ActiveColliderRight()
    {
        foreach (var tower in TowersRight)
        {
            BoxCollider collider = tower.GetComponent<BoxCollider>();
            collider.enabled = true;
            EnemyAttack enemyAttack = tower.GetComponent<EnemyAttack>();
            enemyAttack.enabled = true;
        }
    }

    public void DisableColliderRight()
    {
        foreach (var tower in TowersRight)
        {
            BoxCollider collider = tower.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
    }

    public void EnabledBarLive()
    {
        // The slider's parent is toggled so the whole bar, not just the slider, appears or hides.
        sliderEnemy.transform.parent.gameObject.SetActive(true);
    }

    public void DisabledBarLive()
    {
        sliderEnemy.transform.parent.gameObject.SetActive(false);
    }

}
