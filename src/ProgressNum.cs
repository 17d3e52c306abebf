/*
 * Animates a Slider from min to max in change_speed equal steps, 0.1 s apart, once init has set
 * the range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressNum : MonoBehaviour {
    float max;
    float min;
    float result;
    public float change_speed = 5;
    // Use this for initialization
    void Start () {
    }
    public void Scroll() {
        StartCoroutine(Change());
    }
    
    public void init(float _min, float _max, float _change_speed)
    {
        min = _min;
        max = _max;
        change_speed = _change_speed;
    }
    
    IEnumerator Change() {
        // For example, min 0, max 100 and speed 5 give 20, 40, 60, 80 and 100 over 0.5 s; a speed
        // of 0 skips the loop, and max is still set at the end.
        float delta = ((max - min) / change_speed);
        result = min;
        for (var i = 0; i < change_speed; i++)
        {
            result += delta;
            GetComponent<Slider>().value = result;
            yield return new WaitForSeconds(0.1F);

        }
        GetComponent<Slider>().value = max;
        StopCoroutine(Change());
    }
}
