/*
 * Owns the child platforms and decides which ones sink and which rise after each landing. Awake
 * turns off 2D gravity, collects the platforms and passes their combined width plus 5% to the
 * camera fitter. MovePlatformLogic sinks more platforms as the score grows, then raises a random
 * number of sunk ones.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformsManager : MonoBehaviour
{
    public Platform[] platforms;
    private Player player;
    private GameManager gm;

    void Awake()
    {
        gm = FindObjectOfType<GameManager>();
        player = FindObjectOfType<Player>();
        Physics2D.gravity = new Vector2(0, 0);
        platforms = GetComponentsInChildren<Platform>();

        // With six platforms 2 units wide, DOFit receives 6 × 2 × 1.05 = 12.6; at least one child
        // platform must exist.
        FindObjectOfType<CameraFiter>()
            .DOFit((platforms[0].GetWidth() * platforms.Length) * 1.05f);
    }

    #region COROUTINES
    IEnumerator DOMovePlatform()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            while (!player.isMovingUp)
            {
                yield return 0;
            }

            MovePlatformLogic();

            while (player.isMovingUp)
            {
                yield return 0;
            }

            yield return 0;
        }
    }
    #endregion

    int getMaxMoveDown()
    {
        if (gm.point <= 3)
            return 1;
        return (1 + ((gm.point / 2) % 7)) ;
    }

    #region MOVEMENTS   
    public void MovePlatformLogic()
    {
        // The loop bound is evaluated, and so re-rolled, on every pass; at 40 points it is min(2,
        // 2) plus a roll between 1 and min(4, 11) = 4.
        for (int i = 0; i < Math.Min(2, gm.point/20) +Util.GetRandomNumber(1, Math.Min(4, 1 + gm.point / 4)) ; i++)
        {
            DOMoveDown();
        }

        //Move up
        for (int i = 0; i < Util.GetRandomNumber(1, 5); i++)
        {
            DOMoveUp();
        }
    }


    private void DOMoveDown()
    {
        Platform[] plats = Array.FindAll(platforms, element => element.isUp && !element.isMoving && !element.isDown);
        // At least two standing platforms are needed, so a sink leaves one standing; a labelled
        // platform, first in array order, is sunk before a random plain one.
        if (plats.Length < 2)
            return;
        if (plats != null && plats.Length > 0)
        {
            var p = Array.Find(platforms, element => element.isUp && !element.isMoving && !element.isDown && element.platformType != PlatformType.Nothing);
            if (p != null)
                p.MoveDown();
            else
                plats[Util.GetRandomNumber(0, plats.Length)].MoveDown();
        }
    }

    private void DOMoveUp()
    {
        // Only fully sunk, idle platforms can rise, and one of them is picked at random.
        Platform[] plats = Array.FindAll(platforms, element => !element.isUp && !element.isMoving && element.isDown == true);
        if (plats != null && plats.Length > 0)
        {
            plats[Util.GetRandomNumber(0, plats.Length)].MoveUp();
        }
    }
    #endregion
}
