/*
 * Fires one fireball from a fixed edge of the arena. StartSpawn plays the show animation, and half
 * a second later Spawn takes a fireball from the shared pool. It styles the fireball from the
 * run's power-up state, places it at the spawner, sets its speed and adds it to EndlessDodge's
 * dodger list.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    public enum POSSIBLE_SIDES { LEFT, RIGHT, TOP, BOTTOM }

    public POSSIBLE_SIDES Side;

    public void StartSpawn()
    {
        Animator anim = transform.GetComponent<Animator>();
        anim.SetTrigger("show");
        Invoke("Spawn", 0.5f);
    }

	void Spawn()
    {
        Fireball f = EndlessDodge.Instance.pool_missiles.Dequeue().GetComponent<Fireball>();
        f.direction = GetDirection();

        // A mushroom overrides poison: with both active the fireball becomes a coin.
        if (EndlessDodge.Instance.gotPoison && !EndlessDodge.Instance.gotMushroom)
        {
            f.MakePoison();
        }
        else if (EndlessDodge.Instance.gotMushroom)
        {
            f.MakeCoin(false);

            if (EndlessDodge.Instance.IsGoldMushroomFadingOut)
            {
                f.WearOffEffect();
            }
        }
        else
        {
            f.MakeNormal();
        }

        f.transform.position = this.transform.position;
        f.transform.parent = EndlessDodge.Instance.activeHolder.transform;
        f.gameObject.SetActive(true);

        EndlessDodge.Instance.dodgers.Add(f.gameObject);      
        
        //speed
        f.speed = EndlessDodge.Instance.levelDifficulty.MissileSpeed;

        // Range(0,100)+1 gives 1 to 100, so ChanceSpeedChange works as a percentage. At 25, one
        // spawn in four moves at 80% speed.
        if (Random.Range(0, 100) + 1 <= EndlessDodge.Instance.levelDifficulty.ChanceSpeedChange)
        {
            f.speed *= .8f;
        }

        // Boost is applied after the speed roll, so it acts on the possibly reduced speed.
        if (EndlessDodge.Instance.gotBoost)
        {
            f.MakeBoost();
        }

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_dodge_spawn, 0.1f, 1f);
    }


    Vector3 GetDirection()
    {
        switch(Side)
        {
            // Each side fires toward the opposite side. TOP falls to the default and fires
            // downward.
            case POSSIBLE_SIDES.BOTTOM:     return Vector3.up;
            case POSSIBLE_SIDES.LEFT:       return Vector3.right;
            case POSSIBLE_SIDES.RIGHT:      return Vector3.left;
            default:                        return Vector3.down;
        }
    }
}
