/*
 * Forwards a parameterless call to the assigned WinAPrizeUI so it shows the prized character.
 */
using UnityEngine;

public class WinAPrizeBallJump : MonoBehaviour {

    public WinAPrizeUI UIWinAPrize;

    public void TriggerWinScreen()
    {
        UIWinAPrize.ShowPrizedCharacter();
    }


}
