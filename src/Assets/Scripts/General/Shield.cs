using UnityEngine;

public class Shield : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D c)
    {
        Fireball f = c.gameObject.GetComponent<Fireball>();

        if (f != null)
        {
            if (f.State != Fireball.FIREBALL_STATE.COIN)
            {
                EndlessDodge.Instance.RemoveFireball(f, true, true);
                PDSaveManager.deflectedFireballs++;

                if (PDSaveManager.deflectedFireballs >= 10)
                {
                    #if UNITY_ANDROID
                    PlayServices.Instance.UnlockAchievement(PixelDodger.GPGSIds.achievement_deflector);
                    #endif
                }

                if (PDSaveManager.deflectedFireballs >= 100)
                {
                    #if UNITY_ANDROID
                    PlayServices.Instance.UnlockAchievement(PixelDodger.GPGSIds.achievement_protector);
                    #endif
                }

                if (PDSaveManager.deflectedFireballs >= 1000)
                {
                    #if UNITY_ANDROID
                    PlayServices.Instance.UnlockAchievement(PixelDodger.GPGSIds.achievement_come_to_daddy);
                    #endif
                }
            }
        }
    }
}
