/*
 * Limits sword attacks to one per cooldown. A left click while canAttack is true calls
 * SwordAttack, which clears the flag and starts a coroutine that sets it again after
 * attackCouldown seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject sword;
    public bool canAttack = true;
    public float attackCouldown = 1;
    
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && canAttack)
        {
            SwordAttack();
        }
    }

    public void SwordAttack()
    {
        canAttack = false;
        StartCoroutine(ResetAttackCouldown());
    }

    IEnumerator ResetAttackCouldown()
    {
        // Because WaitForSeconds uses scaled time, a time scale of zero stops the cooldown.
        yield return new WaitForSeconds(attackCouldown);
        canAttack = true;
    }
}
