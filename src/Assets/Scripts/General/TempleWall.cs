/*
 * Models one wall on the edge between two vertically adjacent squares of a 3 by 3 grid and says
 * whether it blocks a move. EnableBlockPass and DisableBlockPass switch the blocking flag and play
 * a sound. IsBlockingCharacterMove checks a proposed move against the wall's position.
 */
using UnityEngine;

public class TempleWall : MonoBehaviour {

    public enum TEMPLE_WALL_POS { TOP_LEFT, TOP_MIDDLE, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_MIDDLE, BOTTOM_RIGHT }

    public TEMPLE_WALL_POS WallPosition;

    bool IsPassBlocked;

    public void EnableBlockPass()
    {
        IsPassBlocked = true;

        // Raising the wall plays the same sound as lowering it, at 0.5 volume instead of 0.2.
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_temple_wall_1, 0.5f, 1f);
    }

    public void DisableBlockPass()
    {
        IsPassBlocked = false;

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_temple_wall_1, 0.2f, 1f);
    }

    /// <summary>
    /// Destination coordinates come before origin coordinates.
    /// </summary>
    public bool IsBlockingCharacterMove (int dest_x, int dest_y, int orig_x, int orig_y)
    {
        if (!IsPassBlocked)
        {
            return false;
        }

        // TOP walls sit between rows 1 and 2, and BOTTOM walls between rows 2 and 3, in column 1,
        // 2 or 3 for LEFT, MIDDLE or RIGHT. Each blocks crossing in both directions; for example,
        // TOP_MIDDLE blocks (2,1) to (2,2) and back. Horizontal moves never match.
        switch (WallPosition)
        {
            case TEMPLE_WALL_POS.TOP_LEFT:
                return (orig_x == 1 && orig_y == 1 && dest_x == 1 && dest_y == 2) ||
                       (orig_x == 1 && orig_y == 2 && dest_x == 1 && dest_y == 1);
            case TEMPLE_WALL_POS.TOP_MIDDLE:
                return (orig_x == 2 && orig_y == 1 && dest_x == 2 && dest_y == 2) ||
                       (orig_x == 2 && orig_y == 2 && dest_x == 2 && dest_y == 1);
            case TEMPLE_WALL_POS.TOP_RIGHT:
                return (orig_x == 3 && orig_y == 1 && dest_x == 3 && dest_y == 2) ||
                       (orig_x == 3 && orig_y == 2 && dest_x == 3 && dest_y == 1);
            case TEMPLE_WALL_POS.BOTTOM_LEFT:
                return (orig_x == 1 && orig_y == 2 && dest_x == 1 && dest_y == 3) ||
                       (orig_x == 1 && orig_y == 3 && dest_x == 1 && dest_y == 2);
            case TEMPLE_WALL_POS.BOTTOM_MIDDLE:
                return (orig_x == 2 && orig_y == 2 && dest_x == 2 && dest_y == 3) ||
                       (orig_x == 2 && orig_y == 3 && dest_x == 2 && dest_y == 2);
            case TEMPLE_WALL_POS.BOTTOM_RIGHT:
                return (orig_x == 3 && orig_y == 2 && dest_x == 3 && dest_y == 3) ||
                       (orig_x == 3 && orig_y == 3 && dest_x == 3 && dest_y == 2);                    
        }

        return false;
    }
}
