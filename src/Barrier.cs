/*
 * Raises and lowers a barrier in an endless cycle. Each frame Update starts a coroutine when none
 * is waiting, and the coroutine plays the animation, flips barrierState at once, and then holds
 * waiting for timeUp or timeDown seconds. Once LevelManager.gameEnded is set, no new cycle starts
 * and the animation is stopped every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Barrier : MonoBehaviour{
    public GameObject barrierTube;
    public int timeUp = 5;
    public int timeDown = 5;
    private bool waiting;
    private string barrierState = "down";
    private bool gameEnded;

    public void Update(){
        // StartCoroutine runs BarrierUp up to its first yield immediately, so waiting and
        // barrierState are already set when the next line checks them, and at most one cycle
        // starts per frame.
        if (barrierState == "down" && !waiting && !LevelManager.gameEnded){StartCoroutine(BarrierUp());}
        if (barrierState == "up" && !waiting && !LevelManager.gameEnded){StartCoroutine(BarrierDown());}
        if (LevelManager.gameEnded){barrierTube.animation.Stop();}
    }

    public IEnumerator BarrierUp(){
        barrierTube.animation.Play("BarrierUp");
        waiting = true;
        barrierState = "up";
        yield return new WaitForSeconds(timeUp);
        waiting = false;
    }

    public IEnumerator BarrierDown(){
        barrierTube.animation.Play("BarrierDown");
        waiting = true;
        barrierState = "down";
        yield return new WaitForSeconds(timeDown);
        waiting = false;
    }
}
