/*
 * Holds one playable character's data and per-frame visuals, and turns its trigger contacts into
 * calls on EndlessDodge. Update hides the shadow while the player is rotated, blinks the sprite
 * alpha while it is invincible and not frozen, and derives z from y, so y 300 gives z 110.
 * IsFrozen gates the hit, run and idle animations, so the cold state holds until
 * DeactivateColdEffect clears the flag and returns to idle.
 */
using UnityEngine;

public class DodgerPlayer : MonoBehaviour {
    public GameObject char_shadow;
    public string Name;
    public CharacterControl.CHARACTERS Type;
    public Sprite StaticAvatar;
    public int Cost;
    public Animator CharacterAnimator;
    public Animator DefaultAnimator;
    public Transform AnimContainer;
    public bool IsInvincible = false;
    public bool IsFrozen = false;
    /// <summary>
    /// Direction of the invincibility blink; true while alpha is rising.
    /// </summary>
    bool IsInvincibleBlinkEffectIncreasing = false;
    private Vector3 CharacterStepOffsetInPlatform = new Vector3(0f, 15f, 0f);
    public PowerupsController.POWERUPS[] AvailablePowerups;


    void Update() {
        //Aqui estou resolvendo o problema das sombras dos passos do jogador.
        //Quando o jogador rotaciona a sombra tambem rotaciona, para resolver isso eu simplesmente escondo a sombra.
        if(this.transform.rotation.eulerAngles.z != 0){
            this.char_shadow.SetActive(false);
        }else{
            this.char_shadow.SetActive(true);
        }

        if (IsInvincible && !IsFrozen)
        {
            SpriteRenderer SR = AnimContainer.GetComponent<SpriteRenderer>();

            //Aplicando o 'efeito'
            if (IsInvincibleBlinkEffectIncreasing)
            {
                SR.material.color = new Color(SR.material.color.r, SR.material.color.g, SR.material.color.b, SR.material.color.a + 0.1f);

                if (SR.material.color.a >= 1.0f)
                {
                    IsInvincibleBlinkEffectIncreasing = false;
                }
            }
            else
            {
                SR.material.color = new Color(SR.material.color.r, SR.material.color.g, SR.material.color.b, SR.material.color.a-0.1f);
                if (SR.material.color.a <= 0.0f)
                {
                    IsInvincibleBlinkEffectIncreasing = true;
                }
            }
        }


        //Caso o player esteja mais a cima que o outro, posiciona ele na frente dos outros
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (this.transform.position.y / 3) + 10);

    }

    public void MakeInvincible()
    {
        // Only sets the flag. The blink starts on the next Update, and alpha stays wherever it
        // stopped until DisableInvincible restores it.
        this.IsInvincible = true;

    }

    public void DisableInvincible()
    {
        // Alpha is forced back to 1 because the blink may have stopped at any value. Listeners are
        // then told through the NoLongerInvinsible event.
        this.IsInvincible = false;
        SpriteRenderer SR = AnimContainer.GetComponent<SpriteRenderer>();
        SR.material.color = new Color(SR.material.color.r, SR.material.color.g, SR.material.color.b, 1f);
        EventManager.TriggerEvent("NoLongerInvinsible", new GameEventArg());
    }

    /// <summary>
    /// Subtracts both the AnimContainer and shadow local offsets from the target and adds a 15-unit
    /// lift in y. Example: target (100, 200), AnimContainer at (0, 40) and shadow at (0, -20) give
    /// (100, 195). The z value is taken from the target, but Update rewrites it on the next frame.
    /// </summary>
    public void StepAtPosition(Vector3 position)
    {
        this.transform.position = new Vector3(position.x - this.AnimContainer.localPosition.x - this.char_shadow.transform.localPosition.x + CharacterStepOffsetInPlatform.x,
                                            position.y - this.AnimContainer.localPosition.y - this.char_shadow.transform.localPosition.y + CharacterStepOffsetInPlatform.y,
                                              position.z);
    }

    void OnTriggerEnter2D(Collider2D c) 
    {
        // Tags are checked first, then the object name, then a LandObject component, so a collider
        // that matches an earlier test never reaches the pickup branch. Invincibility blocks only
        // the ivy and eye hazards; the portal and pickups still apply.
        if (c.tag == "portal") {
            GetComponent<Animator>().SetBool ("portal", true);
            EndlessDodge.Instance.Warp ();
        } else if (c.tag == "PulpoTentaculo") {
            EndlessDodge.Instance.AwardTentaculo ();
        } else if (c.tag == "JungleIvy") {
            if (!IsInvincible) {
                if (PickupsManager.Instance.isJungleIvyVenenosaOn) {
                    EndlessDodge.Instance.AwardJunglePoisonIvy ();
                } else {
                    EndlessDodge.Instance.AwardJungleIvySpikes ();
                }
            }
        } else if (c.gameObject.name == "eye") {
            if (!IsInvincible) {
                EndlessDodge.Instance.AwardLaser ();
            }
        } else {
            // Colliders with no LandObject, or with a type not listed below, are ignored.
            LandObject landObject = c.gameObject.GetComponent<LandObject>();
            if (landObject != null) {
                if (landObject.Type == LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM) {
                    EndlessDodge.Instance.AwardGoldMushroom ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.SHIELD) {
                    EndlessDodge.Instance.AwardShield ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.COLD) {
                    EndlessDodge.Instance.AwardCold ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.POISON_SHROOM) {
                    EndlessDodge.Instance.AwardPoisonMushroom ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.CHEST) {
                    EndlessDodge.Instance.AwardCofre ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.HEART) {
                    EndlessDodge.Instance.AwardHeart (true);
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.BOOST) {
                    EndlessDodge.Instance.AwardBoost ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.STAR) {
                    EndlessDodge.Instance.AwardStar ();
                } else if (landObject.Type == LandObject.LAND_OBJECT_TYPE.FOOTBALL) {
                    EndlessDodge.Instance.ThrowFootball ();
                }
            }
        }
    }

    public void AnimateHit(){
        if (!this.IsFrozen)
        {
            CharacterAnimator.SetTrigger("hit");
        }
    }

    public void AnimateDeath(){
        // Death is not gated by IsFrozen, so it plays even during the cold effect.
        CharacterAnimator.SetBool("die", true);
    }

    public void AnimateRun(){
        if (!this.IsFrozen)
        {
            CharacterAnimator.SetBool("run", true);
        }
    }

    public void AnimateIdle()
    {
        if (!this.IsFrozen)
        {
            this.CharacterAnimator.SetBool("run", false);
        }
    }

    public void EnableColdEffect()
    {
        this.IsFrozen = true;
        // Alpha is set to 1 because Update skips the blink while frozen; otherwise a blink stopped
        // midway would leave the frozen sprite partly transparent.
        SpriteRenderer SR = AnimContainer.GetComponent<SpriteRenderer>();
        SR.material.color = new Color(SR.material.color.r, SR.material.color.g, SR.material.color.b, 1f);
        CharacterAnimator.SetTrigger("cold");
  }

    public void DeactivateColdEffect()
    {
        this.IsFrozen = false;
        // The flag is cleared before AnimateIdle runs; in the other order, the frozen check would
        // skip it.
        this.AnimateIdle();
    }
}
