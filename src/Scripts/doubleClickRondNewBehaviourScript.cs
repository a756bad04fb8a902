/*
 * Detects a double click while the dragRond component on the same object reports bCurseurOn, and
 * then toggles a menu by playing a hide or show animation. A coroutine polls every frame, and
 * after a first press it keeps polling for a second press within 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class doubleClickRondNewBehaviourScript : MonoBehaviour
{

    /// <summary>
    /// Longest gap, in seconds, between two presses that still counts as a double click.
    /// </summary>
    float _threshold = 0.25f;
    public Animation animMasquer;

    private dragRond scriptDragRond;

    // Start is called before the first frame update
    void Start()
    {
        scriptDragRond = this.gameObject.GetComponent<dragRond>();
        StartCoroutine("DetectTouchInput");
    }

   

    IEnumerator DetectTouchInput()
    {
        while (true)
        {
            if (scriptDragRond.bCurseurOn)
            {
                float duration = 0f;
                bool doubleClicked = false;
                if (Input.GetMouseButtonDown(0))
                {

                    // Elapsed time adds up frame deltas, and each wait lasts at least one frame.
                    while (duration < _threshold)
                    {
                        duration += Time.deltaTime;
                        yield return new WaitForSeconds(0.005f);
                        if (Input.GetMouseButtonDown(0))
                        {
                            doubleClicked = true;
                            // Setting duration to the threshold ends the waiting loop after the
                            // second press.
                            duration = _threshold;
                            switchMenu();
                        }
                    }

                }
            }
            yield return null;
        }

    }

    private void switchMenu()
    {
        // Exact comparison: only a scale of exactly 1 counts as shown and triggers the hide
        // animation.
        if (animMasquer.transform.localScale.x == 1)
            animMasquer.Play("AnimationMasquer");
        else
            animMasquer.Play("AnimationAfficher");

    }
}
