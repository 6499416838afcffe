/*
 * Result-screen counter that shows a queue of named values one at a time. Each value counts from
 * its start to its end over incrementTime seconds, then the counter waits delayBetweenParams
 * before moving to the next. Callers fill the queue with AddInfoParam and then call ShowParams to
 * begin. Update drives the sequence only while it is shown and time is not paused, and a mouse
 * press skips the current count or wait. Reset clears the text, the queue and the shown flag so
 * the component can be reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RSStatistics : MonoBehaviour {
    [SerializeField]
    private float delayBetweenParams = 1.0f;
    [SerializeField]
    private float incrementTime = 1.0f;
    [SerializeField]
    private TextRenderer title;
    [SerializeField]
    private TextRenderer value;
    [SerializeField]
    private Vector3 tapArea = new Vector3(10.0f, 2.0f);


    /// <summary>
    /// Index in showedParams of the value being animated. Reaching Count ends the sequence.
    /// </summary>
    private int currentParam = 0;
    private float currentDelayBetweenParams = 0.0f;
    private float currentIncrementTime = 0.0f;
    private bool showed = false;
    private List<InfoParams> showedParams = new List<InfoParams>();
    protected Camera uiCamera;

    public void Reset() {
        title.Text = String.Empty;
        value.Text = String.Empty;

        showedParams.Clear();

        currentParam = 0;
        showed = false;
    }

    public void ShowParams() {
        GameObject uiCameraObj = GameObject.FindGameObjectWithTag("UI_Camera");
        uiCamera = (uiCameraObj ? uiCameraObj.camera : null);

        currentParam = 0;
        currentDelayBetweenParams = delayBetweenParams;
        currentIncrementTime = 0.0f;

        // With an empty queue the text is left as it was, and Update finds nothing to animate.
        if (showedParams.Count > 0) {
            title.Text = showedParams[currentParam].name;
            value.Text = showedParams[currentParam].startValue.ToString();
        }
        
        showed = true;
    }

    public void AddInfoParam(InfoParams infoParam) {
        showedParams.Add(infoParam);
    }

    void Update() {
        // A time scale of 0 freezes the whole sequence, including tap skipping.
        if (!showed || Time.timeScale == 0) {
            return;
        }

        bool touchBegan = Input.GetMouseButtonDown(0);

        if (currentParam < showedParams.Count) {
            // Counting phase. progress runs from 0 to 1. For example, start 0, end 200,
            // incrementTime 1 and 0.25 s elapsed give 0 + (int)(200 * 0.25) = 50.
            if (currentIncrementTime <= incrementTime) {
                float progress = currentIncrementTime / incrementTime;

                // Only boxed int and boxed float values animate. Any other type keeps the raw
                // start text set when the parameter was selected. Start and end must have the same
                // type, or the unboxing cast throws.
                if (showedParams[currentParam].startValue is int) {
                    int startValue = (int) showedParams[currentParam].startValue;
                    int endValue = (int) showedParams[currentParam].endValue;

                    int interpolatedValue = startValue + (int) ((endValue - startValue) * progress);

                    // On the last counting frame the exact end value is shown, so truncation or
                    // float error never leaves it short.
                    if (currentIncrementTime + Time.deltaTime >= incrementTime) {
                        interpolatedValue = endValue;
                    }

                    value.Text = interpolatedValue.ToString();
                }
                else if (showedParams[currentParam].startValue is float) {
                    float startValue = (float) showedParams[currentParam].startValue;
                    float endValue = (float) showedParams[currentParam].endValue;

                    float interpolatedValue = startValue + (endValue - startValue) * progress;

                    if (currentIncrementTime + Time.deltaTime >= incrementTime) {
                        interpolatedValue = endValue;
                    }

                    value.Text = interpolatedValue.ToString("0.00");
                }

                currentIncrementTime += Time.deltaTime;

                // A press jumps the elapsed time to the limit. Because the check is <=, one more
                // frame still runs this branch and displays the end value before the wait begins.
                if (touchBegan) {
                    currentIncrementTime = incrementTime;
                }
            }
            else if (currentDelayBetweenParams <= 0.0f){
                currentDelayBetweenParams = delayBetweenParams;
                currentIncrementTime = 0.0f;

                currentParam++;
                if (currentParam < showedParams.Count) {
                    title.Text = showedParams[currentParam].name;
                    value.Text = showedParams[currentParam].startValue.ToString();
                }
            }
            else {
                currentDelayBetweenParams -= Time.deltaTime;

                if (touchBegan) {
                    currentDelayBetweenParams = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// One displayed row. Start and end are boxed and are expected to be both int or both float.
    /// </summary>
    public class InfoParams {
        public string name;
        public object startValue;
        public object endValue;
        
        public InfoParams(string Name, object StartValue, object EndValue) {
            name = Name;
            startValue = StartValue;
            endValue = EndValue;
        }
    }
}
